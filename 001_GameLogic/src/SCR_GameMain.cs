/*
 * Acts as the persistent game root. Awake registers the instance, keeps the object across scene
 * loads, adds the battle scene, audio, timing and network components, registers the RPC handlers
 * and starts the network. OnPreLoadLevel flags a pending load, so OnLevelWasLoaded sets up a new
 * scene only for loads started that way.
 */
using GameEngine.NetWork.TCP;
using GameLogic.Common;
using GameLogic.Rpc;
using GameLogic.Engine.ActionLimit;
using UnityEngine;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Scene;

internal class SCR_GameMain : MonoBehaviour, ISceneMgr 
{
    SCR_BattleScene m_scrGameMain;
    static SCR_GameMain g_GameMain;

    int m_uAwardRecordID;

    bool m_bLoadLevel = false;//判断是否进入新的场景

    public static SCR_GameMain f_instance { get { return g_GameMain; } }

    public int f_uAwardRecordID { get { return m_uAwardRecordID; } set { m_uAwardRecordID = value; } }
    void Awake()
    {
        g_GameMain = this;
        DontDestroyOnLoad(this.gameObject);
        m_scrGameMain = this.gameObject.AddComponent<SCR_BattleScene>();
        m_scrGameMain.enabled = false;//SCR_BattleScene的Awake方法即初始化是在Start获取战斗场景地形信息之前完成
        this.gameObject.AddComponent<SCR_CommunicationCheckTime>();
        this.gameObject.AddComponent<SCR_AudioMgr>();
        this.gameObject.AddComponent<SCR_UIBgAudioMgr>();
        // RPC handlers are registered before the network starts, so incoming calls find them.
        CSRegisterRpcFunc.f_Inst.RegisterRpcFunc();

        this.gameObject.AddComponent<SCR_AsyncConnClient>();
        SCR_AsyncConnClient.StartNetwork(CSConnMgrHandler.f_Inst);
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }


    // Use this for initialization
    void Start () 
    {
        CSMagicEffect.Init();//魔法效果单例必须先起来，魔法效果管理类
        CSPrefabMgr.f_instance.Init();//管理类必须先起来
        CSAudioCfg.InitAudioCfg();
        new CSActionLimits();	
	}

    public void SceneInit()
    {
        //加载AutoFightSetting.txt用于初始化场景中原有的英雄，默认自动打开，需引导器关闭，
        CSSceneMgr.Init(this);
    }

    void OnDestroy()
    {
        SCR_AsyncConnClient.ShutDownNetwork();
        CSActionLimits.fs_ActionLimits.DestroyActionLimits();
    }


    void OnLevelWasLoaded()
    {
        // The StressTest scene is left alone. loadingScene immediately loads the real target level
        // and waits for that load instead.
        if (Application.loadedLevelName == "StressTest")
        {
            return;
        }
        if ( Application.loadedLevelName == "loadingScene" )
        {
            Application.LoadLevel(SCR_InitGame.LoadedLevelName);
            return;
        }
        if ( !m_bLoadLevel )
        {
            return;
        }
        m_bLoadLevel = false;
        // When a loading screen exists it finishes the load itself; otherwise the UI root and the
        // scene manager are set up here.
        if (null != CSBaseLoading.f_instance)
        {
            CSBaseLoading.f_instance.FinishLoadLevel();
            return;
        }
        CSLoadSceneUIRoot.LoadSceneUIRoot("");
        CSSceneMgr.OnLevelWasLoaded();
        if ( null != SCR_ShiftBtn.f_instance )
        {
            SCR_ShiftBtn.f_instance.InitSelectLevelScene();
        }

    }

    public void OnPreLoadLevel()
    {
        m_bLoadLevel = true;
        GameLogic.Framework.CSDll2Unity.OnPreLoadLevel();
        m_scrGameMain.OnPreLoadLevel();
    }


    /// <summary>
    /// On Android and iOS the frame rate is set to 30 for mainlineScene and 60 for any other scene;
    /// other platforms keep their rate.
    /// </summary>
    public static void  SetPlatForm( string sPreLoadSceneName )
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (sPreLoadSceneName == "mainlineScene")
            {
                if ( Application.targetFrameRate != 30 )
                {
                    Application.targetFrameRate = 30;
                }
            }
            else
            {
                if (Application.targetFrameRate != 60)
                {
                    Application.targetFrameRate = 60;
                }
            }
        }
    }

}
