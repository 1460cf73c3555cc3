// Stand-in for EasyTouch 3.x: the touch-gesture component and its static gesture events. The
// host (the Player) raises a one-finger tap with RaiseTap, for touches on the scene
// (touches on NGUI widgets, which enabledNGuiMode/nGUICameras/nGUILayers name, go to NGUI).
using System.Collections.Generic;
using UnityEngine;

public class Gesture
{
    public Vector2 position;
    public int touchCount;
}

public class EasyTouch : MonoBehaviour
{
    public delegate void TouchStartHandler(Gesture gesture);
    public delegate void TouchDownHandler(Gesture gesture);
    public delegate void TouchUpHandler(Gesture gesture);
    public delegate void DragHandler(Gesture gesture);
    public delegate void DragEndHandler(Gesture gesture);
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);
    public delegate void PinchEndHandler(Gesture gesture);

    public static event TouchStartHandler On_TouchStart;
    public static event TouchDownHandler On_TouchDown;
    public static event TouchUpHandler On_TouchUp;
    public static event DragHandler On_Drag;
    public static event DragEndHandler On_DragEnd;
    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
    public static event PinchEndHandler On_PinchEnd;

    public static EasyTouch instance;

    public bool enabledNGuiMode;
    public List<Camera> nGUICameras = new List<Camera>();
    public LayerMask nGUILayers;

    public void Awake()
    {
        instance = this;
    }

    // A one-finger tap at a screen position: touch start, down, up.
    public static void RaiseTap(Vector2 position)
    {
        Gesture gesture = new Gesture { position = position, touchCount = 1 };
        if (On_TouchStart != null) On_TouchStart(gesture);
        if (On_TouchDown != null) On_TouchDown(gesture);
        if (On_TouchUp != null) On_TouchUp(gesture);
    }
}
