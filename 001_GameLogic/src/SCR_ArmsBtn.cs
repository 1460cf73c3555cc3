/*
 * Drives one troop-recruit button on the battle HUD: InitArmsBtn fills its icons and stars from a
 * unit name, Awake and Start cache components, read costs and lock level from config, and attach
 * press, drag and click handlers to _goSelfChild. Clicks add to a queued build count (0 to 5);
 * Update sets m_bIsCheck while the queue is non-empty and the cooldown overlay is hidden, and once
 * MP suffices it calls ArmsBuild, which runs ClickBtn and then BuildFinish to spawn a soldier,
 * start the cooldown and take one off the queue. Start reads m_sSoldierName, so InitArmsBtn is
 * expected to run before it. The static tutorial flags and SCR_AutoArmsBtn.m_lstAutoArmsIndex are
 * shared by every button instance.
 */
using UnityEngine;
using GameLogic;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Item.Counsellor;
using GameLogic.Framework;
using GameLogic.Scene;
using GameLogic.SuperMan;
using GameLogic.UI.Demo2Scene.Guide;
using BattleScene = GameLogic.Scene.BattleScene;

///训练营入口按钮
public class SCR_ArmsBtn : MonoBehaviour 
{

	/// <summary>
	/// Coloured icon shown when the unit can be built; the code swaps it with _goArmsIconGrey
	/// whenever the button becomes enabled or disabled.
	/// </summary>
	public GameObject _goArmsIcon;

    public GameObject _goQuality;

	public GameObject _goArmsIconGrey;

    public GameObject _goArmsIconBattery;

    /// <summary>
    /// Sprite names for the bottom base in its normal and disabled looks; Start and OnCutBuildClick
    /// choose between them and properties expose both.
    /// </summary>
    private string m_sNormalBottonBase = "魔法底盘01";
    private string m_sDisabledBottonBase = "魔法底盘01灰";

    /// <summary>
    /// Cached from _goHide in Awake; Hide plays its "BtnHide" clip, and f_aniArmsHero returns it.
    /// </summary>
    private Animation m_aniHide;

    public UISprite _spriteBlueLittlemagic;

    public UILabel _sDisplayName;                               ///兵种名字
	
	public UILabel _uMagicConsume;					//魔法消耗

    public bool _bIsShowRate = true;

		
	public GameObject _goArmsBtnCD;			//cd图片

    public GameObject _goBottonBase;                //正下方的图片

    public GameObject _goPopulationMask;            //人口上限遮罩，当人口上限到达上限时显示
	
    public GameObject _goSelfChild;                        //加上子节点
	
    public GameObject _goCardSlot;

    public GameObject _goDouble;

    public GameObject _goNotEnoughMP;

    public GameObject _goNotEnoughPopulation;

    public GameObject _goBerserkMark;

    public GameObject _goMark;

    public GameObject _goHide;

    public GameObject _goRestTip;

    public Animation _aniBounce;                        //弹跳动画

    public UILabel _AutoIndex;

    public GameObject _lock;

    public GameObject _lockBaseSprite;

    public GameObject _goArmsBtnDisabled;               //点击后隐藏掉（作为triggerbutton的图）

    public UILabel _promptLabel;

    public UILabel _consumeLabel;

    public UISprite _populationConsume;

	
	/// <summary>
	/// Found in Start through the object tagged "ArmsBtnMgr"; it also supplies the player flag, the
	/// test-scene button and the population mask manager.
	/// </summary>
	private SCR_ArmsBtnMgr scrArmsBtnMgr;			//GC
	
	private SCR_ArmsBtnCD m_scrArmsBtnCD;				//cd GC

    private SCR_PopulationMask m_scrPopulationMask;     //GC
	
    private SCR_TestSceneBtn m_TestSceneBtn;            //CSTestScene

    private TweenAlpha m_magicAlpha;

    private Animation m_aniBottonBase;

    private Transform m_transHide;

    private UISprite m_spritePopulationMask;

    private UISprite m_spriteBottonBase;

    private UISprite m_spriteArmsIcon;

    private UISprite m_spriteCD;

    private string m_sSoldierName;                      //兵种的名字

    private string m_sNormalSprite;                     //在meshmanager里面注册的名字

    private string m_sDisabledSprite;

    private string m_sUsedBatterySprite;

    /// <summary>
    /// Both are set in InitArmsBtn from the icon's drawing rectangle; half of the height is the
    /// vertical offset used for the bubble.
    /// </summary>
    private float m_fHeight;                            //兵种按钮背景高

    private float m_fWidth;                             //兵种按钮背景宽
	
    /// <summary>
    /// Start time, elapsed time and clip length used by Update to sample "BottomCaseZoom" by hand.
    /// </summary>
    private float m_fStartTime;

    private float m_fTimeCount;

    private float m_fClipLength;

    /// <summary>
    /// MP cost read in Start and passed to every IsHaveEnoughMP check.
    /// </summary>
    private int m_uMagicConsume;                        //兵种按钮的魔法消耗

    private int m_uIndex;                               //兵种按钮的索引

    /// <summary>
    /// Grows by one on each decrement in DelBuildCount; only the first decrement, when it equals 1,
    /// can switch on the super state.
    /// </summary>
    private int m_uClickNum;

