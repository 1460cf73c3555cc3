// Stand-in for NGUI's SpringPanel: springs a clipping panel to a target position (moving its clip offset
// the other way), then calls onFinished.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
    public delegate void OnFinished();

    static public SpringPanel current;

    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    [System.NonSerialized] public OnFinished onFinished;

    protected void Update()
    {
        float delta = RealTime.deltaTime;
        bool trigger = false;
        Vector3 before = transform.localPosition;
        Vector3 after = NGUIMath.SpringLerp(before, target, strength, delta);
        if ((after - target).sqrMagnitude < 0.01f)
        {
            after = target;
            enabled = false;
            trigger = true;
        }
        transform.localPosition = after;
        // NGUI also refreshes the dragged scroll view's scroll bars after each step, while this
        // stub only moves the clip offset.
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector3 offset = after - before;
            Vector2 cr = panel.clipOffset;
            cr.x -= offset.x;
            cr.y -= offset.y;
            panel.clipOffset = cr;
        }
        if (trigger && onFinished != null)
        {
            current = this;
            onFinished();
            current = null;
        }
    }

    static public SpringPanel Begin(GameObject go, Vector3 pos, float strength)
    {
        SpringPanel sp = go.GetComponent<SpringPanel>();
        if (sp == null) sp = go.AddComponent<SpringPanel>();
        sp.target = pos;
        sp.strength = strength;
        sp.onFinished = null;
        sp.enabled = true;
        return sp;
    }
}
