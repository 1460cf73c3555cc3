/*
 * Runs the elite tournament chapter screen: a one-time row of chapter-select buttons, then a row
 * of level buttons rebuilt for whichever chapter is shown. ReturnFinishEliteLevel stores the
 * player's progress, refreshes the chapter buttons and calls SetFieldInfo, which fills the chapter
 * labels, works out the completion count and rebuilds the level row through InitFeildWnd. Level
 * buttons call back ChoosedMark, EnemyIconFlyOut and LightUpNextBtn, and RetTournamentFieldInfo
 * later fills in the selected field's data. That data decides whether the fight button starts a
 * battle or a sweep. RetComplexChapInfo only takes effect if it runs before
 * ReturnFinishEliteLevel, which then opens the skip chapter, shows the equipment icon and marks
 * the target level.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Common;
using GameLogic.Common.Audio;
using GameLogic.Common.Icon;
using GameLogic.Config;
using GameLogic.Framework;
using GameLogic.InitData;
using GameLogic.Map;
using GameLogic.Rpc;
using GameLogic.Scene;

/// <summary>
/// 竞技场精英副本管理
/// </summary>
public class SCR_TournamentEliteChapMgr : MonoBehaviour
{
    public GameObject _goChapter;
    public GameObject _goField;
    public GameObject _goFieldExit;
    public GameObject _goEliteWnd;
    public GameObject _goChapterExitBtn;
    public GameObject _goChapterGrid;
    public GameObject _goSelectChapGrid;
    public GameObject _goFightBtn;
    public GameObject _goFieldsScrollView;
    public GameObject _goPage;
    public GameObject _goPreChap;
    public GameObject _goNextChap;
    public GameObject _goBattleAgainBtn;
    public GameObject _goBattleStart;
    public GameObject _goSweepObj;              //扫荡对象

    public SCR_DescOKBtn _scrDescOKBtn;

    public UISprite _FightIcon;
    public UISprite _spritePlayerIcon;
    public UISprite _spriteEnemyIcon;
    public UILabel _labelPlayerName;
    public UILabel _labelEnemyName;
    public UILabel _labelPlayerSkill;
    public UILabel _labelEnemySKill;
    public UILabel _labelChapter;
    public UILabel _labelChapterName;
    public UILabel _labelTournamentName;

    /// <summary>
    /// Awake sets this to the most recently awakened instance, and f_instance returns it so other
    /// scripts can reach the manager without holding a reference.
    /// </summary>
    private static SCR_TournamentEliteChapMgr ms_instance = null;   //管理器实例

    /// <summary>
    /// InitFeildWnd rebuilds this list for every chapter shown; slot i holds the button for field
    /// number i + 1.
    /// </summary>
    private List<SCR_TournamentEliteLevelBtn> m_lstScrLevelBtn = new List<SCR_TournamentEliteLevelBtn>();
    /// <summary>
    /// The first InitSelectChapPanel call fills this list; later calls only refresh the buttons
    /// already in it.
    /// </summary>
    private List<SCR_SelectChapterBtn> m_lstSelectChapBtn = new List<SCR_SelectChapterBtn>();

    private TweenPosition m_tweenPlayerIconPos = null;              //主角头像飞入效果
    private TweenPosition m_tweenEnemyIconPos = null;               //敌人头像飞入效果
    private TweenAlpha m_tweenEnemyIconAlpha = null;
    private TweenAlpha m_tweenPlayerIconAlpha = null;
    private Animation m_aniFightBreath = null;

    private UIPanel m_UIPanel = null;
    private UIGrid m_gridChapterMgr = null;
    private UIGrid m_gridSelectChap = null;

    private string m_sFieldName = null;                    //当前关名称
    /// <summary>
    /// This value is the duration of all four icon tweens and also the delay before the enemy icon
    /// flies in.
    /// </summary>
    private float m_fFlyTime = 0.1f;                       //关卡术语头像飞入时间

    /// <summary>
    /// SetFieldInfo sets this, and RetTournamentFieldInfo overwrites it with the selected field's
    /// state; it gates DoFight's battle path and the fight button's breathing animation.
    /// </summary>
    private bool m_bFieldIsEnable = true;                   //当前选中关卡是否开启 
    private bool m_bCanSweep = true;                        //扫荡判断变量
    private bool m_bInitChapterPanel = true;                //是否初始化选择章节按钮
    /// <summary>
    /// SetFightBtnState refreshes this from the account's star table for m_sFieldName; a value of
    /// 3, together with the sweep unlock, turns the fight button into a sweep.
    /// </summary>
    private int m_uStarCount = 0;                           //星级评分 

    /// <summary>
    /// m_uCurChapter and m_uCurChapCompleteCount come from ReturnFinishEliteLevel and mark the
    /// player's furthest progress, while m_uShowChapter is the chapter currently on screen.
    /// </summary>
    private int m_uCurChapter = 0;                          //当前开启章节
    private int m_uCurChapCompleteCount = 0;                //当前开启还完成关卡数
    private int m_uShowChapter = 0;                         //场景内显示章节
    /// <summary>
    /// This is a 1-based index of the selected level button; each button's SetChoosedMark writes
    /// it, and ChoosedMark and EnemyIconFlyOut read it.
    /// </summary>
    private int m_uPreChoosedIndex = 1;                     //前一关索引
    private int m_uLevelCount = 0;                          //章节内关卡数
    private int m_uCompleteCount = 0;                       //章节内已完成关卡数

    private int m_uCurFieldNeedHp;                          //当前关卡需要体力值
    /// <summary>
    /// RetComplexChapInfo sets the skip fields; ReturnFinishEliteLevel and CreateSkipMark use them
    /// for one pass.
    /// </summary>
    private int m_uSkipChapter = 0;                         //扫描跳转章节

    private int m_uSkipIndex = 0;                           //扫描跳转动画关卡序号
    private string m_sSkipFbName = "";                      //扫描跳转动画关卡名字
    private bool m_bIsSkipToLevel = false;                  //是否是扫描跳转精英副本

    private string m_sEquipName = "";                       //关卡掉落装备名字
    private GameObject m_equipItemObj = null;               //装备图标对象
    private Animation m_equipAni = null;                    //掉落动画
    private int m_uNeedItemCount = 0;                       //掉落所需要物品的数量

    #region 战斗按钮点击间隔时间
    /// <summary>
    /// This holds the realtimeSinceStartup of the last accepted fight click; zero means no click
    /// has been accepted yet.
    /// </summary>
    private float m_fOldStartTime;                          //战斗按钮点击
    private float m_fClickInterval = 0.1f;                  //战斗按钮点击间隔时间
    #endregion 

    /// <summary>
    /// 管理器实例
    /// </summary>
    public static SCR_TournamentEliteChapMgr f_instance
    {
        get { return ms_instance; }
    }

    public List<SCR_TournamentEliteLevelBtn> f_lstScrLevelBtn
    {
        get { return m_lstScrLevelBtn; }
    }

    public int f_uPreChoosedIndex
    {
        set { m_uPreChoosedIndex = value; }
    }

    /// <summary>
    /// 当前展示章节
    /// </summary>
    public int f_uCurShowChapter
    {
        get { return m_uShowChapter; }
    }

    public bool f_bCanSweep
    {
        set { m_bCanSweep = value; }
    }

    private void Awake()
    {
        // If several managers awaken, the last one to do so becomes f_instance.
        ms_instance = this;

        m_uPreChoosedIndex = 1;
        m_uStarCount = 0;
        m_bFieldIsEnable = true;
        m_bCanSweep = true;
        m_bIsSkipToLevel = false;
        m_bInitChapterPanel = true;

        _goPage.SetActive(false);
        m_fFlyTime = 0.1f;

        m_tweenPlayerIconPos = _spritePlayerIcon.GetComponent<TweenPosition>();
        m_tweenPlayerIconAlpha = _spritePlayerIcon.GetComponent<TweenAlpha>();
        m_tweenEnemyIconPos = _spriteEnemyIcon.GetComponent<TweenPosition>();
        m_tweenEnemyIconAlpha = _spriteEnemyIcon.GetComponent<TweenAlpha>();
        m_aniFightBreath = _goFightBtn.GetComponent<Animation>();

        // All four tweens use m_fFlyTime (0.1 s), so the enemy fly-in that ShiftMap schedules
        // after m_fFlyTime starts just as the player tween ends.
        m_tweenPlayerIconPos.duration = m_fFlyTime;
        m_tweenEnemyIconPos.duration = m_fFlyTime;
        m_tweenPlayerIconAlpha.duration = m_fFlyTime;
        m_tweenEnemyIconAlpha.duration = m_fFlyTime;

        // Both icons snap to their tween start positions so the first ShiftMap flies them in from
        // off position.
        _spritePlayerIcon.transform.localPosition = m_tweenPlayerIconPos.from;
        _spriteEnemyIcon.transform.localPosition = m_tweenEnemyIconPos.from;
    }

    private void Start()
    {
        m_UIPanel = _goFieldsScrollView.GetComponent<UIPanel>();
        m_gridChapterMgr = _goChapterGrid.GetComponent<UIGrid>();
        m_gridSelectChap = _goSelectChapGrid.GetComponent<UIGrid>();

        // The fight button and the battle-again button share DoBattle for the actual battle start;
        // DoFight adds the debounce and the sweep choice on top.
        UIEventListener.Get(_goFightBtn).onClick = DoFight;
        UIEventListener.Get(_goBattleAgainBtn).onClick = DoBattle;
        UIEventListener.Get(_goFieldExit).onClick = DoFieldExit;
        UIEventListener.Get(_goChapterExitBtn).onClick = DoChapterExit;
    }


    #region 公共函数

    /// <summary>
    /// 创建战斗按钮提示框
    /// </summary>
    public void CreateFightWireFrame()
    {
        Vector3 pos = _goFightBtn.transform.localPosition;
        UISprite sprite = _goFightBtn.GetComponent<UISprite>();
        // The tip frame sits 50 units above the fight button's centre and uses the button sprite's
        // size.
        pos = pos + 50 * Vector3.up;
        CSWireFrame.CreateWireFrame(pos, sprite.width, sprite.height, CSWireFrame.TipPos.Right, "开始战斗");
    }

    /// <summary>
    /// 按钮结构改变
    /// </summary>
    /// <param name="uChapter"></param>
    public void ChangeChapterByClickBtn(int uChapter)
    {
        // Switches the shown chapter without refreshing the chapter-select buttons or creating the
        // equipment icon.
        SetFieldInfo(uChapter);
    }

    /// <summary>
    /// 返回关卡信息
    /// </summary>
    /// <param name="uChapter"></param>
    /// <param name="sFbName"></param>
    public void RetComplexChapInfo(int uChapter, string sFbName ,string sEquipName,int uNeedItemCount)
    {
        // This only records the target. The next ReturnFinishEliteLevel opens m_uSkipChapter and
        // creates the equipment icon, and CreateSkipMark then marks the level button whose ID
        // equals sFbName.
        m_bIsSkipToLevel = true;
        m_uSkipChapter = uChapter;
        m_sSkipFbName = sFbName;
        m_sEquipName = sEquipName;
        m_uNeedItemCount = uNeedItemCount;
    }

    /// <summary>
    /// 创建跳转提示记号
    /// </summary>
    private void CreateSkipMark()
    {
        // The flag is consumed once, so after the first rebuild, switching chapters no longer
        // re-marks the skip target.
        if (!m_bIsSkipToLevel)
        {
            return;
        }
        // Every button that is not the target loses its choose mark; if no ID matches, nothing is
        // marked but the flag is still cleared.
        for (int i = 0; i < m_lstScrLevelBtn.Count; i++)
        {
            if (m_lstScrLevelBtn[i].f_sLevelBtnID == m_sSkipFbName)
            {
                m_lstScrLevelBtn[i].ShowSkipGuideMark();
                m_uSkipIndex = i;
            }
            else
            {
                m_lstScrLevelBtn[i].DeleteChoosedMark();
            }
        }
        m_bIsSkipToLevel = false;
    }

    /// <summary>
    /// 销毁跳转提示记号
    /// </summary>
    private void DestroySkipGuideMark()
    {
        for (int i = 0; i < m_lstScrLevelBtn.Count; i++)
        {
            m_lstScrLevelBtn[i].DestroySkipGuideMark();
        }
    }

    /// <summary>
    /// 创建装备图标并播放动画
    /// </summary>
    private void CreateEquipItem()
    {
        // An empty name means no skip target item was given, so no icon is made.
        if (m_sEquipName == "")
        {
            return;
        }
        // The icon object is reused across calls and only re-parented under the field panel.
        if (m_equipItemObj == null)
        {
            m_equipItemObj = CSPrefabMgr.CreateGameObject("EquipItem");
        }

        m_equipItemObj.transform.parent = _goField.transform;
        m_equipItemObj.transform.localPosition = Vector3.zero;
        m_equipItemObj.transform.localScale = Vector3.one;

        GameObject countLabel = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
        if (countLabel != null)
        {
            UILabel label = countLabel.GetComponent<UILabel>();
            // The counter starts at zero against the needed amount, for example "0/5".
            label.text = "0/" + m_uNeedItemCount;
        }

        GameObject equipParent = m_equipItemObj.transform.FindChild("CommonBaseItemParent").gameObject;
        if (equipParent != null)
        {
            m_equipAni = equipParent.GetComponent<Animation>();
            m_equipAni.Play();

            // The icon scale comes from the config entry for this screen rather than a fixed
            // value.
            float uScale = CSBaseScaleValueCfg.GetData("关卡界面装备提示").f_fItemScale;
            Transform traParent = equipParent.transform;
            GameObject baseItemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(traParent, uScale);
            CSCommonBaseItem.f_instance.InitCommonBaseItem(baseItemObj, m_sEquipName);
        }
    }

    /// <summary>
    /// 单次扫荡装备动画结束时触发
    /// </summary>
    public void SweepAnimantionEnd(Dictionary<string, int> dicAwardItem)
    {
        // The counter moves only when the equipment icon exists and this sweep's awards include
        // that item.
        if (m_equipAni != null && m_sEquipName != "" && dicAwardItem.ContainsKey(m_sEquipName))
        {
            GameObject countLabel = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
            if (countLabel != null)
            {
                UILabel label = countLabel.GetComponent<UILabel>();
                string curStr = label.text;
                // The current count is the part before '/'; for example "2/5" with an award of 3
                // becomes "5/5", and an empty label counts as 0.
                int uCurCount = curStr == "" ? 0 : int.Parse(curStr.Split('/')[0]);
                uCurCount += dicAwardItem[m_sEquipName];
                label.text = uCurCount + "/" + m_uNeedItemCount;
            }
            m_equipAni.Play();
        }
    }

    /// <summary>
    /// 销毁扫荡管理器内的装备图标
    /// </summary>
    public void DestorySweepEquip()
    {
        // After Destroy, Unity's == null check treats the object as gone, so a later
        // CreateEquipItem builds a fresh icon.
        if (m_equipItemObj != null)
        {
            Destroy(m_equipItemObj);
        }
    }
    #endregion

    #region Do事件
    /// <summary>
    /// 关卡界面退出按钮
    /// </summary>
    /// <param name="go"></param>
    private void DoFieldExit(GameObject go)
    {
        CSAudioMgr.PlaySound("返回关闭按钮");
        CSSceneMgr.DestorySweepEquip();
        DestroySkipGuideMark();

        // If the field screen was entered by a skip from a hero with a name set, the exit returns
        // toward the hero screens; clearing ms_bIsSkip makes the next exit go to the main line
        // scene.
        if (SCR_ShiftBtn.ms_bIsSkip && SCR_ShiftBtn.ms_sSkipHeroName != "")
        {
            SCR_ShiftBtn.ms_bIsSkip = false;

            // When ms_bClickMainHero is set, the main line scene is reloaded and the hero window
            // is still opened afterwards.
            if (SCR_HeroBtn.ms_bClickMainHero)
            {
                SCR_InitGame.LoadedLevelName = "mainlineScene";
                CSLoadSceneUIRoot.LoadSceneUIRoot("");
            }
            if (SCR_ShiftBtn.ms_bFromHeroMain)
            {
                SCR_HeroMainMgr.ShowHeroMainWnd(SCR_ShiftBtn.ms_sSkipHeroName);
            }
            else
            {
                SCR_HeroListWnd.ShowHeroListWnd();
            }
        }
        else
        {
            SCR_InitGame.LoadedLevelName = "mainlineScene";
            CSLoadSceneUIRoot.LoadSceneUIRoot("");
        }
    }

    /// <summary>
    /// 章节界面退出按钮
    /// </summary>
    /// <param name="go"></param>
    private void DoChapterExit(GameObject go)
    {
        CSAudioMgr.PlaySound("返回关闭按钮");
        SCR_InitGame.LoadedLevelName = "mainlineScene";
        CSLoadSceneUIRoot.LoadSceneUIRoot("");
    }

    /// <summary>
    /// 开始按钮
    /// </summary>
    /// <param name="go"></param>
    private void DoFight(GameObject go)
    {
        #region 短时间点击处理
        // The guide is finished before the debounce, so even a rapid click that is then ignored
        // completes the guide.
        if (SCR_GuideMgr.m_sCurGuide == "精英关")
        {
            SCR_GuideMgr.DestroyGuideMark();
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
            SCR_ShiftBtn.ms_instance.CheckGuideOfHeroBtn();
        }

        // A click counts only if at least m_fClickInterval (0.1 s) has passed since the last
        // accepted one; for example, clicks at 5.00 s and 5.05 s accept only the first.
        if (m_fOldStartTime == 0 || Time.realtimeSinceStartup - m_fOldStartTime >= m_fClickInterval)
        {
            m_fOldStartTime = Time.realtimeSinceStartup;
        }
        else
        {
            return;
        }
        #endregion

        // Three stars plus the sweep unlock choose a sweep; any other star count goes through the
        // normal battle check.
        if (m_uStarCount == 3 && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("解锁扫荡"))
        {
            // m_bCanSweep blocks repeat sweeps until the f_bCanSweep setter turns it back on; with
            // enough stamina but sweeping blocked, the click does nothing.
            if (m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical && m_bCanSweep)
            {
                m_bCanSweep = false;
                CSAudioMgr.PlaySound("点击界面正确响应");
                CSGac2GasShellCall.FbWinAward(m_sFieldName, "扫荡");
            }
            else if (m_uCurFieldNeedHp > CSInitIntegral.f_uPhysical)
            {
                CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero);
            }
        }
        else
        {
            // On a three-star field without the sweep unlock, this branch still runs and checks
            // m_bFieldIsEnable.
            if (m_bFieldIsEnable == false)
            {
                CSShowWaveLabel.ShowWaveLabel("当前关卡尚未开启", Vector3.zero);
            }
            else
            {
                DoBattle();
            }
        }
    }

    /// <summary>
    /// 战斗按钮
    /// </summary>
    /// <param name="go"></param>
    private void
        DoBattle(GameObject go = null)
    {
        // Stamina is compared with the current field's cost; the field ID is handed to
        // SCR_DescOKBtn before its DoClick so that DoClick has a field to start.
        if (m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical)
        {
            CSAudioMgr.PlaySound("点击界面正确响应");
            SCR_ShiftBtn.ms_bIsSkip = false;
            SCR_DescOKBtn.f_sFieldId = m_sFieldName;
            DestroySkipGuideMark();
            SCR_GuideMgr.DestroyGuideMark();
            _scrDescOKBtn.DoClick(null);
        }
        else
        {
            CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero);
        }
    }
    #endregion

    #region 设置精英信息
    /// <summary>
    /// 返回当前关卡信息
    /// </summary>
    public void ReturnFinishEliteLevel(int uCurChapter, int uCompleteCount)
    {
        // Progress is stored first because InitSelectChapPanel and SetFieldInfo both read
        // m_uCurChapter.
        m_uCurChapter = uCurChapter;
        m_uCurChapCompleteCount = uCompleteCount;
        InitSelectChapPanel();

        // The skip path opens the chapter given to RetComplexChapInfo instead of the player's
        // current chapter and adds the equipment icon.
        if (m_bIsSkipToLevel)
        {
            SetFieldInfo(m_uSkipChapter);
            CreateEquipItem();
        }
        else
        {
            SetFieldInfo(uCurChapter);
        }
    }

    /// <summary>
    /// 初始化当前选择章节界面
    /// </summary>
    private void InitSelectChapPanel()
    {
        // The first call creates one button per configured chapter, each named by its 1-based
        // chapter number; later calls re-run InitChapBtnInfo with the updated current chapter.
        if (m_bInitChapterPanel)
        {
            m_bInitChapterPanel = false;
            int uChapterMax = CSTournamentEliteMapCfg.RetChapterSum();
            for (int i = 0; i < uChapterMax; i++)
            {
                GameObject selectPanel = I_Unity2Dll.CreateGameObject("SelectChapterBtn");

                selectPanel.transform.parent = _goSelectChapGrid.transform;
                selectPanel.transform.localPosition = Vector3.zero;
                selectPanel.transform.localScale = Vector3.one;
                selectPanel.name = (i + 1).ToString();

                SCR_SelectChapterBtn scrSelectBtn = selectPanel.GetComponent<SCR_SelectChapterBtn>();
                scrSelectBtn.InitChapBtnInfo(i + 1, m_uCurChapter, true);
                m_lstSelectChapBtn.Add(scrSelectBtn);
                // The grid is re-laid out after the buttons are added so they line up without
                // manual positions.
                m_gridSelectChap.repositionNow = true;
            }
        }
        else
        {
            for (int i = 0; i < m_lstSelectChapBtn.Count; i++)
            {
                m_lstSelectChapBtn[i].InitChapBtnInfo(i + 1, m_uCurChapter, true);
            }
        }
    }
    /// <summary>
    /// 设置当前关卡信息
    /// </summary>
    /// <param name="uChapter"></param>
    public void SetFieldInfo(int uChapter)
    {
        // In elite mode this records that the field view, not the chapter view, is now shown.
        if (SCR_TournamentShiftBtn.ms_bIsTournametElite)
        {
            SCR_TournamentShiftBtn.ms_bIsChapter = false;
        }
        _goChapter.SetActive(false);
        _goField.SetActive(true);

        _labelChapter.text = "第 " + uChapter + " 章";
        _labelChapterName.text = CSTournamentEliteMapCfg.GetData(uChapter).f_sChapName;
        _FightIcon.spriteName = CSTournamentEliteMapCfg.GetData(uChapter).f_sFightIcon;
        m_uShowChapter = uChapter;
        m_uLevelCount = CSTournamentEliteMapCfg.GetData(uChapter).f_uChapterLevelCount;
        // For example, with current chapter 3 and 2 fields done: showing chapter 2 marks all its
        // fields complete, chapter 3 marks 2, and chapter 4 marks 0.
        if (uChapter < m_uCurChapter)
        {
            m_uCompleteCount = m_uLevelCount;
        }
        else if (uChapter == m_uCurChapter)
        {
            m_uCompleteCount = m_uCurChapCompleteCount;
        }
        else
        {
            m_uCompleteCount = 0;
        }
        // Only chapter 1 depends on the unlock state of its first field; any later chapter is
        // treated as enabled.
        m_bFieldIsEnable = Mapinfo.RetUnlockState("竞技精英1_1") || uChapter > 1;
        InitFeildWnd();
        SetPageBtnState();
    }

    /// <summary>
    /// 初始化战场界面
    /// </summary>
    public void InitFeildWnd()
    {
        // Old buttons are destroyed and the list cleared, so indices always match the chapter now
        // shown.
        for (int i = 0; i < m_lstScrLevelBtn.Count; i++)
        {
            Destroy(m_lstScrLevelBtn[i].gameObject);
        }
        m_lstScrLevelBtn.Clear();

        for (int i = 1; i <= m_uLevelCount; i++)
        {
            GameObject goFieldBtn = CSPrefabMgr.CreateGameObject("TournamentEliteBtn");
            goFieldBtn.transform.parent = _goChapterGrid.transform;
            // Buttons sit 155 units apart, centred on the grid; with 3 levels, x is (1-2)*155 =
            // -155, 0 and 155.
            goFieldBtn.transform.localPosition = Vector3.zero + Vector3.right * ((i - (m_uLevelCount + 1) * 0.5f) * 155.0f);
            goFieldBtn.transform.localScale = Vector3.one;
            goFieldBtn.name = m_uShowChapter + "_" + i;

            SCR_TournamentEliteLevelBtn scrLevelBtn = goFieldBtn.GetComponent<SCR_TournamentEliteLevelBtn>();
            m_lstScrLevelBtn.Add(scrLevelBtn);
            // Each button picks its state from the completion count, and may select itself and
            // request field info during this call.
            scrLevelBtn.InitTournamentLevelBtn(this, m_uShowChapter, i, m_uCompleteCount, m_uLevelCount, m_bFieldIsEnable);
        }
        //设置内容
        if (!m_bFieldIsEnable)
        {
            m_sFieldName = "竞技精英1_1";
            CSTournamentEliteChap.GetTournamentEliteFieldInfo(m_sFieldName, false);
        }
        // The skip mark is placed last because it needs the freshly built buttons.
        CreateSkipMark();
    }

    /// <summary>
    /// 设置左右翻页按钮状态
    /// </summary>
    public void SetPageBtnState()
    {
        if (_goEliteWnd.activeSelf == false) //播放换页效果时不设置按钮状态
        {
            return;
        }
        // At chapter 1 both page buttons are hidden. When showing the current chapter or a later
        // one, only Previous is shown. When showing an earlier chapter, Next is shown and Previous
        // too unless it is chapter 1; for example, at current chapter 3 showing chapter 2, both
        // are visible.
        if (m_uCurChapter == 1)
        {
            _goPreChap.SetActive(false);
            _goNextChap.SetActive(false);
        }
        else if (m_uShowChapter >= m_uCurChapter)
        {
            _goPreChap.SetActive(true);
            _goNextChap.SetActive(false);
        }
        else if (m_uShowChapter < m_uCurChapter)
        {
            _goPreChap.SetActive(m_uShowChapter == 1 ? false : true);
            _goNextChap.SetActive(true);
        }
    }

    /// <summary>
    /// 返回关卡信息
    /// </summary>
    /// <param name="sFieldName"></param>
    /// <param name="bEnable"></param>
    /// <param name="uConsumePower"></param>
    /// <param name="sEnemyIcon"></param>
    /// <param name="sEnemyName"></param>
    /// <param name="sEnemySkillDesc"></param>
    /// <param name="sPlayerIcon"></param>
    /// <param name="sPlayerName"></param>
    /// <param name="sPlayerSkillDesc"></param>
    public void RetTournamentFieldInfo(string sFieldName, bool bEnable, int uConsumePower, string sEnemyIcon, string sEnemyName, string sEnemySkillDesc, string sPlayerIcon, string sPlayerName, string sPlayerSkillDesc)
    {

        // This is the reply to a field-info request for the selected level; it refreshes both
        // portraits and texts, then recomputes the stamina cost and the fight button's look.
        m_bFieldIsEnable = bEnable;
        m_sFieldName = sFieldName;
        _spriteEnemyIcon.spriteName = sEnemyIcon;
        _labelEnemyName.text = sEnemyName;
        _labelEnemySKill.text = sEnemySkillDesc;
        _spritePlayerIcon.spriteName = sPlayerIcon;
        _labelPlayerName.text = sPlayerName;
        _labelPlayerSkill.text = sPlayerSkillDesc;
        _labelTournamentName.text = I_Unity2Dll.RetFieldShowName(sFieldName);
        // A field missing from the stamina config costs 0, so DoBattle's stamina check always
        // passes for it.
        m_uCurFieldNeedHp = CSPlayerUseHPCfg.GetData(sFieldName) == null ? 0 : CSPlayerUseHPCfg.GetData(sFieldName).f_uWinNeedHPValue;
        SetFightBtnAni();
        SetFightBtnState();
    }

    /// <summary>
    /// 设置战斗按钮呼吸动画状态
    /// </summary>
    public void SetFightBtnAni()
    {
        // The button breathes only when the field is enabled and current stamina covers its cost.
        if (m_bFieldIsEnable && m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical)
        {
            m_aniFightBreath.Play("FightBtnBreath_Ani");
        }
        else
        {
            m_aniFightBreath.Stop();
        }
    }

    /// <summary>
    /// 设置战场扫荡状态
    /// </summary>
    public void SetFightBtnState()
    {
        // m_sFieldName stays null until some field info has arrived, and in that case the button
        // layout is left as it is.
        if (m_sFieldName == null)
        {
            return;
        }
        m_uStarCount = 0;
        if (SCR_AccountDataMgr.f_dicStarInfo != null && SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(m_sFieldName))
        {
            m_uStarCount = SCR_AccountDataMgr.f_dicStarInfo[m_sFieldName];
        }
        // This is the same test DoFight uses, so the layout shown always matches the action a
        // click performs.
        if (m_uStarCount == 3 && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("解锁扫荡"))
        {
            _goSweepObj.SetActive(true);
            _goBattleStart.SetActive(false);
            _goBattleAgainBtn.SetActive(true);
        }
        else
        {
            _goSweepObj.SetActive(false);
            _goBattleStart.SetActive(true);
            _goBattleAgainBtn.SetActive(false);
        }

    }

    /// <summary>
    /// 改变地图后执行操作
    /// </summary>
    public void ShiftMap()
    {
        // Rewinding all tweens first lets each map change replay the fly-in: the player icon now,
        // the enemy icon m_fFlyTime later.
        m_tweenPlayerIconPos.ResetToBeginning();
        m_tweenEnemyIconPos.ResetToBeginning();
        m_tweenEnemyIconAlpha.ResetToBeginning();
        m_tweenPlayerIconAlpha.ResetToBeginning();
        PlayerIconFlyIn();
        Invoke("EnemyIconFlyIn", m_fFlyTime);
    }
    #endregion

    #region 敌我头像飞入效果

    /// <summary>
    /// 主角头像飞入
    /// </summary>
    void PlayerIconFlyIn()
    {
        m_tweenPlayerIconPos.PlayForward();
        m_tweenPlayerIconAlpha.PlayForward();
    }

    /// <summary>
    /// 敌人头像飞入
    /// </summary>
    void EnemyIconFlyIn()
    {
        m_tweenEnemyIconPos.PlayForward();
        m_tweenEnemyIconAlpha.PlayForward();
    }

    /// <summary>
    /// 敌人头像飞出
    /// </summary>
    public void EnemyIconFlyOut(int uIndex)
    {
        // ClickFieldBtn calls this before ChoosedMark, so uIndex is compared with the previous
        // selection; clicking the same field again keeps the enemy icon still.
        if (uIndex == m_uPreChoosedIndex)
        {
            return;
        }
        m_tweenEnemyIconPos.PlayReverse();
        m_tweenEnemyIconAlpha.PlayReverse();
        Invoke("EnemyIconFlyIn", m_fFlyTime);
    }

    /// <summary>
    /// 设置选择标记
    /// </summary>
    /// <param name="uIndex"></param>
    public void ChoosedMark(int uIndex)
    {
        // Both indices are 1-based; the button marked here updates m_uPreChoosedIndex through its
        // own SetChoosedMark.
        m_lstScrLevelBtn[m_uPreChoosedIndex - 1].DeleteChoosedMark();
        m_lstScrLevelBtn[uIndex - 1].SetChoosedMark();
    }

    /// <summary>
    /// 点亮下一关卡按钮
    /// </summary>
    /// <param name="uIndex"></param>
    public void LightUpNextBtn(int uIndex)
    {
        // uIndex is a 1-based field number used as a 0-based list index, so it marks the following
        // button; for example, field 2 marks list slot 2, which is field 3.
        m_lstScrLevelBtn[uIndex].SetChoosedMark();
    }
    #endregion
}
