// Stand-in for NGUI's UIRect: the base of widgets and panels: alpha and the four edge anchors
// (each edge follows a point of its target's rectangle plus an offset, updated once or every frame).
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    public enum AnchorUpdate { OnEnable, OnUpdate }

    [System.Serializable]
    public class AnchorPoint
    {
        public Transform target;
        public float relative = 0f;
        public int absolute = 0;

        public AnchorPoint() { }
        public AnchorPoint(float relative) { this.relative = relative; }

        public UIRect rect { get { return target != null ? target.GetComponent<UIRect>() : null; } }

        // Middles of the target's left, top, right and bottom edges in relativeTo's space; null if the target has no rectangle.
        public Vector3[] GetSides(Transform relativeTo)
        {
            UIRect r = rect;
            return r != null ? r.GetSides(relativeTo) : null;
        }

        // Sets the offset so that the edge lands at localPos (x in parent's space).
        public void SetHorizontal(Transform parent, float localPos)
        {
            Vector3[] sides = GetSides(parent);
            if (sides != null)
            {
                float targetPos = NGUIMath.Lerp(sides[0].x, sides[2].x, relative);
                absolute = Mathf.FloorToInt(localPos - targetPos + 0.5f);
            }
            else
            {
                Vector3 targetPos = target.position;
                if (parent != null) targetPos = parent.InverseTransformPoint(targetPos);
                absolute = Mathf.FloorToInt(localPos - targetPos.x + 0.5f);
            }
        }

        // Where this edge lies in parent's space.
        public float GetPos(Transform parent, bool horizontal)
        {
            Vector3[] sides = GetSides(parent);
            if (sides != null)
                return (horizontal ? NGUIMath.Lerp(sides[0].x, sides[2].x, relative) : NGUIMath.Lerp(sides[3].y, sides[1].y, relative)) + absolute;
            Vector3 p = target.position;
            if (parent != null) p = parent.InverseTransformPoint(p);
            return (horizontal ? p.x : p.y) + absolute;
        }
    }

    public AnchorPoint leftAnchor = new AnchorPoint(0f);
    public AnchorPoint rightAnchor = new AnchorPoint(1f);
    public AnchorPoint bottomAnchor = new AnchorPoint(0f);
    public AnchorPoint topAnchor = new AnchorPoint(1f);
    public AnchorUpdate updateAnchors = AnchorUpdate.OnUpdate;
    bool mUpdateAnchors = true;

    public abstract float alpha { get; set; }

    public abstract Vector3[] GetSides(Transform relativeTo);

    public bool isAnchored
    {
        get { return leftAnchor.target != null || rightAnchor.target != null || bottomAnchor.target != null || topAnchor.target != null; }
    }

    // Anchors all four edges to go's rectangle: left/bottom to its left/bottom edge, right/top to its right/top edge, plus the offsets.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
        Transform t = go != null ? go.transform : null;
        leftAnchor.target = t;
        rightAnchor.target = t;
        bottomAnchor.target = t;
        topAnchor.target = t;
        leftAnchor.relative = 0f;
        rightAnchor.relative = 1f;
        bottomAnchor.relative = 0f;
        topAnchor.relative = 1f;
        leftAnchor.absolute = left;
        rightAnchor.absolute = right;
        bottomAnchor.absolute = bottom;
        topAnchor.absolute = top;
        UpdateAnchors();
    }

    public void UpdateAnchors()
    {
        mUpdateAnchors = false;
        if (isAnchored) OnAnchor();
    }

    protected virtual void OnAnchor() { }

    protected virtual void OnEnable() { mUpdateAnchors = true; }

    protected virtual void Update()
    {
        if (mUpdateAnchors || updateAnchors == AnchorUpdate.OnUpdate) UpdateAnchors();
    }
}
