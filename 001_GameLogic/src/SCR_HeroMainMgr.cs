/*
 * Drives a hero detail screen as a singleton MonoBehaviour. ShowHeroMainWnd creates or reactivates
 * it and asks for a hero's data. The data comes back through SCR_Dll2Unity events subscribed in
 * Awake: SetHeroMainData, SetHeroMainRuneData, ShowAdvanceProperty and the guide wire-frame
 * events. SetHeroMainData stores the current hero name, which almost every other method uses to
 * query CSHeroData, configs and SCR_CreateModel, so it must run before the buttons act on a hero.
 * Whenever another window opens over this one, the 3D model and its foot effect are hidden with
 * ShowOrHideModel(false), and the callbacks of that window show them again. Property-gain lines
 * queue in m_lstAddProperty and are shown one every 0.2 seconds until the queue empties.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Config;
using GameLogic.Rpc;
using GameLogic.Scene;
using GameLogic.Load;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Common.Audio;


public class SCR_HeroMainMgr : MonoBehaviour
{
    #region 属性

    #region ui
    /// <summary>
    /// When true, the next SetHeroMainData rebuilds the displayed model through InitModelValue and
    /// then clears the flag; ShowHeroMainWnd sets it before requesting data.
    /// </summary>
    public bool f_bIsRefresh
    {
        get { return m_bIsRefresh; }
        set { m_bIsRefresh = value; }
    }
    /// <summary>
    /// The three effect objects below start hidden in Awake and are switched on only by
    /// SetHeroMainData and SetBagItemBtn when their conditions hold.
    /// </summary>
    public GameObject _goRisingStarFx;
    public GameObject _goAdvanceFx;
    public GameObject _goItemFx;
    public GameObject _goAdvanceBtn;
    public GameObject _advancedWnd;
    public UILabel _nameLabel;
    public UILabel _stageDescLabel;
    public GameObject _heroImg;
    public GameObject _level;
    public GameObject _exp;
    public GameObject _goDirectEquipAll;
    public GameObject _power;
    public GameObject _goStoneBtn;
    public GameObject _goExitBtn;
    public GameObject _risingStar;
    public GameObject _heroDetial;
    public GameObject _Collider;
    public GameObject _data;
    public GameObject _goCloseBtn;
    public UILabel _GoldLabel;
    public UILabel _DiamondLabel;
    public GameObject _goRedCircle;
    public GameObject _goMoney;
    public GameObject _goDiamond;
    public GameObject _goEatFoodBtn;
    public UISprite _spriteEatFood;
    
    /// <summary>
    /// Equipment slot objects, indexed from 0; methods that take a 1-based slot (PlayEquipParticle,
    /// CallBackHeroProperty via m_uEquipIndex) subtract 1 before indexing.
    /// </summary>
    public GameObject[]                     _equip;
    /// <summary>
    /// Rune slots and their "add" placeholders are parallel arrays; ClearRune maps a 1-based part
    /// number to index part - 1 in both.
    /// </summary>
    public GameObject[]                     _arrGoRune;
    public GameObject[]                     _arrGoRuneAdd;
    /// <summary>
    /// Both star lists are indexed 0..4 by SetHeroMainData, so each needs at least five entries.
    /// </summary>
    public List<GameObject>                 _goldenStarList;
    public List<GameObject>                 _blueStarList;
    public SCR_HeroAdvancedWnd              _scrAdvancedWnd;
    public SCR_HeroAdvanceSucceed           _scrHeroAdvanceSucceed;
    public SCR_ShowModelHeroDetialWnd       _scrHeroModelDetailWnd;
    UILabel                                 m_labelPower;
    /// <summary>
    /// Assigned in Awake; the static methods and other windows reach this screen through it.
    /// </summary>
    private static SCR_HeroMainMgr          ms_instance;
    #endregion
    #region 私有var
    /// <summary>
    /// Number of property lines still pending display; zero means no InvokeShowProperty repetition
    /// is running, so a new batch must start one.
    /// </summary>
    int                                     m_uLabelNum;
    /// <summary>
    /// 1-based equipment slot above which property labels appear; defaults to the first slot.
    /// </summary>
    int                                     m_uEquipIndex = 1;
    /// <summary>
    /// How many equipment slots SetHeroMainData initializes, read from config each time.
    /// </summary>
    int                                     m_uNeedEquipCount;
    /// <summary>
    /// Step counter for CreateEquipeWireFrame: 0 highlights the first slot, 1 makes the next call
    /// reset to 0 and open the next guide dialog instead.
    /// </summary>
    int                                     m_uGuideIndex;
    bool                                    m_bIsRefresh;
    bool                                    m_bHeroMainBuyGold;
    bool                                    m_bShowModel;
    string                                  m_sHeroRealName;
    /// <summary>
    /// Name of the hero whose model was last shown; empty until the first model is built, after
    /// which it lets InitModelValue hide the previous hero's model on a switch.
    /// </summary>
    string                                  m_sPreHeroName = "";
    List<string>                            m_lstAddProperty;
    GameObject                              m_modelshowParent = null;
    Transform                               m_transUIRoot;
    /// <summary>
    /// Ordered hero list received with the hero data; SetHeroIndex, NextHeroDetail and
    /// PreHeroDetail walk it.
    /// </summary>
    List<string>                            m_lstSunmmonHeroList;
    Dictionary<int, string>                 m_EquipInlayMsgData;
    int                                     m_uCurHeroIndex;
    /// <summary>
    /// HP and attack snapshot taken by CheckEquip when the red circle is shown, exposed through
    /// f_fHpPre and f_fAtkPre.
    /// </summary>
    float                                   m_fHpPre = 0;
    float                                   m_fAtkPre = 0;
    /// <summary>
    /// Equipment objects owned by this screen; DestoryEquip destroys them all and replaces the
    /// list.
    /// </summary>
    List<GameObject>                        m_lstEquip;
    public List<GameObject> f_lstEquip
    {
        get { return m_lstEquip; }
    }
    int m_uStoneNum;
    public string f_sHeroName
    {
        get { return m_sHeroRealName; }
    }
    public int f_uStoneNum
    {
        get { return m_uStoneNum; }
    }
    int m_uMaxStoneNum;
    public int f_uMaxStoneNum
    {
        get { return m_uMaxStoneNum; }
    }
    /// <summary>
    /// Foot-effect object, created lazily by InitModelValue or ShowOrHideModel and always
    /// re-parented under this window before use.
    /// </summary>
    GameObject m_showModelFx;
    #endregion

    public static SCR_HeroMainMgr f_instance
    {
        get { return ms_instance; }
    }
    public float f_fHpPre
    {
        get { return m_fHpPre; }
    }
    public float f_fAtkPre
    {
        get { return m_fAtkPre; }
    }
    public int f_uEquipIndex
    {
        get { return m_uEquipIndex; }
        set { m_uEquipIndex = value; }
    }
    public bool f_bHeroMainBuyGold
    {
        get { return m_bHeroMainBuyGold; }
        set { m_bHeroMainBuyGold = value; }
    }
    public bool f_bShowModel
    {
        get { return m_bShowModel; }
    }
    #endregion
    #region 公有方法
    #region unity
    private void Awake()
    {
        // Setting the singleton here makes it available as soon as the prefab is instantiated,
        // before Start runs.
        ms_instance = this;
        _goRisingStarFx.SetActive(false);
        _goAdvanceFx.SetActive(false);
        _goItemFx.SetActive(false);

        // These subscriptions let data responses reach this instance; OnDestroy removes the same
        // six handlers so a destroyed window is not called.
        SCR_Dll2Unity.SetHeroMainDataEvent += SetHeroMainData;
        SCR_Dll2Unity.ShowAdvancePropertyEvent += ShowAdvanceProperty;
        SCR_Dll2Unity.CreateEquipeWireFrameEvent += CreateEquipeWireFrame;
        SCR_Dll2Unity.CreateCloseHeroMainWireFrameEvent += CreateCloseHeroMainWireFrame;
        SCR_Dll2Unity.CreateAdvanceWireFrameEvent += CreateAdvanceWireFrame;
        SCR_Dll2Unity.SetHeroMainRuneDataEvent += SetHeroMainRuneData;

        // The named guide step calls HeroAdvanceGuide, which opens that step's dialog.
        SCR_GuideMgr.RegisterGuide("进阶3", HeroAdvanceGuide);

        // Cached once because SetContent rewrites the power text on every data refresh.
        m_labelPower = _power.GetComponent<UILabel>();
    }

    private void Start()
    {
        I_Unity2Dll.InitUserIntegral();
        m_uLabelNum = 0;
        m_uGuideIndex = 0;
        m_lstAddProperty = new List<string>();
        m_lstEquip = new List<GameObject>();
        // Root transform used by the wire-frame methods to turn button world positions into
        // UI-root-local coordinates.
        m_transUIRoot = SCR_MainLineRoot.f_instance.f_transfrom;
        UIEventListener.Get(_goStoneBtn).onClick = OpenHeroStoneWayWnd;
        UIEventListener.Get(_heroDetial).onClick = OpenHeroDetailWnd;
        UIEventListener.Get(_goDirectEquipAll).onClick = DirectEquipAll;
        UIEventListener.Get(_goCloseBtn).onClick = HeroMainCloseBtn;
        UIEventListener.Get(_goAdvanceBtn).onClick = HeroAdvanceBtn;
        UIEventListener.Get(_risingStar).onClick = HeroMainUpgrade;
        UIEventListener.Get(_goMoney).onClick = GoldAdd;
        UIEventListener.Get(_goDiamond).onClick = DiamondAdd;
        UIEventListener.Get(_goEatFoodBtn).onClick = ShowHeroAddExpWnd;
        // CheckEquip and SetBagItemBtn look up data by m_sHeroRealName, so they depend on
        // SetHeroMainData having set the hero first.
        CheckEquip();
        SetBagItemBtn();
    }
    #endregion

    public static void ShowHeroMainWnd(string sHeroName)
    {

        if (ms_instance == null)
        {
            // Awake on the created object assigns ms_instance, which the following lines use.
            GameObject _gmwindow = I_Unity2Dll.CreateGameObject("HeroMainWnd");
        }
        else
        {
            ms_instance.gameObject.SetActive(true);
        }
        // Placed under the UIRoot-tagged object at zero offset and unit scale, so it lines up with
        // the rest of the UI however it was created.
        ms_instance.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        ms_instance.transform.localPosition = Vector3.zero;
        ms_instance.transform.localScale = Vector3.one;

        ms_instance.InitCreateModelData();
        // Set before requesting data so the incoming SetHeroMainData rebuilds the model for the
        // requested hero.
        ms_instance.f_bIsRefresh = true;
        if (SCR_HeroListWnd.f_instance != null)
        {
            SCR_HeroListWnd.f_instance.gameObject.SetActive(false);
        }
        SCR_ShowSpot.ms_goShowSpot.SetActive(true);
        // Request the hero's data; the answer arrives through SetHeroMainDataEvent.
        I_Unity2Dll.GetHeroMainData(sHeroName);
        // Refresh the item button after the request, since its state depends on the hero's level
        // against the player's level.
        ms_instance.SetBagItemBtn();
    }

    //发送英雄经验药水道具信息
    public void ShowHeroAddExpWnd(GameObject goClick)
    {
        // When the main hero was not the one clicked, the mainline scene UI root is loaded before
        // the experience window is created.
        if (!SCR_HeroBtn.ms_bClickMainHero)
        {
            CSLoadSceneUIRoot.LoadSceneUIRoot("mainlineScene");
        }
        // The experience window is parented to UIRoot, not to this window, because this window is
        // deactivated a few lines later.
        GameObject goWnd = CSPrefabMgr.CreateGameObject("HeroAddExpWnd");
        goWnd.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        goWnd.transform.localPosition = Vector3.zero;
        goWnd.transform.localScale = Vector3.one;
        SCR_HeroAddExpMgr scrMgr = goWnd.GetComponent<SCR_HeroAddExpMgr>();
        scrMgr.ShowItemName(false, SCR_HeroBtn.ms_bClickMainHero);
        I_Unity2Dll.ShowAddExpHeroList();
        // The experience window takes over: the model, this window and the mainline menu are all
        // hidden.
        CSSceneMgr.ShowMainCity(true);
        ShowOrHideModel(false);
        gameObject.SetActive(false);
        if (SCR_MainLineRoot.f_instance) SCR_MainLineRoot.f_instance._goMainlineMenu.SetActive(false);
    }
    //给英雄道具按钮上特效
    public void SetBagItemBtn()
    {
        // Cleared first so the effect ends up on only when the usable sprite is chosen below.
        _goItemFx.SetActive(false);
        UIButton btn = _goEatFoodBtn.GetComponent<UIButton>();
        Dictionary<string, CSBagItemData> bagItemData = CSBagItemData.GetBagItem((int)EBagItemType.e_Consumables);
        // An empty or missing consumables bag greys out and disables the button.
        if (bagItemData == null || bagItemData.Count == 0)
        {
            _spriteEatFood.spriteName = "英雄进阶技能_不可用";
            btn.isEnabled = false;
        }
        else
        {
            // The sprite depends on whether the hero's level is below the player's; e.g. hero
            // level 9 with player level 10 picks the first sprite and lights the effect, while
            // level 10 against 10 picks the other and leaves it off.
            bool _bIsLvLess = CSHeroData.GetHeroData(m_sHeroRealName).f_uCurHeroLevel < CSUserData.f_uLevel;
            _spriteEatFood.spriteName = _bIsLvLess ? "英雄进阶技能_正常" : "英雄进阶技能_不正常";
            btn.isEnabled = true;
            if (_spriteEatFood.spriteName == "英雄进阶技能_正常")
            {
                _goItemFx.SetActive(true);
            }
        }
        // 引导开关打开时，如果在新手引导阶段
        if (SCR_GuideMgr.m_bGuideState && !I_Unity2Dll.CheckFinished("升级穿装备"))
        {
            //备引导不能按，进阶不能按
            _spriteEatFood.spriteName = "英雄进阶技能_不可用";
            // While the guide is active and that guide step is unfinished, the button is disabled.
            // It is enabled again only when the experience manager flags a guided item use and the
            // bag holds items.
            btn.isEnabled = false;
            _goItemFx.SetActive(false);
            if (SCR_HeroAddExpMgr.f_instance != null && SCR_HeroAddExpMgr.f_instance.f_bGuideUseItem && bagItemData.Count > 0)
            {
                bool _bIsLvLess = CSHeroData.GetHeroData(m_sHeroRealName).f_uCurHeroLevel < CSUserData.f_uLevel;
                _spriteEatFood.spriteName = _bIsLvLess ? "英雄进阶技能_正常" : "英雄进阶技能_不正常";
                btn.isEnabled = true;
                if (_spriteEatFood.spriteName == "英雄进阶技能_正常")
                {
                    _goItemFx.SetActive(true);
                }
            }
        }
    }
    //引导进阶英雄
    void HeroAdvanceGuide(string sGuideName)
    {
        // Opens the dialog for whichever guide step triggered this callback.
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    //direct穿装备功能接口
    void DirectEquipAll(GameObject go)
    {
        // Requests an inlay for each of slots 1 to 4, by slot number and not by array index.
        for (int i = 1; i <= 4; i++)
        {
            I_Unity2Dll.HeroEquipInLay(m_sHeroRealName, i);
        }
    }
    //设置脚下转盘choose底端的物体
    public void InitCreateModelData()
    {
        // Looks the model holder up by name each time; if it is absent, InitModelValue later skips
        // model creation.
        m_modelshowParent = GameObject.Find("ModelShowObj");
        if (m_modelshowParent != null)
        {
            m_modelshowParent.transform.localPosition = Vector3.zero;
            m_modelshowParent.transform.localEulerAngles = Vector3.zero;
        }
    }
    //创建 指向穿装备WireFrame
    public void CreateEquipeWireFrame()
    {
        UISprite _sprite;
        // Only the two equipment guide steps respond. The first call (index 0) highlights
        // _equip[0] and moves the index to 1. The second call resets the index to 0 and opens the
        // next dialog without drawing a frame.
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "升级穿装备" :
            case "穿装备":
                if (m_uGuideIndex == 1)
                {
                    m_uGuideIndex = 0;
                    I_Unity2Dll.ShowCommunicationWnd("装备2");
                    return;
                }
                _sprite = _equip[m_uGuideIndex].GetComponent<UISprite>();
                Vector3 _vec = m_transUIRoot.InverseTransformPoint(_sprite.transform.position);
                // The frame is 30 units wider and taller than the slot sprite so the highlight
                // surrounds it.
                CSWireFrame.CreateWireFrame(_vec, _sprite.width + 30, _sprite.height + 30, CSWireFrame.TipPos.Up, "穿上这件装备吧", false, true, true);
                m_uGuideIndex++;
                break;
        }
    }
    //创建 退出按钮的WireFrame
    public void CreateCloseHeroMainWireFrame()
    {
        // Highlights the exit button with 10 units of padding and no text.
        UISprite sprite = _goExitBtn.GetComponent<UISprite>();
        Vector3 vec = m_transUIRoot.InverseTransformPoint(_goExitBtn.transform.position);
        CSWireFrame.CreateWireFrame(vec, sprite.width + 10, sprite.height + 10, CSWireFrame.TipPos.Center, "", false, true, true);
    }
    //创建 升阶按钮的WireFrame
    void CreateAdvanceWireFrame()
    {
        // Same framing as the exit button, with the tip placed above the advance button.
        UISprite sprite = _goAdvanceBtn.GetComponent<UISprite>();
        Vector3 vec = m_transUIRoot.InverseTransformPoint(_goAdvanceBtn.transform.position);
        CSWireFrame.CreateWireFrame(vec, sprite.width + 10, sprite.height + 10, CSWireFrame.TipPos.Up, "进入进阶界面", false, true, true);
    }
    //创建 升星按钮的WireFrame
    public void CreateRisingStarWireFrame()
    {
        UISprite sprite = _risingStar.GetComponent<UISprite>();
        Vector3 vec = m_transUIRoot.InverseTransformPoint(_risingStar.transform.position);
        CSWireFrame.CreateWireFrame(vec, sprite.width + 10, sprite.height + 10, CSWireFrame.TipPos.Up, "升星", false, true, true);
    }
    //创建 吃道具按钮的WireFrame
    public void CreateBageItmeWireFrame()
    {
        UISprite sprite = _goEatFoodBtn.GetComponent<UISprite>();
        Vector3 vec = m_transUIRoot.InverseTransformPoint(_goEatFoodBtn.transform.position);
        CSWireFrame.CreateWireFrame(vec, sprite.width + 10, sprite.height + 10, CSWireFrame.TipPos.Up, "升级", false, true, true);
        // Re-enables the item button, which SetBagItemBtn disables during this guide phase, so the
        // highlighted button can be pressed.
        SetEatFoodBtn();
    }
    //设置食物按钮
    void SetEatFoodBtn()
    {
        UIButton btn = _goEatFoodBtn.GetComponent<UIButton>();
        // Chooses the sprite by the same level rule as SetBagItemBtn, but always enables the
        // button and leaves the effect untouched.
        bool _bIsLvLess = CSHeroData.GetHeroData(m_sHeroRealName).f_uCurHeroLevel < CSUserData.f_uLevel;
        _spriteEatFood.spriteName = _bIsLvLess ? "英雄进阶技能_正常" : "英雄进阶技能_不正常";
        btn.isEnabled = true;
    }
    //初始化数据
    void InitModelValue()
    {
        // Runs when SCR_CreateModel finishes the model: attaches the foot effect, swaps which hero
        // model is visible, sets the rotation, plays the birth animation and hands the model to
        // the detail script.
        SCR_CreateModel.CreateModelCallBack _cb = (go) =>
        {
            //播放脚底光点动画
            if (m_showModelFx == null)
            {
                m_showModelFx = CSPrefabMgr.CreateGameObject("Zhanshi");
            }
            m_showModelFx.transform.parent = transform;
            m_showModelFx.transform.localPosition = Vector3.zero;
            m_showModelFx.transform.localScale = Vector3.one;
            //隐藏上个英雄
            if (m_sPreHeroName == "") 
            {
                go.SetActive(true);
                m_showModelFx.SetActive(true);
                m_sPreHeroName = m_sHeroRealName;
            }
            else if (m_sPreHeroName != "" && m_sPreHeroName != m_sHeroRealName)
            {
                SCR_CreateModel.f_instance.GetModelParent(m_sPreHeroName).SetActive(false);
                go.SetActive(true);
                m_showModelFx.SetActive(true);
                m_sPreHeroName = m_sHeroRealName;
            }
            else
            {
                go.SetActive(true);
                m_showModelFx.SetActive(true);
            }
            //存储当前英雄模型 并调整旋转
            Vector3 _v3Angle = go.transform.localEulerAngles;
            // The y rotation comes from the model manager per hero, while the x and z angles keep
            // the model's own values.
            _v3Angle.y = SCR_CreateModel.f_instance.GetModelRotate(m_sHeroRealName);
            go.transform.localEulerAngles = _v3Angle;
            //播放动画
            Animation _aniPersonDisplay = go.GetComponent<Animation>();
            // AlwaysAnimate keeps the birth animation running even if the renderer is culled.
            _aniPersonDisplay.cullingType = AnimationCullingType.AlwaysAnimate;
            string _sAniName = I_Unity2Dll.GetBirthAni(m_sHeroRealName);
            _aniPersonDisplay.Play(_sAniName, PlayMode.StopAll);
            _aniPersonDisplay.wrapMode = WrapMode.Once;
            //存储混合动画
            SCR_ShowModelHeroDetialWnd _mixScript = _heroImg.GetComponent<SCR_ShowModelHeroDetialWnd>();
            _mixScript.f_sModelName = m_sHeroRealName;
            _mixScript.f_modelObj = go;
        };
        if (m_modelshowParent != null)
        {
            SCR_CreateModel _createModel = m_modelshowParent.GetComponent<SCR_CreateModel>();
            _createModel.CreateModel(m_sHeroRealName, _cb);
        }
    }
    void DoEquipmentGuide(string sGuideName)
    {
        // Unlike the other wire-frame methods, this converts relative to this window's transform
        // and uses a fixed 80×80 frame over the first equipment slot.
        Vector3 _vec = base.transform.InverseTransformPoint(_equip[0].transform.position);
        CSWireFrame.CreateWireFrame(_vec, 80, 80, CSWireFrame.TipPos.Center, "", false, true, true);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoExitGuide(string sGuideName)
    {
        // Uses the sprite on the exit button or its children to size the frame, then opens the
        // guide dialog.
        UISprite _sprite = _goExitBtn.GetComponentInChildren<UISprite>();
        Vector3 _vec = base.transform.InverseTransformPoint(_goExitBtn.transform.position);
        CSWireFrame.CreateWireFrame(_vec, _sprite.width + 10, _sprite.height + 10, CSWireFrame.TipPos.Center, "", false, true, true);
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
     public void HeroMainUpgrade(GameObject go)
    {
        // The sound and guide-mark removal happen before the star-up request, whatever its result.
        I_Unity2Dll.PlaySound("升星成功");
        SCR_GuideMgr.DestroyGuideMark();
        //升星
        I_Unity2Dll.HeroRisingStar(m_sHeroRealName);
    }
    //进阶按钮
    public void HeroAdvanceBtn(GameObject go)
    {
        // Hides the model and disables the button; SetHeroMainData or ShowOrHideStageBtn enable it
        // again while the stage is below 11.
        ShowOrHideModel(false);
        _goAdvanceBtn.GetComponent<UIButton>().isEnabled = false;
        SetValuesToAdvancedWnd();
    }

    //金币
    public void ShowGold(int uGoldCount)
    {
        // The "###,###,###" pattern renders zero as an empty string, hence the special case; e.g.
        // 1234567 shows as 1,234,567 under a culture that groups with commas.
        _GoldLabel.text = uGoldCount == 0 ? "0" : uGoldCount.ToString("###,###,###");
        SCR_HeroMainSkill.f_instance.SetGoldState(uGoldCount);
    }
    #region 购买金币
    public void GoldAdd(GameObject go)
    {
        // Marks that the gold purchase started from this screen; DoGoldOK and DoGoldCancel clear
        // it again.
        m_bHeroMainBuyGold = true;
        CSGac2GasShellCall.PrepareBuyGold();
    }
    /// <summary>
    /// 弹出购买金币窗口
    /// </summary>
    /// <param name="uTicket">可购买的金币数</param>
    /// <param name="uGold">金币单价</param>
    public void ShowBuyGoldWnd(int uTicket, int uGold)
    {
        ShowOrHideModel(false);
        // Hides the model while the purchase window is open; both callbacks show it again.
        SCR_BuyToken.BuyTokenWnd(DoGoldOK, DoGoldCancel, uTicket, uGold, "金币");
    }
    void DoGoldOK()
    {
        m_bHeroMainBuyGold = false;
		ShowOrHideModel();
        // The flag is cleared and the model restored before the buy request is sent.
        CSGac2GasShellCall.BuyGold();
    }
    void DoGoldCancel()
    {
        m_bHeroMainBuyGold = false;
		ShowOrHideModel();
    }
    #endregion

    //钻石
    public void ShowDiamond(int uDiamondCount)
    {
        _DiamondLabel.text = uDiamondCount.ToString();
    }
    public void DiamondAdd(GameObject go)
    {       
        // The model is hidden under the confirm dialog; DoOK and DoExit both restore it.
        ShowOrHideModel(false);
        CSAudioMgr.PlaySound("点击界面正确响应");
        SCR_ConfirmWnd.CreateConfirmWnd(GameLogic.Config.ExposeToUnity.I_StaticTextCfg.GetStaticText(10013), DoOK, DoExit, false);

    }
    void DoOK()
    {
        ShowOrHideModel();
        // Confirming only shows a floating message and makes no purchase.
        CSShowWaveLabel.ShowWaveLabel("现为内测阶段暂不提供充值功能", new Vector3(0, 180, 0), false, 1f);

    }
    void DoExit()
    {
        ShowOrHideModel();
    }
    #region 英雄窗关闭按钮
    public void HeroMainCloseBtn(GameObject go)
    {
        I_Unity2Dll.PlaySound("返回关闭按钮");
		SCR_HeroMainSkill.f_instance._goSkillConl.SetActive(false);
        SCR_GuideMgr.DestroyGuideMark();
        if (m_modelshowParent != null)
        {
            // Makes ModelShowObj a root object, so it no longer follows whichever parent it had
            // when this window closes.
            m_modelshowParent.transform.parent = null;
        }

        ShowOrHideModel(false);
        // The window is deactivated rather than destroyed, so ShowHeroMainWnd can reactivate the
        // same instance.
        gameObject.SetActive(false);
        if (SCR_HeroListWnd.f_instance != null)
        {
            SCR_HeroListWnd.ShowHeroListWnd();
        }
        SCR_ShowSpot.ms_goShowSpot.SetActive(false);
    }
    #endregion
    #region 英雄星石途径按钮
    private void OpenHeroStoneWayWnd(GameObject go)
    {
        // The stone-source window becomes a child of this window and is told which hero to
        // describe; the model is hidden under it.
        GameObject stoneWnd = I_Unity2Dll.CreateGameObject("HeroStoneWay");
        stoneWnd.transform.parent = base.transform;
        stoneWnd.transform.localPosition = Vector3.zero;
        stoneWnd.transform.localScale = Vector3.one;
        SCR_HeroStoneWay scrStoneWay = stoneWnd.GetComponent<SCR_HeroStoneWay>();
        scrStoneWay.SetHeroStoneInfo(m_sHeroRealName, true);
        ShowOrHideModel(false);
    }
    #endregion
    #region 英雄详细按钮
    private void OpenHeroDetailWnd(GameObject go)
    {

        // The detail window is created once as a child and renamed so this lookup finds it on
        // later clicks.
        Transform heroDetailWndTransform = base.transform.FindChild("HeroDetailWnd");
        if (heroDetailWndTransform == null)
        {
            heroDetailWndTransform = I_Unity2Dll.CreateGameObject("HeroDetailWnd").transform;
            heroDetailWndTransform.name = "HeroDetailWnd";
            heroDetailWndTransform.transform.parent = base.transform;
            heroDetailWndTransform.transform.localPosition = Vector3.zero;
            heroDetailWndTransform.transform.localScale = Vector3.one;
        }
        SCR_HeroDetailWnd scrDetailWnd = heroDetailWndTransform.GetComponent<SCR_HeroDetailWnd>();
        ShowOrHideModel(false);
        scrDetailWnd.SetHeroDetailInfo(m_sHeroRealName);
    }
    #endregion
    private void IsRisingStar(bool bRisingStar = false)
    {
        _risingStar.SetActive(bRisingStar);
    }
    //检查装备
    public void CheckEquip()
    {
        int heroStage = CSHeroData.GetHeroData(m_sHeroRealName).f_uHeroStage;
        m_EquipInlayMsgData = CSInitHeroData.GetHeroEquipInlayMsg(m_sHeroRealName);
        // The red circle stays hidden when inlay data is missing, has fewer than 4 entries, or the
        // stage is 11 or higher.
        if (m_EquipInlayMsgData == null || m_EquipInlayMsgData.Count < 4 ||heroStage>=11)
        {
            _goRedCircle.SetActive(false);
            return;
        }
        CSHeroProperyData data= CSHeroProperyData.GetData(m_sHeroRealName, true);
        // The HP and attack snapshot is taken only when the circle is shown, so in the other case
        // the previous values remain.
        m_fHpPre = data.f_fMaxHP;
        m_fAtkPre = data.f_fATK;
        _goRedCircle.SetActive(true);
    }

    #region 英雄数据
    /// <summary>
    /// 设置英雄主界面数据
    /// </summary>
    public void SetHeroMainData(string sHeroRealName, Dictionary<int, string> dicEguipImgId,
        Dictionary<int, string> dicEquipLabel, Dictionary<int, string> dicEquipStage,
        int uStoneNum, int uMaxStoneNum, List<string> sunmmonHeroList)
    {
        //先销毁装备
        DestoryEquip();

        m_sHeroRealName = sHeroRealName;
        m_uStoneNum = uStoneNum;
        m_uMaxStoneNum = uMaxStoneNum;
        _Collider.SetActive(false);
        // This config count bounds the equipment loop below, so dicEquipLabel must hold keys
        // 0..count-1 and _equip at least that many entries.
        m_uNeedEquipCount = I_Unity2Dll.RetMainLineValueCfgNum("装备个数");
        if (m_lstSunmmonHeroList == null)
            m_lstSunmmonHeroList = new List<string>();

        m_lstSunmmonHeroList = sunmmonHeroList;
        // Updates m_uCurHeroIndex to the new hero's position in the received list.
        SetHeroIndex();
        if (m_bIsRefresh)
        {
            InitModelValue();
            m_bIsRefresh = false;
        }
        CSHeroData heroData = CSHeroData.GetHeroData(m_sHeroRealName);
        // Each value falls back to 1 when the hero has no data.
        int uCurHeroSatrLevel = heroData != null ? heroData.f_uStarLevel : 1;
        int uCurHeroLevel = heroData != null ? heroData.f_uCurHeroLevel : 1;
        int uCurHeroLevelExp = heroData != null ? heroData.f_uCurHeroLevelExp : 1;
        int uMaxHeroLevelExp = heroData != null ? heroData.f_uMaxHeroLevelExp : 1;

        // All golden stars are cleared and then the first starLevel lit; e.g. 3 stars lights
        // indices 0, 1 and 2.
        for (int i = 0; i < 5; i++)
        {
            _goldenStarList[i].SetActive(false);
        }
        for (int i = 0; i < uCurHeroSatrLevel; i++)
        {
            _goldenStarList[i].SetActive(true);
        }
        SetContent();

        //英雄等级
        _level.GetComponent<UILabel>().text = uCurHeroLevel.ToString();
        //英雄装备
        for (int i = 0; i < m_uNeedEquipCount; i++)
        {
            SCR_ComplexEquip script = _equip[i].GetComponent<SCR_ComplexEquip>();
            script.Init(m_sHeroRealName, dicEquipLabel[i]);
        }

        //经验慨率
        for (int i = 0; i < 5; i++)
        {
            _blueStarList[i].SetActive(false);
        }
        // Below five stars, the blue star at index starLevel stands for the next star and fills by
        // stone progress; e.g. 30 of 60 stones gives 0.5. The float cast avoids integer division.
        if (uCurHeroSatrLevel < 5)
        {
            _blueStarList[uCurHeroSatrLevel].SetActive(true);
            _blueStarList[uCurHeroSatrLevel].GetComponent<UISprite>().fillAmount = m_uStoneNum / (float)m_uMaxStoneNum;
            _exp.GetComponent<UILabel>().text = uCurHeroLevelExp.ToString() + "/" + uMaxHeroLevelExp.ToString();
            _goStoneBtn.SetActive(true);
        }
        // At five stars there is no next star, so the stone button and star-up button are hidden.
        if (uCurHeroSatrLevel == 5)
        {
            _exp.GetComponent<UILabel>().text = uCurHeroLevelExp.ToString() + "/" + uMaxHeroLevelExp.ToString();
            _goStoneBtn.SetActive(false);
            IsRisingStar(false);
        }
		// Advancing is possible only below stage 11, and the effect shows only when the hero can
		// currently advance.
		if (CSHeroData.GetHeroData(m_sHeroRealName).f_uHeroStage < 11)
		{
			bool _isAdvanceHero = I_Unity2Dll.IsHeroCanAdvance(m_sHeroRealName);
			_goAdvanceFx.SetActive(_isAdvanceHero);
			_goAdvanceBtn.GetComponent<UIButton>().isEnabled = true;
		}
		else
		{
			_goAdvanceFx.SetActive(false);
			_goAdvanceBtn.GetComponent<UIButton>().isEnabled = false;
		}
		// These checks run in order and later ones win. With 60/60 stones and 3 stars the star-up
		// button shows; with 5 stars the last block hides it again.
		if (m_uStoneNum >= m_uMaxStoneNum && uCurHeroSatrLevel < 5)
        {
            _goRisingStarFx.SetActive(true);
            IsRisingStar(true);
        }
        if (m_uStoneNum < m_uMaxStoneNum)
        {
            _goRisingStarFx.SetActive(false);
            IsRisingStar(false);
        }
        if (uCurHeroSatrLevel == 5)
        {
            _goRisingStarFx.SetActive(false);
            IsRisingStar(false);
        }
    }
    //设置属性内容
    void SetContent()
    {
        //英雄名字
        CSSoldierCfg cfg = CSSoldierCfg.GetData(m_sHeroRealName);
        // Uses the configured display name rather than the internal hero name.
        string sHeroName = cfg.f_sDisplayName;
        _nameLabel.text = sHeroName;

        //英雄阶数
        m_labelPower.text = CSHeroProperyData.GetSoliderFightValue(m_sHeroRealName).ToString();
        int uNameIndex = CSHeroData.GetHeroData(m_sHeroRealName).f_uHeroStage;
        string sNameLevel = CSStageCfg.GetData(uNameIndex).f_slevel;
        string s_colorUp = CSStageCfg.GetData(uNameIndex).f_sColor;
        // Stage text combines the stage number with the stage config's color and level strings,
        // and GetColor tints it by that color.
        _stageDescLabel.text = uNameIndex + "阶" + s_colorUp + "色品质" + sNameLevel;
        _stageDescLabel.color = GetColor(s_colorUp);
    }

    public void ShowOrHideStageBtn()
    {
        // Same stage-below-11 rule that SetHeroMainData applies to the advance button.
        if (CSHeroData.GetHeroData(m_sHeroRealName).f_uHeroStage < 11)
        {
            _goAdvanceBtn.GetComponent<UIButton>().isEnabled = true;
        }
        else
        {
            _goAdvanceBtn.GetComponent<UIButton>().isEnabled = false;
        }
    }
    #endregion
    #region 设置符石数据
    /// <summary>
    /// 设置符石数据
    /// </summary>
    /// <param name="dictRuneState">部件状态</param>
    public void SetHeroMainRuneData(Dictionary<int, int> dictRuneState, string sHeroRealName)
    {
        // Indexes by position, so dictRuneState needs keys 0..Count-1 and _arrGoRune at least
        // Count entries.
        for (int i = 0; i < dictRuneState.Count; i++)
        {
            SCR_ComplexRune scrComplexRune = _arrGoRune[i].GetComponent<SCR_ComplexRune>();
            scrComplexRune.InitState(dictRuneState[i], sHeroRealName);
        }
    }
    /// <summary>
    /// 清除部位上镶嵌符石
    /// </summary>
    /// <param name="uPart">部位 从1开始</param>
    public void ClearRune(int uPart)
    {
        // Hides the inlaid rune item in slot uPart - 1 and shows its add placeholder.
        _arrGoRune[uPart - 1].GetComponent<SCR_ComplexRune>().f_commonBaseItemObj.SetActive(false);
        _arrGoRuneAdd[uPart - 1].SetActive(true);
    }
    #endregion
    #region 显示穿装备属性
    public void ShowAddProperty(string sItemName)
    {
        // The queue is replaced with this item's property lines, dropping any lines not yet shown.
        m_lstAddProperty = I_Unity2Dll.GetEquipProperty(sItemName, m_sHeroRealName);
        if (m_lstAddProperty != null && m_lstAddProperty.Count != 0)
        {
            if (m_uLabelNum == 0 && m_lstAddProperty.Count != 0)
            {
                // A repetition is started only when none is running, so two batches never run at
                // once.
                InvokeRepeating("InvokeShowProperty", 0.2f, 0.2f);
            }
            m_uLabelNum = m_lstAddProperty.Count;
        }
    }
    #endregion
    #region 控制模型
    /// <summary>
    /// 显示或者隐藏Model
    /// </summary>
    /// <param name="bIsShow"></param>
    public void ShowOrHideModel(bool bIsShow = true)
    {
        // Records the state, toggles the current hero's model parent from SCR_CreateModel, and
        // makes sure the foot effect exists under this window before toggling it too.
        m_bShowModel = bIsShow;
        GameObject obj = SCR_CreateModel.f_instance.GetModelParent(m_sHeroRealName);
        obj.SetActive(bIsShow);
        if (m_showModelFx == null)
        {
            m_showModelFx = CSPrefabMgr.CreateGameObject("Zhanshi");
        }
        m_showModelFx.transform.parent = base.transform;
        m_showModelFx.transform.localPosition = Vector3.zero;
        m_showModelFx.transform.localScale = Vector3.one;
        m_showModelFx.SetActive(bIsShow);
    }
    #endregion
    #endregion

    #region 私有方法
    void InvokeShowProperty()
    {
        // Each tick only requests the label prefab; CallBackHeroProperty shows and removes one
        // queued line.
        SCR_ResourcesLoad.ResourcesLoad(CallBackHeroProperty, "Prefabs/Gui/Hero/PRE_HeroProperty", typeof(GameObject));
    }
    void CallBackHeroProperty(UnityEngine.Object Obj)
    {
        // An empty queue stops the repetition without creating a label.
        if (m_lstAddProperty == null || m_lstAddProperty.Count == 0)
        {
            CancelInvoke("InvokeShowProperty");
            return;
        }
        GameObject goLabel = (GameObject)Instantiate(Obj);
        // The label sits 60 units above the equipment slot given by the 1-based m_uEquipIndex.
        goLabel.transform.parent = _equip[(m_uEquipIndex - 1)].transform;
        goLabel.transform.localPosition = Vector3.up * 60f;
        goLabel.transform.localScale = Vector3.one;
        goLabel.GetComponent<UILabel>().text = m_lstAddProperty[0];
        // The label stays hidden while the advance-success window is active.
        if (SCR_HeroAdvanceSucceed.f_instance != null)
        {
            if (SCR_HeroAdvanceSucceed.f_instance.gameObject.activeSelf)
            {
                goLabel.SetActive(false);
            }
        }
        else
        {
            goLabel.SetActive(true);
        }
        // Each label is destroyed after one second.
        Destroy(goLabel, 1);
        // Cancelled on the last line; e.g. three lines take three ticks 0.2 seconds apart and the
        // third one stops it.
        if (m_lstAddProperty.Count <= 1)
            CancelInvoke("InvokeShowProperty");
        m_lstAddProperty.RemoveAt(0);
        m_uLabelNum--;
    }
    #endregion
    #region 进阶属性增加
    private void ShowAdvanceProperty(Dictionary<string, string> dicChangePro)
    {
        // The success window gets the full change set, and each entry is also queued as a floating
        // label.
        _scrHeroAdvanceSucceed.InitData(dicChangePro);
        foreach (KeyValuePair<string, string> pair in dicChangePro)
        {
            string[] _value = pair.Value.Split(',');
            // Only the first comma-separated part of the value is parsed and shown with one
            // decimal; e.g. "12.34,..." becomes "Key + 12.3".
            string _proMsg = pair.Key + " + " + float.Parse(_value[0]).ToString("#0.0");
            m_lstAddProperty.Add(_proMsg);
        }
        if (m_lstAddProperty != null && m_lstAddProperty.Count != 0)
        {
            // Lines are appended to the existing queue, and a repetition starts only if none is
            // running.
            if (m_uLabelNum == 0)
            {
                InvokeRepeating("InvokeShowProperty", 0.2f, 0.2f);
            }
            m_uLabelNum = m_lstAddProperty.Count;
        }
        else
        {
            Debug.Log("进阶增加属性个数为0");
        }
    }
    #endregion
    #region 穿装备特效
    /// <summary>
    /// 播放穿装备成功特效
    /// </summary>
    public void PlayEquipParticle(int uIndex)
    {
        // uIndex is a 1-based slot; the effect is destroyed after its particle start lifetime.
        SCR_ResourcesLoad.ResourcesLoadCallback cb = (Obj) =>
        {
            GameObject goEquipEff = (GameObject)Instantiate(Obj);
            Destroy(goEquipEff, goEquipEff.GetComponent<ParticleSystem>().startLifetime);
            goEquipEff.transform.parent = _equip[(uIndex - 1)].transform;
            goEquipEff.transform.localPosition = Vector3.zero;
            goEquipEff.transform.localScale = Vector3.one;            
        };
        SCR_ResourcesLoad.ResourcesLoad(cb, "Prefabs/Effect/UI_Effect/PRE_ZBpick", typeof(GameObject));

    }
    #endregion

    #region 根据颜色返回英雄名字的颜色值
    Color GetColor(string sColor)
    {
        // Maps the five quality colors used in stage config to text colors; any other value gives
        // black.
        switch (sColor)
        {
            case "白":
                return Color.white;
            case "绿":
                return new Color(0f, 1f, 0.15f, 1f);
            case "蓝":
                return new Color(0.014f, 0.014f, 1f, 1f);
            case "紫":
                return new Color(0.675f, 0.075f, 0.675f, 1f);
            case "橙":
                return new Color(0.984f, 0.224f, 0f, 1f);
        }
        return Color.black;
    }
    #endregion

    //设置英雄索引
    void SetHeroIndex()
    {
        // The last match wins; if the hero is not in the list, the index keeps its old value.
        for (int i = 0; i < m_lstSunmmonHeroList.Count; i++)
        {
            if (m_lstSunmmonHeroList[i] == m_sHeroRealName)
            {
                m_uCurHeroIndex = i;
            }
        }
    }

    //下一个英雄详细
    void NextHeroDetail()
    {
        // Moves to the next hero with wrap-around; e.g. in a list of 3, index 2 goes to 0. Only
        // the name and index change and nothing is redrawn.
        for (int i = 0; i < m_lstSunmmonHeroList.Count; i++)
        {
            if (m_lstSunmmonHeroList[i] == m_sHeroRealName)
            {
                if (i == (m_lstSunmmonHeroList.Count - 1))
                {
                    m_sHeroRealName = m_lstSunmmonHeroList[0];
                    m_uCurHeroIndex = 0;
                }
                else
                {
                    m_sHeroRealName = m_lstSunmmonHeroList[(i + 1)];
                    m_uCurHeroIndex = (i + 1);
                }
                break;
            }
        }
    }
    //上一个英雄详细
    void PreHeroDetail()
    {
        // Moves to the previous hero with wrap-around; index 0 goes to Count - 1.
        for (int i = 0; i < m_lstSunmmonHeroList.Count; i++)
        {
            if (m_lstSunmmonHeroList[i] == m_sHeroRealName)
            {
                if (i == 0)
                {
                    m_sHeroRealName = m_lstSunmmonHeroList[(m_lstSunmmonHeroList.Count - 1)];
                    m_uCurHeroIndex = (m_lstSunmmonHeroList.Count - 1);
                }
                else
                {
                    m_sHeroRealName = m_lstSunmmonHeroList[(i - 1)];
                    m_uCurHeroIndex = (i - 1);
                }
                break;
            }
        }
    }
    //传值进阶界面
    public void SetValuesToAdvancedWnd()
    {
        // The advance window needs the hero name and a reference to this manager before Init is
        // called.
        _scrAdvancedWnd.f_sHeroName = m_sHeroRealName;
        _scrAdvancedWnd.f_scrheromainMgr = this;
        _scrAdvancedWnd.Init();
    }
    //回调事件 summon out
    private void OnDestroy()
    {
        // Removes the same handlers Awake added, so events no longer reach this destroyed
        // instance.
        SCR_Dll2Unity.SetHeroMainDataEvent -= SetHeroMainData;
        SCR_Dll2Unity.ShowAdvancePropertyEvent -= ShowAdvanceProperty;
        SCR_Dll2Unity.CreateEquipeWireFrameEvent -= CreateEquipeWireFrame;
        SCR_Dll2Unity.CreateCloseHeroMainWireFrameEvent -= CreateCloseHeroMainWireFrame;
        SCR_Dll2Unity.CreateAdvanceWireFrameEvent -= CreateAdvanceWireFrame;
        SCR_Dll2Unity.SetHeroMainRuneDataEvent -= SetHeroMainRuneData;

        SCR_GuideMgr.RegisterGuide("进阶3", HeroAdvanceGuide);
        // Drops the foot-effect reference.
        m_showModelFx = null;
    }
    #region 销毁装备
    /// <summary>
    /// 销毁装备
    /// </summary>
    public void DestoryEquip()
    {
        // Destroys every tracked equipment object, then starts a fresh empty list.
        if (m_lstEquip != null)
        {
            for (int i = 0; i < m_lstEquip.Count; i++)
            {
                Destroy(m_lstEquip[i]);
            }
        }
        m_lstEquip = new List<GameObject>();
    }
    #endregion
    #region code
    delegate void InitShowModelCallBack(GameObject go);
    #endregion
}
