/*
 * Runs the scripted tutorial dialogs through a single instance created on first use. PlayTalk
 * drops requests while a dialog is playing; otherwise it loads a config row by talk index, copies
 * its fields and passes them to the UI. When the UI reports a release through
 * ClickTalkDialogCallBack, the dialog stops and the row's action decides what follows: the next
 * talk, ending the guide, showing heroes, or a wire-frame highlight. The highlight appears at once
 * or after a countdown run by CheckTime. TemporaryFunc adds steps for specific talk indexes and
 * tells the caller whether to stop there, and static fields carry the hero-move guide state
 * between callbacks.
 */
using System;
using System.Collections.Generic;
using GameLogic.Common;
using GameLogic.Framework;
using GameLogic.Scene;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene;
using GameLogic.Map;
using GameLogic.Config;
using UnityEngine;
using GameLogic.SuperMan;
using Object = UnityEngine.Object;
using GameLogic.Item.Hero;
using GameLogic.UI.Demo2Scene.Guide;
using ProtoBuf;
using GameLogic.Scene.MainlineScene.MainCity;
using GameLogic.ConcretEntity.Character;
using GameEngine.SaveData;
using GameLogic.Scene.BattleScene.Update;

namespace GameLogic.Guide
{
    class CSCommunication
    {
        /// <summary>
        /// Marker for the hero-move step; CreateWireFrame projects its position into UI space.
        /// </summary>
        public static GameObject _heroMoveGuide = null;	

        /// <summary>
        /// Set by PlayTalk; ClickTalkDialogCallBack and StopTalk return while it is null, but
        /// DoNextTalk and OnTickCreateWireFrame use it without a check.
        /// </summary>
        public static CSCommunication ms_instance;
        private CSWireFrame.TipPos m_tipPos;
        private GameObject m_goDialog = null;
        public static GameObject taskGoad = null;
        private int m_uPicPos;
        private float m_fShowTime;
        /// <summary>
        /// Seconds left before the delayed wire frame is made; CheckTime counts it down.
        /// </summary>
        private float m_fWireFrameInvokeTime = 0f;
        private bool m_bShowSkipBtn;
        private bool m_bPlaying;
        private bool m_bShowCard;
        private bool m_bBirthSerial = false;
        private bool m_bDieSerial;
        private bool m_bStartBattle = false;
        private bool m_bShowWireFrame;
        private bool m_bPlayDieAni;
        private bool m_bShowMask;
        private string m_sTalkIndex;
        /// <summary>
        /// Next talk index; any value containing END ends the chain.
        /// </summary>
        private string m_sNextDialog;
        private string m_sPeopleImgID;
        private string m_sPeopleImgStyle;
        private string m_sDialogStyle;
        private string m_sTalkDes;
        private string m_sPeopleName;
        private string m_sTargetName;
        private string m_sTipData;
        public static List<CSCharacter> _enemyListOfGuideHero = new List<CSCharacter>();
        public static int _deadSoldierNum = 3;
        public static bool _isStartCrowdAttackGuide = false;
        public static bool _isHeroMoveGuideOver1 = false;
        public static bool _isHeroMoveGuideOver2 = false;

        /// <summary>
        /// Tick for the hero-move step; CreateWireFrame unregisters it on its first run, so it
        /// fires once.
        /// </summary>
        private static GameEngine.Tick.CSTick m_tick;

        public static bool isShowDialogFrame = false;
        public static bool _isAutoGuide = false;

        private CSCommunication(string sTalkIndex)
        {
            m_bPlaying = false;
        }

