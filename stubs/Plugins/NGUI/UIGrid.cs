// Stand-in for NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line,
// on Start and when repositionNow is set (at the next Update) or Reposition is called.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public delegate void OnReposition();
    public enum Arrangement { Horizontal, Vertical }
    public enum Sorting { None, Alphabetic, Horizontal, Vertical }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    public UIWidget.Pivot pivot = UIWidget.Pivot.TopLeft;
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    public bool hideInactive = true;
    [System.NonSerialized] public OnReposition onReposition;

    protected bool mReposition = false;
    protected bool mInitDone = false;

    public bool repositionNow
    {
        set
        {
            if (value)
            {
                mReposition = true;
                enabled = true;
            }
        }
    }

    // The children that get a cell, in cell order.
    public List<Transform> GetChildList()
    {
        Transform myTrans = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < myTrans.childCount; ++i)
        {
            Transform t = myTrans.GetChild(i);
            if (!hideInactive || NGUITools.GetActive(t.gameObject)) list.Add(t);
        }
        // Alphabetic order here is ordinal, by character code, so "B" sorts before "a"; NGUI sorts
        // names with string.Compare, which follows the current culture and puts "a" first.
        if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
        else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    protected void Start()
    {
        mInitDone = true;
        Reposition();
        enabled = false;
    }

    protected void Update()
    {
        if (mReposition) Reposition();
        enabled = false;
    }

    // Before Start, the layout waits for Start (children added meanwhile are laid out then).
    public void Reposition()
    {
        if (!mInitDone && NGUITools.GetActive(this))
        {
            mReposition = true;
            return;
        }
        mReposition = false;
        List<Transform> list = GetChildList();
        int x = 0, y = 0, maxX = 0, maxY = 0;
        foreach (Transform t in list)
        {
            float depth = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, depth)
                : new Vector3(cellWidth * y, -cellHeight * x, depth);
            maxX = Mathf.Max(maxX, x);
            maxY = Mathf.Max(maxY, y);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
        if (pivot != UIWidget.Pivot.TopLeft)
        {
            Vector2 po = NGUIMath.GetPivotOffset(pivot);
            float fx, fy;
            if (arrangement == Arrangement.Horizontal)
            {
                fx = NGUIMath.Lerp(0f, maxX * cellWidth, po.x);
                fy = NGUIMath.Lerp(-maxY * cellHeight, 0f, po.y);
            }
            else
            {
                fx = NGUIMath.Lerp(0f, maxY * cellWidth, po.x);
                fy = NGUIMath.Lerp(-maxX * cellHeight, 0f, po.y);
            }
            foreach (Transform t in list)
            {
                Vector3 pos = t.localPosition;
                pos.x -= fx;
                pos.y -= fy;
                t.localPosition = pos;
            }
        }
        if (onReposition != null) onReposition();
    }
}
