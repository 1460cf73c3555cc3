// Stand-in for NGUI's UICenterOnChild: springs the scroll view above it so that a given child sits in the
// middle of the view, then calls onFinished.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    public float springStrength = 8f;
    [System.NonSerialized] public SpringPanel.OnFinished onFinished;

    GameObject mCenteredObject;


    public void CenterOn(Transform target)
    {
        UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
        if (target == null || sv == null || sv.panel == null)
        {
            mCenteredObject = null;
            return;
        }
        UIPanel panel = sv.panel;
        Transform panelTrans = panel.transform;
        mCenteredObject = target.gameObject;
        Vector4 clip = panel.finalClipRegion;
        Vector3 localOffset = panelTrans.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
        if (!sv.canMoveHorizontally) localOffset.x = 0f;
        if (!sv.canMoveVertically) localOffset.y = 0f;
        localOffset.z = 0f;
        SpringPanel.Begin(panel.gameObject, panelTrans.localPosition - localOffset, springStrength).onFinished = onFinished;
    }
}