    private bool m_bIsPlayer;

    private bool m_bShowMagic;                          //是否显示魔法消耗

    private bool m_bDoMagicScale;

    private Vector2 m_vec2BeginPos;

    private Vector2 m_vec2EndPos;
	
    /// <summary>
    /// State of the hide tween started by HideTogether and advanced in Update.
    /// </summary>
    private bool m_bHideTogether;

    private float m_fHideTime = 0.3f;

    private float m_fHideTimeCount;

    private Vector3 m_vecEndPos;				//图片移动的终止位置

    private Vector3 m_vecDetltaPos;				//图片的位移

    private Vector3 m_vecDeltaScale;			//图片的缩放

    //开始解锁

    private int m_uLockNeedLevel;

    /// <summary>
    /// Reciprocal of the unit's lock cooldown, set in Start.
    /// </summary>
    private float m_fLockSpeed;

    private SCR_ArmsBtnCD m_csArmsBtnCD;

    //连续建造

    private int m_uBuildCount;

    public GameObject[] _spriteStar;

    public UILabel _populationLabel;

    public UILabel _addBuildCount;

    public GameObject _cutBuildCount;

    public Animation _buildCountAni;

    private SCR_PopulationMaskMgr m_scrPopulationMaskMgr;

    /// <summary>
    /// Set when a click queues a build and cleared when the queue reaches zero.
    /// </summary>
    private bool m_bIsArmsBuild;

    private float m_fgoSelfChildWidth;

    private bool m_bIsEnable = true;

    private bool m_bCanClick = true; //兵种按钮能否被点击

    private bool m_bIsDie;

    private bool m_bIsLock;

    /// <summary>
    /// Set by Update while builds are queued and the cooldown is hidden; it stays set until MP is
    /// enough and a build starts.
    /// </summary>
    private bool m_bIsCheck;

    /// <summary>
    /// Static, so every button shares these tutorial flags: the first one records that the first
    /// tutorial step has been reached, the second that the sequence is finished.
    /// </summary>
    public static bool m_bIsNextZeroCommunication;

    public static bool m_bZeroIsOver;

    /// <summary>
    /// Per-button count of tutorial clicks on the unit matched by heroNames[3].
    /// </summary>
    private int m_uClickTimes;

    /// <summary>
    /// Comma-separated list from a battle string config entry; only indices 0 and 3 are read, so it
    /// must hold at least four entries.
    /// </summary>
    private string[] heroNames;
	
	
	/**
	 * name      : 鼠标按下之后，切换脉搏背景到放大状态
	 */
	public void WarmClick(string sMark)
	{
        // Each case checks only the two readiness conditions other than the one sMark names; for
        // example "cd" tests m_bIsEnable and the population mask but not the fill amount. Any
        // other mark does nothing.
        switch (sMark)
        {
            case "magic":
                {
                    if (m_scrArmsBtnCD.f_fCDFillAmount == 1 && !m_scrPopulationMask.f_bPopulationMaskIsShow)
                    {
                        _aniBounce.Play("CDOver");
                    }
                    break;
                }
            case "population":
                {
                    if (m_bIsEnable && m_scrArmsBtnCD.f_fCDFillAmount == 1)
                    {
                        _aniBounce.Play("CDOver");
                    }
                    break;
                }
            case "cd":
                {
                    if (m_bIsEnable && !m_scrPopulationMask.f_bPopulationMaskIsShow)
                    {
                        _aniBounce.Play("CDOver");
                    }
                    break;
                }           
            default:
                break;
        } 		
	}

    //把脉搏按钮复位
    public void ResetScale()
    {
        gameObject.transform.localScale = Vector3.one;         
    }

    public void Translucent()
    {
        // Depends on m_spriteArmsIcon from InitArmsBtn and the other sprites cached in Awake; if
        // InitArmsBtn has not run yet, the icon sprite reference is still null.
        m_spriteArmsIcon.alpha = 0f;
        m_spriteBottonBase.alpha = 0f;
        m_spriteBottonBase.alpha = 0f;
        m_spriteCD.alpha = 0f;
        m_spritePopulationMask.alpha = 0f;
    }

    public void CancelTranslucent()
    {
        m_spriteArmsIcon.alpha = 1;
        m_spriteBottonBase.alpha = 1f;
        m_spriteBottonBase.alpha = 1f;
        m_spriteCD.alpha = 1f;
        m_spritePopulationMask.alpha = 1f;
    }
		
	public void InitMaskColor()
	{

	}


	
	/**
	 * name      : 设置遮罩为灰色
	 */
	public void SetDisableMask()
	{
		
	}  

    public void Hide()
    {
        // Plays only the clip; the hidden end state comes from the animation itself, not from
        // HideEndState.
        m_aniHide.Play("BtnHide");
    }

    public void Show()
    {
        // HideEndState stops any running hide tween and reactivates _goMark; the next lines then
        // override its zero scale and end position so the button shows again at full size.
        HideEndState();
        m_transHide.localPosition = Vector3.zero;
        m_transHide.localScale = Vector3.one;
        _goMark.transform.localPosition = new Vector3(0f, -75f, 0f);
    }

