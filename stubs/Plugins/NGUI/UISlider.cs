// Stand-in for NGUI's UISlider: a progress bar the player can drag (the game reads and sets its value).
// Drag(fraction) is a touch that presses the thumb (the bar if it has none), drags it to that fraction of the bar
// and lets go: OnPress(true), the new value, OnDrag, OnPress(false), as UICamera sends them.
using UnityEngine;

public class UISlider : UIProgressBar
{
    public void Drag(float fraction)
    {
        GameObject go = thumb != null ? thumb.gameObject : gameObject;
        float old = value;
        UICamera.Notify(go, "OnPress", true);
        value = fraction;
        UICamera.Notify(go, "OnDrag", new Vector2(value - old, 0f));
        UICamera.Notify(go, "OnPress", false);
    }
}
