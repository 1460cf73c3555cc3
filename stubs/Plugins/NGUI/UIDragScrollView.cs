// Stand-in for NGUI's UIDragScrollView: marks a widget whose drags scroll the scroll view; the game only
// adds it and turns it on or off (the Player does not drag).
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
