// Stand-in for NGUI's UIScrollView: moves the clipping panel it sits on (content follows, the clip region
// moves the other way) to show another part of its widgets; Scroll gives it momentum that dies down over frames.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

    public Movement movement = Movement.Horizontal;
    public Vector2 customMovement = new Vector2(1f, 0f);
    public UIWidget.Pivot contentPivot = UIWidget.Pivot.TopLeft;
    public float scrollWheelFactor = 0.25f;
    public float dampenStrength = 9f;
    public bool considerInactive = false;

    UIPanel mPanel;
    Vector3 mMomentum = Vector3.zero;
    float mScroll = 0f;

    public UIPanel panel
    {
        get
        {
            if (mPanel == null) mPanel = GetComponent<UIPanel>();
            return mPanel;
        }
    }

    public bool canMoveHorizontally
    {
        get { return movement == Movement.Horizontal || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.x != 0f); }
    }

    public bool canMoveVertically
    {
        get { return movement == Movement.Vertical || movement == Movement.Unrestricted || (movement == Movement.Custom && customMovement.y != 0f); }
    }

    // Shows the content from its contentPivot corner (top-left by default).
    public void ResetPosition()
    {
        if (NGUITools.GetActive(this))
        {
            Vector2 pv = NGUIMath.GetPivotOffset(contentPivot);
            SetDragAmount(pv.x, 1f - pv.y, false);
            SetDragAmount(pv.x, 1f - pv.y, true);
        }
    }

    // Shows the part of the content at x (0 left .. 1 right) and y (0 top .. 1 bottom).
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
        DisableSpring();
        Vector3 min, max;
        NGUIMath.CalculateRelativeWidgetBounds(transform, transform, considerInactive, out min, out max);
        if (min.x == max.x || min.y == max.y) return;

        Vector4 clip = panel.finalClipRegion;
        float hx = clip.z * 0.5f;
        float hy = clip.w * 0.5f;
        float left = min.x + hx;
        float right = max.x - hx;
        float bottom = min.y + hy;
        float top = max.y - hy;
        if (panel.clipping == UIPanel.Clipping.SoftClip)
        {
            left -= panel.clipSoftness.x;
            right += panel.clipSoftness.x;
            bottom -= panel.clipSoftness.y;
            top += panel.clipSoftness.y;
        }
        float ox = NGUIMath.Lerp(left, right, x);
        float oy = NGUIMath.Lerp(top, bottom, y);

        if (!updateScrollbars)
        {
            Vector3 pos = transform.localPosition;
            if (canMoveHorizontally) pos.x += clip.x - ox;
            if (canMoveVertically) pos.y += clip.y - oy;
            transform.localPosition = pos;
        }
        if (canMoveHorizontally) clip.x = ox;
        if (canMoveVertically) clip.y = oy;
        Vector4 cr = panel.baseClipRegion;
        panel.clipOffset = new Vector2(clip.x - cr.x, clip.y - cr.y);
    }

    // Moves the content by relative (local units); the clip region moves the other way.
    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        Vector2 co = panel.clipOffset;
        co.x -= relative.x;
        co.y -= relative.y;
        panel.clipOffset = co;
    }

    public void MoveAbsolute(Vector3 absolute)
    {
        Vector3 a = transform.InverseTransformPoint(absolute);
        Vector3 b = transform.InverseTransformPoint(Vector3.zero);
        MoveRelative(a - b);
    }

    // As the mouse wheel does: adds momentum along the movement axis.
    public void Scroll(float delta)
    {
        if (enabled && NGUITools.GetActive(gameObject) && scrollWheelFactor != 0f)
        {
            DisableSpring();
            if ((mScroll < 0f) != (delta < 0f)) mScroll = 0f;
            mScroll += delta * scrollWheelFactor;
        }
    }

    // Places the content from the scroll bars; this stand-in has no scroll bars, so there is nothing to follow.
    public void UpdatePosition() { }

    public void DisableSpring()
    {
        SpringPanel sp = GetComponent<SpringPanel>();
        if (sp != null) sp.enabled = false;
    }

    protected void LateUpdate()
    {
        float delta = RealTime.deltaTime;
        if (mMomentum.magnitude > 0.0001f || mScroll != 0f)
        {
            float s = mScroll * 0.05f;
            if (movement == Movement.Horizontal) mMomentum -= transform.TransformDirection(new Vector3(s, 0f, 0f));
            else if (movement == Movement.Vertical) mMomentum -= transform.TransformDirection(new Vector3(0f, s, 0f));
            else if (movement == Movement.Unrestricted) mMomentum -= transform.TransformDirection(new Vector3(s, s, 0f));
            else mMomentum -= transform.TransformDirection(new Vector3(s * customMovement.x, s * customMovement.y, 0f));
            mScroll = NGUIMath.SpringLerp(mScroll, 0f, 20f, delta);
            Vector3 offset = NGUIMath.SpringDampen(ref mMomentum, dampenStrength, delta);
            MoveAbsolute(offset);
            if (mMomentum.magnitude < 0.0001f && System.Math.Abs(mScroll) < 0.0001f)
            {
                mMomentum = Vector3.zero;
                mScroll = 0f;
            }
        }
    }
}
