/*
 * Runs the button that opens the salvage flow and shows the salvage-ticket count beside it. A
 * click must pass the guide and level checks, then places a ShowCardWnd window under the UI root
 * and calls its Init. Separately, the SetRandomCard event from SCR_Dll2Unity builds the
 * DrawCardWnd and hands the drawn items to its SCR_CardWndMgr. Both windows are kept in fields and
 * built again only when the field reads as null, which Unity also reports for destroyed objects.
 * The event and guide registrations made in Awake are removed in OnDestroy.
 */
using UnityEngine;
using GameLogic.Framework;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Guide;

public class SCR_OpenCardWnd : MonoBehaviour
{

    public GameObject _goMainlineMenuWnd;
    public UILabel _goSalvageTicket;    // 打捞券数量
    public GameObject _goShowSprite;
    private GameObject m_showCarWnd;    // 这个实例化后才有
    private GameObject m_uiRoot;
    private GameObject m_cardWnd;
    private SCR_CardWndMgr m_csCardWndMgr;
    private SCR_ShowCardWnd m_csShowCardWnd;

    /// <summary>
    /// Assigned in Start, so f_instance stays null until this component's first Start has run.
    /// </summary>
    private static SCR_OpenCardWnd ms_instance;
    private void Awake()
    {
        SCR_Dll2Unity.SetRandomCardEvent += SetRandomCard;
        SCR_Dll2Unity.GotoSalvagelWireFrameEvent += GotoSalvagelWireFrame;
        SCR_GuideMgr.RegisterGuide("进入打捞",DoGuide);
    }

    void Start()
    {
        ms_instance = this;
        _goSalvageTicket.gameObject.SetActive(false);
        _goShowSprite.SetActive(false);
        UIEventListener.Get(gameObject).onClick = this.OpenCardWnd;
        m_uiRoot = SCR_MainLineRoot.f_instance.gameObject;
        RefreshSalvageBtn();  // 刷新打捞券
    }

    /// <summary>
    /// 打开打捞界面
    /// </summary>
    public void OpenCardWnd(GameObject go = null)
    {
        // 指引屏蔽
        if ((SCR_GuideMgr.m_bGuideState) && !I_Unity2Dll.CheckFinished(CSGuideCfg.GuideInfoDict["进入打捞"].f_sPreGuideName))
        {
            // While guide mode is on, the button stays locked until the step named as the
            // prerequisite of "进入打捞" is finished.
            CSAudioMgr.PlaySound("点击界面错误反馈");
            CSShowWaveLabel.ShowWaveLabel("该功能暂时未开启", Vector3.zero);
            return;
        }

		// 等级开启
		if(!CSActionOpen.IsOpenAction("打捞"))
		{
            CSAudioMgr.PlaySound("点击界面错误反馈");
			return;
		}
        CSAudioMgr.PlaySound("点击界面正确响应");

        if (m_showCarWnd == null)
        {
            // A ShowCardWnd destroys itself when it is closed or entered, so this Unity null check
            // makes a fresh one on the next click.
            m_showCarWnd = CSPrefabMgr.CreateGameObject("ShowCardWnd");
        }
        // Reparenting keeps the world transform, so the local position and scale are reset
        // afterwards to place the window at the root's origin at unit size.
        m_showCarWnd.transform.parent = m_uiRoot.transform;
        m_showCarWnd.transform.localPosition = Vector3.zero;
        m_showCarWnd.transform.localScale = Vector3.one;

        if (m_showCarWnd != null)
        {
           // Init runs on every open, which also resets a window being reused.
           m_csShowCardWnd = m_showCarWnd.GetComponent<SCR_ShowCardWnd>();
           m_csShowCardWnd.Init();
        }

    }
    // 跳转到打捞界面的画线
    void GotoSalvagelWireFrame()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        // The wire frame is placed in the UI root's local space and sized to this button's sprite.
        Vector3 vecLocalPos = m_uiRoot.transform.InverseTransformPoint(transform.position);
        CSWireFrame.CreateWireFrame(vecLocalPos, sprite.width, sprite.height, CSWireFrame.TipPos.Center);

    }
    private void DoGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }

    // 从打捞界面点进来的 需要弹出随机的小项
    public void SetRandomCard(string sNeedLoadItem, int uCount, int uGive)
    {
        if (m_cardWnd == null)
        {
            m_cardWnd =  CSPrefabMgr.CreateGameObject("DrawCardWnd");
        }
        m_cardWnd.transform.parent = m_uiRoot.transform;
        m_cardWnd.transform.localPosition = Vector3.zero;
        m_cardWnd.transform.localScale = Vector3.one;

        if (m_cardWnd != null)
        {
            // The menu is shown and the mainline window hidden before the items are loaded into
            // the card manager.
            SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(true);
            SCR_MainLineRoot.f_instance._goMainlineWnd.SetActive(false);
            m_csCardWndMgr = m_cardWnd.transform.FindChild("CardWnd").FindChild("CardWndMgr").GetComponent<SCR_CardWndMgr>();
            m_csCardWndMgr.InitItem(sNeedLoadItem, uCount, uGive);
            
            I_Unity2Dll.PlayUIBgAudioSound("打捞界面背景音乐");
        }
    }


    /// <summary>
    /// 刷新打捞按钮
    /// </summary>
    public void RefreshSalvageBtn()
    {
        int nSalvageTicketCount = CSBagItemData.GetItemCount("打捞券");
        // A count of 3 shows "3" together with the marker sprite; a count of zero or less hides
        // both.
        if (nSalvageTicketCount > 0)
        {
            _goSalvageTicket.gameObject.SetActive(true);
            _goSalvageTicket.text = nSalvageTicketCount.ToString();
            _goShowSprite.SetActive(true);
        }
        else
        {
            _goSalvageTicket.gameObject.SetActive(false);
            _goShowSprite.SetActive(false);
        }
    }

    public static SCR_OpenCardWnd f_instance
    {
        get { return ms_instance; }
    }
    private void OnDestroy()
    {
        SCR_Dll2Unity.SetRandomCardEvent -= SetRandomCard;
        SCR_Dll2Unity.GotoSalvagelWireFrameEvent -= GotoSalvagelWireFrame;  
        SCR_GuideMgr.UnRegisterGuide("进入打捞");
    }
}
