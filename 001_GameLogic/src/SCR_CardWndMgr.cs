using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Scene;

/// <summary>
/// Salvage field of the card draw ("DrawCardWnd", node CardWnd/CardWndMgr): lays out the drawn
/// items, runs the throw prompt, the skip and close buttons, and hands the winner and the four
/// items nearest the lifebuoy to the race.
/// </summary>
public class SCR_CardWndMgr : MonoBehaviour
{
    public GameObject _drawCardWnd;         // 整个打捞界面，关闭时销毁
    public GameObject _itemParent;          // 打捞物品的父节点
    public SCR_HelpBtn _helpBtn;
    public SCR_DilogWnd _dilogWnd;
    public SCR_RaceMgr _raceMgr;
    public SCR_Cage _cage;
    public GameObject _promptBox;           // 抛救生圈确认框
    public UILabel _promptLabel;
    public GameObject _promptOkBtn;
    public GameObject _promptCancelBtn;
    public GameObject _changeTicketBtn;     // 对话中的钻石抽按钮
    public GameObject _giveUpBtn;           // 对话中的放弃按钮
    public UILabel _consumeLabel;           // 消耗数值
    public GameObject _skipBtn;
    public GameObject _closeBtn;

    private static SCR_CardWndMgr ms_instance;
    private List<GameObject> m_cardObj = new List<GameObject>();
    private GameObject m_winnerObj;
    private int m_uConsumeType;             // 0 打捞券, 1 钻石
    private bool m_bFlag;                   // 已进入赛跑
    private bool m_bIsClickSkipBtn;
    private bool m_bIsShowDialog;

    // The field the items float in is 1060 x 400 (x ±530, y ±200), as in SCR_HelpBtn and
    // SCR_LifeRing; items keep this margin from its border.
    private const int ITEM_MARGIN = 60;
    private const float ITEM_MIN_DISTANCE = 80f;

    void Awake()
    {
        ms_instance = this;
        SCR_Dll2Unity.DrawCardDisconnectionEvent += DrawCardDisconnection;
    }

    void Start()
    {
        UIEventListener.Get(_promptOkBtn).onClick = OnClickPromptOk;
        UIEventListener.Get(_promptCancelBtn).onClick = OnClickPromptCancel;
        UIEventListener.Get(_changeTicketBtn).onClick = OnClickChangeTicket;
        UIEventListener.Get(_giveUpBtn).onClick = OnClickGiveUp;
        UIEventListener.Get(_skipBtn).onClick = OnClickSkip;
        UIEventListener.Get(_closeBtn).onClick = OnClickClose;
    }

    /// <summary>
    /// sNeedLoadItem is the comma-separated list of DrawCardCfg indices drawn by the server;
    /// uCount and uGive are the draw count and the gift flag the cage shows.
    /// </summary>
    public void InitItem(string sNeedLoadItem, int uCount, int uGive)
    {
        Clear();
        m_bFlag = false;
        m_bIsClickSkipBtn = false;
        _skipBtn.GetComponent<UIButton>().isEnabled = false;
        _promptBox.SetActive(false);
        _cage.Init(uCount, uGive);
        // A diamond draw keeps the cost the dialog set; a ticket draw costs one ticket.
        if (m_uConsumeType == 0)
        {
            SetConsumeValue(1);
        }
        CloseBtnState(string.IsNullOrEmpty(SCR_GuideMgr.m_sCurGuide));

        string[] arrIndex = sNeedLoadItem.Split(',');
        for (int i = 0; i < arrIndex.Length; i++)
        {
            if (arrIndex[i] == "")
            {
                continue;
            }
            int uIndex = int.Parse(arrIndex[i]);
            GameObject goItem = I_Unity2Dll.CreateGameObject("CardItem");
            goItem.transform.parent = _itemParent.transform;
            goItem.transform.localScale = Vector3.one;
            goItem.transform.localPosition = RandomPos(-530 + ITEM_MARGIN, 530 - ITEM_MARGIN, 200 - ITEM_MARGIN, -200 + ITEM_MARGIN, 10, false);

            SCR_CardItem scrItem = goItem.GetComponent<SCR_CardItem>();
            scrItem.f_uIndex = uIndex;
            // A hero card shows the star level the player's copy has, 1 when not owned.
            CSHeroData heroData = CSHeroData.GetHeroData(I_Unity2Dll.GetItemName(uIndex));
            scrItem.f_uStarLevel = heroData != null ? heroData.f_uStarLevel : 1;
            scrItem.Init();
            scrItem.RandomRotate();
            scrItem.RandomPosition();
            m_cardObj.Add(goItem);
        }

        _helpBtn.Init();
        _helpBtn.CreateLifeRing();
        // The opening line of the story dialog shows once per window.
        if (!m_bIsShowDialog)
        {
            m_bIsShowDialog = true;
            _dilogWnd._dialogPanel.SetActive(true);
            _dilogWnd.ShowDialog();
        }
    }

