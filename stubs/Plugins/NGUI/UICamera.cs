// Stand-in for NGUI's UICamera: where taps enter the interface. Click(go) does for a tap on go what NGUI does for a
// touch that presses and releases on it: sets currentTouch/hoveredObject/lastHit, then sends OnPress(true),
// OnPress(false) and OnClick to go (its scripts, UIButton, UIEventListener). Raycast finds what is under a screen point.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public Vector2 lastPos;
        public Vector2 delta;
        public GameObject current;
        public GameObject pressed;
        public float pressTime;
    }

    static public List<UICamera> list = new List<UICamera>();
    static public MouseOrTouch currentTouch;
    static public GameObject hoveredObject;
    static public RaycastHit lastHit;

    // Layers whose colliders this camera sends events to (and'ed with the camera's culling mask).
    public int eventReceiverMask = -1;

    // The last tap: the object stays under the pointer until the pointer moves.
    static GameObject mTapObject;
    static Vector2 mTapPos;
    static RaycastHit mTapHit;

    protected void OnEnable() { list.Add(this); }

    protected void OnDisable() { list.Remove(this); }

    // As NGUI's mouse processing: the first UICamera looks each frame at what is under the pointer.
    protected void Update()
    {
        if (list.Count > 0 && list[0] == this && !Raycast(Input.mousePosition, out lastHit)) hoveredObject = null;
    }

    // What a tap at screen point inPos lands on: the nearest enabled collider that a UICamera's ray meets,
    // else the object last tapped at that point while it is still there; the hit is returned in hit.
    static public bool Raycast(Vector3 inPos, out RaycastHit hit)
    {
        foreach (UICamera cam in list)
        {
            Camera c = cam.GetComponent<Camera>();
            if (c == null || !cam.enabled || !c.enabled || !cam.gameObject.activeInHierarchy) continue;
            if (Physics.Raycast(c.ScreenPointToRay(inPos), out hit, c.farClipPlane - c.nearClipPlane, c.cullingMask & cam.eventReceiverMask))
            {
                hoveredObject = hit.collider.gameObject;
                return true;
            }
        }
        if (mTapObject != null && mTapObject.activeInHierarchy && mTapPos == (Vector2)inPos && IsHittable(mTapObject))
        {
            hit = mTapHit;
            hoveredObject = mTapObject;
            return true;
        }
        hit = new RaycastHit();
        return false;
    }

    // A disabled collider (a disabled UIButton) takes no taps.
    static bool IsHittable(GameObject go)
    {
        Collider col = go.GetComponent<Collider>();
        return col == null || col.enabled;
    }

    // A tap on go at the pointer (Input.mousePosition): press, release, click, as NGUI's touch processing does.
    static public void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        if (!IsHittable(go))
        {
            Debug.LogWarning("UICamera.Click: " + go.name + " has a disabled collider and takes no taps");
            return;
        }
        Vector2 pos = Input.mousePosition;
        mTapObject = go;
        mTapPos = pos;
        mTapHit = MakeHit(go.GetComponent<Collider>(), go.transform.position);
        lastHit = mTapHit;
        hoveredObject = go;
        currentTouch = new MouseOrTouch();
        currentTouch.pos = pos;
        currentTouch.lastPos = pos;
        currentTouch.current = go;
        currentTouch.pressed = go;
        currentTouch.pressTime = RealTime.time;

        Notify(currentTouch.pressed, "OnPress", true);
        Notify(currentTouch.pressed, "OnPress", false);
        // The click goes only to the object that was pressed, if the release did not take it away.
        if (currentTouch.pressed == currentTouch.current) Notify(currentTouch.pressed, "OnClick", null);
        currentTouch = null;
    }

    // Sends the message to go's components if go is still active.
    static public void Notify(GameObject go, string funcName, object obj)
    {
        if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }

    // RaycastHit's fields are set only by the engine stand-in; this fills them as a hit on col at point.
    static RaycastHit MakeHit(Collider col, Vector3 point)
    {
        object boxed = new RaycastHit();
        typeof(RaycastHit).GetProperty("collider").SetValue(boxed, col);
        typeof(RaycastHit).GetProperty("point").SetValue(boxed, point);
        return (RaycastHit)boxed;
    }
}