        /// <summary>
        /// Unknown indexes return without changing any state; otherwise every field is overwritten
        /// from the row and m_bPlaying is set before the dialog object is made.
        /// </summary>
        private void DoPlay(string sTalkIndex, bool bIsDestroy = false)
        {
            var data = CSCommunicationCfg.GetData(sTalkIndex);
            if (data == null)
            {
                return;
            }
            m_fWireFrameInvokeTime = 0f;
            isShowDialogFrame = true;
            m_sTalkIndex = data.f_sTalkIndex;
            m_sNextDialog = data.f_sNextGuide;
            m_bPlayDieAni = GetPlayDieAni(m_sNextDialog);
            m_sPeopleImgID = data.f_sPeopleImgID;
            m_sPeopleImgStyle = data.f_sPeopleImgStyle;
            m_sDialogStyle = data.f_sDialogStyle;
            m_sTalkDes = data.f_sTalkDes;
            m_sPeopleName = data.f_sPeopleName;
            m_fShowTime = data.f_fShowTime;
            m_uPicPos = data.f_uPicPos;
            m_bShowSkipBtn = data.f_bShowSkipBtn;
            m_bShowCard = data.f_bShowCard;
            m_bBirthSerial = data.f_bBirtnSerial;
             m_bDieSerial = data.f_bDieSerial;
             m_bStartBattle = data.f_bStartBattle;
             m_bShowWireFrame = data.f_bShowWireFrame;
            m_bShowMask = data.f_bShowMask; // 现在是根据新手动画组件做的动画展示，之前的动画屏蔽了阻挡点击用
            m_bPlaying = true;
            // A description of exactly NULL skips the dialog UI and goes straight to release
            // handling, which stops the talk and runs its action.
            if (m_sTalkDes == "NULL")//为了特殊分支流程做的
            {
                ClickTalkDialogCallBack(false);
                return;
            }

            m_goDialog = CSPrefabMgr.CreateGameObject("Talk");
            SetDialog();
        }

