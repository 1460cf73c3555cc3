// Stand-in for NGUI's UIWidget: a rectangle of width x height around its pivot, with color/alpha and depth.
// Nothing is drawn; the values are kept for the game (and the Player's `show`) to read.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public Color color = Color.white;
    public Pivot pivot = Pivot.Center;
    public int width = 100;
    public int height = 100;
    public int depth = 0;
    // Share of the rectangle that is drawn (x0, y0, x1, y1 from 0 to 1); progress bars shrink it.
    public Vector4 drawRegion = new Vector4(0f, 0f, 1f, 1f);

    public override float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    public Vector2 pivotOffset { get { return NGUIMath.GetPivotOffset(pivot); } }

    // The whole rectangle in local space: left, bottom, right, top.
    public Vector4 localRect
    {
        get
        {
            Vector2 po = pivotOffset;
            float x0 = -po.x * width;
            float y0 = -po.y * height;
            return new Vector4(x0, y0, x0 + width, y0 + height);
        }
    }

    // The drawn part of the rectangle in local space: left, bottom, right, top.
    public virtual Vector4 drawingDimensions
    {
        get
        {
            Vector4 r = localRect;
            return new Vector4(NGUIMath.Lerp(r.x, r.z, drawRegion.x), NGUIMath.Lerp(r.y, r.w, drawRegion.y),
                NGUIMath.Lerp(r.x, r.z, drawRegion.z), NGUIMath.Lerp(r.y, r.w, drawRegion.w));
        }
    }

    public virtual Texture mainTexture
    {
        get { return null; }
        set { throw new System.NotImplementedException(GetType() + " has no mainTexture setter"); }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }

    public override Vector3[] GetSides(Transform relativeTo)
    {
        Vector4 r = localRect;
        float cx = (r.x + r.z) * 0.5f;
        float cy = (r.y + r.w) * 0.5f;
        Vector3[] sides = { new Vector3(r.x, cy, 0f), new Vector3(cx, r.w, 0f), new Vector3(r.z, cy, 0f), new Vector3(cx, r.y, 0f) };
        for (int i = 0; i < 4; ++i)
        {
            sides[i] = transform.TransformPoint(sides[i]);
            if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }

    // Places the edges where the anchors say (unanchored edges stay), then derives position and size.
    protected override void OnAnchor()
    {
        Transform trans = transform;
        Transform parent = trans.parent;
        Vector3 pos = trans.localPosition;
        Vector2 pvt = pivotOffset;
        float lt = pos.x - pvt.x * width;
        float bt = pos.y - pvt.y * height;
        float rt = lt + width;
        float tt = bt + height;
        if (leftAnchor.target != null) lt = leftAnchor.GetPos(parent, true);
        if (rightAnchor.target != null) rt = rightAnchor.GetPos(parent, true);
        if (bottomAnchor.target != null) bt = bottomAnchor.GetPos(parent, false);
        if (topAnchor.target != null) tt = topAnchor.GetPos(parent, false);
        width = Mathf.FloorToInt(rt - lt + 0.5f);
        height = Mathf.FloorToInt(tt - bt + 0.5f);
        trans.localPosition = new Vector3(NGUIMath.Lerp(lt, rt, pvt.x), NGUIMath.Lerp(bt, tt, pvt.y), pos.z);
    }
}
