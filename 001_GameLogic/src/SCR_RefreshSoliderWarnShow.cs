/*
 * A refresh warning. It bumps the battle stage counter, shows the new stage and plays its
 * animation. After 0.25 s it flies toward local position (310, 0, 0) at 650 units per second,
 * destroys itself on arrival and then runs the callback.
 */
using UnityEngine;

public class SCR_RefreshSoliderWarnShow : MonoBehaviour
{
    RefreshWarnCallBack m_callBack;
    Vector3 m_vecFinalPos = new Vector3(310, 0, 0);
    float m_fSpeed = 650;

    #region public Functions
    public void StartShowWarn(RefreshWarnCallBack callBack)
    {
        SCR_BattleDuration.f_instance.f_fCountDex += 1;
        m_callBack = callBack;
        Animation anim = GetComponent<Animation>();
        
        anim.Play("RefreshArnWarn");
        SCR_BattleDuration.f_instance.ShowCurStage(SCR_BattleDuration.f_instance.f_fCountDex);
        Invoke("StartFlashWarn", 0.25f);
    }
    #endregion

    bool m_bFly;
    #region Mono Functions
    // Update is called once per frame
    void Update()
    {
        if (m_bFly)
        {
            Vector3 vecOffset = m_vecFinalPos - transform.localPosition;
            // The arrival margin is 5 plus one frame's step, so the object stops instead of
            // overshooting; at 60 fps the step is about 10.8, so it stops within about 15.8 units.
            if (vecOffset.magnitude < 5 + (m_fSpeed * Time.deltaTime) )
            {
                // Destroy takes effect at the end of the frame, so the callback below still runs.
                Destroy(gameObject);
                if (null != m_callBack)
                {
                    m_callBack();
                }
            }
            else
            {
                transform.localPosition += vecOffset.normalized * m_fSpeed * Time.deltaTime;
            }
        }
    }
    #endregion

    void StartFlashWarn()
    {
        m_bFly = true;
    }
}