    public void HideTogether(Vector3 vecEndPos)
    {
        // Example: end (100,0,0) and button at (40,0,0) give an offset of (60,0,0), which also
        // places _goMark; dividing by 0.3 s gives 200 units per second, and the scale falls by
        // about 3.33 per second, so it reaches zero as the tween ends.
        m_vecEndPos = vecEndPos;
        m_vecDetltaPos = vecEndPos - transform.localPosition;
        _goMark.transform.localPosition = m_vecDetltaPos;
        m_vecDetltaPos /= m_fHideTime;
        m_vecDeltaScale = Vector3.one / m_fHideTime;
        m_fHideTimeCount = 0f;
        m_bHideTogether = true;        
    }

    public void InitArmsBtn(string sName,int uIndex,bool bShowMagic, int StarLevel)
    {
        //初始化数据

        for (int i = 0; i < 5; i++)
        {
            if (i < StarLevel)
            {
                _spriteStar[i].SetActive(true);
            }
            if (i >= StarLevel)
            {
                _spriteStar[i].SetActive(false);
            }
        }

        m_sSoldierName = sName;

        m_uIndex = uIndex;

        m_sNormalSprite = I_Unity2Dll.RetNormalSprite(sName);

        m_sDisabledSprite = I_Unity2Dll.RetDisabledSprite(sName);

        m_sUsedBatterySprite = I_Unity2Dll.RetUsedBatterySprite(sName);

        m_bShowMagic = bShowMagic;

        //设置魔法按钮

        m_spriteArmsIcon = _goArmsIcon.GetComponent<UISprite>();

        m_spriteArmsIcon.spriteName = m_sNormalSprite;

        // The quality frame comes from the stage config of the hero's stage, looked up by the same
        // unit name.
        _goQuality.GetComponent<UISprite>().spriteName = CSStageCfg.GetData(CSHeroData.GetHeroData(sName).f_uHeroStage).f_sInBattleQuality;

        _goArmsIconGrey.GetComponent<UISprite>().spriteName = m_sDisabledSprite;
        _goArmsIconBattery.GetComponent<UISprite>().spriteName = m_sUsedBatterySprite;
        //计算魔法按钮的高宽

        Vector4 vec = m_spriteArmsIcon.drawingDimensions;

        // drawingDimensions holds (left, bottom, right, top); for example (-40,-50,40,50) gives a
        // height of 100 and a width of 80.
        m_fHeight = vec.w - vec.y;

        m_fWidth = vec.z - vec.x;

    }

    void Awake()
    {
        // Caches the sprites and animations that the public methods use, so these must exist
        // before Translucent, Show or Update run.
        m_bDoMagicScale = false;

        m_scrArmsBtnCD = _goArmsBtnCD.GetComponent<SCR_ArmsBtnCD>();

        m_scrPopulationMask = _goPopulationMask.GetComponent<SCR_PopulationMask>();

        m_aniBottonBase = _goBottonBase.GetComponent<Animation>();

        m_aniHide = _goHide.GetComponent<Animation>();

        m_transHide = _goHide.transform;

        m_spritePopulationMask = _goPopulationMask.GetComponent<UISprite>();

        m_spriteBottonBase = _goBottonBase.GetComponent<UISprite>();

        m_spriteCD = _goArmsBtnCD.GetComponent<UISprite>();

        _goBerserkMark.SetActive(false);

        _AutoIndex.gameObject.SetActive(false);
    }
	