        /// <summary>
        /// Only the exact value ENDCLOSE turns on the die animation; other END values do not.
        /// </summary>
        private bool GetPlayDieAni(string sNextDialog)
        {
            if (sNextDialog == "ENDCLOSE")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Counts down by Time.deltaTime on each call; at zero or below it creates the wire frame
        /// and disables the checking component that the 创建线框 action enabled.
        /// </summary>
        public void CheckTime()
        {
            if (m_fWireFrameInvokeTime > 0f)
            {
                m_fWireFrameInvokeTime -= Time.deltaTime;
            }
            if (m_fWireFrameInvokeTime <= 0f)
            {
                OnTickCreateWireFrame();
                SCR_CommunicationCheckTime.ms_Instance.enabled = false;
            }
        }

        private void SetDialog()
        {
            CSDll2Unity.SetCommunication(m_sTalkIndex, m_sPeopleImgStyle, m_sPeopleImgID, m_sDialogStyle, m_sTalkDes,m_sPeopleName,m_fShowTime,m_uPicPos, m_bShowSkipBtn, m_bShowCard, m_bBirthSerial, m_bDieSerial,m_bShowWireFrame,m_bPlayDieAni);
        }

        public void DoStop()
        {
            isShowDialogFrame = false;
            Object.DestroyImmediate(m_goDialog);
            m_bPlaying = false;
        }

        /// <summary>
        /// Returns the first active Transform, the root included, whose name matches exactly, or
        /// null.
        /// </summary>
        private Transform GetChild(GameObject go, string sName)
        {
            foreach (var tr in go.GetComponentsInChildren<Transform>())
            {
                if (tr.name == sName)
                {
                    return tr;
                }
            }
            return null;
        }

        public bool f_bPlaying
        {
            set { m_bPlaying = value; }
        }

        /// <summary>
        /// Each configured hero name becomes its own one-entry dictionary mapped to Hero, in config
        /// order.
        /// </summary>
        private static void ShowHero(CSCommunicationCfg communicationCfg)
        {
            var heroLst = communicationCfg.f_lstShowHero;
            List<Dictionary<string, string>> heros = new List<Dictionary<string, string>>();
            for (int i = 0; i < heroLst.Count; i++)
            {
                Dictionary<string, string> hero = new Dictionary<string, string>();
                hero[heroLst[i]] = "Hero";
                heros.Add(hero);
            }
            CSShowHero.ShowHero(heros, 1, false);
        }

        private static void FinishGuide()
        {
            SCR_GuideMgr.CanFinishGuide();
            SCR_GuideMgr.FinishedGuide();
        }

        /// <summary>
        /// Callers pass bCanReturn as true; cases that leave it true make ClickTalkDialogCallBack
        /// stop without running the row's action, while 基地升级1, 加成就a and unlisted names set it false
        /// so the action runs.
        /// </summary>
        private static void TemporaryFunc(ref bool bCanReturn,string sName)
        {
            switch (sName)
            {
                case "基地升级1":
                    SCR_FortLevelTechMgr.ms_instance.m_bIsGuide = true;
                    bCanReturn = false;
                    return;
                case "加成就a":
                    if (SCR_AchievementMgr.f_instance != null)
                    {
                        (SCR_AchievementMgr.f_instance._grid.transform.parent.GetComponent<UIScrollView>()).enabled =
                            false;
                    }
                    bCanReturn = false;
                    return;
                case "进入限时杀敌":
                    // Dictionary indexing throws if the named wire frame is not registered.
                    SCR_LightTowerWireFrame._bulidingWireFrames["Z_01"].CreateTowerWireFrame();
                    return;
                case "进入打金山":
                    SCR_LightTowerWireFrame._bulidingWireFrames["Z_03"].CreateTowerWireFrame();
                    return;
                case "进入BOSS战":
                    SCR_LightTowerWireFrame._bulidingWireFrames["Z_03"].CreateTowerWireFrame();
                    return;
                case "退回主界面" :
                    // The first time, the chapter-exit frame is created and the flag set; later
                    // times the return-to-main-line frame is created instead.
                    if (!CSGuideCfg._bIsBackToSelectLevelPanel)
                    {
                        SCR_TournamentChapMgr.f_instance.CreateGoChapterExitWireFrame();
                        CSGuideCfg._bIsBackToSelectLevelPanel = true;
                    }
                    else
                    {
                        SCR_TournamentChapMgr.f_instance.CreateReturnMainLineWireFrame();
                    }
                    return;
                case "指引英雄移动":
                    if (_heroMoveGuide != null)
                    {
                        _heroMoveGuide = null;
                    }
                    // Resets the static guide state, then freezes camera drag and touch before
                    // placing the soldiers.
                    _enemyListOfGuideHero = new List<CSCharacter>();
                    _isStartCrowdAttackGuide = false;
                    _isHeroMoveGuideOver1 = false;
                    _isHeroMoveGuideOver2 = false;
                    _deadSoldierNum = 3;
                    _isAutoGuide = true;
                    SCR_DragAndScale._instance.GuideStopDrag();
                    SCR_DragAndScale._instance.GuideStopTouch();
                    Vector3 forwardgoadPos = CSBattleMgr.f_instance.f_playerTeam.f_wall.f_position;
                    Vector3 backgoadPos = forwardgoadPos + Vector3.right * 5;
                    List<CSCharacter> list = CSBattleMgr.f_instance.RecruitSoldiers("蓝精灵", 3, forwardgoadPos, false, true, true, false);
                    // Needs at least three recruits: the first two stand at the back point and one
                    // unit forward of it, the third one unit right of it.
                    for (int i = 0; i < 3; i++)
                    {
                        list[i].StopAI();
                        if (i == 2)
                        {
                            list[i].f_position = backgoadPos + Vector3.right;
                        }
                        else
                        {
                            list[i].f_position = backgoadPos + Vector3.forward * i;
                        }
                    }
                    _heroMoveGuide = CSPrefabMgr.CreateGameObject("HeroGuideMoveArea");
                    // Marker sits 0.5 above and 2 left of the player's wall.
                    _heroMoveGuide.transform.position = forwardgoadPos + Vector3.up * 0.5f + Vector3.left * 2;
                    m_tick = CSBattleMgr.f_instance.RegisterTick(new TickDelegate(CreateWireFrame), 1000);
                    return;
                case "英雄指引完":
                    // Each recorded enemy is flagged immediate and hurt, the list cleared, then
                    // camera events, battle timer, skill buttons and hero state are restored.
                    for (int i = 0; i < _enemyListOfGuideHero.Count; i++)
                    {
                        _enemyListOfGuideHero[i].f_bIsImmediately = true;
                        _enemyListOfGuideHero[i].Hurt(null, Vector3.zero,Vector3.zero, 0, false, 0, true," "," ",1);
                    }
                    _enemyListOfGuideHero.Clear();
                    SCR_DragAndScale._instance.RegisterEvent();
                    SCR_Demo2SceneObj.ms_bIsOpenHeroGuide = false;
                    SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.Show(1);
                    CSSuperMan.ms_Instance.ResetGuideHeroPos();
                    SCR_BattleDuration.f_instance.StartTimeRepeat();
                    SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.HeroGuideEndBattleStart();
                   
                    //英雄指引完引导,战斗开始需要放开技能相关按钮
                    SCR_HeroChangeFight.ms_instance.ControlHeroFightBtn(true);
                    SCR_PassiveBtnCDMgr.f_instance.ClearCD(0);
                    SCR_PassiveSkillBtn._instance.ControlSkillBtn(true);
                    SCR_HeroChangeFight.ms_instance.CreateWireFrame();
                    CSSuperMan.ms_Instance.ChangeSuperState(false, false, false);
                    CSSuperMan.ms_Instance.Clear();
                    return;
                default:
                    bCanReturn = false;
                    return;
            }
        }

        private static void CreateWireFrame()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            // Projects the marker through the main camera to screen space, zeroes depth, maps it
            // back through the GUI camera and then into UIRoot local space, where the frame is
            // placed; touch is reopened afterwards.
            Camera mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
            Camera guiCamera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
            Vector3 goadScreenPos = mainCamera.WorldToScreenPoint(_heroMoveGuide.transform.position);
            goadScreenPos.z = 0;
            Vector3 goadWorldPos = guiCamera.ScreenToWorldPoint(goadScreenPos);
            goadWorldPos = GameObject.FindGameObjectWithTag("UIRoot").transform.InverseTransformPoint(goadWorldPos);
            CSWireFrame.CreateWireFrame(goadWorldPos, 100, 100, CSWireFrame.TipPos.Right, "点击移动到这里", false, true, true);
            SCR_DragAndScale._instance.GuideOpenTouch();
        }

