// Stand-in for NGUI's UIEventListener: receives the UICamera messages sent to its GameObject
// (OnClick, OnPress, OnDrag) and calls the delegates the game set on it.
using UnityEngine;

public class UIEventListener : MonoBehaviour
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void BoolDelegate(GameObject go, bool state);
    public delegate void VectorDelegate(GameObject go, Vector2 delta);

    // Delegates are not serialized: a copy of the object starts without them, as in Unity.
    [System.NonSerialized] public VoidDelegate onClick;
    [System.NonSerialized] public BoolDelegate onPress;
    [System.NonSerialized] public VectorDelegate onDrag;

    protected void OnClick() { if (onClick != null) onClick(gameObject); }

    protected void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }

    protected void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

    // The object's listener, added if it has none.
    static public UIEventListener Get(GameObject go)
    {
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener == null) listener = go.AddComponent<UIEventListener>();
        return listener;
    }
}
