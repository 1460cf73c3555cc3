// Stand-in for NGUI's UIButtonMessage: a view-set component that, on a click of its GameObject, sends the
// message functionName to target (its own GameObject when unset), as the login view's tap surface does.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName)) return;
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
