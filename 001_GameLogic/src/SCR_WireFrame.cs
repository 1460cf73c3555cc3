/*
 * Animates a highlight frame. It steps from its start rectangle toward a target rectangle and
 * position in m_uScaleCount-1 jumps, one jump per configured interval. It then pauses, snaps back
 * and repeats without end. SetWireFrame starts the loop and registers the target with
 * CSCommuicationPosMgr, and OnDestroy clears that registration.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_WireFrame : MonoBehaviour
{
    public  UILabel _Tip;

    private  float m_fInitWidth;
    private  float m_fInitHeight;

    private  float m_fStartTime;
    private  float m_fTimeCount;
    private  float m_fPauseTime;
    private  float m_fDeltaTime;

    private bool m_bWireScale;
    private  bool m_bPause;

    private  Vector3 m_vecInitPos;
    private  Vector3 m_vecDeltaPos;
    private  Vector3 m_vecInitScale;
    private  Vector3 m_vecDeltaScale;
    private  Vector3 m_vecTempScale;

    private UISprite m_spriteWire;

    private  int m_uCount;
    private  int m_uScaleCount;
   
    void Awake()
    {
        m_bWireScale = false;
        m_bPause = false;
        m_fDeltaTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("线框缩放频率");
        m_fPauseTime = I_Unity2Dll.RetMainLineValueCfgFloatNum("线框停顿时间");
        m_uScaleCount = I_Unity2Dll.RetMainLineValueCfgNum("线框显示次数");

        m_vecInitPos = transform.localPosition;
        // The scale is relative to the starting size, and sizes are written in whole pixels from
        // the initial width and height.
        m_vecInitScale = Vector3.one;

        m_spriteWire = GetComponent<UISprite>();

    }

    public void  SetWireFrame(Vector3 targetPos, float fWidth, float fHeight, float fInitWidth, float fInitHeight)
    {
        m_fInitWidth = fInitWidth;
	    m_fInitHeight = fInitHeight;
        
        m_spriteWire.width = (int)m_fInitWidth;
        m_spriteWire.height = (int)m_fInitHeight;

        Vector3 vecScale = new Vector3(fWidth / m_fInitWidth, fHeight / m_fInitHeight, 1f);
        // Splits the change into m_uScaleCount-1 equal steps. With a count of 5, a start width of
        // 100 and a target of 300, each step adds 0.5 to the scale, giving 150, 200, 250 and then
        // 300.
        m_vecDeltaScale = (vecScale - m_vecInitScale) / (m_uScaleCount - 1);
        m_vecDeltaPos = (targetPos - m_vecInitPos) / (m_uScaleCount - 1);

        m_bWireScale = true;
        m_fStartTime = Time.realtimeSinceStartup;

        m_uCount = 1;

        CSCommuicationPosMgr.SetWireFrame(this, targetPos, fWidth, fHeight);
    }
	
	void Update () 
    {
	    if(m_bWireScale)
        {
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            // One step happens per m_fDeltaTime interval of real time.
            if (m_fTimeCount >= m_fDeltaTime)
            {
                m_fTimeCount = 0f;
                m_vecTempScale = m_vecInitScale + m_vecDeltaScale * m_uCount;
                m_spriteWire.width = (int)(m_vecTempScale.x * m_fInitWidth);
                m_spriteWire.height = (int)(m_vecTempScale.y * m_fInitHeight);
                transform.localPosition += m_vecDeltaPos;

                m_uCount++;
                m_fStartTime = Time.realtimeSinceStartup;
                // Stops exactly on the target after the last step, then enters the pause.
                if (m_uCount == m_uScaleCount)
                {
                    m_bWireScale = false;
                    m_bPause = true;
                }
            }
        }
        if(m_bPause)
        {
            // The pause is measured from the last step's time stamp.
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;
            if(m_fTimeCount >= m_fPauseTime)
            {
                // Snaps back to the start rectangle and restarts the steps from count 1.
                transform.localPosition = m_vecInitPos;
                m_spriteWire.width = (int)m_fInitWidth;
                m_spriteWire.height = (int)m_fInitHeight;
                m_bWireScale = true;
                m_bPause = false;
                m_uCount = 1;
                m_fStartTime = Time.realtimeSinceStartup;
            }
        }
	}

    void OnDestroy()
    {
        CSCommuicationPosMgr.SetNull();
    }
}