        private void OnTickCreateWireFrame()//用于在动画开启的指引中，需要开启动画后生成对应UI按钮的线框
        {
            // Reads the target from ms_instance, not this, then passes the current talk to
            // TemporaryFunc for its extra steps.
            CSWireFrame.CreateWireFrameByName(ms_instance.m_sTargetName, ms_instance.m_tipPos, ms_instance.m_sTipData,true);
            bool bCanReturn = true;
            TemporaryFunc(ref bCanReturn, ms_instance.m_sTalkIndex);
        }

        /// <summary>
        /// 引导动画点击事件
        /// </summary>
        /// <param name="isPress"></param>
        public static void ClickTalkDialogCallBack(bool isPress)
        {
            
            if (ms_instance == null)
            {
                return;
            }
            
            // Only releases are handled; presses do nothing.
            if (isPress == false)
            {
                // Captured before DoStop and the next talk, since DoPlay overwrites the instance
                // fields.
                var sCurTalkIndex = ms_instance.m_sTalkIndex;

                // During the collect guide the next talk is chained here, except for the two
                // mining steps. For the mining steps execution then falls through to the checks below.
                if (CSGuideTrigger.ms_bCollectGuide)
                {
                    ms_instance.DoStop();
                    switch (sCurTalkIndex)
                    {
                        case "采矿兵":
                        case "采矿指引加兵":
                            break;
                        default:
                            DoNextTalk();
                            return;
                    }
                }

                // Talks listed as ending communication stop here, then either play the chapter
                // unlock animation on the last normal field or return to the guide flow.
                if (CSDialogTriggerCfg.f_lstEndCommunication.Contains(sCurTalkIndex))//发现点击把新手指引关掉
                {
                    
                    ms_instance.DoStop();

                    if (Mapinfo.ms_bNormalChapLastField)//发现点击普通最后一关最后一个输赢指引界面
                    {
                        SCR_TournamentChapMgr.f_instance.PlayUnlockChapAni();
                        return;
                    }
                    SCR_GuideMgr.GuideFromBattle();
                    return;
                }

                ms_instance.DoStop();

                var bCanReturn = true;
                // If bCanReturn is still true afterwards, the named step has finished the
                // handling.
                TemporaryFunc(ref bCanReturn, sCurTalkIndex);

                if (bCanReturn)//总的这块，想直接跳过
                    return;

                // data is used without a null check, so the index must exist in config.
                var data = CSCommunicationCfg.GetData(sCurTalkIndex);
                switch (data.f_sAction)
                {
                    case "创建线框":
                        // Stored for OnTickCreateWireFrame, which reads them later.
                        ms_instance.m_fWireFrameInvokeTime = data.f_fWireFrameInvokeTime;
                        ms_instance.m_sTargetName = data.f_sWireFrameTargetName;
                        ms_instance.m_tipPos = data.f_sWireFrameTipPos;
                        ms_instance.m_sTipData = data.f_sWireFrameTipData;
                        // A positive delay enables the checker so CheckTime creates the frame
                        // later; zero or less creates it now.
                        if (ms_instance.m_fWireFrameInvokeTime > 0f)
                        {
                            SCR_CommunicationCheckTime.ms_Instance.enabled = true;
                        }
                        else
                        {
                            ms_instance.OnTickCreateWireFrame();
                        }
                        break;
                    case "保存指引并触发主界面指引" :
                        FinishGuide();
                        SCR_GuideMgr.TriggerEvent("主界面");
                        break;
                    case "展示英雄":
                        ShowHero(data);
                        break;
                    case "保存指引并恢复游戏" :
                        // Restores normal game speed before the guide is saved.
                        Time.timeScale = 1;
                        FinishGuide();
                        break;
                    case "保存指引并展示英雄" :
                        ShowHero(data);
                        FinishGuide();
                        break;
                    case "保存指引":
                        FinishGuide();
                        break;
                    default:
                        DoNextTalk();
                        break;
                }
            }
        }

