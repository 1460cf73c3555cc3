// Stand-in for NGUI's UIPanel: holds widgets; a clipping panel shows only its clip region
// (baseClipRegion moved by clipOffset), and moving the region calls onClipMove.
using UnityEngine;

public class UIPanel : UIRect
{
    // NGUI's UIDrawCall.Clipping.
    public enum Clipping { None, TextureMask, SoftClip, ConstrainButDontClip }
    public delegate void OnClippingMoved(UIPanel panel);

    [System.NonSerialized] public OnClippingMoved onClipMove;
    public int depth = 0;
    public Clipping clipping = Clipping.None;
    // Clip region in local space: center x, center y, width, height.
    public Vector4 baseClipRegion = new Vector4(0f, 0f, 300f, 200f);
    public Vector2 clipSoftness = new Vector2(4f, 4f);
    [SerializeField] Vector2 mClipOffset = Vector2.zero;
    [SerializeField] float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set
        {
            if (Mathf.Abs(mClipOffset.x - value.x) > 0.001f || Mathf.Abs(mClipOffset.y - value.y) > 0.001f)
            {
                mClipOffset = value;
                if (onClipMove != null) onClipMove(this);
            }
        }
    }

    // The clip region after the offset: center x, center y, width, height.
    public Vector4 finalClipRegion
    {
        get { return new Vector4(baseClipRegion.x + mClipOffset.x, baseClipRegion.y + mClipOffset.y, baseClipRegion.z, baseClipRegion.w); }
    }

    // A clipping panel's sides are its clip region's; an unclipped panel's are the screen's, in its UIRoot's units.
    public override Vector3[] GetSides(Transform relativeTo)
    {
        Transform space = transform;
        Vector4 r = finalClipRegion;
        if (clipping == Clipping.None)
        {
            UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
            if (root != null) space = root.transform;
            float h = root != null ? root.activeHeight : Screen.height;
            r = new Vector4(0f, 0f, h * Screen.width / Screen.height, h);
        }
        float x0 = r.x - r.z * 0.5f, x1 = r.x + r.z * 0.5f, y0 = r.y - r.w * 0.5f, y1 = r.y + r.w * 0.5f;
        Vector3[] sides = { new Vector3(x0, r.y, 0f), new Vector3(r.x, y1, 0f), new Vector3(x1, r.y, 0f), new Vector3(r.x, y0, 0f) };
        for (int i = 0; i < 4; ++i)
        {
            sides[i] = space.TransformPoint(sides[i]);
            if (relativeTo != null) sides[i] = relativeTo.InverseTransformPoint(sides[i]);
        }
        return sides;
    }
}