	// Use this for initialization
	void Start () 
    {
		//连接需要的script脚本
		scrArmsBtnMgr = GameObject.FindGameObjectWithTag("ArmsBtnMgr").GetComponent<SCR_ArmsBtnMgr>();

        // The manager's player flag decides whether BuildFinish spawns anything and whether
        // presses are accepted in manual mode.
        m_bIsPlayer = scrArmsBtnMgr._bIsPlayer;

        m_TestSceneBtn = scrArmsBtnMgr._ChangeIsplayer.GetComponent<SCR_TestSceneBtn>();

        m_magicAlpha = _uMagicConsume.gameObject.GetComponent<TweenAlpha>();

        //初始化魔法消耗
        m_uMagicConsume = I_Unity2Dll.RetArmsDamageFortMP(m_sSoldierName);

        //开始兵种解锁
        m_uLockNeedLevel = CSSoldierCfg.GetData(m_sSoldierName).f_uLockNeedLevel;

        // A required level of 1 means the unit is available from the start and m_bIsLock is set;
        // any other level shows the lock overlay and, for levels 2 and 3, a prompt label.
        if (m_uLockNeedLevel != 1)
        {
            UnLockedState();
        }
        else
        {
            m_bIsLock = true;            
        }

        int nCurMp = I_Unity2Dll.GetPlayerCurMp();

        //初始化魔法按钮状态
        if (m_uMagicConsume <= nCurMp && m_uLockNeedLevel == 1)
        {
            _uMagicConsume.color = new Color(13f / 255f, 240f / 255f, 1f, 1f);
            m_spriteBottonBase.spriteName = m_sNormalBottonBase;
            _goArmsIcon.SetActive(true);
            _goArmsIconGrey.SetActive(false);
            _spriteBlueLittlemagic.fillAmount = 1f;
        }
        else
        {
            m_bIsEnable = false;

            _uMagicConsume.color = Color.grey;
            m_spriteBottonBase.spriteName = m_sDisabledBottonBase;
            _goArmsIcon.SetActive(false);
            _goArmsIconGrey.SetActive(true);
            _spriteBlueLittlemagic.fillAmount = 0f;
        }

        _sDisplayName.text = I_Unity2Dll.RetDisplayName(m_sSoldierName);

        _uMagicConsume.text = m_uMagicConsume.ToString();

        //初始化方法
        UIEventListener.Get(_goSelfChild).onPress = OnBtnPress;
        UIEventListener.Get(_goSelfChild).onDrag = OnBtnDrag;
        UIEventListener.Get(_goSelfChild).onClick = OnBtnClick;

        SetBottomCase();

        //设置兵种解锁

        
        m_fLockSpeed = 1f / I_Unity2Dll.GetSoliderLockCD(m_sSoldierName);

        //初始化人口消耗率(注意精度流失问题)
        if (_bIsShowRate)
        {
            //只加载一次
            if (_populationConsume.GetComponent<SCR_ShowArmsPopulation>() == null)
            {
                _populationConsume.gameObject.AddComponent<SCR_ShowArmsPopulation>();
            }
            
            _populationLabel.text = I_Unity2Dll.RetArmsAddPopulation(m_sSoldierName).ToString();
        }

        //人口图片隐藏
        Color col = _populationConsume.GetComponent<UISprite>().color;

        col.a = 0f;

        _populationConsume.GetComponent<UISprite>().color = col;

        m_csArmsBtnCD = _goArmsBtnCD.GetComponent<SCR_ArmsBtnCD>();

        m_scrPopulationMaskMgr = scrArmsBtnMgr.GetComponent<SCR_PopulationMaskMgr>();

        _addBuildCount.text = "";

        // Width in world units taken from the collider's bounds at start-up.
        m_fgoSelfChildWidth = _goSelfChild.GetComponent<BoxCollider>().bounds.size.x;

        // Subscribes to a static event, so OnDestroy must unsubscribe to keep destroyed buttons
        // from being called.
        SCR_Dll2Unity.OnDieEvent += OnDie;

        CSBattleStrValueCfg heroNamesCfg = CSBattleStrValueCfg.GetData("普通0_0");

        heroNames = heroNamesCfg.Value.Split(new char[] { ',' });

    }

    void OnDie()
    {
        // After this, OnBtnClick still forwards to the population mask but no longer queues
        // builds.
        m_bIsDie = true;
    }

    /// <summary>
    /// Runs only from Start, so setting f_bShowMagic later does not toggle the base.
    /// </summary>
    void SetBottomCase()
    {
        //初始化底盘背景
        if (m_bShowMagic)
        {
            _goBottonBase.SetActive(true);
        }
        else
        {
            _goBottonBase.SetActive(false);
        }
    }

    

    void OnBtnClick(GameObject go)
    {
        // The population mask receives the click even after the unit has died.
        if (_goPopulationMask.activeSelf)
        {
            m_scrPopulationMask.OnBtnClick();
        }

        if (m_bIsDie)
            return;

        m_bIsArmsBuild = true;

        AddBuildCount();

        PlayTopTip(false);

        // Builds right away only when the cooldown is full and the manager reports no population
        // mask for this index; otherwise the queued count waits for Update.
        if (m_csArmsBtnCD.f_fCDFillAmount == 1 && !m_scrPopulationMaskMgr.CkeckPopulationMask(m_uIndex))
        {
            ClickBtn(true, true);
        }

    }

    void OnBtnDrag(GameObject obj, Vector2 delta)
    {
        // Drag has no effect in the field whose id is "test".
        if (CSSceneMgr.f_sCurFieldId == "test")
            return;

        float a = Mathf.Abs(delta.y);

        // One decrement for every 3 units of vertical drag in either direction; for example
        // |delta.y| = 7 runs i = 0, 3 and 6, so three decrements, and a purely horizontal drag
        // runs none.
        for (float i = 0; i < a; i += 3f)
        {
            if (delta.y > 0)
            {
                DelBuildCount(true);
            }
            else if (delta.y < 0)
            {
                DelBuildCount(true);
            }
        }

    }

    void OnBtnPress(GameObject obj, bool bIsPress)
    {
        // Holding the press keeps the top tip looping until it is released.
        if (bIsPress)
        {
            PlayTopTip(true);
        }
        else
        {
            StopPlayTopTip();
        }

        if (!SCR_AutoArmsBtn.m_bAutoArms)
        {
            if (SCR_AutoFishFightBtn.f_bAutoFightState)
                return;
            if (!m_bCanClick)
                return;
            if (!m_bIsPlayer)
                return;
        }
        else
        {
            //开启自动之后可以显示放置底框的序数，但是不可以造兵了。
            if (!bIsPress)
            {
                //如果数组包含了则取消
                if (SCR_AutoArmsBtn.m_lstAutoArmsIndex.Contains(m_uIndex))
                {
                    // The manager returns a number that UpdateAutoIndex uses to renumber the
                    // remaining buttons after this index is removed.
                    int num = scrArmsBtnMgr.RemoveNumIndex(m_uIndex);

                    SCR_AutoArmsBtn.m_lstAutoArmsIndex.Remove(m_uIndex);

                    scrArmsBtnMgr.UpdateAutoIndex(num);

                    _AutoIndex.gameObject.SetActive(false);

                    
                }
                else
                {
                    //没包含则需要添加并显示
                    SCR_AutoArmsBtn.m_lstAutoArmsIndex.Add(m_uIndex);

                    //添加成功之后更新一次数组的表现

                    _AutoIndex.text = SCR_AutoArmsBtn.m_lstAutoArmsIndex.Count.ToString();

                    _AutoIndex.gameObject.SetActive(true);
                }
            }
        }

    }

