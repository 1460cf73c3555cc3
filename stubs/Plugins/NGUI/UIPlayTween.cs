// Stand-in for NGUI's UIPlayTween: when its object is clicked, plays the tweens on tweenTarget (forward).
using UnityEngine;

public class UIPlayTween : MonoBehaviour
{
    public GameObject tweenTarget;
    public bool includeChildren = false;
    public bool resetOnPlay = false;

    protected void OnClick()
    {
        if (!enabled) return;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        foreach (UITweener tw in tweens)
        {
            if (resetOnPlay) tw.ResetToBeginning();
            tw.PlayForward();
        }
    }
}
