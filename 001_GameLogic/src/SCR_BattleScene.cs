/*
 * Runs the battle scene's lifecycle as a Unity component. Awake adds update and tick managers.
 * Init creates the scene's objects, sets up the battle, skill and soldier-refresh managers,
 * effects, music and camera movement, then plays the start-camera animation; a start effect
 * created here calls OnStart, which enables updating and marks the game as started. OnPreLoadLevel
 * undoes this before a level load by disabling components and clearing battle state.
 * LoginSceneInit starts the game at once, without the start effect.
 */
using UnityEngine;
using GameLogic.Common;
using GameLogic.Config;
using GameLogic.Guide;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;

internal class SCR_BattleScene : MonoBehaviour
{
    /// <summary>
    /// Static, so Init reuses an existing effect instead of adding a second one.
    /// </summary>
    public static SCR_BattleStartEffect m_scrBattleStartEffect;

    public static SCR_BattleCameraMove m_scrBattleCameraMove;

    private SCR_UpdateMgr m_scrUpdateMgr;

    private SCR_TickMgr m_scrTickMgr;

    private void Awake()
    {
        // Both managers are created here, so OnPreLoadLevel, LoginSceneInit and OnStart rely on
        // Awake having run first.
        this.m_scrUpdateMgr = base.gameObject.AddComponent<SCR_UpdateMgr>();
        this.m_scrTickMgr = base.gameObject.AddComponent<SCR_TickMgr>();
    }

    public void OnPreLoadLevel()
    {
        base.enabled = false;
        this.m_scrUpdateMgr.OnPreLoadLevel();
        if (SCR_BattleScene.m_scrBattleStartEffect != null)
        {
            SCR_BattleScene.m_scrBattleStartEffect.enabled = false;
        }
        CSBattleMgr.f_instance.f_bGameStart = false;
        CSBattleMgr.f_instance.f_bIsWin = false;
        CSBattleMgr.f_instance.ClearBattleMgr();
    }

    public void Init()
    {
        //实例化战斗场景中需要的物体
        CSInitPrefabs.f_instance.InitPrefabs();
        CSGuideTrigger.GuideTrigger(CSSceneMgr.f_sCurFieldId);
        //初始化战斗场景脚本类等
        CSBattleMgr.f_instance.InitBattleMgr();
        //初始化战斗场景技能管理类
        CSBattleSkillMgr.f_instance.InitBattleSkill();
        //初始化刷兵 
        CSRefreshSoldiersMgr.instance.InitRefreshSoldiersMgr();
        //初始化特效预制件中的粒子特效
        CSLoadEffectPrefabs.ReadEffectPrefabXML();
        //播放战斗场景音乐
        SCR_PlayBGMusic.PlayBGMusic(CSSceneMgr.f_sCurFieldId);

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        // With no object tagged MainCamera, no camera movement is added and the static field keeps
        // its previous value.
        if (mainCamera != null)
        {
            SCR_BattleScene.m_scrBattleCameraMove = mainCamera.AddComponent<SCR_BattleCameraMove>();
            SCR_BattleScene.m_scrBattleCameraMove.Init();
        }
        // A reused effect is only re-enabled and keeps the callback it already had; only a newly
        // added effect is bound to this instance's OnStart.
        if (SCR_BattleScene.m_scrBattleStartEffect != null)
        {
            SCR_BattleScene.m_scrBattleStartEffect.enabled = true;
        }
        else
        {
            SCR_BattleScene.m_scrBattleStartEffect = base.gameObject.AddComponent<SCR_BattleStartEffect>();
            SCR_BattleScene.m_scrBattleStartEffect.f_callback = new CallBackDelegate(this.OnStart);
        }
        SCR_BattleScene.m_scrBattleStartEffect.CameraPlayAni();
    }

    public void LoginSceneInit(int uOpenShow)
    {
        CSBattleMgr.f_instance.LoginSceneInitBattleMgr(uOpenShow);
        // Same start steps as OnStart, but InitCollect and InitBuff are not called.
        this.m_scrUpdateMgr.enabled = true;
        CSBattleMgr.f_instance.f_bGameStart = true;
    }

    private void OnStart()
    {
        this.m_scrUpdateMgr.enabled = true;
        CSBattleMgr.f_instance.f_bGameStart = true;
        CSBattleMgr.f_instance.InitCollect();
        CSBattleMgr.f_instance.InitBuff();
    }
}