    void AddBuildCount()
    {
        //处理新手引导当前步骤
        if (SCR_GuideMgr.m_sCurGuide == "普通1_1战斗" || SCR_GuideMgr.m_sCurGuide == "普通1_2战斗")
        {
            //当前没有正在点击的步兵
            if (CSSoldierClickGuide.ms_uWaitingIndex == -1)
            {
                SCR_GuideMgr.DestroyGuideMark();

                CSSoldierClickGuide.CheckWaiting(m_uIndex);
                
            }
            else if (m_uIndex == CSSoldierClickGuide.ms_uWaitingIndex)//点当前正点的步兵
            {
                SCR_GuideMgr.DestroyGuideMark();

                CSSoldierClickGuide.ms_uWaitingIndex = -1;

                if (CSSoldierClickGuide.ms_tickWaiting != null)
                {
                    CSSoldierClickGuide.StopCreateWireFrame();
                    
                    CSSoldierClickGuide.CheckWaiting(m_uIndex);

                }

            }
            // Restores normal game speed on any click during these guide steps.
            Time.timeScale = 1f;
        }

        // The first click on a unit matched by heroNames[0] (a substring match) sets the shared
        // flag and shows the next dialog after 2 seconds through Invoke. After that, each click on
        // the heroNames[3] unit raises m_uClickTimes 0 to 1 to 2, and the third click ends the
        // sequence.
        if (SCR_GuideMgr.m_sCurGuide == "0_0战斗" && !m_bZeroIsOver)
        {
            if (!m_bIsNextZeroCommunication)
            {
                if (heroNames[0].Contains(m_sSoldierName))
                {
                    m_bIsNextZeroCommunication = true;

                    SCR_GuideMgr.DestroyGuideMark();

                    Time.timeScale = 1f;

                    Invoke("NextZeroCommunication", 2f);
                }
            }
            else if (heroNames[3].Contains(m_sSoldierName))
            {
                if (m_uClickTimes == 2)
                {
                    SCR_GuideMgr.DestroyGuideMark();

                    m_bZeroIsOver = true;

                    I_Unity2Dll.ShowCommunicationWnd("0_0e");
                }
                else
                {
                    m_uClickTimes++;
                }
            }
        }

        if (!_cutBuildCount.activeSelf)
        {
            _cutBuildCount.SetActive(true);
        }

        // Capped at 5: once it is reached, further clicks only play the shake clip and leave the
        // count unchanged.
        if (m_uBuildCount < 5)
        {
            m_uBuildCount++;

            if (_buildCountAni != null)
            {
                _buildCountAni.Play("BuildDrump");
            }
                

            _addBuildCount.text = m_uBuildCount.ToString();
        }
        else
        {
            //抖动动画
            if (_buildCountAni != null)
            {
                _buildCountAni.Play("BuildShake");
            }
                
        }

        m_bIsArmsBuild = true;

    }

    void NextZeroCommunication()
    {
        I_Unity2Dll.ShowCommunicationWnd("0_0c");
    }

    /// <summary>
    /// With bDelLoop false (the call from BuildFinish), a set m_bIsLoop makes this return without
    /// change. A set m_bIsLoop is cleared without a decrement; otherwise the count drops by one,
    /// for example from 2 to 1. When it reaches zero, the cut button hides and m_bIsArmsBuild is
    /// cleared.
    /// </summary>
    void DelBuildCount(bool bDelLoop)
    {
        if (!_cutBuildCount.activeSelf)
        {
            _cutBuildCount.SetActive(true);
        }
        if (!bDelLoop && m_bIsLoop)
        {
            return;
        }

        if (m_bIsLoop)
        {
            m_bIsLoop = false;

            _addBuildCount.text = m_uBuildCount.ToString();
        }
        else
        {
            if (m_uBuildCount > 0)
            {
                m_uBuildCount--;

                m_uClickNum++;
                // Runs at most once per button, on its first decrement, and only when the player
                // team has a super man and the shared list does not yet contain 1.
                if (m_uClickNum == 1 && BattleScene.CSBattleMgr.f_instance.f_playerTeam.f_SuperMan != null && !SCR_ArmsBtnMgr.InstancePlayer.f_CountSoliderlst.Contains(1))
                {
                    SCR_ArmsBtnMgr.InstancePlayer.f_CountSoliderlst.Add(m_uClickNum);

                    CSSuperMan.ms_Instance.ChangeSuperState(true, true, false);
                }

                _addBuildCount.text = m_uBuildCount.ToString();
            }
        }

        if (m_uBuildCount <= 0)
        {
            m_bIsArmsBuild = false;

            _cutBuildCount.SetActive(false);
        }
    }

    private bool m_bIsLoop;
    
