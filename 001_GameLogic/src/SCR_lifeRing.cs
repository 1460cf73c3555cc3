/*
 * Moves a thrown life ring along a parabola, then pushes nearby cards away and starts the result
 * step. Init, which SCR_HelpBtn.Create calls after the time, winner, target and source setters,
 * solves for a constant acceleration on each axis. That acceleration lets the ring start at fixed
 * speeds and still reach the target after m_fTime seconds. Update then runs three phases on the
 * elapsed time: the flight; a one-second push phase with a sound, shadow removal and a briefly
 * shown first child; and a final phase. The final phase sets each card's stages and speeds once
 * and asks the card manager for the top four and winner once.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_LifeRing : MonoBehaviour {
    private GameObject m_cardWndMgr;
    private SCR_CardWndMgr m_csCardWndMgr;
	private float m_fTime;
	private float m_fTimeCount;
	private GameObject m_winObj;
    private float m_fInitialSpeedX = 20f;        //x轴初速度
    private float m_fInitialSpeedY = 500f;       //y轴初速度
    private bool m_bFlag = false;
    private Vector3 m_gameObjTargetPos;
    private Vector3 m_sourcePos;
    private float m_fAccelerationX;
    private float m_fAccelerationY;
    private int m_uStageLen;
    private bool m_bIsToMove = false;
    private bool m_bCanActive = true;
    /// <summary>
    /// Length in seconds of the push phase that follows the flight.
    /// </summary>
    private float m_fPushTime = 1f;
    /// <summary>
    /// Cleared after the first InitValue, so card values are computed only once.
    /// </summary>
    private bool m_bIsInit = true;
    /// <summary>
    /// Cleared once the card manager's GetTopFourAndWinner has been called, so that call happens
    /// only once.
    /// </summary>
    private bool flag = true;
    private bool m_bIsFallInWater;
	
    public void Init()
    {
        m_cardWndMgr = GameObject.Find("CardWndMgr");
        m_csCardWndMgr = m_cardWndMgr.GetComponent<SCR_CardWndMgr>();
                
        // Distances keep their sign, so movement runs from the source toward the target.
        float fDistanceX = m_gameObjTargetPos.x - m_sourcePos.x;
        // With m_fTime 1.5 and a target 100 units to the right, a = 2 × (100 − 20 × 1.5) / 2.25 ≈
        // 62.2, and then 20 × 1.5 + 62.2 × 2.25 / 2 = 100. m_fTime must be above zero, since the
        // formula divides by its square.
        m_fAccelerationX = GetAcceleration(fDistanceX, m_fInitialSpeedX, m_fTime);

        float fDistanceY = m_gameObjTargetPos.y - m_sourcePos.y;
        // With equal source and target heights, the upward start speed of 500 gives a ≈ −666.7.
        // The ring then rises to about 187.5 at 0.75 s and falls back to the target height at 1.5
        // s.
        m_fAccelerationY = GetAcceleration(fDistanceY, m_fInitialSpeedY, m_fTime);

        m_uStageLen = I_Unity2Dll.RetMainLineValueCfgNum("救人范围的单位格子数");
        m_bIsToMove = true; 
        I_Unity2Dll.PlaySound("抛下救生圈");
    }

    private void InvokeSetActive()
    {
        gameObject.transform.GetChild(0).gameObject.SetActive(false);
    }
	// Update is called once per frame
	void Update () {
        if (m_bIsToMove)
        {
            m_fTimeCount += Time.deltaTime;
            //投掷过程的移动
            if (m_fTimeCount < m_fTime)
            {
                float fDistanceX = GetDistance(m_fInitialSpeedX, m_fAccelerationX, m_fTimeCount);
                float fDistanceY = GetDistance(m_fInitialSpeedY, m_fAccelerationY, m_fTimeCount);
                
                // The position is always recomputed as source plus displacement rather than added
                // to each frame, so the path does not depend on frame rate; z is kept at 0.
                gameObject.transform.localPosition = new Vector3(m_sourcePos.x + fDistanceX,
                                                    m_sourcePos.y + fDistanceY, 0);
            }
            //到达指定位置后的推开动画
            if (m_fTimeCount > m_fTime && m_fTimeCount < m_fTime + m_fPushTime)
            {
                // The sound and DelShadow run only on the first push frame.
                if (!m_bIsFallInWater) 
                {
                    m_bIsFallInWater = true;
                    I_Unity2Dll.PlaySound("救生圈入水");
                    m_csCardWndMgr.DelShadow();
                    
                }
                Push();
                if (m_bCanActive)
                {
                    gameObject.transform.GetChild(0).gameObject.SetActive(true);
                    // Child 0 is shown once and hidden again 0.8 s later.
                    Invoke("InvokeSetActive", 0.8f);
                    m_bCanActive = false;
                }
            }
            //推开阶段完成
            if (m_fTimeCount >= m_fTime + m_fPushTime && !m_bFlag && m_winObj!= null)
            {
                //随机投掷点
                if (m_bIsInit)
                {
                    // The ring's position plus its parent's local position is the same sum that
                    // Push compares against card positions.
                    InitValue(gameObject.transform.localPosition+gameObject.transform.parent.localPosition);
                }
                
                GetTopFourAndWinner();
            }
        }
	}

    private void GetTopFourAndWinner()
    {
        // 正在跳过
        if (m_csCardWndMgr.f_bIsClickSkipBtn == true)
        {
            return;
        }
        if (flag == true)
        {
            m_csCardWndMgr.GetTopFourAndWinner();
        }
        flag = false;
    }

    //获得某个方向上的位移
    private float GetDistance(float finitialSpeed,float acceleration,float time)
    {
        float distanceValue = 0;
        // Displacement under constant acceleration: s = v·t + a·t²/2.
        distanceValue = finitialSpeed * time + acceleration * time * time / 2;
        return distanceValue;
    }
    //获得加速度
    private float GetAcceleration(float fDistance, float finitialSpeed, float time)
    {
        float fAcceleration = 0;
        fAcceleration = 2*(fDistance - finitialSpeed * time) / (time * time);
        return fAcceleration;
    }
    //推开除掉落点外的项
    private void Push()
    {
        for (int i = 0; i < m_csCardWndMgr.f_cardObj.Count; ++i)
        {
            SCR_CardItem csItem =m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>();
            float distance = Vector3.Distance(gameObject.transform.localPosition + gameObject.transform.parent.localPosition, m_csCardWndMgr.f_cardObj[i].transform.localPosition);
            float Xlimit = m_csCardWndMgr.f_cardObj[i].transform.localPosition.x;
            float Ylimit = m_csCardWndMgr.f_cardObj[i].transform.localPosition.y;
            // Only in-range cards that are nearer than their push distance and inside ±530 by ±200
            // move. A card therefore stops once it reaches its target distance or the field edge.
            if (csItem.f_bIsInRange == true && distance < csItem.f_fPushTargetDis && 
                Xlimit > - 530 && Xlimit < 530 && Ylimit > -200 && Ylimit < 200)
            {
                Vector3 direction = m_csCardWndMgr.f_cardObj[i].transform.localPosition - (gameObject.transform.localPosition + gameObject.transform.parent.localPosition);
                // The speed is f_fPushTargetDis / m_fPushTime per second, so with one second a
                // target of 80 moves the card 80 units per second away from the ring. A card
                // exactly at the ring's position has a zero direction and stays put.
                m_csCardWndMgr.f_cardObj[i].transform.localPosition += Time.deltaTime * direction.normalized * 
                    (csItem.f_fPushTargetDis / m_fPushTime);
            }
        }
    }
    public void InitValue(Vector3 goalVec)
    {
        if(m_bIsInit)
        {
            InitCardItemValue(goalVec);
        }
        m_bIsInit = false;
    }
    
    private  void InitCardItemValue(Vector3 helpVec)
    {
        SCR_CardItem csWinner = m_winObj.GetComponent<SCR_CardItem>();       
        // The winner gets a fixed 7 stages and a project taken from type "C".
        csWinner.f_uAllStage = 7;
        csWinner.f_fProjectIndex = I_Unity2Dll.GetProjectByType("C");//原项目速度
        csWinner.f_fStageSpeed = I_Unity2Dll.GetStageSpeed(csWinner.f_fProjectIndex, 1);//航行速度
        for (int i = 0; i < m_csCardWndMgr.f_cardObj.Count; ++i)
        {
            SCR_CardItem csCardItem = m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>();
            bool bIsWinner = m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>().f_bIsWinner;
            if (!bIsWinner)
            {
                //不为救生圈时
                Vector3 otherCardTransform = m_csCardWndMgr.f_cardObj[i].transform.localPosition;
                float fDistance = Vector3.Distance(otherCardTransform, helpVec);
                // The cast binds before the division, so a card 95.7 units away with a cell length
                // of 10 gets 95 / 10 = 9 stages.
                csCardItem.f_uAllStage = (int)fDistance / m_uStageLen;
                // Each non-winner's project comes from the winner's stage count and project, not
                // from its own stage count computed above.
                csCardItem.f_fProjectIndex = I_Unity2Dll.GetProjectByTime(csWinner.f_uAllStage, csWinner.f_fProjectIndex);
                csCardItem.f_fStageSpeed = I_Unity2Dll.GetStageSpeed(csCardItem.f_fProjectIndex, 1);
            }
        }
    }
    public float f_fTime
    {
        set { this.m_fTime = value; }
    }
    public GameObject f_winnerObj
    {
        set { this.m_winObj = value; }
    }
    public Vector3 f_gameObjTargetPos
    {
        get { return m_gameObjTargetPos; }
        set { this.m_gameObjTargetPos = value; }
    }
    public Vector3 f_sourcePos
    {
        set { this.m_sourcePos = value; }
    }
    public bool f_bIsToMove
    {
        get { return m_bIsToMove; }
        set { this.m_bIsToMove = value; }
    }
}
