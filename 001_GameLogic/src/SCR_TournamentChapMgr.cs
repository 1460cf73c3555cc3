/*
 * Drives a chapter-and-level selection screen with a fight panel. It has two alternating views: a
 * chapter panel of chapter buttons, and a field view of level buttons for one chapter. Outside
 * callers push state in. ReturnFinishNormalLevel records progress, builds or refreshes the chapter
 * buttons, and opens one of the two views. RetTournamentFieldInfo fills the fight panel and sets
 * the field name, enabled flag and stamina cost that DoFight reads. After a field view is opened,
 * SetFieldInfo runs a chain of steps: build the buttons, then a cartoon, then a level-up screen or
 * story dialog, then the guide. m_uFrom records where the screen was entered from, and several of
 * those steps test it. Awake registers guide callbacks and a static event handler, and OnDestroy
 * removes the same set.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Item.Hero;
using GameLogic.Config;
using GameLogic.Map;
using GameLogic.Guide;
using GameLogic.Scene;
using GameLogic.UI.Common;
using GameLogic.InitData;
using GameLogic.Rpc;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Common.Audio;
using GameLogic.Common.Icon;

/// <summary>
/// f_instance returns whichever instance ran Awake last, because Awake overwrites ms_instance
/// unconditionally.
/// </summary>
public class SCR_TournamentChapMgr : MonoBehaviour
{
    /// <summary>
    /// _goChapter and _goField are shown as alternatives: SetFieldInfo activates the field and
    /// hides the chapter, and ShowChapterPanel does the reverse.
    /// </summary>
    public GameObject _goChapter; 
    public GameObject _goField; 
    /// <summary>
    /// SetPageBtnState leaves the page buttons untouched while this object is inactive.
    /// </summary>
    public GameObject _goNormalWnd; 

    public GameObject _goFieldExit;
    public GameObject _goChapterExit;

    public GameObject _goChapterPanel; 
    public GameObject _goChapterGrid; 
    public GameObject _goSelectChapGrid; 

    public GameObject _goFight;
    public GameObject _goFieldsScrollView;

    public GameObject _goPage;
    /// <summary>
    /// Both page buttons are driven only by SetPageBtnState, from m_uCurChapter and m_uShowChapter.
    /// </summary>
    public GameObject _goPreChap;
    public GameObject _goNextChap;
    /// <summary>
    /// SetFightBtnState shows either _goBattleStart alone, or _goSweepObj together with
    /// _goBattleAgainBtn.
    /// </summary>
    public GameObject _goBattleStart;
    public GameObject _goBattleAgainBtn;
    public GameObject _goSweepObj;

    public UISprite _FightIcon;
    public UISprite _spritePlayerIcon;
    public UISprite _spriteEnemyIcon;

    public UILabel _labelPlayerName;
    public UILabel _labelEnemyName;
    public UILabel _labelPlayerSkill;
    public UILabel _labelEnemySKill;
    public UILabel _labelChapterName;
    public UILabel _labelChapter;
    public UILabel _labelTournamentName;
    public SCR_DescOKBtn _scrDescOKBtn;

    private static SCR_TournamentChapMgr ms_instance;

    /// <summary>
    /// Holds the level buttons of the shown chapter; index i holds level i + 1. InitFeildWnd
    /// destroys and rebuilds the list each time a chapter's field view is built.
    /// </summary>
    private List<SCR_TournamentLevelBtn> m_lstScrLevelBtn = new List<SCR_TournamentLevelBtn>();
    /// <summary>
    /// Holds one button per chapter, built once by InitSelectChapPanel; index chapter - 1.
    /// </summary>
    private List<SCR_SelectChapterBtn> m_lstSelectChapBtn = new List<SCR_SelectChapterBtn>();

    private TweenPosition m_tweenPlayerIconPos;
    private TweenPosition m_tweenEnemyIconPos;
    private TweenAlpha m_tweenPlayerIconAlpha;
    private TweenAlpha m_tweenEnemyIconAlpha;

    private UIPanel m_UIPanel;
    private UISprite m_spriteFightBtn;
    private UIGrid m_gridChapterMgr;
    private UIGrid m_gridSelectChap;
    private Animation m_aniFightBreath;
    /// <summary>
    /// Created by ShowChapterPanel only when the UIRoot object is named selectLevelScene. A new one
    /// replaces any earlier one, and DeleteBgCollider removes it.
    /// </summary>
    private GameObject m_goBgCollider;

    /// <summary>
    /// Null until RetTournamentFieldInfo runs; SetFightBtnState returns early while it is null.
    /// </summary>
    private string m_sFieldName;
    /// <summary>
    /// Used both as the duration of all four icon tweens and as the delay before the enemy icon
    /// flies in, so the enemy starts as the player's tween ends.
    /// </summary>
    private float m_fFlyTime;
    /// <summary>
    /// Entry source. A value of 3 is set by chapter clicks and skip info and makes FieldStoryLine
    /// return at once. A value of 1 makes ReturnFinishNormalLevel open the chapter panel. A value
    /// of 2 lets PlayerLevelUp show the level-up screen.
    /// </summary>
    private int m_uFrom = 3;
    /// <summary>
    /// Cleared when a sweep request is sent, so further clicks send nothing until the f_bCanSweep
    /// setter sets it back.
    /// </summary>
    private bool m_bCanSweep;
    /// <summary>
    /// 从剧情副本进入的闯关界面，关卡是否可以点击
    /// </summary>
    private bool m_bIsEnable;
    /// <summary>
    /// Stays true until the first InitSelectChapPanel call builds the chapter buttons; later calls
    /// only refresh them.
    /// </summary>
    private bool m_bInitChapterPanel;
    // 普通界面初始化标志
    private bool m_bNormalFieldInit;

    /// <summary>
    /// Star count of m_sFieldName, read in SetFightBtnState and 0 when no entry exists. A value of
    /// 3, together with the unlock entry, switches the fight button to sweep mode.
    /// </summary>
    private int m_uStarCount;
    /// <summary>
    /// Furthest chapter reached, as passed to ReturnFinishNormalLevel; m_uCurChapCompleteCount is
    /// the number of levels cleared in it.
    /// </summary>
    private int m_uCurChapter;
    private int m_uCurChapCompleteCount;
    /// <summary>
    /// Chapter currently shown, set by InitFieldInfo and used to name, build and unlock buttons.
    /// </summary>
    private int m_uShowChapter;
    /// <summary>
    /// One-based index of the previously chosen level, starting at 1; it is changed only through
    /// the f_uPreChoosedIndex setter.
    /// </summary>
    private int m_uPreChoosedIndex;
    private int m_uLevelCount;
    private int m_uCompleteCount;
    /// <summary>
    /// Stamina cost of m_sFieldName, compared against CSInitIntegral.f_uPhysical before any fight,
    /// sweep or retry.
    /// </summary>
    private int m_uCurFieldNeedHp;
    /// <summary>
    /// Skip target recorded by RetComplexChapInfo. ReturnFinishNormalLevel and CreateSkipMark
    /// consume it, and CreateSkipMark clears m_bShowSkipMark.
    /// </summary>
    private int m_uSkipChapter;
    private string m_sSkipFbName;
    private bool m_bShowSkipMark = false;
    private GameObject m_equipItemObj;
    /// <summary>
    /// An empty name means no equipment counter is shown and sweep results are not counted.
    /// </summary>
    private string m_sEquipName = "";
    private Animation m_equipAni;
    /// <summary>
    /// Denominator of the counter label; for example, 5 gives "0/5" at creation.
    /// </summary>
    private int m_uNeedItemCount;

    private float m_fClickInterval = 0.1f;        //点击间隔
    /// <summary>
    /// Realtime of the last accepted fight click; 0 means no click has been accepted yet.
    /// </summary>
    private float m_fOldStartTime;

    /// <summary>
    /// Each entry is a one-key dictionary mapping a hero name to "Hero", filled by BossDisplayEnd
    /// and handed to CSShowHero.ShowHero.
    /// </summary>
    private List<Dictionary<string, string>> m_lstEventAddHero = new List<Dictionary<string, string>>();
    /// <summary>
    /// Gate for AddEventShowHero: set by SetCanShowHero and cleared after the heroes are shown.
    /// </summary>
    private bool m_bCanShowHero;

    /// <summary>
    /// Only records the entry source; which view opens is decided later, in ReturnFinishNormalLevel
    /// and the story steps.
    /// </summary>
    public void ShowChapterWnd(int uFrom)
    {
        m_uFrom = uFrom;
    }

    /// <summary>
    /// Awake puts the icons at their tween start positions, so the first ShiftMap plays a full
    /// fly-in.
    /// </summary>
    void Awake()
    {
        ms_instance = this;
        m_fFlyTime = 0.1f;
        m_uStarCount = 0;
        m_uPreChoosedIndex = 1;
        m_bCanSweep = true;
        m_bIsEnable = true;
        m_bShowSkipMark = false;
        m_bNormalFieldInit = true;
        m_bInitChapterPanel = true;
        _goPage.SetActive(false);

        // The handler is a static event subscription that keeps this instance referenced, so
        // OnDestroy must remove it.
        SCR_Dll2Unity.CreateFirstLevelWireFrameEvent += CreateFirstLevelWireFrame;

        m_aniFightBreath = _goFight.GetComponent<Animation>();
        m_tweenPlayerIconPos = _spritePlayerIcon.GetComponent<TweenPosition>();
        m_tweenPlayerIconAlpha = _spritePlayerIcon.GetComponent<TweenAlpha>();
        m_tweenEnemyIconPos = _spriteEnemyIcon.GetComponent<TweenPosition>();
        m_tweenEnemyIconAlpha = _spriteEnemyIcon.GetComponent<TweenAlpha>();
        m_tweenPlayerIconPos.duration = m_fFlyTime;
        m_tweenEnemyIconPos.duration = m_fFlyTime;
        m_tweenPlayerIconAlpha.duration = m_fFlyTime;
        m_tweenEnemyIconAlpha.duration = m_fFlyTime;
        _spritePlayerIcon.transform.localPosition = m_tweenPlayerIconPos.from;
        _spriteEnemyIcon.transform.localPosition = m_tweenEnemyIconPos.from;

        // These fourteen guide names all route to DoExit, which passes the name to
        // I_Unity2Dll.ShowCommunicationWnd. OnDestroy unregisters the same fourteen, so any name
        // added here needs a matching removal there.
        SCR_GuideMgr.RegisterGuide("进入普通1_1", DoExit);
        SCR_GuideMgr.RegisterGuide("进入普通1_2", DoExit);
        SCR_GuideMgr.RegisterGuide("进入普通1_3", DoExit);
        SCR_GuideMgr.RegisterGuide("进入普通1_5", DoExit);
        SCR_GuideMgr.RegisterGuide("进入普通1_4", DoExit);
        SCR_GuideMgr.RegisterGuide("退回主界面", DoExit);
        SCR_GuideMgr.RegisterGuide("退回主界面穿装备", DoExit);
        SCR_GuideMgr.RegisterGuide("进阶1", DoExit);
        SCR_GuideMgr.RegisterGuide("退回主界面英雄升级", DoExit);
        SCR_GuideMgr.RegisterGuide("星星商店1", DoExit);
        SCR_GuideMgr.RegisterGuide("大丰收", DoExit);
        SCR_GuideMgr.RegisterGuide("英雄技能升级", DoExit);
        SCR_GuideMgr.RegisterGuide("升级穿装备", DoExit);
        SCR_GuideMgr.RegisterGuide("精英关", DoExit);
    }

    /// <summary>
    /// Caches the components that the wire-frame, grid and fight code use later, and binds the four
    /// button clicks.
    /// </summary>
    void Start()
    {
        m_UIPanel = _goFieldsScrollView.GetComponent<UIPanel>();
        m_spriteFightBtn = _goFight.GetComponent<UISprite>();
        m_gridChapterMgr = _goChapterGrid.GetComponent<UIGrid>();
        m_gridSelectChap = _goSelectChapGrid.GetComponent<UIGrid>();

        UIEventListener.Get(_goFight).onClick = DoFight;
        UIEventListener.Get(_goBattleAgainBtn).onClick = DoBattleAgain;
        UIEventListener.Get(_goChapterExit).onClick = DoChapterExit;
        UIEventListener.Get(_goFieldExit).onClick = DoFieldExit;
    }

    /// <summary>
    /// Runs when the static event fires and picks a frame for the current guide key. Three keys get
    /// an upward tip with text, two get the default centred frame without text, and any other key
    /// does nothing.
    /// </summary>
    private void CreateFirstLevelWireFrame()
    {
        switch (SCR_GuideMgr.m_sCurGuide)
        {
            case "进入普通1_1":
                AddWireFrame(CSWireFrame.TipPos.Up, sTip:"参加海选比赛");
                break;
            case "进入普通1_2":
                AddWireFrame(CSWireFrame.TipPos.Up, sTip: "参加64强比赛");
                break;
            case "进入普通1_3":
                AddWireFrame(CSWireFrame.TipPos.Up, sTip: "参加32强比赛");
                break;
            case "进入普通1_4":
                AddWireFrame();
                break;
            case "进入普通1_5":
                AddWireFrame();
                break;
            default:
                break;
        }
    }

    private void AddWireFrame(CSWireFrame.TipPos uTipPos = CSWireFrame.TipPos.Center, string sTip = "")
    {
        // Converts the fight button's world position into UIRoot local space, and sizes the frame
        // to the fight button sprite.
        Vector3 vec3Screen = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(_goFight.transform.position);
        CSWireFrame.CreateWireFrame(vec3Screen, m_spriteFightBtn.width, m_spriteFightBtn.height, uTipPos, sTip, false, true, true, false);
    }

    public void CreateSelectChapterWireFrame(int chapterNum)
    {
        // chapterNum is one-based, so child chapterNum - 1 of the grid must already exist, meaning
        // InitSelectChapPanel has run.
        Vector3 vec3Screen = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(_goSelectChapGrid.transform.GetChild(chapterNum - 1).transform.position);
        UISprite chaptBtn = _goSelectChapGrid.transform.GetChild(chapterNum - 1).GetComponent<UISprite>();
        _goSelectChapGrid.transform.parent.GetComponent<UIScrollView>().enabled = false;
        float width = chaptBtn.width;
        float height = chaptBtn.height;
        // The frame is drawn 20 units below the button's centre.
        vec3Screen -= 20f * Vector3.up;
        CSWireFrame.CreateWireFrame(vec3Screen, width, height, CSWireFrame.TipPos.Right,"选择章节", false, true, true, false);

    }

    public void CreateGoChapterExitWireFrame()
    {
        // Unlike AddWireFrame, this uses the button's localPosition as it stands, with no
        // conversion into UIRoot space.
        Vector3 vec3Screen = _goChapterExit.transform.localPosition;
        UISprite picture = _goChapterExit.GetComponent<UISprite>();
        float width = picture.width;
        float height = picture.height;
        CSWireFrame.CreateWireFrame(vec3Screen, width, height,  CSWireFrame.TipPos.Left,"返回主菜单", false, true, true, false);
    }

    public void CreateReturnMainLineWireFrame()
    {
        // Likewise uses localPosition directly, so it matches only when the button's parent space
        // lines up with the frame's space.
        Vector3 vec3Screen = _goFieldExit.transform.localPosition;
        UISprite picture = _goFieldExit.GetComponent<UISprite>();
        float width = picture.width;
        float height = picture.height;
        CSWireFrame.CreateWireFrame(vec3Screen, width, height,  CSWireFrame.TipPos.Left, "返回选章界面", false, true, true, false);
    }

    private void DoExit(string sGuideName)
    {
        I_Unity2Dll.ShowCommunicationWnd(sGuideName);
        return;
    }

    private void DestroyExitGuide()
    {
        // Acts only while the return-to-main guide is current: it removes the guide mark and
        // clears CSGuideCfg._bIsGuideBack.
        if (SCR_GuideMgr.m_sCurGuide == "退回主界面")
        {
            SCR_GuideMgr.DestroyGuideMark();
            CSGuideCfg._bIsGuideBack = false;
        }
    }

    public void ChangeChapterByClickBtn(int uChapter)
    {
        // Setting m_uFrom to 3 makes FieldStoryLine return early, and since it is not 2,
        // PlayerLevelUp skips the level-up screen, so switching chapters by click replays no
        // story.
        m_uFrom = 3;
        InitFieldInfo(uChapter);
        SetFieldInfo(uChapter);
    }

    public void RetComplexChapInfo(int uChapter, string sFbName, string sEquipName,int uNeedItemCount)
    {
        // Only stores the skip target; nothing is shown until ReturnFinishNormalLevel sees
        // m_bShowSkipMark. That call then opens m_uSkipChapter's field view and the equipment
        // counter.
        m_uFrom = 3;
        m_bShowSkipMark = true;
        m_uSkipChapter = uChapter;
        m_sSkipFbName = sFbName;
        m_sEquipName = sEquipName;
        m_uNeedItemCount = uNeedItemCount;
    }

    private void CreateSkipMark()
    {
        // One-shot: a field view rebuilt later does not mark the target again, because the flag is
        // cleared at the end.
        if (!m_bShowSkipMark)
        {
            return;
        }
        for (int i = 0; i < m_lstScrLevelBtn.Count; ++i)
        {
            // Every button whose ID equals the skip field gets the skip mark; every other button
            // loses its chosen mark.
            if (m_lstScrLevelBtn[i].f_sLevelBtnID == m_sSkipFbName)
            {
                m_lstScrLevelBtn[i].ShowSkipGuideMark();
            }
            else
            {
                m_lstScrLevelBtn[i].DeleteChoosedMark();
            }
        }
        m_bShowSkipMark = false;
    }

    private void DestroySkipGuideMark()
    {
        for (int i = 0; i < m_lstScrLevelBtn.Count; ++i)
        {
            m_lstScrLevelBtn[i].DestroySkipGuideMark();
        }
    }

    private void CreateEquipItem()
    {
        if (m_sEquipName == "")
        {
            return;
        }
        // Reuses the existing object if one is alive, then re-parents it under the field view at
        // the origin with unit scale.
        if (m_equipItemObj == null)
        {
            m_equipItemObj = CSPrefabMgr.CreateGameObject("EquipItem");
        }
        m_equipItemObj.transform.parent = _goField.transform;
        m_equipItemObj.transform.localPosition = Vector3.zero;
        m_equipItemObj.transform.localScale = Vector3.one;
        GameObject countLabelObj = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
        if (countLabelObj != null)
        {
            UILabel label = countLabelObj.GetComponent<UILabel>();
            // The counter starts at zero collected; sweep rewards raise it in SweepAnimantionEnd.
            label.text = "0/" + m_uNeedItemCount;
        }
        GameObject equipItemParentObj = m_equipItemObj.transform.FindChild("CommonBaseItemParent").gameObject;
        if (equipItemParentObj != null)
        {
            m_equipAni = equipItemParentObj.GetComponent<Animation>();
            m_equipAni.Play();
            // The item icon is scaled by a config entry and built under the animated parent, so
            // the animation moves the icon as well.
            float scale = CSBaseScaleValueCfg.GetData("关卡界面装备提示").f_fItemScale;
            Transform equipItemTransform = equipItemParentObj.transform;
            GameObject itemObj = CSCommonBaseItem.f_instance.CreateCommonBaseItem(equipItemTransform, scale);
            CSCommonBaseItem.f_instance.InitCommonBaseItem(itemObj, m_sEquipName, false, true, 1f, 1f,1);
		}
    }

    public void SweepAnimantionEnd(Dictionary<string, int> dicAwardItem)
    {
        // Runs only when an equipment counter exists and the award contains that equipment;
        // otherwise sweep results leave the label unchanged.
        if (m_equipAni != null && m_sEquipName != "" && dicAwardItem.ContainsKey(m_sEquipName))
        {
            GameObject countLabelObj = m_equipItemObj.transform.FindChild("CountLabel").gameObject;
            if (countLabelObj != null)
            {
                UILabel label = countLabelObj.GetComponent<UILabel>();
                string labelStr = label.text;
                // Reads the numerator before the slash, treating an empty label as 0. For example,
                // "2/5" plus an award of 3 becomes "5/5"; the count is not capped, so a further 2
                // gives "7/5".
                int curCount = labelStr == "" ? 0 : int.Parse(labelStr.Split('/')[0]);
                curCount += dicAwardItem[m_sEquipName];
                label.text = curCount + "/" + m_uNeedItemCount;
            }
            m_equipAni.Play();
        }
    }
    public void DestorySweepEquip()
    {
        if (m_equipItemObj != null)
        {
            // The field still refers to the destroyed object, but Unity's overloaded null
            // comparison treats destroyed objects as null, so CreateEquipItem builds a fresh one.
            Destroy(m_equipItemObj);
        }
    }

    private void DoFieldExit(GameObject go)
    {
        CSAudioMgr.PlaySound("返回关闭按钮");
        CSSceneMgr.DestorySweepEquip();
        DestroySkipGuideMark();
        DestroyExitGuide();
        // This branch applies when the field view was entered by a skip from a hero screen that
        // carried a hero name. The skip flag is cleared first, so the next exit takes the plain
        // path.
        if (SCR_ShiftBtn.ms_bIsSkip && SCR_ShiftBtn.ms_sSkipHeroName != "")
        {
            SCR_ShiftBtn.ms_bIsSkip = false;
            // 是从英雄进阶界面点击进入主线的，需要判断是否是从"主角"界面点击进入的，如果是，则跳转到主页面
            if (SCR_HeroBtn.ms_bClickMainHero)
            {
                // For the main hero the main scene is reloaded, and the hero window below is still
                // opened afterwards.
                SCR_InitGame.LoadedLevelName = "mainlineScene";
                GameLogic.Scene.CSLoadSceneUIRoot.LoadSceneUIRoot("");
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
            GameLogic.Scene.CSLoadSceneUIRoot.LoadSceneUIRoot("");
        }
    }

    private void DoChapterExit(GameObject go)
    {
        CSAudioMgr.PlaySound("返回关闭按钮");
        // Loads the main scene first, then clears the exit guide if it is the current one.
        SCR_InitGame.LoadedLevelName = "mainlineScene";
        GameLogic.Scene.CSLoadSceneUIRoot.LoadSceneUIRoot("");
        DestroyExitGuide();
    }

    private void DoBattleAgain(GameObject go)
    {
        // A retry needs the same stamina check as a fight, but calls _scrDescOKBtn directly and
        // skips the boss display and scene-event steps of Fight.
        if (m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical)
        {
            CSAudioMgr.PlaySound("点击界面正确响应");
            SCR_ShiftBtn.ms_bIsSkip = false;
            DestroySkipGuideMark();
            SCR_GuideMgr.DestroyGuideMark();
            SCR_DescOKBtn.f_sFieldId = m_sFieldName;
            _scrDescOKBtn.DoClick(null);
        }
        else
        {
            CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero);
        }
    }

    private void DoFight(GameObject go)
    {
        // Debounce: clicks within m_fClickInterval (0.1 s) of the last accepted click are ignored,
        // and ignored clicks do not reset the timer. For example, clicks at 5.00, 5.05 and 5.12 s:
        // the first and third are accepted.
        if (m_fOldStartTime != 0 && Time.realtimeSinceStartup - m_fOldStartTime < m_fClickInterval)
        {
            return;
        }
        m_fOldStartTime = Time.realtimeSinceStartup;
        // Sweep mode uses the same condition that SetFightBtnState uses to show the sweep buttons,
        // so a click does what the visible buttons suggest.
        if (m_uStarCount == 3 && SCR_AccountDataMgr.f_dicUserFinalOwn.ContainsKey("解锁扫荡"))
        {
            // With enough stamina but a sweep still pending (m_bCanSweep false), the click does
            // nothing; m_bIsEnable is not checked on this path.
            if (m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical && m_bCanSweep)
            {
                m_bCanSweep = false;
                CSAudioMgr.PlaySound("扫荡");
                CSGac2GasShellCall.FbWinAward(m_sFieldName, "扫荡", 0);
            }
            else if(m_uCurFieldNeedHp > CSInitIntegral.f_uPhysical)
            {
                CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero);
            }
		}
		else
		{
            // The enabled flag from RetTournamentFieldInfo is tested before stamina, so a locked
            // level plays the error sound even when stamina is short.
            if (!m_bIsEnable)
            {
                CSAudioMgr.PlaySound("点击界面错误反馈");
                return;
            }
            if (m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical)
            {
                CSAudioMgr.PlaySound("点击界面正确响应");
                SCR_ShiftBtn.ms_bIsSkip = false;
                // f_sFieldId must be set before Fight, because Fight and BossDisplayEnd build
                // their config keys from it.
                SCR_DescOKBtn.f_sFieldId = m_sFieldName;
                DestroySkipGuideMark();
                SCR_GuideMgr.DestroyGuideMark();
                Fight();
            }
            else
            {
                CSShowWaveLabel.ShowWaveLabel("体力值不足，进入失败", Vector3.zero);
            }
		}
    }

    private void Fight()
    {
        // Plays the boss display only when it is configured and not yet finished; otherwise the
        // battle proceeds at once through BossDisplayEnd.
        string sTriggerName = "Boss展示" + SCR_DescOKBtn.f_sFieldId;
        if (CSBossDisplayCfg.CanTriggerBossDisplay(sTriggerName) && !CSGuide.CheckFinished(sTriggerName))
        {
            CSBossDisplay.TriggerBossDisplay(sTriggerName);
        }
        else
        {
            BossDisplayEnd();
            return;
        }
    }

    public void BossDisplayEnd()
    {
        // When the field has a scene event, the method fires the event, queues the heroes it adds
        // and returns without starting the battle. AddEventDoClick and AddEventShowHero are the
        // public steps that start the battle and show the heroes.
        CSSceneAddEventCfg eventCfg = CSSceneAddEventCfg.GetData(SCR_DescOKBtn.f_sFieldId);
        if(eventCfg != null)
        {
            I_Unity2Dll.ActionEvent(eventCfg.f_sEventName);
            string HeroName = CSActionEventCfg.GetData(eventCfg.f_sEventName).f_sActionEventValue;
            // A value with no comma is one hero name; otherwise CSActionEventCfg.GetLstData
            // supplies the list, and each name becomes its own entry.
            if (!HeroName.Contains(","))
            {
                Dictionary<string, string> dicTemp = new Dictionary<string, string>();
                dicTemp[HeroName] = "Hero";
                m_lstEventAddHero.Add(dicTemp);
            }
            else
            {
                List<string> lstUrl = CSActionEventCfg.GetLstData(eventCfg.f_sEventName);
                for (int i = 0; i < lstUrl.Count; ++i)
                {
                    Dictionary<string, string> dicTemp = new Dictionary<string, string>();
                    dicTemp[lstUrl[i]] = "Hero";
                    m_lstEventAddHero.Add(dicTemp);
                }
            }
            return;
        }
        _scrDescOKBtn.DoClick(null);
        // The hero list is cleared only on this no-event path.
        m_lstEventAddHero.Clear();
    }

    public void AddEventDoClick()
    {
       _scrDescOKBtn.DoClick(null);
    }

    public void AddEventShowHero()
    {
        // Shows heroes only when some are queued and SetCanShowHero has been called; a second
        // showing needs another SetCanShowHero.
        if(m_lstEventAddHero.Count == 0 || !m_bCanShowHero)
        {
            return;
        }
        CSShowHero.ShowHero(m_lstEventAddHero, 1, false);
        m_bCanShowHero = false;
    }

    public void SetCanShowHero()
    {
        m_bCanShowHero = true;
    }

    public void ReturnFinishNormalLevel(int uCurChapter, int uCompleteCount)
    {
        m_uCurChapter = uCurChapter;
        m_uCurChapCompleteCount = uCompleteCount;

        // The chapter buttons are built or refreshed before any view opens, so later steps can
        // index them.
        InitSelectChapPanel();
        // Three cases, tested in this order. First, pending skip info opens the skip chapter's
        // field view. Second, entry source 1 or a finished last field outside elite mode opens the
        // chapter panel. Otherwise the current chapter's field view opens.
        if (m_bShowSkipMark)
        {
            InitFieldInfo(m_uSkipChapter);
            SetFieldInfo(m_uSkipChapter);
            CreateEquipItem();
        }
        else if ((m_uFrom == 1 || Mapinfo.ms_bNormalChapLastField) && !SCR_TournamentShiftBtn.ms_bIsTournametElite)
        {
            SCR_TournamentShiftBtn.ms_bIsChapter = true;
            // The chapter panel opens without building the field view, and this flag records that
            // the field view was not initialised.
            m_bNormalFieldInit = false;
            InitFieldInfo(uCurChapter);
            ShowChapterPanel();
        }
        else
        {
            InitFieldInfo(uCurChapter);
            SetFieldInfo(uCurChapter);
        }
    }

    public int f_uCurShowChapter
    {
        get{return m_uShowChapter;}
    }

    public bool f_bCanSweep
    {
        set{ m_bCanSweep = value;}
    }

    public bool f_bNormalFieldInit
    {
        get { return m_bNormalFieldInit; }
        set { m_bNormalFieldInit = value; }
    }

    /// <summary>
    /// Must run before SetFieldInfo, because InitFeildWnd builds buttons from the m_uShowChapter,
    /// m_uLevelCount and m_uCompleteCount set here.
    /// </summary>
    public void InitFieldInfo(int uChapter)
    {
        m_uShowChapter = uChapter;
        m_uLevelCount = CSTournamentMapCfg.GetData(uChapter).f_uChapterLevelCount;
        // Example with current chapter 3, 2 of its levels cleared and 5 levels per chapter:
        // chapter 2 gives 5, chapter 3 gives 2 and chapter 4 gives 0.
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
    }

    public void SetFieldInfo(int uChapter = -1)
    {
        if (!SCR_TournamentShiftBtn.ms_bIsTournametElite)
        {
            SCR_TournamentShiftBtn.ms_bIsChapter = false;
        }
     
        _goChapter.SetActive(false);
        _goField.SetActive(true);

        // -1 means the current chapter. The labels use this value, but the buttons use
        // m_uShowChapter, so callers pass the same chapter to InitFieldInfo.
        uChapter = uChapter == -1?m_uCurChapter:uChapter;
        _labelChapter.text = "第 " + uChapter + " 章";
        _labelChapterName.text = CSTournamentMapCfg.GetData(uChapter).f_sChapName;
        _FightIcon.spriteName = CSTournamentMapCfg.GetData(uChapter).f_sFightIcon;

        // Steps in order: rebuild the level buttons, set the page buttons, possibly a cartoon,
        // then the level-up screen or story chain.
        InitFeildWnd();
        SetPageBtnState();
        FieldTriggerCartoon();
        PlayerLevelUp();
    }

    private void FieldTriggerCartoon()
    {
        // 介绍漫画
        if (m_uShowChapter >= m_uCurChapter && !SCR_TournamentShiftBtn.ms_bIsTournametElite)
        {
            string sCartoonId = "串场漫画" + Mapinfo.ms_sNormalLastFieldName;
            if (CSCartoonCfg.HasCartoon(sCartoonId) && !CSGuide.CheckFinished(sCartoonId))
            {
                CSCartoon.CreateCartoon(sCartoonId);
            }
        }
    }

    private void PlayerLevelUp()
    {
        // The level-up screen is shown only for entry source 2 while a level-up is pending and not
        // on a chapter's last field. FieldStoryLine is then deferred as its callback instead of
        // running now.
        if (m_uFrom == 2 && CSUserData.f_bPlayerUpLevel && !Mapinfo.ms_bNormalChapLastField)
        {
            CSUserData.PlayerUpLevelShow();
            SCR_PlayerUpLevelShow.SetPlayerUpLevelCallBackFun(FieldStoryLine);
        }
        else
        {
            FieldStoryLine();
        }
    }

    public void FieldStoryLine()
    {
        // Returns for entry source 3, for a chapter's last field and in elite mode, so none of
        // these cases reaches GuideFromBattle from here.
        if (m_uFrom == 3 || Mapinfo.ms_bNormalChapLastField || SCR_TournamentShiftBtn.ms_bIsTournametElite)
        {
            return;
        }
        string sNormalFieldName = Mapinfo.ms_sNormalLastFieldName;
        // The dialog ID is empty when the field has no storyline, and HasEndDialog must also hold
        // before it plays. A played dialog replaces the GuideFromBattle call.
        string sDialogID = CSDialogTriggerCfg.HasStoryLine(sNormalFieldName) ? CSDialogTriggerCfg.GetData(sNormalFieldName).f_sEndDialog : "";
        if (CSDialogTriggerCfg.HasEndDialog(sNormalFieldName) && !CSGuide.CheckFinished(sDialogID))
        {
            CSDialogTrigger.PlayEndDialog(sDialogID);
            return;
        }
        GuideFromBattle();
    }

    public void ShowChapterPanel()
    {
        // The background collider is created, replacing any earlier one, only when the UIRoot
        // object is named selectLevelScene.
        string sSceneName = GameObject.FindGameObjectWithTag("UIRoot").name;
        if (sSceneName == "selectLevelScene")
        {
            if (m_goBgCollider != null)
            {
                Destroy(m_goBgCollider);
            }
            m_goBgCollider = CSPrefabMgr.CreateGameObject("DebugToolBackground");
        }
        _goChapter.SetActive(true);
        _goField.SetActive(false);
        string sNormalFieldName = Mapinfo.ms_sNormalLastFieldName;
        string sChapterAwardID = "章节奖励" + sNormalFieldName;
        string sDialogID = CSDialogTriggerCfg.HasStoryLine(sNormalFieldName) ? CSDialogTriggerCfg.GetData(sNormalFieldName).f_sEndDialog : "";
        // Priority: an unclaimed chapter award comes first, then an unfinished end dialog, and
        // otherwise the guide is created.
        if (CSChapterAwardCfg.HasChapterAward(sNormalFieldName) && !CSGuide.CheckFinished(sChapterAwardID))
        {
            ChapterAward(sChapterAwardID);
        }      
        else if (CSDialogTriggerCfg.HasEndDialog(sNormalFieldName) && !CSGuide.CheckFinished(sDialogID))
        {
            CSDialogTrigger.PlayEndDialog(sDialogID);
        }
        else
        {
            SCR_GuideMgr.CreateGuide();
        }
    }

    public void DeleteBgCollider()
    {
        if (m_goBgCollider != null)
        {
            Destroy(m_goBgCollider);
        }
    }

    private void ChapterAward(string sChapterAwardID)
    {
        Dictionary<string, int> lstAward = CSChapterAwardCfg.RetChapterAward(Mapinfo.ms_sNormalLastFieldName);
        GameObject obj = CSPrefabMgr.CreateGameObject("ChapterAward");
        obj.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        // Saves the same award ID that ShowChapterPanel passes to CSGuide.CheckFinished before
        // opening this award.
        I_Unity2Dll.SaveFirstFinish(sChapterAwardID);
        // Winning the chapter's last level has claimed the award already (CSFbItemAward); a chapter
        // cleared otherwise (the GM tools) claims it here.
        if (!CSGuideCfg._bIsShowChapterAwardPanel)
        {
            CSGac2GasShellCall.ChapterAward(Mapinfo.ms_sNormalLastFieldName);
        }
        obj.GetComponent<SCR_ChapterAwardWnd>().ShowRewardItem(lstAward, m_uShowChapter);
        CSAudioMgr.PlaySound("冠军奖励");
    }

    public void ExitChapterAward()
    {
        // With no pending level-up, the story step runs at once; otherwise it runs as the level-up
        // screen's callback.
        if (!CSUserData.f_bPlayerUpLevel)
        {
            ChapterStoryLine();
            return;
        }
        CSUserData.PlayerUpLevelShow();
        SCR_PlayerUpLevelShow.SetPlayerUpLevelCallBackFun(ChapterStoryLine);
    }

    public void ChapterStoryLine()
    {
        string sNormalFieldName = Mapinfo.ms_sNormalLastFieldName;
        string sDialogID = CSDialogTriggerCfg.HasStoryLine(sNormalFieldName) ? CSDialogTriggerCfg.GetData(sNormalFieldName).f_sEndDialog : "";
        // Either plays the field's unfinished end dialog or moves on to the unlock animation.
        if (CSDialogTriggerCfg.HasEndDialog(sNormalFieldName) && !CSGuide.CheckFinished(sDialogID))
        {
            CSDialogTrigger.PlayEndDialog(sDialogID);
        }
        else
        {
            PlayUnlockChapAni();
        }
    }

    public void PlayUnlockChapAni()
    {
        // A temporary full-screen collider under UIRoot lives exactly as long as the unlock
        // animation, and GuideFromBattle runs after the same length.
        GameObject bgCollider = CSPrefabMgr.CreateGameObject("DebugToolBackground");
        bgCollider.transform.parent = GameObject.FindGameObjectWithTag("UIRoot").transform;
        // m_uShowChapter - 1 must index an existing chapter button, so InitSelectChapPanel must
        // have run.
        float unlockAniLength = m_lstSelectChapBtn[m_uShowChapter - 1].ShowUnlockChapAni();
        SCR_GuideMgr.CreateTemporaryGuideTip();
        // Invoke finds the method by its name string, so renaming GuideFromBattle breaks this call
        // without a compile error.
        Invoke("GuideFromBattle", unlockAniLength);
        Destroy(bgCollider, unlockAniLength);
    }

    private void ChapterTriggerCartoon()
    {
        string sCartoonId = "串场漫画" + Mapinfo.ms_sNormalLastFieldName;
        // When the cartoon plays, the view switches from the chapter panel to the field view.
        if (CSCartoonCfg.HasCartoon(sCartoonId) && !CSGuide.CheckFinished(sCartoonId))
        {
            CSCartoon.CreateCartoon(sCartoonId);
            _goChapter.SetActive(false);
            _goField.SetActive(true);
        }
    }

    private void GuideFromBattle()
    {
        SCR_GuideMgr.GuideFromBattle();
    }

    private void InitSelectChapPanel()
    {
        // The chapter count is read only on this first build, so later refreshes update the
        // existing buttons without adding or removing any. Buttons are named "1" to "n".
        if (m_bInitChapterPanel)
        {
            m_bInitChapterPanel = false;
            int nCount = CSTournamentMapCfg.RetChapterSum();
            for (int i = 0; i < nCount; ++i)
            {
                GameObject obj = I_Unity2Dll.CreateGameObject("SelectChapterBtn");
                obj.transform.parent = _goSelectChapGrid.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                obj.name = (i + 1).ToString();
                SCR_SelectChapterBtn scrLevelBtn = obj.GetComponent<SCR_SelectChapterBtn>();
                scrLevelBtn.InitChapBtnInfo(i + 1, m_uCurChapter,false);
                m_lstSelectChapBtn.Add(scrLevelBtn);
                m_gridSelectChap.repositionNow = true;
            }
        }
        else
        {
            for (int i = 0; i < m_lstSelectChapBtn.Count; ++i)
            {
                m_lstSelectChapBtn[i].InitChapBtnInfo(i + 1, m_uCurChapter,false);
            }
        }
    }
    private void InitFeildWnd()
    {
        // 清除普通按钮
        for (int i = 0; i < m_lstScrLevelBtn.Count; ++i)
        {
            Destroy(m_lstScrLevelBtn[i].gameObject);
        }
        m_lstScrLevelBtn.Clear();
        for (int i = 1; i <= m_uLevelCount; ++i)
        {
            GameObject obj = I_Unity2Dll.CreateGameObject("TournamentBtn");
            obj.transform.parent = _goChapterGrid.transform;
            // Buttons are centred on the grid, 155 units apart. With 5 levels the offsets are
            // -310, -155, 0, 155, 310; with 4 levels they are -232.5, -77.5, 77.5, 232.5.
            obj.transform.localPosition = Vector3.zero + Vector3.right * ((i - (m_uLevelCount + 1) * 0.5f) * 155);
            obj.transform.localScale = Vector3.one;
            obj.name = m_uShowChapter + "_" + i;
            SCR_TournamentLevelBtn scrLevelBtn = obj.GetComponent<SCR_TournamentLevelBtn>();
            m_lstScrLevelBtn.Add(scrLevelBtn);
            scrLevelBtn.InitTournamentLevelBtn(this, m_uShowChapter, i, m_uCompleteCount, m_uLevelCount);
        }
        // Runs after every button exists, so a pending skip mark can find its target.
        CreateSkipMark();
    }

    public void SetPageBtnState()
    {
        if (!_goNormalWnd.activeSelf)
        {
            return;
        }
        // With only chapter 1 reached, both page buttons are hidden.
        if(m_uCurChapter == 1)
        {
            _goPreChap.SetActive(false);
            _goNextChap.SetActive(false);
            return;
        }
        // With current chapter 3: showing 1 gives next only, showing 2 gives both, and showing 3
        // gives previous only.
        if(m_uShowChapter < m_uCurChapter)
        {
            _goPreChap.SetActive(m_uShowChapter == 1 ? false : true);
            _goNextChap.SetActive(true);
        }
        else
        {
            _goPreChap.SetActive(true);
            _goNextChap.SetActive(false);
        }
    }

    /// <summary>
    /// fightPanel信息
    /// </summary>
    /// <param name="sFieldName">副本GUID</param>
    /// <param name="bEnable">是否能打</param>
    /// <param name="uConsumePower">消耗体力</param>
    /// <param name="sEnemyIcon">敌人头像</param>
    /// <param name="sEnemyName">敌人名字</param>
    /// <param name="sEnemySkillDesc">敌人技能描述</param>
    /// <param name="sPlayerIcon">主角头像</param>
    /// <param name="sPlayerName">主角名称</param>
    /// <param name="sPlayerSkillDesc">主角技能描述</param>
    public void RetTournamentFieldInfo(string sFieldName, bool bEnable, int uConsumePower, string sEnemyIcon, string sEnemyName, string sEnemySkillDesc,
        string sPlayerIcon, string sPlayerName, string sPlayerSkillDesc)
    {
        m_bIsEnable = bEnable;
        m_sFieldName = sFieldName;
        _labelEnemyName.text = sEnemyName;
        _spriteEnemyIcon.spriteName = sEnemyIcon;
        _labelEnemySKill.text = sEnemySkillDesc;
        _spritePlayerIcon.spriteName = sPlayerIcon;
        _labelPlayerName.text = sPlayerName;
        _labelPlayerSkill.text = sPlayerSkillDesc;
        _labelTournamentName.text = I_Unity2Dll.RetFieldShowName(sFieldName);
        // A field with no config entry costs 0, so it always passes the stamina checks.
        m_uCurFieldNeedHp = CSPlayerUseHPCfg.GetData(sFieldName) == null ? 0 : CSPlayerUseHPCfg.GetData(sFieldName).f_uWinNeedHPValue;
        SetFightBtnAni();
        SetFightBtnState();
    }

    public void SetFightBtnAni()
    {
        // The fight button breathes only when the level is enabled and affordable; otherwise the
        // animation is stopped.
        if (m_bIsEnable && m_uCurFieldNeedHp <= CSInitIntegral.f_uPhysical)
            m_aniFightBreath.Play("FightBtnBreath_Ani");
        else
            m_aniFightBreath.Stop();
    }

    public void SetFightBtnState()
    {
        if (m_sFieldName == null)
        {
            return;
        }
        // The star count is reset on each call, so a field with no star record falls back to the
        // normal fight layout.
        m_uStarCount = 0;
        if (SCR_AccountDataMgr.f_dicStarInfo != null && SCR_AccountDataMgr.f_dicStarInfo.ContainsKey(m_sFieldName))
        {
            m_uStarCount = SCR_AccountDataMgr.f_dicStarInfo[m_sFieldName];
        }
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

    public void ShiftMap()
    {
        // All four tweens are rewound before playing, so a repeated ShiftMap restarts the fly-in.
        m_tweenPlayerIconPos.ResetToBeginning();
        m_tweenEnemyIconPos.ResetToBeginning();
        m_tweenEnemyIconAlpha.ResetToBeginning();
        m_tweenPlayerIconAlpha.ResetToBeginning();

        PlayerIconFlyIn();
        // Invoke finds EnemyIconFlyIn by its name string.
        Invoke("EnemyIconFlyIn", m_fFlyTime);
    }

    private void PlayerIconFlyIn()
    {
        m_tweenPlayerIconAlpha.PlayForward();
        m_tweenPlayerIconPos.PlayForward();
    }

    private void EnemyIconFlyIn()
    {
        m_tweenEnemyIconPos.PlayForward();
        m_tweenEnemyIconAlpha.PlayForward();
    }

    public void EnemyIconFlyOut(int uIndex)
    {
        // Choosing the level already chosen does nothing. Otherwise the enemy icon tweens back out
        // and flies in again after m_fFlyTime; this does not update m_uPreChoosedIndex.
        if (uIndex == m_uPreChoosedIndex)
        {
            return;
        }
        m_tweenEnemyIconPos.PlayReverse();
        m_tweenEnemyIconAlpha.PlayReverse();
        Invoke("EnemyIconFlyIn", m_fFlyTime);
    }

    public int f_uPreChoosedIndex
    {
        set { m_uPreChoosedIndex = value; }
    }

    public void ChoosedMark(int uIndex)
    {
        // Both indexes are one-based: the mark moves from the previous level to uIndex.
        // m_uPreChoosedIndex must still hold the old index when this is called.
        m_lstScrLevelBtn[m_uPreChoosedIndex - 1].DeleteChoosedMark();
        m_lstScrLevelBtn[uIndex - 1].SetChoosedMark();
    }

    public void LightUpNextBtn(int uIndex)
    {
        // uIndex is used as a zero-based index, so passing a level's one-based number marks the
        // following level; for example, 2 marks level 3.
        m_lstScrLevelBtn[uIndex].SetChoosedMark();
    }

    public static SCR_TournamentChapMgr f_instance
    {
        get
        {
            return ms_instance;
        }
    }

    void OnDestroy()
    {
        // Removes the static event handler and the same fourteen guide names that Awake
        // registered.
        SCR_Dll2Unity.CreateFirstLevelWireFrameEvent -= CreateFirstLevelWireFrame;
        SCR_GuideMgr.UnRegisterGuide("退回主界面");
        SCR_GuideMgr.UnRegisterGuide("进入普通1_1");
        SCR_GuideMgr.UnRegisterGuide("进入普通1_2");
        SCR_GuideMgr.UnRegisterGuide("退回主界面穿装备");
        SCR_GuideMgr.UnRegisterGuide("进入普通1_3");
        SCR_GuideMgr.UnRegisterGuide("进入普通1_5");
        SCR_GuideMgr.UnRegisterGuide("进入普通1_4");
        SCR_GuideMgr.UnRegisterGuide("进阶1");
        SCR_GuideMgr.UnRegisterGuide("退回主界面英雄升级");
        SCR_GuideMgr.UnRegisterGuide("星星商店1");
        SCR_GuideMgr.UnRegisterGuide("大丰收");
        SCR_GuideMgr.UnRegisterGuide("英雄技能升级");
        SCR_GuideMgr.UnRegisterGuide("精英关");
        SCR_GuideMgr.UnRegisterGuide("升级穿装备");
    }
}