    /// <summary>
    /// 播放顶部提示
    /// </summary>
    /// <param name="bIsLoop">是否循环，长按为True，短按为False</param>
    private bool m_bPlayTopTip = false;
    /// <summary>
    /// The object is activated and the clip set to loop even when it is already playing; a short
    /// press schedules StopPlayTopTip after 1 second, and a long press waits for the release.
    /// </summary>
    void PlayTopTip(bool bIsLoop = false)
    {
        _aniTopTip.gameObject.SetActive(true);

        _aniTopTip.clip.wrapMode = WrapMode.Loop;

        if (m_bPlayTopTip)
            return;

        _aniTopTip.Play("ArmsTopTip");

        m_bPlayTopTip = true;
        if (!bIsLoop)
            Invoke("StopPlayTopTip", 1f);
    }

    void StopPlayTopTip()
    {
        // Returns at once if nothing is playing, so the scheduled stop and the release can both
        // call it.
        if (!m_bPlayTopTip)
            return;
        _aniTopTip.gameObject.SetActive(false);

        _aniTopTip.Stop("ArmsTopTip");

        m_bPlayTopTip = false;
    }
    
    public Animation _aniTopTip;



    /// <summary>
    /// Clears the queue and forces the cooldown to full and hidden. The coloured icon is restored
    /// only if the player can afford the unit, but the base always goes back to the normal sprite.
    /// </summary>
    void OnCutBuildClick(GameObject go = null)
    {
        m_uBuildCount = 0;

        m_bIsLoop = false;

        _cutBuildCount.SetActive(false);

        m_csArmsBtnCD.f_CDsprite.SetActive(false);

        m_csArmsBtnCD.f_fCDFillAmount = 1;

        m_csArmsBtnCD.f_bCDIsShow = false;

        bool bHaveEnoughMP = BattleScene.CSBattleMgr.f_instance.IsHaveEnoughMP(m_uMagicConsume, true, 1);

        if (bHaveEnoughMP)
        {
            _goArmsIcon.SetActive(true);
            _goArmsIconGrey.SetActive(false);
        }

        //当连续建造cut 之后需要将状态设置成可造兵状态

        m_spriteBottonBase.spriteName = f_sNormalBottonBase;

    }

   

    public void ResetBuildCount()
    {
        OnCutBuildClick(null);
    }

    /// <summary>
    /// 加兵
    /// </summary>
    void AddSoldier()
    {
        // Turns the button's position into a screen point with the GUI camera, then into a world
        // point 3 units in front of the main camera.
        Vector3 vecWorldPos = SCR_FortHP.f_GuiCamera.WorldToScreenPoint(transform.position);

        vecWorldPos.z = 3;

        vecWorldPos = Camera.main.ScreenToWorldPoint(vecWorldPos);

        // For the other team, a fixed screen point (950,500) is used instead, and its y and z are
        // then replaced with 3 and 9.
        if (!m_TestSceneBtn.IsPlayerTeam)
        {
            vecWorldPos = Camera.main.ScreenToWorldPoint(new Vector3(950f, 500f, 10f));

            vecWorldPos = new Vector3(vecWorldPos.x, 3f, 9f);
        }

        BattleScene.RefreshSoldiers.PlayerRefreshSoldiers.CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(m_sSoldierName, vecWorldPos, m_TestSceneBtn.IsPlayerTeam
                                       , true, false, false, 0);
    }

    /**
	 *@brief 脉搏BUILD后的收尾工作
	 *@param void
	 **/
	public void BuildFinish()
	{

        // Does nothing for a non-player button or an empty queue. It spawns one unit, shows the
        // cooldown, greys the icon and takes one off the queue; if more remain and the cooldown is
        // still full, it runs ClickBtn again.
        if (m_bIsPlayer && m_uBuildCount > 0)
        {

            AddSoldier();

            _goArmsBtnCD.SetActive(true);

            m_scrArmsBtnCD.f_bCDIsShow = true;

            //BuildBtn 按下之后的表现
            _goArmsIcon.SetActive(false);

            _goArmsIconGrey.SetActive(true);

            DelBuildCount(false);

            if (m_csArmsBtnCD.f_fCDFillAmount == 1 && !m_scrPopulationMaskMgr.CkeckPopulationMask(m_uIndex) && m_uBuildCount > 0)
            {
                ClickBtn(true, true);
            }
            
        }
    }

    void ArmsBuild()
    {
        // The same three conditions as BuildFinish, checked first so a build starts only when one
        // is ready.
        if (m_csArmsBtnCD.f_fCDFillAmount == 1 && !m_scrPopulationMaskMgr.CkeckPopulationMask(m_uIndex) && m_uBuildCount > 0)
        {
            ClickBtn(true, true);
            BuildFinish();
        }
        
    }
    
