/*
 * Runs the battle's opening camera sequence and then starts the fight. CameraPlayAni picks an
 * opening from the field config. The stage opening plays the main camera's animation and calls
 * Startup when the clip ends; other openings place the camera and call Startup at once. Startup
 * works out waypoints and velocities, spawns the fighter prefabs and chooses the first state.
 * Update then steps a small state machine until the camera reaches the player's fort, then calls
 * the callback set through f_callback, disables itself and calls GameBegin.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.PVP;
using GameLogic.Framework;
using GameLogic.Common;
using GameLogic.Guide;
using GameLogic.Config;
using GameLogic.ConcretEntity.Character;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.UI.Demo2Scene.Guide;

// 战斗开始能力
class SCR_BattleStartEffect : MonoBehaviour
{
    /// <summary>
    /// Set only when the opening style is "我方"; cleared at the start of each CameraPlayAni.
    /// </summary>
    public static bool ms_bLookAtPlayerFort;
    // 摄像机移动模式
    private enum EEffectState
    {
        eEs_Top = 0,          // 顶部
        eES_Stop,             // 停止
        eES_FarToEnemyFort,   // 远处到敌方基地
        eES_EnemyToPlayerFort,// 敌方基地到我方基地
        eEs_FarToPlayerFort,  // 远处到我方基地
        eES_Down,             // 到底
        eES_PlayerFort,       // 我方基地的特效摄像机
        eEs_Test,             //测试摄像机
    }
    // 停滞的时间
    private float m_fStopTime = 1F;
    // 接近基地移动时间
    private float m_fMoveTime = 1F;
    // 返回基地移动时间
    private float m_fBackTime = 1.4F;
    // 一开始的镜头回调
    private CallBackDelegate m_callback;
    // 战斗开始文本这块
    private CSBattleStartTips m_uiBattleStartTips = new CSBattleStartTips();
    // 出生动画
    private float m_fAniTime;
    // 开场方式
    private string m_sOpenStype = "";
    // 战斗开始摄像机模式
    private EEffectState m_eEffectState;
    /// <summary>
    /// Seconds spent in the current state, reset at each state change.
    /// </summary>
    private float m_fTimeCount = 0F;
    private Vector3 m_vec3CameraPos;
    private Vector3 m_vecFarToEnemyFortPos;
    /// <summary>
    /// Velocities in units per second: speed2 for far to enemy fort, speed3 for enemy fort to
    /// player fort, speed4 for far to player fort.
    /// </summary>
    private Vector3 speed2;
    private Vector3 m_vecEnemyToPlayerFortPos;
    private Vector3 speed3;
    private Vector3 m_vedFarToPlayerFortPos;
    private Vector3 speed4;
    private Vector3 m_vecTargetPos;
    private float m_fCameraDist;
    private string m_sLevelId;
    private CSTimeCheckPoint m_timeCheckPoint;
    private CSTick m_tick;
    private Animation m_ani;
    /// <summary>
    /// Gates Update so no camera step runs before Startup has built the waypoints and the time
    /// checkpoint.
    /// </summary>
    private bool m_bIsStartMove=false;
    

    void Awake()
    {
        // Paired with the unregistrations in OnDestroy.
        SCR_GuideMgr.RegisterGuide("基地升级", DoFontUpgradeGuide);
        SCR_GuideMgr.RegisterGuide("英雄控制指引", DoGuide);
    }

    // 战斗摄像机播放动画
    public void CameraPlayAni()
    {
        m_bIsStartMove = false;
        ms_bLookAtPlayerFort = false;
        string sFiled = CSSceneMgr.f_sCurFieldId;
        // Test and boss fields skip the config lookup and the animation, and start from a fixed
        // camera position.
        if (sFiled == "test" || sFiled == "boss")
        {
            Camera.main.transform.position = new Vector3(7.9f, 44.7f, -50.7f);
            Startup();
            return;
        }
        m_sOpenStype = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_sOpenStyle;
        GameObject goGameObject = GameObject.FindGameObjectWithTag("MainCamera");
        m_ani = goGameObject.GetComponent<Animation>();
        if (m_sOpenStype == "舞台")
        {
            I_Unity2Dll.PlaySound("核心战斗开场");
            m_ani.Play();
            // Startup is invoked by name after the clip length, so renaming it breaks the stage
            // opening; the camera's Animation must contain the clip "Camera_Move".
            m_fAniTime = m_ani["Camera_Move"].length;
            Invoke("Startup", m_fAniTime);
        }
        else
        {
            Camera.main.transform.position = new Vector3(7.9f, 44.7f, -50.7f);
            Startup();
            if (m_sOpenStype == "我方")
            {
                // Set after Startup, which has already chosen the far-to-player-fort state for
                // this style.
                ms_bLookAtPlayerFort = true;
            }
        }
    }

    // 相机模式开始
    private void Startup()
    {
        // 基地文本重置
        m_uiBattleStartTips.Reset();
        // 摄像机初始位置
        m_vec3CameraPos = Camera.main.transform.position;
        // 摄像机面朝方向
        Vector3 vecCameraForward = Camera.main.transform.forward;
        // 靠近敌方基地位置
        m_vecFarToEnemyFortPos = new Vector3(CSBattleMgr.f_instance.f_vec3EnemyFortPos.x, 9f, -7f);

        // Velocity that covers the distance in m_fMoveTime seconds; Update snaps to the target
        // when the time runs out, which absorbs frame-step drift.
        speed2 = (m_vecFarToEnemyFortPos - m_vec3CameraPos) / m_fMoveTime;
        // The next steps place the camera on its own view line through the player fort at height
        // 9: with fort y 0 and forward y -0.6, the distance is 15, giving y = 0 + 0.6 × 15 = 9.
        m_vecTargetPos = CSBattleMgr.f_instance.f_vec3PlayerFortPos;
        // 摄像机应该有的高度
        m_fCameraDist = (m_vecTargetPos.y - 9)/ vecCameraForward.y;
        // 己方基地位置
        m_vecEnemyToPlayerFortPos = m_vecTargetPos - vecCameraForward * m_fCameraDist;
        speed3 = (m_vecEnemyToPlayerFortPos - m_vecFarToEnemyFortPos) / m_fBackTime;
        m_vedFarToPlayerFortPos = new Vector3(-8.263206f, 9f, -7f);
        speed4 = (m_vedFarToPlayerFortPos - m_vec3CameraPos) / m_fMoveTime;

        // 加载我的人物模型
        CSPrefabMgr.CreateGameObject("You");
        // The boss field spawns no enemy prefab.
        if (CSSceneMgr.f_sCurFieldId != "boss")
        {
            CSPrefabMgr.CreateGameObject("Enemy");
        }

        m_sLevelId = CSSceneMgr.f_sCurFieldId;
        // 如果是新手关卡，要关闭指引
        if (m_sLevelId == "普通1_2")
        {
            if (CSCommunication.ms_instance != null)
            {
                CSCommunication.ms_instance.f_bPlaying = false;
            }
            GameLogic.CallSoldier.CSCallSoldier.f_instance.ResetVal();
        }
        // Resets the time scale so the opening moves at normal speed.
        Time.timeScale = 1;
        //开头直接播放自己家基地，还靠
        if (m_sLevelId == "test" || m_sLevelId == "boss")
        {
            m_eEffectState = EEffectState.eEs_Test;
        }
        else if (m_sOpenStype == "舞台" || m_sOpenStype == "敌方")
        {
            m_eEffectState = EEffectState.eES_FarToEnemyFort;
        }
        else
        {
            m_eEffectState = EEffectState.eEs_FarToPlayerFort;
        }

        m_fTimeCount = 0;
        // A fresh checkpoint makes the first Update's elapse start from Startup.
        m_timeCheckPoint = new CSTimeCheckPoint();

        m_bIsStartMove = true;
        // Opening soldiers are spawned as the camera starts to move.
        CSBattleStartRefreshSoldier.BattleStartRefreshSoldier(m_sLevelId);               
    }

    // 播放战斗从开始到远处移动过程(刚进游戏进行战斗的时候)
    void Update()
    {
        if (!m_bIsStartMove) 
        {
            return;
        }
        // Elapse is read before SetCheckPoint at the end of Update, so every state sees the same
        // frame duration.
        m_fTimeCount += m_timeCheckPoint.GetElapse();
        switch (m_eEffectState)
        {
            case EEffectState.eES_Stop:
                // After the one-second pause at the enemy fort, the camera heads back to the
                // player fort.
                if (m_fTimeCount > m_fStopTime)
                {
                    m_eEffectState = EEffectState.eES_EnemyToPlayerFort;
                    m_fTimeCount = 0;
                }
                break;
            case EEffectState.eES_FarToEnemyFort:
                // 移动过程
                Camera.main.transform.position = Camera.main.transform.position + speed2 * m_timeCheckPoint.GetElapse();
                // Enemy-side sequence: 1 s to the enemy fort, a 1 s pause, then 1.4 s back to the
                // player fort.
                if (m_fTimeCount > m_fMoveTime)
                {
                    Camera.main.transform.position = m_vecFarToEnemyFortPos;
                    m_fTimeCount = 0;
                    m_eEffectState = EEffectState.eES_Stop;
                    // 基地动画
                    CSBattleMgr.f_instance.ShowFortBirth();
                }
                break;
            case EEffectState.eES_EnemyToPlayerFort:
                // 移动过程
                Camera.main.transform.position = Camera.main.transform.position + speed3 * m_timeCheckPoint.GetElapse();
                if (m_fTimeCount > m_fBackTime)
                {
                    // Snaps to the exact position, then finishes: both cameras get the same
                    // culling mask, scene effects are removed, and the callback runs before Update
                    // is disabled and the battle begins; m_callback is called without a null
                    // check, so it must be set beforehand.
                    Camera.main.transform.position = m_vecEnemyToPlayerFortPos;
                    CSLoadSceneUIRoot.f_objUICam.cullingMask = 256;
                    CSBattleMgr.f_instance.DestroySceneEffect();
                    CSBattleMgr.f_instance.f_HPcam.cullingMask = 256;
                    m_callback();
                    enabled = false;
                    GameBegin();
                }
                break;
            case EEffectState.eEs_FarToPlayerFort:
                // 直接到了基地身后的位置没有移动过程
                Camera.main.transform.position = m_vedFarToPlayerFortPos;
                // 基地动画
                CSBattleMgr.f_instance.ShowFortBirth();
                m_fTimeCount = 0;
                CSLoadSceneUIRoot.f_objUICam.cullingMask = 256;
                CSBattleMgr.f_instance.DestroySceneEffect();
                CSBattleMgr.f_instance.f_HPcam.cullingMask = 256;
                m_callback();
                enabled = false;
                GameBegin();
                break;
            // Test and boss fields fix the camera angle and position and begin at once, without
            // removing scene effects.
            case EEffectState.eEs_Test:
                CSBattleMgr.f_instance.ShowFortBirth();
                Camera.main.transform.eulerAngles = new Vector3(36.6f, 0, 0);
                Camera.main.transform.position = new Vector3(10.02f, 9, -9.8f);
                CSBattleMgr.f_instance.f_HPcam.cullingMask = 256;
                m_callback();
                enabled = false;
                GameBegin();
                break;
            case EEffectState.eEs_Top:
                break;
        }
        m_timeCheckPoint.SetCheckPoint();
    }

    // 战斗开始
    private void GameBegin()
    {
        CSPVPMgr.ms_bPVPStartPre = false;
        CSDll2Unity.ResetPinchCamera();
        // A system hero is added only when allowed and the field id does not contain "pvp".
        if (CSBattleMgr.ms_bCanAddSystemHero && !CSSceneMgr.f_sCurFieldId.Contains("pvp"))
            CSBattleMgr.f_instance.f_playerTeam.CreateSuperMan();
        // Invoked by name; automatic camera movement starts half a second after the battle begins.
        Invoke("StartCameraAutoMove", 0.5f);
        // Goes through the scene's static reference rather than this instance.
        SCR_BattleScene.m_scrBattleStartEffect.ShowBattleStartTips();
    }

    private void StartCameraAutoMove()
    {
        SCR_BattleScene.m_scrBattleCameraMove.f_bIsAutoLeftBorder = true;
    }

    private void OnTickPlayTalk()
    {
        // One-shot tick: unregisters itself, plays the talk and pauses the game by setting the
        // time scale to 0.
        CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        m_tick = null;
        CSCommunication.PlayTalk("小弟2");
        Time.timeScale = 0;
    }

    // 播放指引对话
    public void PrologueGuide()
    {
        // The hero-control guide takes precedence over every per-level guide.
        if (SCR_Demo2SceneObj.ms_bIsOpenHeroGuide)
        {
            SCR_GuideMgr.TriggerEvent("英雄控制触发指引");
            InvokeHeroMoveGuide();
        }
        else
        {
            switch (m_sLevelId)
            {
                case "普通1_1":
                    {
                        if (SCR_GuideMgr.m_sCurGuide == "普通1_1战斗")
                        {
                            CSSoldierClickGuide.ArmsBtnCreateWireFrameByName("骑士",true,true);
                            
                        }
                        break;
                    }
                case "普通1_2":
                    {
                        if (SCR_GuideMgr.m_sCurGuide == "普通1_2战斗")
                        {
                            CSSoldierClickGuide.ArmsBtnCreateWireFrameByName("雷神", false, false);
                        }
                        break;
                    }
                case "0_0":
                    {
                        // Pauses the game while this level's opening talk plays.
                        Time.timeScale = 0.0f;
                        CSCommunication.PlayTalk("0_0");
                        break;
                    }
                case "FightThreeHeadsDragon":
                    {
                        GameLogic.Scene.BattleScene.Activities.CSFightThreeDragon._instace.CreateWaveSoldiers(1);
                        break;
                    }
            }
        }
    }

    private void InvokeHeroMoveGuide()
    {
        CSCommunication.PlayTalk("指引英雄移动");
    }

    private void DoFontUpgradeGuide(string sGuideName)
    {
        invokePlayerTalkk();
    }

    private void DoGuide(string sGuideName)
    {

    }

    private void invokePlayerTalkk()
    {
        // No guide talk is played when there is no current field.
        if (CSSceneMgr.f_sCurFieldId == "")
            return;
        I_Unity2Dll.ResetClientDataInfo("已完成指引");
        CSCommunication.PlayTalk("基地升级1");
        Time.timeScale = 0.0f;
    }

    private void invokePlakTalk()
    {
        if (CSSceneMgr.f_sCurFieldId == "")
            return;
        I_Unity2Dll.ResetClientDataInfo("已完成指引");
        CSCommunication.PlayTalk("免费2级兵1");
    }

    // 显示对话
    public void ShowBattleStartTips()
    {
        if (CSDialogTriggerCfg.HasStartDialog(CSSceneMgr.f_sCurFieldId))
        {
            CSDialogTrigger.PlayStartDialog(CSSceneMgr.f_sCurFieldId);
        }
        else
        {
            m_uiBattleStartTips.Show(1f);
        }
    }

    private void AddSoldier()
    {
        // All soldiers are recruited first and targets are reset afterward, so each one chooses
        // among the full set of new units.
        List<CSGuideSoldierCfg> lstCfg = CSGuideSoldierCfg.GetDictionary();
        List<CSCharacter> lstClSoldiers = new List<CSCharacter>();
        for (int i = 0; i < lstCfg.Count; i++)
        {
            CSCharacter clSoldier = CSBattleMgr.f_instance.RecruitDiggerSoldiers(lstCfg[i].name, 1, lstCfg[i].pos, lstCfg[i].isPlayer);
            lstClSoldiers.Add(clSoldier);
        }
        for (int i = 0; i < lstClSoldiers.Count; i++)
        {
            lstClSoldiers[i].ResetTarget();
        }
    }

    public CSBattleStartTips f_uiBattleStartTips
    {
        get { return m_uiBattleStartTips; }
    }

    /// <summary>
    /// Write-only; it must be set before the opening ends.
    /// </summary>
    public CallBackDelegate f_callback
    {
        set { m_callback = value; }
    }

    void OnDestroy()
    {
        SCR_GuideMgr.UnRegisterGuide("基地升级");
        SCR_GuideMgr.UnRegisterGuide("英雄控制指引");
    }


}
