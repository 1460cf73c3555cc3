/*
 * Counts live wave labels in a static counter and uses that count to stagger each label's slide-in
 * tween. InitPosition reads the count at the time it is called. On destroy, the label unregisters
 * from CSShowWaveLabelMgr, depths are reset, and the count drops but never below zero.
 */
using UnityEngine;
using GameLogic.InitData;

public class SCR_WaveLabel : MonoBehaviour
{
    static int ms_uCurCount = 0;

    private TweenPosition m_tweenPosition;

    void Awake()
    {
        ms_uCurCount++;
        m_tweenPosition = GetComponent<TweenPosition>();
    }
    public void InitPosition()
    {

        // Index is the count minus one, capped at 10; the third live label tweens from y -200 to y
        // 70 - 60 = 10.
        int uIndex = Mathf.Min(ms_uCurCount - 1, 10);
        if (m_tweenPosition != null)
        {
            m_tweenPosition.from = new Vector3(0, -uIndex * 100, 0);
            m_tweenPosition.to = new Vector3(0, 70 - uIndex * 30, 0);
        }
    }
    void OnDestroy()
    {
        CSShowWaveLabelMgr.RemoveTo(gameObject);
        CSShowWaveLabelMgr.ReSetDepth();

      

        ms_uCurCount--;
        if (ms_uCurCount < 0)
        {
            ms_uCurCount = 0;
        }
    }

}