    /// <summary>
    /// Random point with x in [uLeft, uRight) and y in [uBottom, uTop). Up to uTryTimes draws look
    /// for a point ITEM_MIN_DISTANCE away from the items already laid out (the winner left out);
    /// bIsWinnerPos puts the winner (the item SCR_HelpBtn flagged) on the point, so the lifebuoy
    /// lands on it.
    /// </summary>
    public Vector3 RandomPos(int uLeft, int uRight, int uTop, int uBottom, int uTryTimes, bool bIsWinnerPos)
    {
        GameObject goWinner = null;
        for (int i = 0; i < m_cardObj.Count; i++)
        {
            if (m_cardObj[i].GetComponent<SCR_CardItem>().f_bIsWinner)
            {
                goWinner = m_cardObj[i];
            }
        }
        Vector3 vecPos = Vector3.zero;
        for (int uTry = 0; uTry < uTryTimes; uTry++)
        {
            vecPos = new Vector3(Random.Range(uLeft, uRight), Random.Range(uBottom, uTop), 0);
            bool bIsFree = true;
            for (int i = 0; i < m_cardObj.Count; i++)
            {
                if (m_cardObj[i] != goWinner && Vector3.Distance(m_cardObj[i].transform.localPosition, vecPos) < ITEM_MIN_DISTANCE)
                {
                    bIsFree = false;
                    break;
                }
            }
            if (bIsFree)
            {
                break;
            }
        }
        if (bIsWinnerPos && goWinner != null)
        {
            goWinner.transform.localPosition = vecPos;
        }
        return vecPos;
    }

    /// <summary>
    /// The server has picked the winner and the throw has started: the prompt and the throw
    /// button go, and the skip button may jump straight to the reward.
    /// </summary>
    public void RefreshWnd(GameObject winnerObj)
    {
        m_winnerObj = winnerObj;
        _promptBox.SetActive(false);
        _helpBtn.GetComponent<BoxCollider>().enabled = false;
        _skipBtn.GetComponent<UIButton>().isEnabled = winnerObj != null;
        // The draw is paid; the next one costs a ticket again.
        m_uConsumeType = 0;
    }

    /// <summary>
    /// Called by the lifebuoy once its push is over: the winner and the four other items nearest
    /// the landing point go to the race.
    /// </summary>
    public void GetTopFourAndWinner()
    {
        m_bFlag = true;
        _skipBtn.GetComponent<UIButton>().isEnabled = false;
        GameObject goRing = _helpBtn.f_liferingObj;
        // The ring position plus its parent's local position puts it in the items' space.
        Vector3 vecRingPos = goRing.transform.localPosition + goRing.transform.parent.localPosition;

        List<GameObject> lstOther = new List<GameObject>();
        for (int i = 0; i < m_cardObj.Count; i++)
        {
            if (m_cardObj[i] != m_winnerObj)
            {
                lstOther.Add(m_cardObj[i]);
            }
        }
        lstOther.Sort((a, b) => Vector3.Distance(a.transform.localPosition, vecRingPos).CompareTo(Vector3.Distance(b.transform.localPosition, vecRingPos)));

        List<GameObject> lstTopFive = new List<GameObject>();
        lstTopFive.Add(m_winnerObj);
        for (int i = 0; i < 4 && i < lstOther.Count; i++)
        {
            lstTopFive.Add(lstOther[i]);
        }
        _raceMgr.RiseAni(lstTopFive, goRing);
    }

    public void DelShadow()
    {
        if (_helpBtn.f_shadow != null)
        {
            Destroy(_helpBtn.f_shadow);
        }
    }

    /// <summary>
    /// A loser of the race cries.
    /// </summary>
    public void DoCry(GameObject go)
    {
        go.GetComponent<SCR_CardItem>()._goCry.SetActive(true);
    }

    /// <summary>
    /// Removes the items, the lifebuoy and its shadow of the last draw.
    /// </summary>
    public void Clear()
    {
        for (int i = 0; i < m_cardObj.Count; i++)
        {
            Destroy(m_cardObj[i]);
        }
        m_cardObj.Clear();
        m_winnerObj = null;
        if (_helpBtn.f_liferingObj != null)
        {
            Destroy(_helpBtn.f_liferingObj);
        }
        DelShadow();
    }

    public void SetConsumeValue(int uValue)
    {
        _consumeLabel.text = uValue.ToString();
    }

    public void SetText(string sText)
    {
        _promptLabel.text = sText;
    }

    /// <summary>
    /// Shows or hides the buttons (children with a UIButton) of a box.
    /// </summary>
    public void ShowOrHideBtn(GameObject goBox, bool bIsShow)
    {
        foreach (Transform tran in goBox.transform)
        {
            if (tran.GetComponent<UIButton>() != null)
            {
                tran.gameObject.SetActive(bIsShow);
            }
        }
    }

