/*
 * Handles the throw button in the salvage window. A click opens the card manager's prompt box, and
 * when SCR_Dll2Unity raises SetWinnerEvent, the matching card is marked as winner and a life ring
 * is thrown at a random point. Init must run before any click or winner event, because it caches
 * the card manager and derives the throw area and push radii from the configured cell length.
 * CreateLifeRing must also have run before a winner arrives, since Create configures that ring.
 * Cards within nine cell lengths of the landing point are marked as in range and given a random
 * push distance, which SCR_LifeRing later uses.
 */
using UnityEngine;
using GameLogic.Framework;

public class SCR_HelpBtn : MonoBehaviour {
    public GameObject _cardWndMgr;
    public GameObject _lifeParent;

    private SCR_CardWndMgr m_csCardWndMgr;
    private GameObject m_cardWnd;
    private GameObject m_liferingObj;
    private GameObject m_winnerObj;
    /// <summary>
    /// Flight time in seconds shared by the ring's motion and the shadow's tweens, so that both
    /// arrive together.
    /// </summary>
    private float m_fmoveTime = 1.5f;
    private float m_fClickInterval = 0.1f;
    private int   m_uLeft;
    private int   m_uRight;
    private int   m_uTop;
    private int   m_uBottom;
    /// <summary>
    /// Inner and outer push radii of seven and nine cell lengths; with a cell length of 10 they are
    /// 70 and 90.
    /// </summary>
    private int   m_uSevenStage;
    private int   m_uNineStage;
    private int   m_uStageLen;
    private GameObject m_shadow;
    private BoxCollider m_sprite;
    private float m_fOldStartTime;
    private float   m_fWidth;
    private float   m_fHeight;

