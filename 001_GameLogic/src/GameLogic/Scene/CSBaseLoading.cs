/*
 * Drives a loading screen between scenes through one static current loader. InitLoadingRoot must
 * run first: it loads the loading-screen prefab, keeps it across scene loads and caches its
 * SCR_LoadingScene. InitLoading then picks a loader subclass by sType and shows that screen. Two
 * signals, FinishLoadLevel and FinishLoading, may arrive in either order. Each records itself in
 * its own flag when it comes first, and the second one calls the virtual FinishLoadingChangeScene,
 * which hides the screen, sets up the next scene and clears the current loader.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Common;
using GameLogic.Config;

namespace GameLogic.Scene
{
    class CSBaseLoading
    {
        /// <summary>
        /// Current loader, set by InitLoading and cleared in FinishLoadingChangeScene, so
        /// f_instance logs a warning when read outside a load.
        /// </summary>
        protected static CSBaseLoading ms_instance;
        protected static GameObject ms_goRoot;
        protected static SCR_LoadingScene ms_scrLoadingScene;

        protected string m_sLevelName;
        private CSTick m_tickHideNGUI;

        /// <summary>
        /// Paired flags for the two completion signals; a fresh loader starts with both false, so
        /// the first signal only records itself.
        /// </summary>
        private bool m_bFinishLoading;
        private bool m_bFinishShowLoading;

        public CSBaseLoading()
        {

        }
        public virtual void InitLoadingInfo()
        {
            Config.CSLoadingCfg data = Config.CSLoadingCfg.GetData("战斗场景跳转");
            string sTitle = "";
            string sDes = "";
            ms_scrLoadingScene.InitLoadingMsg(data.f_sBackGround, sTitle, sDes);
        }
        /// <summary>
        /// An sType matching none of the cases leaves ms_instance as it was, so the level name and
        /// message go to the previous loader, or to a null one. ms_goRoot and ms_scrLoadingScene
        /// come from InitLoadingRoot and must be set before this runs.
        /// </summary>
        public static void InitLoading(string sLevelName, string sType = "进入战斗场景", string sBattleType = "主线普通")
        {
            switch (sType)
            {
                case "进入战斗场景":
                    ms_instance = new CSBaseLoading();
                    break;
                case "退出战斗场景":
                    ms_instance = new CSExitBattleLoading(sBattleType);
                    break;
                case "登陆结束":
                    ms_instance = new CSLoginLoading();
                    break;
            }
            ms_instance.m_sLevelName = sLevelName;
            ms_goRoot.SetActive(true);
            ms_scrLoadingScene.OnStart();
            ms_instance.InitLoadingInfo();
        }

        public virtual void DoLoading()
        {
            CSSceneMgr.LoadBattlefieldScene(m_sLevelName);
        }

        public void FinishLoadLevel()
        {
            if (m_bFinishShowLoading)
            {
                FinishLoadingChangeScene();
            }
            else
            {
                m_bFinishLoading = true;
            }
        }

        /// <summary>
        /// With bDirectChangeScene, the preload scene name is stored as LoadedLevelName and the
        /// "loadingScene" level is loaded before the usual two-signal handshake continues.
        /// </summary>
        public void FinishLoading(bool bDirectChangeScene = false)
        {
            if (bDirectChangeScene)
            {
                SCR_InitGame.LoadedLevelName = CSPrefabCfg.f_sPreLoadSceneName;
                CSSceneMgr.LoadLevel("loadingScene");
                Debug.Log("CSPrefabCfg.f_sPreLoadSceneName:" + CSPrefabCfg.f_sPreLoadSceneName);
                CSPrefabCfg.DebugLoadFaildMsg();
            }

            if (m_bFinishLoading)
            {
                FinishLoadingChangeScene();
            }
            else
            {
                m_bFinishShowLoading = true;
            }
        }

        protected virtual void FinishLoadingChangeScene()
        {
            ms_goRoot.SetActive(false);
            if (m_sLevelName == "battleShow")
            {
                SCR_InitGame.LoadedLevelName = "loginScene";
            }
            else
            {
                SCR_InitGame.LoadedLevelName = "battleScene";
            }

            ms_goRoot.SetActive(false);
            SCR_BattleScene smrBattleScene = SCR_GameMain.f_instance.GetComponentInChildren<SCR_BattleScene>();

            Framework.CSDll2Unity.OnPreLoadLevel();

            smrBattleScene.OnPreLoadLevel();
            CSLoadSceneUIRoot.LoadSceneUIRoot("");
            CSPrefabMgr.CreateGameObject("EasyTouch");
            CSSceneMgr.OnLevelWasLoaded();
            smrBattleScene.enabled = true;

            // The demo level sets up the battle scene as the login background, disables its
            // component and starts CSBattleShowMgr; any other level gets a normal Init.
            if (m_sLevelName == "battleShow")
            {
                int iBattleShow = CSBattleValueCfg.GetData("是否开启战斗演示").num;
                smrBattleScene.LoginSceneInit(iBattleShow);
                smrBattleScene.enabled = false;
                CSBattleShowMgr.BattleShow();
            }
            else
            {
                smrBattleScene.Init();
            }

            if (SCR_ShiftBtn.f_instance != null)
            {
                SCR_ShiftBtn.f_instance.InitSelectLevelScene();
            }

            string sSceneName = CSSceneMgr.f_sCurFieldId;
            // For fields other than these names, HideNGUITick runs once after a tick delay of 10
            // to narrow what the UI camera draws.
            if (sSceneName != "testNoCD"
                && sSceneName != "test"
                && sSceneName != "boss"
                && sSceneName != "battleShow")
            {
                m_tickHideNGUI = SCR_TickMgr.RegisterTick(HideNGUITick, 10);
            }
            ms_instance = null;
        }
        private void HideNGUITick()
        {
            // With only bit 23 set, the UI camera renders layer 23 alone. f_objUICam is set by
            // LoadSceneUIRoot's battleScene case, which the earlier LoadSceneUIRoot call reaches
            // because LoadedLevelName is battleScene on this path.
            CSLoadSceneUIRoot.f_objUICam.cullingMask = 1 << 23;
            // Unregistering inside the callback makes the tick fire only once.
            SCR_TickMgr.UnRegisterTick(m_tickHideNGUI);
        }

        public static void InitLoadingRoot()
        {
            GameLogic.Load.SCR_ResourcesLoad.ResourcesLoadCallback LoadRootCallBack = delegate(Object obj)
            {
                ms_goRoot = Object.Instantiate(obj) as GameObject;
                GameObject.DontDestroyOnLoad(ms_goRoot);
                ms_scrLoadingScene = SCR_LoadingScene.f_instance;
                ms_goRoot.SetActive(false);
                CSSceneMgr.LoadLoginScene();
            };
            GameLogic.Load.SCR_ResourcesLoad.ResourcesLoad(LoadRootCallBack, "Prefabs/Gui/UIRoot/loadingScene", typeof(GameObject));
        }

        public static CSBaseLoading f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    Debug.Log("Loading未初始化！！！！");
                }
                return ms_instance;
            }
        }
    }
}