    /**
     * name      : 调用这个方法和脉搏的点击方法一样
     * description : 如果当前展示魔法消耗的话所有也显示，
    */
    public void AutoFightClickBtn(bool bIsPlayer, bool bIsPress)
    {
        // When disabled, a press shows the low-MP bubble; when enabled, the release starts the
        // cooldown visuals and disables the base without spawning anything.
        if (!m_bIsEnable)
        {
            if (bIsPress)
            {
                CSBubble.ShowBubble("魔法不足", gameObject.transform, m_fHeight*0.5f, eBubbleType.eBT_Magic, true);
            }
        }
        else
        {
            if (!bIsPress)
            {
                _aniBounce.Play("Button");

                CSBubble.DestoryBubble();

                _goArmsBtnCD.SetActive(true);

                m_scrArmsBtnCD.f_bCDIsShow = true;

                _goArmsIcon.SetActive(false);

                _goArmsIconGrey.SetActive(true);

                m_spriteBottonBase.spriteName = f_sDisabledBottonBase;
            }
        }
               
    }

    

    /**
     * name      : 脉搏按钮被点击，响应事件
    */
    public void ClickBtn(bool bIsPlayer, bool bIsPress)
    {
        /*
        以下的操作都是针对玩家的脉搏。不是玩家的脉搏行为并不响应
        */

        if (bIsPress)
        {
            m_vec2BeginPos = Input.mousePosition;

            m_vec2EndPos = Input.mousePosition;

            if (!SCR_AutoArmsBtn.m_bAutoArms&&Vector2.Distance(m_vec2BeginPos, m_vec2EndPos) > 30 && !m_bIsArmsBuild)
            {
                return;
            }

            // An unaffordable press returns quietly here; spawning happens later in BuildFinish,
            // not in this method.
            bool b = BattleScene.CSBattleMgr.f_instance.IsHaveEnoughMP(m_uMagicConsume, true, 1);

            if (!b)
            {
                return;
            }

            m_bIsEnable = false;

            _aniBounce.Play("Button");

            //UI界面正确响应的反馈
            I_Unity2Dll.PlaySound("点击界面正确响应");

            CSBubble.DestoryBubble();
        }
        else
        {
            if (bIsPress)
            {
                //UI界面错误的反馈
                I_Unity2Dll.PlaySound("点击界面错误反馈");

                CSBubble.ShowBubble("魔法不足", gameObject.transform, m_fHeight*0.5f, eBubbleType.eBT_Magic, true);
                return;
            }             
        }
    }

    /**
     * name      : 魔法按钮的放缩
     */
    public void DoMagicZoom()
    {
        // The clip is sampled by hand in Update against real time, so Time.timeScale changes, such
        // as those made by the guide code, do not slow it.
        m_aniBottonBase.Play("BottomCaseZoom");

        m_aniBottonBase["BottomCaseZoom"].enabled = true;

        m_fClipLength = m_aniBottonBase["BottomCaseZoom"].clip.length;

        m_bDoMagicScale = true;

        m_fStartTime = Time.realtimeSinceStartup;
    }

    void Update()
    {
        if (m_bDoMagicScale)
        {
            // Elapsed real time sets the clip time directly; for example with a 0.5 s clip, the
            // first frame where 0.5 s or more has passed disables the state and ends the zoom.
            m_fTimeCount = Time.realtimeSinceStartup - m_fStartTime;

            m_aniBottonBase["BottomCaseZoom"].time = m_fTimeCount;

            m_aniBottonBase.Sample();

            if (m_fTimeCount >= m_fClipLength)
            {
                m_bDoMagicScale = false;

                m_aniBottonBase["BottomCaseZoom"].enabled = false;
            }

        }

        if (m_bHideTogether)
        {
            // Uses scaled deltaTime, and after 0.3 s HideEndState snaps the button to the exact
            // end position and zero scale, correcting any overshoot from the last frame.
            m_fHideTimeCount += Time.deltaTime;

            m_transHide.localPosition += m_vecDetltaPos * Time.deltaTime;

            m_transHide.localScale -= m_vecDeltaScale * Time.deltaTime;



            if (m_fHideTimeCount >= m_fHideTime)
            {
                HideEndState();
            }
        }

        //判断脉搏是不是可以开始进行建造
        if (m_uBuildCount > 0 && !m_scrArmsBtnCD.f_bCDIsShow)
        {
            m_bIsCheck = true;
        }

        if (m_bIsCheck)
        {
            bool b = BattleScene.CSBattleMgr.f_instance.IsHaveEnoughMP(m_uMagicConsume, true, 1);

            // An active counsellor whose skill entries include a matching type and value overrides
            // a failed MP check, so the build goes ahead without the MP condition.
            if (CSCounsellor._sOnBattleCounsellorName != null)
            {
                CSCounsellorCfg csCounsellorCfg = CSCounsellorCfg.GetData(CSCounsellor._sOnBattleCounsellorName);

                for (int i = 0; i < csCounsellorCfg.addInfoNum; i++)
                {
                    string sAddType = null, sAddValue = null;
                    float fAddNum;
                    csCounsellorCfg.GetASkillAddInfo(i
                        , out sAddType, out sAddValue, out fAddNum);

                    if (sAddType.Contains("魔法") && sAddValue.Contains("免费"))
                    {
                        b = true;
                    }
                }
            }

            if (b)//魔法足够则开始建造
            {
                m_bIsCheck = false;

                ArmsBuild();
            }

        }



    }

    

    

    /**
     * name      : 脉搏隐藏的最后状态
     */
    void HideEndState()
    {
        // Final hidden state: the tween stops, scale is zero, the button sits at the last end
        // position, and _goMark becomes visible.
        m_bHideTogether = false;

        m_transHide.localScale = Vector3.zero;

        m_transHide.localPosition = m_vecEndPos;

        _goMark.SetActive(true);
    }