	private void Awake ()
    {
        SCR_GuideMgr.RegisterGuide("开始打捞",DoGuide);
        SCR_Dll2Unity.CaptainWireFrameEvent += CaptainWireFrame;
        m_sprite = transform.GetComponent<BoxCollider>();
        // The collider size is read once here and later used as the wire frame's size.
        m_fWidth = m_sprite.size.x;
        m_fHeight = m_sprite.size.y;
    }
    private void Start()
    {
        SCR_Dll2Unity.SetWinnerEvent += SetWinner;
    }
    private void OnEnable()
    {
        SCR_GuideMgr.TriggerEvent("打捞界面");
    }
    public void Init()
    {
        m_csCardWndMgr = _cardWndMgr.GetComponent<SCR_CardWndMgr>();
        gameObject.GetComponent<BoxCollider>().enabled = true;
        m_uStageLen = I_Unity2Dll.RetMainLineValueCfgNum("救人范围的单位格子数");
        m_cardWnd = GameObject.Find("CardWnd");
        m_uSevenStage = m_uStageLen * 7;
        m_uNineStage = m_uStageLen * 9;
        // The throw area is the ±530 by ±200 field, the same limits SCR_LifeRing.Push applies,
        // shrunk by seven cell lengths on each side. With a cell length of 10 this gives left
        // -460, right 461, top 131 and bottom -130.
        m_uLeft = -530 + m_uStageLen * 7;
        m_uRight = 530 - m_uStageLen * 7 + 1;
        m_uTop = 200 - m_uStageLen * 7 + 1;
        m_uBottom = -200 + m_uStageLen * 7;
    }
    private void DoGuide(string sGuideName)
    {
        I_Unity2Dll.ResetClientDataInfo("已完成指引");
        Debug.Log(sGuideName);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    private void CaptainWireFrame()
    {
        // The wire frame is drawn around the first child, converted into the mainline root's
        // space.
        Vector3 vecLocalPos = SCR_MainLineRoot.f_instance.f_transfrom.InverseTransformPoint(transform.GetChild(0).position);
        CSWireFrame.CreateWireFrame(vecLocalPos, m_fWidth, m_fHeight, CSWireFrame.TipPos.Up, "消耗打捞卷\n进行一次打捞");
    }
    private void OnClick()
    {
        // 防止连续点击
        if (m_fOldStartTime != 0 &&
        Time.realtimeSinceStartup - m_fOldStartTime < m_fClickInterval)
        {
            return;
        }
        m_fOldStartTime = Time.realtimeSinceStartup;

        InvokeBuyPromptBox();
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "开始打捞":
                SCR_GuideMgr.DestroyGuideMark();
                SCR_GuideMgr.CanFinishGuide();
                break;
        }
        // "打捞界面" is triggered on every accepted click, after the guide step above may have been
        // finished.
        SCR_GuideMgr.TriggerEvent("打捞界面");
    }
    private void InvokeBuyPromptBox()
    {
        m_csCardWndMgr._promptBox.SetActive(true);
        m_csCardWndMgr.f_aniPromptBox.Play("Birth");
        m_csCardWndMgr.ShowOrHideBtn(m_csCardWndMgr._promptBox,true);
        m_csCardWndMgr.SetText("抛救生圈");
    }
    public void ClickHelpBtn()
    {
        // SCR_DilogWnd.StartToChangeTicket sets this consume type to 1 before a paid draw.
        I_Unity2Dll.SaveCardInfo(m_csCardWndMgr.f_uConsumeType);
    }
    // 设置救生圈目标
    void SetWinner(int uWinnerIndex, bool bIsHeroStone)
    {
        // Every card with a matching index is flagged. m_winnerObj ends on the last match and
        // keeps its previous value when nothing matches.
        for (int i = 0; i < m_csCardWndMgr.f_cardObj.Count; ++i)
        {
            SCR_CardItem csItem = m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>();
            if (csItem.f_uIndex == uWinnerIndex)
            {
                //有救生圈标记
                csItem.f_bIsWinner = true;
                csItem.f_bIsChangeStone = bIsHeroStone;
                m_winnerObj = m_csCardWndMgr.f_cardObj[i];
            }
        }
        // Create does nothing while m_winnerObj is null, but RefreshWnd still runs.
        Create();
        m_csCardWndMgr.RefreshWnd(m_winnerObj);
    }
    private void Create()
    {
        if (m_winnerObj != null)
        {
            // 投掷阴影
            m_shadow = I_Unity2Dll.CreateGameObject("LifeShadow");
            m_shadow.transform.parent = _lifeParent.transform;
            m_shadow.transform.localPosition = Vector3.zero;
            m_shadow.transform.localScale = new Vector3(1f, 1f, 1f);
            //目标目的地
            Vector3 vecLifePos = m_csCardWndMgr.RandomPos(m_uLeft,m_uRight,m_uTop,m_uBottom, 10, true);
            Vector3 targetPos = vecLifePos - _cardWndMgr.transform.InverseTransformPoint(_lifeParent.transform.position);
            //圈定范围内的星星
            InitInRangeItem(vecLifePos);
            SCR_LifeRing cslife = m_liferingObj.GetComponent<SCR_LifeRing>();
            cslife.f_fTime = m_fmoveTime;
            cslife.f_winnerObj = m_winnerObj;
            cslife.f_gameObjTargetPos = targetPos;
            cslife.f_sourcePos = m_liferingObj.transform.localPosition;
            // The setters above must run before Init, which derives the ring's accelerations from
            // them.
            cslife.Init();
            
            SCR_CardItem csItem = m_winnerObj.GetComponent<SCR_CardItem>();
            csItem.f_bIsWinner = true;
            //投掷动画
            TweenScale.Begin(m_liferingObj, m_fmoveTime, new Vector3(0.5f, 0.5f, 0.5f));
            TweenPosition.Begin(m_shadow, m_fmoveTime, targetPos);
            TweenScale.Begin(m_shadow, m_fmoveTime, new Vector3(0.4f, 0.4f, 0.4f));
        }
    }
    private void InitInRangeItem(Vector3 vecLifePos)
    {
        for (int i = 0; i < m_csCardWndMgr.f_cardObj.Count; ++i)
        {
            float fDistance = Vector3.Distance(m_csCardWndMgr.f_cardObj[i].transform.localPosition, vecLifePos);
            if (fDistance < m_uNineStage)
            {
                //中心周围的物体
                SCR_CardItem csItem = m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>();
                csItem.f_bIsInRange = true;
            }
        }
        for (int i = 0; i < m_csCardWndMgr.f_cardObj.Count; ++i)
        {
            SCR_CardItem csCardItem = m_csCardWndMgr.f_cardObj[i].GetComponent<SCR_CardItem>();
            if (csCardItem.f_bIsInRange)
            {
                float fDistance = Vector3.Distance(m_csCardWndMgr.f_cardObj[i].transform.localPosition, vecLifePos);
                //为中心周围物体设置目标距离
                if (fDistance > m_uSevenStage && fDistance < m_uNineStage)
                {
                    csCardItem.f_fPushTargetDis = UnityEngine.Random.Range((int)fDistance, m_uNineStage);
                }
                else
                {
                    csCardItem.f_fPushTargetDis = UnityEngine.Random.Range(m_uSevenStage, m_uNineStage);
                }
            }
        }
    }
    public void CreateLifeRing()
    {
        GameObject tempObj = I_Unity2Dll.CreateGameObject("Lifering");
        tempObj.transform.parent = _lifeParent.transform;
        tempObj.transform.localPosition = Vector3.zero;
        tempObj.transform.localScale = Vector3.one;
        UISprite ringSprite = tempObj.GetComponent<UISprite>();
        ringSprite.depth = 94;
        SCR_LifeRing csLife = tempObj.GetComponent<SCR_LifeRing>();
        // The ring waits without moving until Create configures it and calls Init, which sets it
        // moving.
        csLife.f_bIsToMove = false;
        m_liferingObj = tempObj;
    }

    public GameObject f_liferingObj
    {
        get { return m_liferingObj; }
    }
    public GameObject f_winnerObj
    {
        get { return m_winnerObj; }
    }
    public GameObject f_shadow
    {
        get { return m_shadow; }
    }
    private void OnDestroy()
    {
        SCR_Dll2Unity.SetWinnerEvent -= SetWinner;
        SCR_GuideMgr.UnRegisterGuide("开始打捞");
        SCR_Dll2Unity.CaptainWireFrameEvent -= CaptainWireFrame;
    }
}