        /// <summary>
        /// Without bNeedSaveGuide it returns false and saves nothing; PlayTalk calls it that way,
        /// so every talk that reaches it is treated as unfinished.
        /// </summary>
        public bool RetGuideTriggerState(string sGuideName, bool bNeedSaveGuide = false)//为true就为完成了
        {
            if (!bNeedSaveGuide)
            {
                return false;
            }

            bool isFinish = false;

            // Finished guides are kept as one comma-separated string: A,B plus C saves A,B,C. True
            // only if the name was already there; otherwise it is appended and saved, so the first
            // call for a name returns false and later ones return true.
            string info = I_Unity2Dll.RetClientDataInfo("已完成指引");
            
            if (info.Length > 0) //假如保存了，在已完成指引的查看里，有没有对应这个指引
            {
                foreach (string finishedGuide in info.Split(','))
                {
                    if (finishedGuide == sGuideName)
                    {
                        isFinish = true;
                        break;
                    }
                }
            }
            if (!isFinish)
            {
                if (info.Length == 0)
                {
                    info = sGuideName;
                }
                else
                {
                    info += "," + sGuideName;
                }
                CSSaveData.saveData("已完成指引",info,"逻辑数据");
            }
            return isFinish;//为true就为完成了
        }

        /// <summary>
        /// 开始默示指引的回调
        /// </summary>
        /// <param name="sTalkIndex"></param>
        public static void PlayTalk(string sTalkIndex)
        {
            if (ms_instance == null)
            {
                ms_instance = new CSCommunication(sTalkIndex);
            }
            // A playing talk is never interrupted; the new request is dropped.
            if (ms_instance.m_bPlaying)
            {
                return;
            }

            bool isFinish = ms_instance.RetGuideTriggerState(sTalkIndex);

            if (!isFinish)
            {
                ms_instance.DoPlay(sTalkIndex);
            }
        }

        /// <summary>
        /// 关闭默示指引的回调
        /// </summary>
        public static void StopTalk()
        {
            if (ms_instance == null || !ms_instance.m_bPlaying)
            {
                return;
            }
            ms_instance.DoStop();
        }

        /// <summary>
        /// Any next index containing END ends the chain; the battle start tips then show only if
        /// the current row set its start-battle flag.
        /// </summary>
        public static void DoNextTalk()
        {
            if (!ms_instance.m_sNextDialog.Contains("END"))
            {
                PlayTalk(ms_instance.m_sNextDialog);
            }
            else
            {
                if (ms_instance.m_bStartBattle)
                {
                    SCR_BattleScene.m_scrBattleStartEffect.f_uiBattleStartTips.Show(1);
                }
            }
        }
    }
}