    public void CloseBtnState(bool bIsEnable)
    {
        _closeBtn.GetComponent<UIButton>().isEnabled = bIsEnable;
    }

    /// <summary>
    /// The server refused the throw for want of tickets: the dialog goes on from its second line,
    /// which ends with the offer of a diamond draw.
    /// </summary>
    public void NotHaveEnoughTicket()
    {
        _promptBox.SetActive(false);
        _dilogWnd._dialogPanel.SetActive(true);
        if (I_Unity2Dll.GetDialogIsSelf(2))
        {
            _dilogWnd.InvokeRightDialogBox();
        }
        else
        {
            _dilogWnd.InvokeLeftDialogBox();
        }
    }

    /// <summary>
    /// After the reward of a skipped salvage is closed: a new draw on the same field.
    /// </summary>
    public void ShowHeroReturnToMainLine()
    {
        m_bFlag = false;
        m_bIsClickSkipBtn = false;
        Clear();
        I_Unity2Dll.GetRandomCard();
    }

    private void OnClickPromptOk(GameObject go)
    {
        _promptBox.SetActive(false);
        _helpBtn.ClickHelpBtn();
    }

    private void OnClickPromptCancel(GameObject go)
    {
        _promptBox.SetActive(false);
    }

    private void OnClickChangeTicket(GameObject go)
    {
        _dilogWnd.ChangeToTicket();
    }

    private void OnClickGiveUp(GameObject go)
    {
        _dilogWnd.GiverUpToMoney();
    }

    private void OnClickSkip(GameObject go)
    {
        m_bIsClickSkipBtn = true;
        _skipBtn.GetComponent<UIButton>().isEnabled = false;
        _raceMgr.CancelSomeInvoke();
        ShowWinner();
    }

    /// <summary>
    /// The reward as the race shows it: exchange stones for a hero turned into stones, the hero
    /// for one already owned, otherwise the table's item count.
    /// </summary>
    private void ShowWinner()
    {
        SCR_CardItem scrItem = m_winnerObj.GetComponent<SCR_CardItem>();
        string sName = I_Unity2Dll.GetCardName(scrItem.f_uIndex);
        string sType = "Item";
        int uNum = CSDrawCardCfg.GetData(scrItem.f_uIndex).f_uItemCount;
        if (scrItem.f_bIsChangeStone)
        {
            CSHeroSoulStoneCfg stoneCfg = CSHeroSoulStoneCfg.GetData(sName, scrItem.f_uStarLevel);
            sName = stoneCfg.f_sExchangeStoneName;
            uNum = stoneCfg.f_uExchangeStoneNum;
        }
        else if (I_Unity2Dll.IsHaveHero(sName))
        {
            sType = "Hero";
            uNum = 1;
        }
        Dictionary<string, string> dictGet = new Dictionary<string, string>();
        dictGet[sName] = sType;
        List<Dictionary<string, string>> lstGet = new List<Dictionary<string, string>>();
        lstGet.Add(dictGet);
        I_Unity2Dll.ShowHero(lstGet, uNum, true);
    }

    private void OnClickClose(GameObject go)
    {
        CloseWnd();
    }

    /// <summary>
    /// Back to the main city. During the race the race window tears itself down on a disconnect.
    /// </summary>
    private void DrawCardDisconnection()
    {
        if (!m_bFlag)
        {
            CloseWnd();
        }
    }

    private void CloseWnd()
    {
        _raceMgr.CancelSomeInvoke();
        I_Unity2Dll.StopUIBgAudioSound();
        SCR_MainLineRoot.f_instance._goMainlineWnd.SetActive(true);
        SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
        CSSceneMgr.ShowMainCity(true);
        if (SCR_OpenCardWnd.f_instance != null)
        {
            SCR_OpenCardWnd.f_instance.RefreshSalvageBtn();
        }
        Destroy(_drawCardWnd);
    }

    void OnDestroy()
    {
        SCR_Dll2Unity.DrawCardDisconnectionEvent -= DrawCardDisconnection;
        if (ms_instance == this)
        {
            ms_instance = null;
        }
    }

    public static SCR_CardWndMgr f_instance
    {
        get { return ms_instance; }
    }

    public List<GameObject> f_cardObj
    {
        get { return m_cardObj; }
    }

    public Animation f_aniPromptBox
    {
        get { return _promptBox.GetComponent<Animation>(); }
    }

    public int f_uConsumeType
    {
        get { return m_uConsumeType; }
        set { m_uConsumeType = value; }
    }

    public bool f_bFlag
    {
        get { return m_bFlag; }
        set { m_bFlag = value; }
    }

    public bool f_bIsClickSkipBtn
    {
        get { return m_bIsClickSkipBtn; }
    }
}
