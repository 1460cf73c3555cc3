/*
 * Shows the task goal panel. It stays for two seconds or until clicked, then shrinks and flies
 * over half a second to a fixed corner spot. After a configured countdown it shows the battle
 * start tips and clears all arms cooldowns. Update runs three phases (stop, fly, countdown), each
 * gated by a flag, and Start enters the first.
 */
using UnityEngine;
using GameLogic.Config.ExposeToUnity;
using GameLogic.Framework;

public class SCR_TaskGoals : MonoBehaviour
{
    public UILabel _labelDesc;
    public UILabel _labelGoal;

    private  Vector3 m_vecDeltaPos;
    private  Vector3 m_vecBeginPos;
    private  Vector3 m_vecEndPos;

    private  float m_fDeltaScale;
    private  float m_fEndScale;

    private  float m_fMoveTime;
    private  float m_fStopTime;
    private  float m_fStartTime;
    private  float m_fTimeCount;

    private  bool m_bFly;
    private  bool m_bStop;
    private  bool m_bStart;

    private float m_fTimer;

    private SCR_ArmsBtnCDMgr m_scrArmsBtnCDMgr;

	void Start () 
    {
        m_bFly = false;
        m_bStop = false;
        m_bStart = false;

        m_fMoveTime = 0.5f;
        m_fStopTime = 2f;
        m_fTimer = I_Unity2Dll.RetMainLineValueCfgFloatNum("任务开始间隔时间");

        m_fEndScale = I_Unity2Dll.RetMainLineValueCfgFloatNum("任务目标缩放比例");

        _labelGoal.text = I_StaticTextCfg.GetStaticText(10007);
        _labelDesc.text = I_StaticTextCfg.GetStaticText(10008);

        m_vecBeginPos = transform.localPosition;
        m_vecEndPos = new Vector3(-250f, 290f, 0);
        // Velocity per second, so position at elapsed t is begin plus delta times t.
        m_vecDeltaPos = (m_vecEndPos - m_vecBeginPos) / m_fMoveTime;

        // Scale drops linearly from 1 to the end scale. With an end scale of 0.5 the rate is 1 per
        // second, so the scale is 0.75 at 0.25 s.
        m_fDeltaScale = (1f - m_fEndScale) / m_fMoveTime;

        UIEventListener.Get(gameObject).onClick = ClickFunc;
        m_bStop = true;
        m_fStartTime = Time.realtimeSinceStartup;

        m_scrArmsBtnCDMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnCDMgr>();
	}

    void ClickFunc( GameObject go )
    {
        // Clicks only count during the stop phase, so the flight cannot be restarted.
        if(m_bStop)
        {
            Fly();
        }
    }

	void Update () 
    {
        if(m_bStop)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            if (m_fTimeCount > m_fStopTime)
            {
                Fly();
            }
        }

	    if(m_bFly)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            transform.localPosition = m_vecBeginPos + m_vecDeltaPos * m_fTimeCount;
            transform.localScale = Vector3.one * (1f - m_fDeltaScale * m_fTimeCount);

            if(m_fTimeCount >= m_fMoveTime)
            {
                FlyEnd();
            }
        }

        if(m_bStart)
        {
            // The countdown subtracts a fixed 0.02 each frame instead of real time, so a value of
            // 1.0 ends after 50 frames whatever the frame rate.
            m_fTimer -= 0.02f;
            if(m_fTimer <= 0)
            {
                // Reloads the interval for the next countdown.
                m_fTimer = I_Unity2Dll.RetMainLineValueCfgFloatNum("任务开始间隔时间");
                m_bStart = false;
                I_Unity2Dll.ShowBattleStartTips();
                m_scrArmsBtnCDMgr.ClearAllCD();
            }
        }

	}

    void Fly()
    {
        m_bStop = false;
        m_bFly = true;
        m_fStartTime = Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Snaps position and scale to their exact end values, then starts the countdown.
    /// </summary>
    void FlyEnd()
    {
        m_bFly = false;
        transform.localPosition = m_vecEndPos;
        transform.localScale = Vector3.one * m_fEndScale;

        m_bStart = true;
    }

}