    /**
     * name      : 电池加兵种
     * description : 就是给电池按钮调用的事件
     */
    public void BatteryAddArms(bool bIsPlayer, bool bUseMp)
    {
         
        // Only the player side spawns; the world point is 6 units in front of the main camera, and
        // bUseMp decides whether MP is spent.
        if (bIsPlayer)
        {
            Vector3 vecWorldPos = SCR_FortHP.f_GuiCamera.WorldToScreenPoint(transform.position);

            vecWorldPos.z = 6;

            vecWorldPos = Camera.main.ScreenToWorldPoint(vecWorldPos);

            I_Unity2Dll.RecruitSoldiers(m_sSoldierName, vecWorldPos, true, true, bUseMp);

        }
         
        
    }

    //UI:使用电池后开启CD并增加CD时长
    public void SetArmsStateInvoke()
    {
        _goArmsBtnCD.SetActive(true);

        m_scrArmsBtnCD.f_bCDIsShow = true;

        // The cooldown grows by a configured amount each time this runs, so repeated calls add up.
        m_scrArmsBtnCD.f_uCDTime += I_Unity2Dll.RetBattleValueCfgNum("使用电池后增加的CD时长");

        m_scrArmsBtnCD.f_bIsHaveBatteryCD = true;
    }

    public void RefreshArms()
    {
        // Once the fort level reaches the unit's required level, the lock overlay and prompt are
        // hidden and the unlock cost is shown; for example a requirement of 2 and a fort at level
        // 2 pass.
        float fortLevel = BattleScene.CSBattleMgr.f_instance.GetFortLevel(true);

        if (fortLevel >= m_uLockNeedLevel)
        {
            LockedState();
        }
        
        
    }

    private void HideBaseLockSprite()
    {
        _lockBaseSprite.SetActive(false);
    }

    /// <summary>
    /// Only levels 2 and 3 get prompt text; for any other level the label is shown with whatever
    /// text it already has.
    /// </summary>
    private void UnLockedState()
    {
        _lock.SetActive(true);

        _promptLabel.gameObject.SetActive(true);

        if (m_uLockNeedLevel == 2)
        {
            _promptLabel.text = "基地2级解锁";
        }
        else if (m_uLockNeedLevel == 3)
        {
            _promptLabel.text = "基地3级解锁";
        }
    }

    private void LockedState()
    {
        m_bIsLock = true;

        _lock.SetActive(false);

        _promptLabel.gameObject.SetActive(false);

        _consumeLabel.text = I_Unity2Dll.GetSoliderLockConsume(m_sSoldierName).ToString();
    }

    private void LockingState()
    {
        _lock.SetActive(true);

        _promptLabel.gameObject.SetActive(false);
    }

    #region 属性
    public string f_sSoldierName
	{
		get { return m_sSoldierName; }
		// Setting the name does not refresh sprites, costs or labels; those are read only in
		// InitArmsBtn and Start.
		set { m_sSoldierName = value; }
	}
	
	public int f_uMagicConsume
	{
		get { return m_uMagicConsume; }
	}	

    public bool f_bIsEnable
    {
        get { return m_bIsEnable; }
        set { m_bIsEnable = value; }
    }

	public string f_sNormalSprite
	{
		get{ return m_sNormalSprite; }
		set{ m_sNormalSprite = value; }
	}
	
	public string f_sDisabledSprite
	{
		get{ return m_sDisabledSprite; }
		set{ m_sDisabledSprite = value; }
	}

    public string f_sUsedBatterySprite
    {
        get { return m_sUsedBatterySprite; }
        set { m_sUsedBatterySprite = value; }
    }

    public float f_fHeight
    {
        get { return m_fHeight; }
    }

    public float f_fWidth
    {
        get { return m_fWidth; }
    }

    public TweenAlpha f_MagicAlpha
    {
        get { return m_magicAlpha; }
    }

    public Vector3 f_vecArmsBtnWorldPos
    {
        // World position of the button's own transform, not of the icon.
        get { return transform.position; }
    }

    public int f_uIndex
    {
        get { return m_uIndex; }
        set { m_uIndex = value; }
    }

    public bool f_bShowMagic
    {
        set { m_bShowMagic = value; }
    }

    public bool f_bArmBtnCanClick
    {
        get {return m_bCanClick;}
        set { m_bCanClick = value; }
    }

    public float f_fgoSelfChildWidth
    {
        get { return m_fgoSelfChildWidth; }
    }

    public bool f_bIsLock
    {
        get { return m_bIsLock; }
    }

    public Animation f_aniArmsHero
    {
        get { return m_aniHide; }
    }

    public UISprite f_spriteBottonBase
    {
        get { return m_spriteBottonBase; }
    }

    public string f_sNormalBottonBase
    {
        get { return m_sNormalBottonBase; }
    }

    public string f_sDisabledBottonBase
    {
        get { return m_sDisabledBottonBase;  }
    }
    #endregion

    void OnDestroy()
    {
        // Removes the handler added in Start so the static event stops calling this destroyed
        // button.
        SCR_Dll2Unity.OnDieEvent -= OnDie;
    }
}
