/*
 * Runs the troop-selection screen. It builds one button for each unlocked soldier name returned by
 * I_Unity2Dll and places each button in one of three grids by the unlock level in CSSoldierCfg.
 * The player moves soldiers into a hero lineup or a buddy lineup. Awake registers guide callbacks,
 * and Start reads the slot count and unlocked names, builds the buttons, then restores the saved
 * lineups through InitBattleHero and AddToArms. Each lineup keeps a slot array plus name-to-object
 * and object-to-slot dictionaries, and CreateChosenHero, RemoveChoseHero, FindIndex, ToAfterMove
 * and ToForwardMove must keep these in step. m_uSelectType decides which lineup those methods act
 * on, and OnClickBuddyBtn flips it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.InitData;
using GameLogic.Framework;
using GameLogic.Item.Hero;
using GameLogic.Config;
using GameLogic.Scene;

/// <summary>
/// _Instance is overwritten in Awake, so static callers reach the most recently awakened instance.
/// </summary>
public class SCR_SelectHeroMgr : MonoBehaviour 
{
    //目的为了记录序章引导到第几次强制对战
    public int m_uGuidePVPNum = -1;
    //目的是存储活动名称
    public string sActivityName = "";
    //方便在其他脚本访问SCR_SelectHeroMgr，故使用静态变量
    static public SCR_SelectHeroMgr _Instance;

    //是否有系统士兵，方便进入战场时是否加载系统士兵英雄
    static public bool ms_bHasSystemHero;

    //判断是否为PVP
    public bool m_bIsPVP = false;

    //PVP按钮控制
    public SCR_PVPBtn _scrPVPBtn;

    //选兵界面返回按钮的控制
    public SCR_FightBtn _scrFightBtn;

    //界面选择选兵界面还是挑战界面
    public string SelectType;

    //模型显示
    public GameObject _modelShow;

    //模型名字
    public GameObject _nameLabel;

    //战局倍率对应的提示label
    public GameObject _promptLabel;

    /// <summary>
    /// Supplies the UIScrollView cached in Start; OnClickBuddyBtn refuses to switch to buddies
    /// while this object is inactive.
    /// </summary>
    public GameObject _unlockedHeroWnd;
    //角色属性面板
    public GameObject _property;

    //选兵界面
    public GameObject _selectHeroWnd;

    //已经出征的英雄父节点
    public GameObject _heroObj;

    //出征的兵种放置的格子
    public GameObject _chosenGridObj;

    //伙伴总Grid节点
    public GameObject _buddyGridObj;

    //飞行动画显示的格子
    public GameObject _goFlyShow;

    //详细属性按钮
    public GameObject _detailBtn;

    //已经解锁的英雄存的格子预置体
    public GameObject _UnlockedHeroGrid;

    //返回换皮肤的按钮
    public GameObject _ReturnBtn;

    /// <summary>
    /// Its click is bound to OnClickBuddyBtn in Awake.
    /// </summary>
    public GameObject _goBuddyBtn;

    /// <summary>
    /// Its click is bound to OnClickBuddyDetailBtn, whose body is empty.
    /// </summary>
    public GameObject _goBuddyDetailBtn;

    /// <summary>
    /// DoGuide disables this scroll view while a guide frame is drawn over a button. It is a
    /// separate reference from m_scrollView.
    /// </summary>
    public UIScrollView _scrollView;

    //战况
    public UILabel _labelState;

    //士兵解锁阵地
    public UIGrid _HeroGridOne;
    /// <summary>
    /// Grids for unlock levels 2 and 3; SetGridPos stacks them under the level-1 grid.
    /// </summary>
    public UIGrid _HeroGridTwo;
    public UIGrid _HeroGridThree;

    /// <summary>
    /// Both are taken from _UnlockedHeroGrid in Start.
    /// </summary>
    GameObject m_UnlockedHeroWndObj;
    UIGrid m_UnlockedHeroWndgrid;

    /// <summary>
    /// Parents of hero-lineup and buddy-lineup entries; the cellWidth of m_chosenGrid is the slot
    /// width for both lineups.
    /// </summary>
    UIGrid m_chosenGrid;
    UIGrid m_buddyGrid;

    //保存已经解锁的兵种名字
    string[] m_sPrefabsName;

    //解锁的英雄按钮存储,查看次序是按照可解锁的总队列的次序
    private Dictionary<string, SCR_UnlockedHeroBtn> m_dictUnlockedHeroBtn = new Dictionary<string, SCR_UnlockedHeroBtn>();

    //已经出征的英雄，存储索引和英雄模型的关系
    private Dictionary<string, GameObject> m_chosenNameDic = new Dictionary<string, GameObject>();

    //已经出征的英雄，存储英雄模型和索引的关系
    private Dictionary<GameObject, int> m_chosenIndexDic = new Dictionary<GameObject, int>();

    //伙伴
    //数组结构，存储出征伙伴,个数要跟物品中配置中的物品个数一致
    private GameObject[] m_arrBuddy = new GameObject[6];
    /// <summary>
    /// Buddy counterparts of m_chosenNameDic and m_chosenIndexDic; together with m_arrBuddy they
    /// must be changed together.
    /// </summary>
    private Dictionary<string, GameObject> m_dictBuddyName = new Dictionary<string, GameObject>();
    private Dictionary<GameObject, int> m_dictBuddyIndex = new Dictionary<GameObject, int>();
    /// <summary>
    /// Cleared on the first switch to buddies, so the saved buddy list is added to the lineup once.
    /// </summary>
    private bool m_bFirstShowBuddy = true;

    // 可出征的兵种栏位数
    private int m_uFightHeroNum;
    // 已经出征的士兵数
    private int m_uHeroCount;
 
    // 解锁总数 
    ArrayList[] m_UnlockedHeroArr;// 顺序分别是【前排】【中排】 【后排】
    /// <summary>
    /// Number of names processed in InitUnlockedHeroWnd; zero blocks the switch to buddies.
    /// </summary>
    private int m_uUnLockHeroCount;

    //记录选择模型名称
    private string m_sChooseModelName;
    /// <summary>
    /// Current row filter: "全部", "前排", "中排" or another value treated as the back row.
    /// </summary>
    private string m_sCurShowHeroType;

    //自动释放技能timer
    private float m_fClearTimer;

    /// <summary>
    /// Exposed through f_bIsClick; this class does not read it.
    /// </summary>
    private bool m_bIsClick;

    //中间框显示位置
    private Vector3 m_vecPos;
    /// <summary>
    /// Cached from _unlockedHeroWnd; RePositionHeroPanel resets its scroll position.
    /// </summary>
    private UIScrollView m_scrollView;

    //记录兵种栏默认位置
    Vector3 vecHeroGridOne = Vector3.zero;

    //已经上阵的英雄名称
    string[] m_sBattleHero;

    //记录UIRoot,计算特效位置
    Transform m_transUIRoot;

    //英雄展示台
    GameObject m_displayPlatform;

    /// <summary>
    /// Hero slot array sized to m_uFightHeroNum in Start. The index is the slot position, and the
    /// shift helpers keep occupants packed from slot 0.
    /// </summary>
    private GameObject[] m_chosenArr;

    //记录当前选择类型，0为英雄，1为伙伴
    private int m_uSelectType;

    /// <summary>
    /// Names read from the "上阵伙伴" client data in InitBattleHero and added to the buddy lineup on
    /// the first switch.
    /// </summary>
    private string[] m_sBuddyHero;

    //已上阵伙伴
    private int m_uBuddyCount;

    //已上阵所有兵种名称
    private List<string> m_lstChooseArms = new List<string>();
	/// <summary>
	/// Runs before Start, so the static instance and ms_bHasSystemHero are reset before any lineup
	/// is rebuilt. Several guide names share one handler, and each registered handler opens the
	/// communication window for the guide name it receives.
	/// </summary>
	void Awake()
	{
        _Instance = this;
        ms_bHasSystemHero = false;
        //注册序章的英雄引导
        SCR_GuideMgr.RegisterGuide("普通1_1士兵展示", DoFirstHeroGuide);
        SCR_GuideMgr.RegisterGuide("普通1_1士兵上阵", DoSecondHeroGuide);
        SCR_GuideMgr.RegisterGuide("序幕上阵兵3", DoThirdHeroGuide);//第一章的士兵展示
        SCR_GuideMgr.RegisterGuide("普通1_3士兵展示", DoThirdHeroGuide); //第一章的士兵展示
        SCR_GuideMgr.RegisterGuide("普通1_3士兵上阵", DoThirdHeroGuide);//第一章的士兵展示
        SCR_GuideMgr.RegisterGuide("限时杀敌士兵展示", DoThirdHeroGuide);//第一章的士兵展示
        SCR_GuideMgr.RegisterGuide("限时杀敌士兵上阵", DoThirdHeroGuide);//第一章的士兵展示
        SCR_GuideMgr.RegisterGuide("普通1_2士兵展示", DoSecondHeroGuide);//第二章的士兵展示
        SCR_GuideMgr.RegisterGuide("普通1_2士兵上阵", DoSecondHeroGuide);//第二章的士兵上阵引导
        _labelState.text = "选兵";
        // The first grid's parent position is saved as the origin that SetGridPos restacks all
        // three grids from.
        vecHeroGridOne = _HeroGridOne.transform.parent.localPosition;

        // Requires an object tagged "UIRoot"; DoGuide uses it to turn a button's world position
        // into UI-local coordinates.
        m_transUIRoot = GameObject.FindGameObjectWithTag("UIRoot").transform;
        UIEventListener.Get(_goBuddyBtn).onClick = OnClickBuddyBtn;
        UIEventListener.Get(_goBuddyDetailBtn).onClick = OnClickBuddyDetailBtn;
	}
    /// <summary>
    /// Maps SelectType to the level key given to _scrFightBtn. PVP appends the guide counter, so
    /// with m_uGuidePVPNum at its initial -1 the key becomes "pvp-1". Any other SelectType leaves
    /// the key unset.
    /// </summary>
    public void Init()
    {
        switch (SelectType)
        {
            //进入选兵界面判断是pvp还是pvc（用于返回后的界面调整）
            case "PVP":
                _scrFightBtn.SetCurLevel("pvp" + m_uGuidePVPNum);
                break;
            case "PVC":
                _scrFightBtn.SetCurLevel("pvc");
                break;
			case "ACTIVITY":
                _scrFightBtn.SetCurLevel(sActivityName);
                break;
        }
    }
    public void RePositionHeroPanel()
    {
        m_scrollView.ResetPosition();
    }
    /// <summary>
    /// Guide callbacks invoked by SCR_GuideMgr with the guide name.
    /// </summary>
    void DoFirstHeroGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoSecondHeroGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoThirdHeroGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoLevel2HeroGuide(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
    }
    void DoLevel4HeroGuide(string sGuideName)
    {
    }
    //参数说明：指引名称和指引方向
    public void DoGuide(string sHeroName, CSWireFrame.TipPos uTipPos = CSWireFrame.TipPos.Center, string sTipPos = "")
    {
        //对解锁的英雄才进行指引
        if (m_dictUnlockedHeroBtn.ContainsKey(sHeroName))
        {
            _scrollView.enabled = false;
            //计算框体的位置
            Vector3 frameVec = m_transUIRoot.InverseTransformPoint(m_dictUnlockedHeroBtn[sHeroName].gameObject.transform.position);
            frameVec.x += -10;
            frameVec.y += 15;
            CSWireFrame.CreateWireFrame(frameVec, 130f, 130f, uTipPos, sTipPos, false, true, true, false);
        }
    }
    /// <summary>
    /// The order of steps matters. The slot count comes from battle config and is replaced by the
    /// account item "兵种栏" when the player owns one. m_chosenArr is sized only after that, so slot
    /// writes in CreateChosenHero fit the final count.
    /// </summary>
    void Start()
    {
        UIEventListener.Get(_detailBtn).onClick = OpenDetailWnd;
        m_uSelectType = 0;
        //初始化上阵士兵数
        m_uFightHeroNum = I_Unity2Dll.RetBattleValueCfgNum("选兵界面兵种栏位个数");
        
        m_scrollView = _unlockedHeroWnd.GetComponent<UIScrollView>();
        m_vecPos = _promptLabel.GetComponent<UILabel>().transform.position;

        m_UnlockedHeroWndObj = _UnlockedHeroGrid;
        m_UnlockedHeroWndgrid = m_UnlockedHeroWndObj.GetComponent<UIGrid>();

        m_chosenGrid = _chosenGridObj.GetComponent<UIGrid>();
        m_buddyGrid = _buddyGridObj.GetComponent<UIGrid>();
        //初始化已经解锁的兵种
        string sRetUnlockHeroName = I_Unity2Dll.RetUnlockedSoldierName();
        m_sChooseModelName = "";
        // A comma-separated list such as "a,b" yields two names. An empty string leaves
        // m_sPrefabsName null, and then InitUnlockedHeroWnd is skipped.
        if (sRetUnlockHeroName.Length != 0)
        {
            m_sPrefabsName = sRetUnlockHeroName.Split(new char[] { ',' });
        }
        if (SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("兵种栏"))
        {
            string stmp = SCR_AccountDataMgr.f_dicUserFinalOwn["兵种栏"];
            m_uFightHeroNum = (int)(I_Unity2Dll.GetItemValue(stmp));
        }
        // For example, a slot value of 4 gives four hero slots, while the buddy array keeps its
        // fixed six.
        m_chosenArr = new GameObject[m_uFightHeroNum];

        if (sRetUnlockHeroName.Length != 0)
        {
            InitUnlockedHeroWnd();
        }
        

        //生成展示台
        m_displayPlatform = I_Unity2Dll.CreateGameObject("Display");
        // The display platform is parented under _modelShow at a fixed local offset and tilt.
        m_displayPlatform.transform.parent = _modelShow.transform;
        m_displayPlatform.transform.localPosition = new Vector3(0, -27, -320);
        m_displayPlatform.transform.localEulerAngles = new Vector3(-80f, 180, 0);

        // Runs after InitUnlockedHeroWnd has restored the saved heroes with bFlag false, so those
        // restorations never called AddSelectHero.
        I_Unity2Dll.ResetSelectHero();
        _chosenGridObj.SetActive(true);
        _buddyGridObj.SetActive(true);

        SetSystemSoldier();
    }
    /// <summary>
    /// Acts only when the client data "系统兵种上阵" equals "英雄" and some unlocked soldier is a system
    /// type. It then marks the button keyed "英雄" as selected for the hero lineup and adds it
    /// without animation. The dictionary indexer throws if no button has that key.
    /// </summary>
    void SetSystemSoldier()
    {
        string sSystemSoldierName = I_Unity2Dll.RetClientDataInfo("系统兵种上阵");
        if (sSystemSoldierName == "英雄" && IsHabveSystemSoldier())
        {
            string sName = sSystemSoldierName;
            m_dictUnlockedHeroBtn[sName].f_bSelected = true;
            m_dictUnlockedHeroBtn[sName]._checkMark.SetActive(true);
            m_dictUnlockedHeroBtn[sName].f_uSelectedType = (int)EBattleType.Hero;
            AddToArms(sName, Vector3.zero, false);
        }
    }
    //是否解锁系统兵种
    public bool IsHabveSystemSoldier()
    {
        bool bFlag = false;
        if (m_sPrefabsName != null)
        {
            for (int i = 0; i < m_sPrefabsName.Length; ++i)
            {
                if (CSSoldierCfg.GetData(m_sPrefabsName[i]).f_sSystemSoldierType == "系统兵种")
                {
                    bFlag = true;
                    break;
                }
            }
        }
        return bFlag;
    }
    /// <summary>
    /// For each unlocked name, creates a button, fills it from I_Unity2Dll and CSSoldierCfg, and
    /// parents it by unlock level. Levels other than 1 to 3 leave the parent null. Each button is
    /// filed into a row list by soldier type, and any type besides "前排" or "中排" goes to row index
    /// 2. A duplicate name replaces the earlier dictionary entry, but both objects stay in the row
    /// lists.
    /// </summary>
    void InitUnlockedHeroWnd()
    {

        m_uUnLockHeroCount = 0;
        m_UnlockedHeroArr = new ArrayList[3];
        for (int i = 0; i < m_UnlockedHeroArr.Length; ++i)
        {
            m_UnlockedHeroArr[i] = new ArrayList();
        }
        for (int i = 0; i < m_sPrefabsName.Length; ++i)
        {
            m_uUnLockHeroCount++;
            int uNeedFortLevel = CSSoldierCfg.GetData(m_sPrefabsName[i]).f_uLockNeedLevel;
            string sHeroType = I_Unity2Dll.GetSoldierTypeName(m_sPrefabsName[i]);
            GameObject goHero = I_Unity2Dll.CreateGameObject("UnlockedHero");
            SCR_UnlockedHeroBtn scrTemp = goHero.GetComponent<SCR_UnlockedHeroBtn>();
            scrTemp.lstSelectHeroData = I_Unity2Dll.GetSelectHeroData(m_sPrefabsName[i]);
            scrTemp._sNeedFortLevel = uNeedFortLevel;
            scrTemp.f_sHeroName = m_sPrefabsName[i];
            scrTemp.f_sNormalSprite = I_Unity2Dll.RetSelectSprite(m_sPrefabsName[i]);
            scrTemp._goHeroColorIcon.GetComponent<UISprite>().spriteName = scrTemp.f_sNormalSprite;
            scrTemp._goHeroGreyIcon.GetComponent<UISprite>().spriteName = I_Unity2Dll.RetSelectUnSprite(m_sPrefabsName[i]);
            m_dictUnlockedHeroBtn[m_sPrefabsName[i]] = scrTemp;
            // The button object is named "U" plus its position in the name list, so the third name
            // becomes "U2".
            goHero.name = "U" + i;
            Transform trans = null;
            switch (uNeedFortLevel)
            {
                case 1:
                    trans = _HeroGridOne.transform;
                    break;
                case 2:
                    trans = _HeroGridTwo.transform;
                    break;
                case 3:
                    trans = _HeroGridThree.transform;
                    break;
                default:
                    break;
            }
            goHero.transform.parent = trans;
            goHero.transform.localPosition = new Vector3(0, 0, 0f);
            goHero.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            m_UnlockedHeroWndgrid.repositionNow = true;
            m_sCurShowHeroType = "全部";
            if (sHeroType == "前排")
            {
                m_UnlockedHeroArr[0].Add(goHero);
            }
            else if (sHeroType == "中排")
            {
                m_UnlockedHeroArr[1].Add(goHero); ;
            }
            else
            {
                m_UnlockedHeroArr[2].Add(goHero); ;
            }

            scrTemp.Init();
        }
        // The current guide decides which guide event fires once the buttons exist. The "进入普通1_x"
        // guides are first marked finishable.
        if (SCR_GuideMgr.m_sCurGuide == "普通1_1士兵展示" || SCR_GuideMgr.m_sCurGuide == "普通1_2士兵展示" || SCR_GuideMgr.m_sCurGuide == "普通1_3士兵展示" || SCR_GuideMgr.m_sCurGuide == "限时杀敌士兵展示")
        {
            SCR_GuideMgr.TriggerEvent("选兵界面");
        }
        else if (SCR_GuideMgr.m_sCurGuide == "进入普通1_1" || SCR_GuideMgr.m_sCurGuide == "进入普通1_2" || SCR_GuideMgr.m_sCurGuide == "进入普通1_3")
        {
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.TriggerEvent("选兵界面");
        }
        else if (SCR_GuideMgr.m_sCurGuide == "进入普通1_4" || SCR_GuideMgr.m_sCurGuide == "进入普通1_5")
        {
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.TriggerEvent("战斗界面");
			if(SCR_TournamentChapMgr.f_instance != null)
				SCR_TournamentChapMgr.f_instance.AddEventShowHero();
        }
        else if(SCR_TournamentChapMgr.f_instance != null)
		{
			SCR_TournamentChapMgr.f_instance.AddEventShowHero();
		}

        // Grids are laid out before InitBattleHero, so restored lineup entries and fly animations
        // start from settled button positions.
        _HeroGridOne.Reposition();
        _HeroGridTwo.Reposition();
        _HeroGridThree.Reposition();
        InitBattleHero();
        ChangeShowHeroType("全部");
    }
//参数为 英雄类别
    public void ChangeShowHeroType(string sType)
    {
        m_sCurShowHeroType = sType;
        bool[] arrIsShowRow = new bool[4];//1前，2中，3后
        
        if (m_sCurShowHeroType == "前排")
        {
            arrIsShowRow[0] = true;
        }
        else if (m_sCurShowHeroType == "中排")
        {
            arrIsShowRow[1] = true;
        }
        else if (m_sCurShowHeroType == "后排")
        {
            arrIsShowRow[2] = true;
        }
        else
        {
            arrIsShowRow[0] = true;
            arrIsShowRow[1] = true;
            arrIsShowRow[2] = true;
        }
   
        for (int i = 0; i < m_UnlockedHeroArr.Length; ++i)
        {
            for (int j = 0; j < m_UnlockedHeroArr[i].Count; ++j)
            {
                if (arrIsShowRow[i] == false)
                {
                    ((GameObject)(m_UnlockedHeroArr[i][j])).transform.parent = null;
                    ((GameObject)(m_UnlockedHeroArr[i][j])).SetActive(false);


                }
                else
                {
                    SCR_UnlockedHeroBtn scrHero = ((GameObject)(m_UnlockedHeroArr[i][j])).GetComponent<SCR_UnlockedHeroBtn>();
                    if (scrHero != null)
                    {
                        // f_uSelectedType records which lineup took this soldier. A mismatch with
                        // m_uSelectType means the soldier belongs to the lineup not on screen.
                        if (scrHero.f_bSelected && scrHero.f_uSelectedType != m_uSelectType)
                        {
                            ((GameObject)(m_UnlockedHeroArr[i][j])).transform.parent = null;
                            ((GameObject)(m_UnlockedHeroArr[i][j])).SetActive(false);
                            continue;
                        }
                        scrHero.f_bEnable = true;
                        scrHero._goHeroColorIcon.SetActive(true);
                        scrHero._goHeroGreyIcon.SetActive(false);
                    }
                    Transform trans = null;
                    switch (scrHero._sNeedFortLevel)
                    {
                        case 1:
                            trans = _HeroGridOne.transform;
                            break;
                        case 2:
                            trans = _HeroGridTwo.transform;
                            break;
                        case 3:
                            trans = _HeroGridThree.transform;
                            break;
                        default:
                            break;
                    }
                    ((GameObject)(m_UnlockedHeroArr[i][j])).transform.parent = trans;
                    ((GameObject)(m_UnlockedHeroArr[i][j])).transform.localScale = Vector3.one;
                    ((GameObject)(m_UnlockedHeroArr[i][j])).SetActive(true);
                    // During the four showcase guides, each shown button goes through
                    // GuideHeroType.
                    if (SCR_GuideMgr.m_sCurGuide == "普通1_1士兵展示")
                    {
                        GuideHeroType((GameObject)(m_UnlockedHeroArr[i][j]));
                    }
                    if (SCR_GuideMgr.m_sCurGuide == "普通1_2士兵展示")
                    {
                        GuideHeroType((GameObject)(m_UnlockedHeroArr[i][j]));
                    }
                    if (SCR_GuideMgr.m_sCurGuide == "普通1_3士兵展示")
                    {
                        GuideHeroType((GameObject)(m_UnlockedHeroArr[i][j]));
                    }
                    if (SCR_GuideMgr.m_sCurGuide == "限时杀敌士兵展示")
                    {
                        GuideHeroType((GameObject)(m_UnlockedHeroArr[i][j]));
                    }
                }

            }
        }
        

        // After re-parenting, the grids are repositioned and restacked so the new child counts set
        // each grid's height.
        m_UnlockedHeroWndgrid.Reposition();
        m_UnlockedHeroWndgrid.repositionNow = true;
        SetGridPos();
        _HeroGridOne.Reposition();
        _HeroGridTwo.Reposition();
        _HeroGridThree.Reposition();
        _HeroGridOne.repositionNow = true;
        _HeroGridTwo.repositionNow = true;
        _HeroGridThree.repositionNow = true;
        // 判断英雄士兵个数
        if ((m_uSelectType == (int)EBattleType.Hero && m_uHeroCount == m_uFightHeroNum) || (m_uSelectType == (int)EBattleType.Buddy && m_uBuddyCount == m_uFightHeroNum))
        {
            ButtonUnable();
        }
        ButtonEnableGray();
    }

    /// <summary>
    /// Disables the UIButton and collider of the object tagged "FightButton" during the guide. It
    /// then adds a known unlocked button to CSShowHero.m_SelectHero and turns off that button's
    /// collider. A button already in the list is left as it is.
    /// </summary>
    void GuideHeroType(GameObject unlockHero)
    {
        GameObject goSelect = GameObject.FindGameObjectWithTag("FightButton");
        if (goSelect.GetComponent<UIButton>().enabled)
        {
            goSelect.GetComponent<UIButton>().enabled = false;
            goSelect.GetComponent<BoxCollider>().enabled = false;
        }
        for (int i = 0; i < m_sPrefabsName.Length; ++i)
        {
            if (unlockHero.GetComponent<SCR_UnlockedHeroBtn>().f_sHeroName == m_sPrefabsName[i])
            {
                if (GameLogic.Item.Hero.CSShowHero.m_SelectHero.Contains(unlockHero))
                {
                    break;
                }
                GameLogic.Item.Hero.CSShowHero.m_SelectHero.Add(unlockHero);
                //可以选择的，让其碰撞器不可用
                unlockHero.GetComponent<BoxCollider>().enabled = false;
                return;
            }
        }
    }
    /// <summary>
    /// Lays out the three level grids immediately and flags them to lay out again on NGUI's next
    /// update.
    /// </summary>
    public void Reposition()
    {
        _HeroGridOne.Reposition();
        _HeroGridTwo.Reposition();
        _HeroGridThree.Reposition();
        _HeroGridOne.repositionNow = true;
        _HeroGridTwo.repositionNow = true;
        _HeroGridThree.repositionNow = true;
    }
    /// <summary>
    /// Stacks the three grid parents at 180 units per row of five. For example, 7 children in grid
    /// one give iSize = (7 - 1) / 5 + 1 = 2, so grid two sits 360 below the origin. An empty grid
    /// is hidden and adds no height. Grid three is placed below grid two in the same way.
    /// </summary>
    private void SetGridPos()
    {
        _HeroGridOne.transform.parent.localPosition = vecHeroGridOne;
        _HeroGridTwo.transform.parent.localPosition = vecHeroGridOne;
        _HeroGridThree.transform.parent.localPosition = vecHeroGridOne;
        _HeroGridOne.transform.parent.gameObject.SetActive(true);
        _HeroGridTwo.transform.parent.gameObject.SetActive(true);
        _HeroGridThree.transform.parent.gameObject.SetActive(true);
        int iChildCound = _HeroGridOne.transform.childCount;
        int iSize = 0;
        if (iChildCound == 0)
        {
            _HeroGridOne.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            iSize = (iChildCound - 1) / 5 + 1;
        }
        _HeroGridTwo.transform.parent.localPosition = vecHeroGridOne + 180 * iSize * Vector3.down;
        _HeroGridThree.transform.parent.localPosition = _HeroGridTwo.transform.parent.localPosition;
        iChildCound = _HeroGridTwo.transform.childCount;
        iSize = 0;
        if (iChildCound == 0)
        {
            _HeroGridTwo.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            iSize = (iChildCound - 1) / 5 + 1;
        }
        _HeroGridThree.transform.parent.localPosition = _HeroGridTwo.transform.parent.localPosition + 180 * iSize * Vector3.down;
        iChildCound = _HeroGridThree.transform.childCount;
        if (iChildCound == 0)
        {
            _HeroGridThree.transform.parent.gameObject.SetActive(false);
        }

    }
    //创建已经出征的英雄
    private GameObject CreateChosenHero(string sHeroName, SCR_UnlockedHeroBtn heroBtn)
    {
        float fAttackRange = 0;
        int uMPConsume = 0;
        int uSoldierIndex = 0;
        GameObject goHero = I_Unity2Dll.CreateGameObject("ChosenHero");

        float fWidth = m_chosenGrid.cellWidth;
        string sSystemSoldierType = CSSoldierCfg.GetData(sHeroName).f_sSystemSoldierType;
        if (sSystemSoldierType == "系统兵种")
        {
            goHero.transform.parent = _heroObj.transform;//父节点
            goHero.transform.localPosition = new Vector3(fWidth * uSoldierIndex, 0, 0f);
            goHero.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            UIButton heroInfoBtn = goHero.GetComponent<UIButton>();
            heroInfoBtn.normalSprite = heroBtn.f_sNormalSprite;
            SCR_ChosenHeroBtn scrChosenHero = goHero.GetComponent<SCR_ChosenHeroBtn>();
            scrChosenHero.Init(I_Unity2Dll.RetHeroRaceType(sHeroName));
            scrChosenHero.f_sHeroName = sHeroName;
            //系统兵种只存名字
            m_chosenNameDic.Add(sHeroName, goHero);
        }
        else
        {
            //对于采矿兵需要特殊计算索引
            if (sHeroName == "采矿兵")
            {
                // Slot 0 puts this soldier ahead of everyone already placed; FindIndex skips such
                // entries when ranking the others.
                uSoldierIndex = 0;
                ToAfterMove(uSoldierIndex, fWidth);
            }
            else
            {
                fAttackRange = I_Unity2Dll.GetHeroAttakRange(sHeroName);
                uMPConsume = I_Unity2Dll.RetArmsDamageFortMP(sHeroName);
                uSoldierIndex = FindIndex(fAttackRange, uMPConsume);//返回要插入的格子值
                ToAfterMove(uSoldierIndex, fWidth);//完成向后移动
            }
            goHero.name = "Chosen";
            if (m_uSelectType == (int)EBattleType.Hero)
            {
                goHero.transform.parent = m_chosenGrid.transform;//父节点
            }
            else
            {
                goHero.transform.parent = m_buddyGrid.transform;
            }
            goHero.transform.localPosition = new Vector3(fWidth * uSoldierIndex, 0, 0f);
            goHero.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
            UIButton heroInfoBtn = goHero.GetComponent<UIButton>();
            heroInfoBtn.normalSprite = heroBtn.f_sNormalSprite;
            SCR_ChosenHeroBtn scrChosenHero = goHero.GetComponent<SCR_ChosenHeroBtn>();
            scrChosenHero.Init(I_Unity2Dll.RetHeroRaceType(sHeroName));
            scrChosenHero.f_sHeroName = sHeroName;
            //存数据
            if (m_uSelectType == (int)EBattleType.Hero)
            {
                m_chosenIndexDic.Add(goHero, uSoldierIndex);
                m_chosenNameDic.Add(sHeroName, goHero);
                // The slot array is written after ToAfterMove, which leaves the old occupant's
                // reference in this slot until this line replaces it.
                m_chosenArr[uSoldierIndex] = goHero;
            }
            else
            {
                m_dictBuddyIndex.Add(goHero, uSoldierIndex);
                m_dictBuddyName.Add(sHeroName, goHero);
                m_arrBuddy[uSoldierIndex] = goHero;
            }
        }
        return goHero;
    }
    //移除已经出征的英雄
    private void RemoveChoseHero(string sHeroName)
    {
        GameObject goRemove;
        if (m_uSelectType == (int)EBattleType.Hero)//为英雄时
        {
            goRemove = m_chosenNameDic[sHeroName];
        }
        else
        {
            goRemove = m_dictBuddyName[sHeroName];
        }
        float fWidth = m_chosenGrid.cellWidth;
        int uChosenIndex;
        if (m_uSelectType == (int)EBattleType.Hero)//为英雄时
        {
            string sSystemSoldierType = CSSoldierCfg.GetData(sHeroName).f_sSystemSoldierType;
            if (sSystemSoldierType == "系统兵种")
            {
                m_chosenNameDic.Remove(sHeroName);
                Destroy(goRemove);
            }
            else
            {
                uChosenIndex = m_chosenIndexDic[goRemove];
                m_chosenArr[uChosenIndex] = null;

                m_chosenNameDic.Remove(sHeroName);
                m_chosenIndexDic.Remove(goRemove);

                Destroy(goRemove);
                ToForwardMove(uChosenIndex + 1, fWidth);//往前移动
            }
        }
        else//为伙伴时
        {
            int uBuddyIndex = m_dictBuddyIndex[goRemove];
            m_arrBuddy[uBuddyIndex] = null;

            m_dictBuddyName.Remove(sHeroName);
            m_dictBuddyIndex.Remove(goRemove);

            Destroy(goRemove);
            ToForwardMove(uBuddyIndex + 1, fWidth);//往前移动
        }
    }
    /// <summary>
    /// Scans slots from the front and returns the first empty slot if nothing ranks lower, which
    /// appends the new soldier. Entries named "采矿兵" are skipped. Otherwise, higher attack range
    /// sorts first. For example, ranges [5, 3, empty] and a new range of 4 stop at i = 1, since 4
    /// &gt; 3. On equal range, the new soldier goes after an existing one whose MP cost is lower,
    /// and before it otherwise. A full scan with no break returns 0.
    /// </summary>
    private int FindIndex(float fAttackRange, int uMP)//攻击范围和法力消耗
    {
        int uResult = 0;
        GameObject[] goArr;
        if (m_uSelectType == (int)EBattleType.Hero)
        {
            goArr = m_chosenArr;
        }
        else
        {
            goArr = m_arrBuddy;
        }
        for (int i = 0; i < goArr.Length; ++i)
        {
            if (goArr[i] == null)
            {
                uResult = i;
                break;
            }
            SCR_ChosenHeroBtn sc = goArr[i].GetComponent<SCR_ChosenHeroBtn>();
            string sHeroNameTmp = sc.f_sHeroName;
            string sSystemSoldierType = CSSoldierCfg.GetData(sHeroNameTmp).f_sSystemSoldierType;
            if (sHeroNameTmp == "采矿兵")
            {

            }
            else
            {
                float fTempRange = I_Unity2Dll.GetHeroAttakRange(sHeroNameTmp);
                if (fAttackRange > fTempRange)
                {
                    uResult = i;
                    break;
                }
                else if (fAttackRange == fTempRange)
                {
                    int uTempPower = I_Unity2Dll.RetArmsDamageFortMP(sHeroNameTmp);
                    if (uTempPower < uMP)
                    {
                        uResult = i + 1;
                        break;
                    }
                    else
                    {
                        uResult = i;
                        break;
                    }
                }
            }
        }
        return uResult;
    }
    /// <summary>
    /// Walks from the last slot back to uStartIndex, so each occupant moves to i + 1 before slot i
    /// is read. Its position and its stored index are updated. i + 1 must stay inside the array, so
    /// the last slot is expected to be empty.
    /// </summary>
    private void ToAfterMove(int uStartIndex, float wide)
    {
        GameObject[] arrHero;
        if (m_uSelectType == (int)EBattleType.Hero)
        {
            arrHero = m_chosenArr;
        }
        else
        {
            arrHero = m_arrBuddy;
        }
        for (int i = arrHero.Length - 1; i >= uStartIndex; --i)
        {
            if (arrHero[i] != null)
            {
                GameObject goTemp = arrHero[i];
                goTemp.transform.localPosition = new Vector3(wide * (i + 1), 0, 0f);
                arrHero[i + 1] = goTemp;
                if (m_uSelectType == (int)EBattleType.Hero)
                {
                    m_chosenIndexDic[goTemp] = i + 1;
                }
                else
                {
                    m_dictBuddyIndex[goTemp] = i + 1;
                }

            }
        }
    }
    /// <summary>
    /// Closes the gap left by a removal by walking forward from uStartIndex, moving each occupant
    /// one slot left and clearing its old slot. For example, [A, empty, C, D] with a start of 2
    /// becomes [A, C, D, empty].
    /// </summary>
    private void ToForwardMove(int uStartIndex, float wide)
    {
        GameObject[] arrHero;
        if (m_uSelectType == (int)EBattleType.Hero)
        {
            arrHero = m_chosenArr;
        }
        else
        {
            arrHero = m_arrBuddy;
        }
        for (int i = uStartIndex; i < arrHero.Length; ++i)
        {
            if (arrHero[i] != null)
            {
                GameObject goTemp = arrHero[i];
                goTemp.transform.localPosition = new Vector3(wide * (i - 1), 0, 0f);
                arrHero[i - 1] = goTemp;
                if (m_uSelectType == (int)EBattleType.Hero)
                {
                    m_chosenIndexDic[goTemp] = i - 1;
                }
                else
                {
                    m_dictBuddyIndex[goTemp] = i - 1;
                }
                arrHero[i] = null;
            }
        }
    }
    /// <summary>
    /// Restores the saved hero list by marking each known name and adding it to the hero lineup
    /// without animation; unknown or empty names are skipped. Saved buddies are only marked here
    /// with the Buddy type. AddToArms routes by m_uSelectType, which is still the hero type, so
    /// adding them waits for OnClickBuddyBtn.
    /// </summary>
    public void InitBattleHero()
    {
        //初始化上阵英雄
        m_sBattleHero = I_Unity2Dll.RetClientDataInfo("上阵英雄").Split(',');
        for (int i = 0; i < m_sBattleHero.Length; ++i)
        {
            if (m_dictUnlockedHeroBtn.ContainsKey(m_sBattleHero[i]))
            {
                m_dictUnlockedHeroBtn[m_sBattleHero[i]].f_bSelected = true;
                m_dictUnlockedHeroBtn[m_sBattleHero[i]]._checkMark.SetActive(true);
                m_dictUnlockedHeroBtn[m_sBattleHero[i]].f_uSelectedType = (int)EBattleType.Hero;
                AddToArms(m_sBattleHero[i], Vector3.zero, false);
            }
        }

        //初始化上阵伙伴
        m_sBuddyHero = I_Unity2Dll.RetClientDataInfo("上阵伙伴").Split(',');
        for (int i = 0; i < m_sBuddyHero.Length; ++i)
        {
            if (m_dictUnlockedHeroBtn.ContainsKey(m_sBuddyHero[i]))
            {
                m_dictUnlockedHeroBtn[m_sBuddyHero[i]].f_bSelected = true;
                m_dictUnlockedHeroBtn[m_sBuddyHero[i]]._checkMark.SetActive(true);
                m_dictUnlockedHeroBtn[m_sBuddyHero[i]].f_uSelectedType = (int)EBattleType.Buddy;
            }
        }
    }
    /// <summary>
    /// Spawns a card that SCR_CardFly animates under _goFlyShow from startPos to endPos.
    /// </summary>
    private void PlayFlyFalsh(Vector3 startPos, Vector3 endPos, string normalSprite, GameObject goChoose = null, bool bAdd = true)
    {
        GameObject goFlyHero = I_Unity2Dll.CreateGameObject("ChosenHeroFly");
        SCR_CardFly scFly = goFlyHero.GetComponent<SCR_CardFly>();
        scFly.Init(_goFlyShow.transform, startPos, endPos, normalSprite, goChoose, bAdd);
    }

    /// <summary>
    /// Records the name and makes it the model shown by OpenDetailWnd, then creates the lineup
    /// entry. Hero count grows only for non-system soldiers. A system soldier sets
    /// ms_bHasSystemHero and is drawn 1.5 times larger. Reaching m_uFightHeroNum greys the
    /// unselected buttons, and buddies are checked against the same limit. bFlag true registers the
    /// pick with I_Unity2Dll and plays the fly card; restore paths pass false.
    /// </summary>
    public void AddToArms(string sName, Vector3 CardPos, bool bFlag = true)
    {
        m_lstChooseArms.Add(sName);
        m_sChooseModelName = sName;
        GameObject goHero = CreateChosenHero(sName, m_dictUnlockedHeroBtn[sName]);

        if (m_uSelectType == (int)EBattleType.Hero)
        {
            //已出征的英雄数量加1
            if (CSSoldierCfg.GetData(sName).f_sSystemSoldierType != "系统兵种")
            {
                m_uHeroCount++;
                // 判断英雄士兵个数
                if (m_uHeroCount == m_uFightHeroNum)
                {
                    ButtonUnable();
                }
            }
            else
            {
                ms_bHasSystemHero = true;
                goHero.transform.localScale = Vector3.one * 1.5f;
            }
        }
        else
        {
            m_uBuddyCount++;
            // 判断伙伴个数
            if (m_uBuddyCount == m_uFightHeroNum)
            {
                ButtonUnable();
            }
        }
        ButtonEnableGray();

        if (bFlag)
        {
            I_Unity2Dll.AddSelectHero(sName);
            PlayFlyFalsh(CardPos, goHero.transform.position, m_dictUnlockedHeroBtn[sName].f_sNormalSprite, goHero);
        }
    }

    /// <summary>
    /// Resets the button to the unselected state for the current lineup. The fly card ends at the
    /// button if it is active, and at a fixed point (50, 100, 0) otherwise. Its start position is
    /// read before RemoveChoseHero destroys the entry. The hero count drops only when the config
    /// type equals "非系统兵种"; any other type clears ms_bHasSystemHero.
    /// </summary>
    public void RemoveFromArms(string sName)
    {
        m_lstChooseArms.Remove(sName);
        I_Unity2Dll.PlaySound("取消兵种");
        I_Unity2Dll.DelSelectHero(sName);
        m_dictUnlockedHeroBtn[sName].f_bSelected = false;
        m_dictUnlockedHeroBtn[sName].f_uSelectedType = m_uSelectType;
        m_dictUnlockedHeroBtn[sName]._goHeroColorIcon.SetActive(true);
        m_dictUnlockedHeroBtn[sName]._goHeroGreyIcon.SetActive(false);
        m_dictUnlockedHeroBtn[sName]._checkMark.SetActive(false);
        m_dictUnlockedHeroBtn[sName].SetHeroShow(false);

        Vector3 flyEndPos = m_dictUnlockedHeroBtn[sName].gameObject.activeSelf ? m_dictUnlockedHeroBtn[sName].transform.position : new Vector3(50, 100, 0);

        Vector3 flyStartPos = m_uSelectType == (int)EBattleType.Hero ? m_chosenNameDic[sName].transform.position : m_dictBuddyName[sName].transform.position;
        PlayFlyFalsh(flyStartPos, flyEndPos, m_dictUnlockedHeroBtn[sName].f_sNormalSprite, null, false);

        RemoveChoseHero(sName);

        if (m_uSelectType == (int)EBattleType.Hero)
        {
            if (CSSoldierCfg.GetData(sName).f_sSystemSoldierType == "非系统兵种")
            {
                m_uHeroCount--;
                ButtonEnable();
            }
            else
            {
                ms_bHasSystemHero = false;
            }
        }
        else
        {
            m_uBuddyCount--;
            ButtonEnable();
        }
    }

    //英雄UI按钮都直接绑定在展示英雄上
    private void ButtonEnable()
    {

        foreach (KeyValuePair<string, SCR_UnlockedHeroBtn> pair in m_dictUnlockedHeroBtn)
        {
            if (!pair.Value.f_bSelected)
            {
                pair.Value.f_bEnable = true;
                pair.Value.SetHeroShow(false);
                pair.Value._goHeroColorIcon.SetActive(true);
                pair.Value._goHeroGreyIcon.SetActive(false);
            }
        }

    }
    //英雄UI按钮都直接绑定在展示英雄上
    private void ButtonUnable()
    {

        foreach (KeyValuePair<string, SCR_UnlockedHeroBtn> pair in m_dictUnlockedHeroBtn)
        {
            if (!pair.Value.f_bSelected && pair.Value.f_sHeroName != "英雄")
            {
                pair.Value.f_bEnable = false;
                pair.Value.SetHeroShow(true);
                pair.Value._goHeroColorIcon.SetActive(false);
                pair.Value._goHeroGreyIcon.SetActive(true);
            }
        }

    }
    //已经出征的士兵英雄按钮都用灰色
    private void ButtonEnableGray()
    {
        foreach (KeyValuePair<string, SCR_UnlockedHeroBtn> pair in m_dictUnlockedHeroBtn)
        {
            if (pair.Value.f_bSelected)
            {
                pair.Value.f_bEnable = true;
                pair.Value.SetHeroShow(true);
                pair.Value._goHeroColorIcon.SetActive(false);
                pair.Value._goHeroGreyIcon.SetActive(true);
            }
        }

    }
    //显示选中英雄的中间框
    private void ShowCenterFrame(GameObject goSelectedHero)
    {
        ArrayList lstChoHero = null;
        if (m_sCurShowHeroType == "全部")
        {
            lstChoHero = m_UnlockedHeroArr[0];
        }
        else if (m_sCurShowHeroType == "前排")
        {
            lstChoHero = m_UnlockedHeroArr[1];
        }
        else if (m_sCurShowHeroType == "中排")
        {
            lstChoHero = m_UnlockedHeroArr[2];
        }
        else
        {
            lstChoHero = m_UnlockedHeroArr[3];
        }
        for (int i = 0; i < lstChoHero.Count; ++i)
        {
            foreach (Transform tr in ((GameObject)lstChoHero[i]).transform)
            {
                if (tr.gameObject.name == "FrameSprite")
                {
                    if (((GameObject)lstChoHero[i]) == goSelectedHero)
                    {
                        tr.gameObject.SetActive(true);
                    }
                    else
                    {
                        tr.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Reuses a child named "HeroDetailWnd" or creates one under this object. It then shows details
    /// for m_sChooseModelName, which stays empty until AddToArms first runs.
    /// </summary>
    private void OpenDetailWnd(GameObject go)
    {
        //实例化预设
        Transform trans = this.transform.FindChild("HeroDetailWnd");
        if (trans == null)
        {
            trans = I_Unity2Dll.CreateGameObject("HeroDetailWnd").transform;
            trans.name = "HeroDetailWnd";
            trans.transform.parent = this.transform;
            trans.transform.localPosition = Vector3.zero;
            trans.transform.localScale = Vector3.one;
        }
        SCR_HeroDetailWnd herowindow = trans.GetComponent<SCR_HeroDetailWnd>();
        herowindow.SetHeroDetailInfo(m_sChooseModelName);
    }
    /// <summary>
    ///获取已上阵兵种数量
    /// </summary>
    public int f_uHeroCount
    {
        // Counts hero-lineup members that are not system soldiers.
        get { return m_uHeroCount; }
    }
    /// <summary>
    /// 获取可出征兵种栏位数
    /// </summary>
    public int f_uFightHeroNum
    {
        get { return m_uFightHeroNum; }
    }

    public int f_uBuddyCount
    {
        get { return m_uBuddyCount; }
    }

    /// <summary>
    /// 获取已经出征英雄
    /// </summary>
    public GameObject[] f_chosenArr
    {
        // Returns the live slot array, so callers see later shifts and removals.
        get { return m_chosenArr; }
    }

    public GameObject[] f_arrBuddy
    {
        // Returns the live buddy slot array, which holds six slots regardless of m_uFightHeroNum.
        get { return m_arrBuddy; }
    }

    /// <summary>
    /// 技能自动释放timer
    /// </summary>
    public float f_fClearTimer
    {
        get { return m_fClearTimer; }
        set { m_fClearTimer = value; }
    }

    public bool f_bIsClick
    {
        get { return m_bIsClick; }
        set { m_bIsClick = value; }
    }

    /// <summary>
    /// 模型名字
    /// </summary>
    public string f_sChooseModelName
    {
        get { return m_sChooseModelName; }
    }

    public GameObject f_displayPlatform
    {
        get { return m_displayPlatform; }
    }

    public int f_uSelectType
    {
        get { return m_uSelectType; }
    }
    public int f_UnlockedHeroCount
    {
        get
        {
            // One is subtracted when any system soldier is unlocked, so that button is left out of
            // the count.
            if (IsHabveSystemSoldier())
            {
                return m_dictUnlockedHeroBtn.Count - 1;
            }
            return m_dictUnlockedHeroBtn.Count;
        }
    }
    /// <summary>
    /// 已上阵兵种名称
    /// </summary>
    public List<string> f_lstChooseArms
    {
        get { return m_lstChooseArms; }
    }
    /// <summary>
    /// Blocked while the unlocked-hero window is hidden or when no soldiers are unlocked.
    /// m_uSelectType is switched to buddies before the saved buddies are added, so CreateChosenHero
    /// files them into the buddy structures. The matching grids are then swapped in. Refiltering
    /// with "全部" hides buttons owned by the other lineup.
    /// </summary>
    public void OnClickBuddyBtn(GameObject go)
    {
        if (!_unlockedHeroWnd.activeSelf)
        {
            CSShowWaveLabel.ShowWaveLabel("军师界面，不能切换到小伙伴", Vector3.zero, false, 1.0f, true);
            return;
        }
        if (m_uUnLockHeroCount == 0)
        {
            CSShowWaveLabel.ShowWaveLabel("无英雄，不能切换到小伙伴", Vector3.zero, false, 1.0f, true);
            return;
        }
        if (m_uSelectType == (int)EBattleType.Hero)
        {
            //如果是第一次切换过去,需要初始化界面
            m_uSelectType = (int)EBattleType.Buddy;
            _labelState.text = "小伙伴";
            if (m_bFirstShowBuddy)
            {
                m_bFirstShowBuddy = false;
                for (int i = 0; i < m_sBuddyHero.Length; ++i)
                {
                    if (m_dictUnlockedHeroBtn.ContainsKey(m_sBuddyHero[i]))
                    {

                        AddToArms(m_sBuddyHero[i], Vector3.zero, false);
                    }
                }
            }
            _chosenGridObj.SetActive(false);
            _heroObj.SetActive(false);
            _buddyGridObj.SetActive(true);
        }
        else
        {
            _labelState.text = "选兵";
            _chosenGridObj.SetActive(true);
            _heroObj.SetActive(true);
            _buddyGridObj.SetActive(false);
            m_uSelectType = (int)EBattleType.Hero;
        }
        ChangeShowHeroType("全部");
    }
    public void OnClickBuddyDetailBtn(GameObject go)
    {
    }

	/// <summary>
	/// Unregisters the same nine guide names that Awake registered.
	/// </summary>
	void OnDestroy()
	{
		SCR_GuideMgr.UnRegisterGuide("普通1_1士兵展示");
        SCR_GuideMgr.UnRegisterGuide("普通1_1士兵上阵");
        SCR_GuideMgr.UnRegisterGuide("序幕上阵兵3");
        SCR_GuideMgr.UnRegisterGuide("普通1_3士兵展示"); 
        SCR_GuideMgr.UnRegisterGuide("普通1_3士兵上阵");
        SCR_GuideMgr.UnRegisterGuide("限时杀敌士兵展示");
        SCR_GuideMgr.UnRegisterGuide("限时杀敌士兵上阵");
        SCR_GuideMgr.UnRegisterGuide("普通1_2士兵展示");
        SCR_GuideMgr.UnRegisterGuide("普通1_2士兵上阵");
	}
}
