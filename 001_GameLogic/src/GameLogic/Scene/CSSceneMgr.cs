/*
 * Static entry points for switching scenes. Battlefield loading picks one scene model at random
 * from the field's config and records its names on CSBattleMgr. It then requests the path-finding
 * text, light probes and far lightmap textures through SCR_ResourcesLoad, and the last texture's
 * callback publishes the textures and loads the level's prefab config. LoadZhucheng follows the
 * same pattern but applies probes and textures to LightmapSettings itself and builds the main city
 * objects. Other methods set the level and battle flags read later, clear static game data on
 * forced logout, and forward sweep events to Mapinfo.
 */
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Common.Audio;
using GameLogic.Framework;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Team;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.Load;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Achievement;
using GameLogic.DayTask;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene.TaskGoal;

namespace GameLogic.Scene
{
    public class CSSceneMgr
    {
        public static bool ms_bDebug = false;
        private static ISceneMgr ms_sceneMgr;

        /// <summary>
        /// PrepareLoadLevel reads this to look up scene models, and RecoveryScene re-enters the
        /// field it names.
        /// </summary>
        private static string ms_sCurFieldId;
        private static bool ms_bBattleScene = false;
        private static float ms_fCameraDist;       //主城相机的高度
        /// <summary>
        /// Written by JoinSelectLevelScene, LoadSelectLevelScene and the f_sLevelFlag setter;
        /// OnLevelWasLoaded and LoadSelectLevelScene switch on it.
        /// </summary>
        private static string ms_sLevelFlag;
        
        /// <summary>
        /// Path-finding text assets keyed by scene path name. Entries are added only by SetAStar,
        /// or the whole dictionary is replaced through f_dicTextScene. A hit lets the scene loaders
        /// skip the AStarPath resource request.
        /// </summary>
        private static Dictionary<string, TextAsset> m_dicTextScene = new Dictionary<string, TextAsset>();
        private static bool ms_bSceneBlur = false;
        /// <summary>
        /// Set when LoadZhucheng's last far texture arrives, and toggled by ShowMainCity.
        /// </summary>
        private static GameObject m_MainCity = null;

        /// <summary>
        /// Chooses a scene model for ms_sCurFieldId and starts its resource loads. name is the
        /// level passed to CSPrefabCfg.Load once the last far lightmap texture arrives.
        /// </summary>
        private static void PrepareLoadLevel(string name, bool bIsLoginScene = false)
        {
            string[] sceneArray = GameLogic.Config.CSBattlefieldSceneCfg.GetData(ms_sCurFieldId).f_arrSceneModel;
            int sceneArrayCount = sceneArray.Length;
            // Random.Range with float bounds returns a value in [0, 1]. A roll of 1.0 falls to the
            // last scene model.
            float fValueTemp = UnityEngine.Random.Range(0, 1.0f);
            // Each model gets an equal 1/count slice of the roll, and the first slice whose upper
            // edge lies above the roll wins. With three models, a roll of 0.5 fails 0.5 < 0.333
            // and passes 0.5 < 0.667, so the second model is chosen.
            float fPartestVlue = 1.0f / sceneArrayCount;
            
            string sPathName = "";
            string sLightProbes = "";
            // Shared by the texture callbacks through the closure: each non-last callback stores
            // at this index and increments it, and the last one stores at its current value. Slots
            // 0..n−1 are filled only if callbacks run in request order, so three textures land at
            // 0, 1 and 2.
            int uLightmapFarCallbackNum = 0;
            List<string> lstLightMapFar = new List<string>();
            for (int i = 0; i < sceneArrayCount; ++i)
            {
                if (fValueTemp < (i + 1) * fPartestVlue || i == sceneArrayCount - 1)
                {
                    CSSceneCfg sceneTemp = GameLogic.Config.CSSceneCfg.GetData(sceneArray[i]);
                    sPathName = sceneTemp.f_sScenePathName;
                    sLightProbes = sceneTemp.f_sLightProbes;
                    lstLightMapFar = sceneTemp.f_lstLightmapFar;
                    CSBattleMgr.f_instance.f_sSceneModelName = sceneTemp.f_sSceneModelName;
                    CSBattleMgr.f_instance.f_sGroundModelName = sceneTemp.f_sGroundModel;
                    CSBattleMgr.f_instance.f_sSkyModels = sceneTemp.f_sSkyModel;
                    SetGroundWidth(sceneTemp.f_lstGroudWidth);
                    if (ms_bDebug)
                    {
                        Debug.LogError("SceneMgr PrepareLoadLevel 1：" + sceneTemp.f_sSceneModelName);
                    }
                    break;
                }
            }
            // Sized before any request so the callbacks can write by index.
            Texture2D[] Texture2DData = new Texture2D[lstLightMapFar.Count];
            SCR_ResourcesLoad.ResourcesLoadCallback loadAStarCallback = delegate(UnityEngine.Object obj)
                {
                    TextAsset textTemp = (TextAsset)obj;
                    CSBattleMgr.f_instance.f_textScene = textTemp;
                };

            SCR_ResourcesLoad.ResourcesLoadCallback loadLightProbesCallback = delegate(UnityEngine.Object obj)
                    {
                        LightProbes lightProTemp = (LightProbes)obj;
                        CSBattleMgr.f_instance.f_lightProe = lightProTemp;
                    };
            SCR_ResourcesLoad.ResourcesLoadCallback loadLightmapFarCallback = delegate(UnityEngine.Object obj)
            {
                Texture2D textTemp = (Texture2D)obj;
                Texture2DData[uLightmapFarCallbackNum] = textTemp;
                uLightmapFarCallbackNum++;
            };
            // Level loading continues only from here, after the final texture. With an empty
            // lightmapFar list no texture is requested, so this never runs.
            SCR_ResourcesLoad.ResourcesLoadCallback loadLastLightmapFarCallback = delegate(UnityEngine.Object obj)
            {
                Texture2D tempTest = (Texture2D)obj;
                Texture2DData[uLightmapFarCallbackNum] = tempTest;
                CSBattleMgr.f_instance.f_lightmapsTexture2D = Texture2DData;
                CSPrefabCfg.Load("PrefabCfg", name);
            };
            // A cache hit assigns the text at once; a miss requests it from AStarPath/, and the
            // result is not added to the cache here.
            if (m_dicTextScene.ContainsKey(sPathName))
            {
                CSBattleMgr.f_instance.f_textScene = m_dicTextScene[sPathName];
            }
            else
            {
                SCR_ResourcesLoad.ResourcesLoad(loadAStarCallback, "AStarPath/" + sPathName, typeof(TextAsset));
            }
            SCR_ResourcesLoad.ResourcesLoad(loadLightProbesCallback, "LightProbes/" + sLightProbes, typeof(LightProbes));
            //读取lightMapFar贴图
            for (int i = 0; i < lstLightMapFar.Count; ++i)
            {
                if (i != lstLightMapFar.Count - 1)
                {
                    SCR_ResourcesLoad.ResourcesLoad(loadLightmapFarCallback, "Textures/LightmapFar/" + lstLightMapFar[i], typeof(Texture2D));
                }
                else
                {
                    SCR_ResourcesLoad.ResourcesLoad(loadLastLightmapFarCallback, "Textures/LightmapFar/" + lstLightMapFar[i], typeof(Texture2D));
                }
            }
        }

        /// <summary>
        /// Loads the config named "Scenezhucheng" like PrepareLoadLevel, but without the random
        /// pick, ground width or path-finding request; only a cache hit is applied. Probes go
        /// straight into LightmapSettings. The last texture's callback creates the "mainCity" and
        /// "EasyTouch" objects, initialises mainline state, then writes the far textures into the
        /// lightmaps in order.
        /// </summary>
        public static void LoadZhucheng()
        {
            CSSceneCfg sceneTemp = GameLogic.Config.CSSceneCfg.GetData("Scenezhucheng");
            List<string> lstLightMapFar = new List<string>();
            string sLightProbes = sceneTemp.f_sLightProbes;
            lstLightMapFar = sceneTemp.f_lstLightmapFar;
            CSBattleMgr.f_instance.f_sSceneModelName = sceneTemp.f_sSceneModelName;
            CSBattleMgr.f_instance.f_sGroundModelName = sceneTemp.f_sGroundModel;
            string sPathName = sceneTemp.f_sScenePathName;
            int uLightmapFarCallbackNum = 0;
            LightProbes lightPro = null;
            Texture2D[] Texture2DData = new Texture2D[lstLightMapFar.Count];
            SCR_ResourcesLoad.ResourcesLoadCallback loadLightProbesCallback = delegate(UnityEngine.Object obj)
            {
                    lightPro = (LightProbes)obj;
                    LightmapSettings.lightProbes = lightPro;
            };
            SCR_ResourcesLoad.ResourcesLoadCallback loadLightmapFarCallback = delegate(UnityEngine.Object obj)
            {
                Texture2D textTemp = (Texture2D)obj;
                Texture2DData[uLightmapFarCallbackNum] = textTemp;
                uLightmapFarCallbackNum++;
            };

            SCR_ResourcesLoad.ResourcesLoadCallback loadLastLightmapFarCallback = delegate(UnityEngine.Object obj)
            {
                Texture2D tempTest = (Texture2D)obj;
                Texture2DData[uLightmapFarCallbackNum] = tempTest;
                m_MainCity = CSPrefabMgr.CreateGameObject("mainCity");
                CSPrefabMgr.CreateGameObject("EasyTouch");
                Mainline.CSMainlineMgr.f_instance.InitShowFort();
                Mainline.CSMainlineMgr.f_instance.InitMainlineMgr();
                // The lightmaps array is edited and assigned back so the settings take the new far
                // textures. It needs at least as many entries as Texture2DData, because the loop
                // indexes both with the same i.
                LightmapData[] lightSource = new LightmapData[LightmapSettings.lightmaps.Length];
                lightSource = LightmapSettings.lightmaps;
                for (int i = 0; i < Texture2DData.Length; i++)
                {
                    lightSource[i].lightmapFar = Texture2DData[i];
                }
                LightmapSettings.lightmaps = lightSource;
            };
            if (m_dicTextScene.ContainsKey(sPathName))
            {
                CSBattleMgr.f_instance.f_textScene = m_dicTextScene[sPathName];
            }
            SCR_ResourcesLoad.ResourcesLoad(loadLightProbesCallback, "LightProbes/" + sLightProbes, typeof(LightProbes));
            //读取lightMapFar贴图

            for (int i = 0; i < lstLightMapFar.Count;i++ )
            {
                if (i != lstLightMapFar.Count - 1)
                {
                    SCR_ResourcesLoad.ResourcesLoad(loadLightmapFarCallback, "Textures/LightmapFar/" + lstLightMapFar[i], typeof(Texture2D));
                }
                else
                {
                    SCR_ResourcesLoad.ResourcesLoad(loadLastLightmapFarCallback, "Textures/LightmapFar/" + lstLightMapFar[i], typeof(Texture2D));
                }
            }
        }

        //设置脸黑效果
        public static void SetSceneBlur(bool blur)
        {
            ms_bSceneBlur = blur;
        }

        public static bool GetSceneBlur()
        {
            return ms_bSceneBlur;
        }

        /// <summary>
        /// Passes the configured min and max ground width to CSTopRefreshSoldiers. A count other
        /// than two only logs a message, and entries 0 and 1 are still read as min and max.
        /// </summary>
        private static void SetGroundWidth(List<float> lstGroundWidth)
        {
            if (lstGroundWidth.Count != 2)
            {
                UnityEngine.Debug.Log("SceneCfg地形宽填写有错");
            }
            CSTopRefreshSoldiers._GroundWidthMin = lstGroundWidth[0];
            CSTopRefreshSoldiers._GroundWidthMax = lstGroundWidth[1];
        }

        // 输入：预加载信息
        public static void Init(ISceneMgr sceneMgr)
        {
            // LoadLevel calls OnPreLoadLevel on this, so Init must run before any LoadLevel.
            ms_sceneMgr = sceneMgr;
            CSBaseLoading.InitLoadingRoot();
        }

        /// <summary>
        /// 进入战斗副本
        /// </summary>
        /// <param name="sFieldId">战场ID</param>
        public static void JoinBattleFieldScene(string sFieldId)
        {
            // Only starts the loading screen with the field id, a title and the "主线普通" flag; none
            // of this class's static fields change here.
            CSBaseLoading.InitLoading(sFieldId, "进入战斗场景", "主线普通");
        }

        /// <summary>
        /// 加载战场
        /// </summary>
        /// <param name="sFieldId">战场ID</param>
        public static void LoadBattlefieldScene(string sFieldId)
        {
            // "battleShow" is the field LoadLoginScene joins. It loads the level "loginScene" and
            // leaves ms_bBattleScene and ms_bSceneBlur as they were.
            if (sFieldId == "battleShow")
            {
                ms_sCurFieldId = "battleShow";
                GameLogic.Config.CSBattlefieldSceneCfg data = CSBattlefieldSceneCfg.GetData("battleShow");
                PrepareLoadLevel("loginScene", true);
            }
            else
            {
                CSDll2Unity.ResetAutoArmsBtns();
                // Must be set before PrepareLoadLevel, which reads the field id from this static
                // rather than from a parameter.
                ms_sCurFieldId = sFieldId;
                ms_bBattleScene = true;
                CSBattlefieldSceneCfg data = CSBattlefieldSceneCfg.GetData(sFieldId);
                PrepareLoadLevel(data.f_sSceneName);
                ms_bSceneBlur = false;
            }
            // Runs for both branches, after the resource loads have been requested.
            CSHeroSkillProperty.ClearEnemySkillProperty();
            CSHeroSkillData.ResetEnemySkill();
        }

        /// <summary>
        /// 恢复场景
        /// </summary>
        public static void RecoveryScene()
        {
            // Re-enters whatever ms_sCurFieldId last held, which is "battleShow" after a login
            // scene load.
            JoinBattleFieldScene(ms_sCurFieldId);
        }
      
        /// <summary>
        /// 加载登陆场景
        /// </summary>
        public static void LoadLoginSceneOnForcedLogout()
        {
            //关掉背景音乐
            CSAudioMgr.StopUIBgSound();

            //Timer 重置
            CSUpdateMgr.Reset();

            // 清理数据
			CSBagItemData.ClearData();
			CSEquipEnchantData.ClearData();
			CSHeroData.ClearData();
			CSHeroProperyData.ClearData();
			CSHeroRuneData.ClearData();
			CSHeroSkillData.ClearData();
			CSHeroSkillProperty.ClearData();
			CSInitEquipMsgGuide.ClearData();
			CSInitFbItemAward.ClearData();
			CSInitHeroData.ClearData();
			CSInitIntegral.ClearData();
			CSRefreshGrid.ClearData();
            SCR_GuideMgr.ClearGuideInfo();
            SCR_AccountDataMgr.ClearData();
            CSAchievementMgr.ClearData();
            CSGuide.Clear();
            CSGuideCfg.Clear();
            CSDayTaskMemo.ClearTick();
            CSTaskGoalStar.f_instance = null;
            // Runs last, so the login scene starts with every store above already emptied.
            LoadLoginScene();
        }
        /// <summary>
        /// 加载登陆场景
        /// </summary>
        public static void LoadLoginScene()
        {
			// Stress-test builds skip the login field and load the Unity level "StressTest"
			// directly.
			if (CSGacConfig.f_Inst.f_bStressTest)
			{
				UnityEngine.Application.LoadLevel("StressTest");
				return;
			}
            JoinBattleFieldScene("battleShow");
        }

        // 进入主线场景
        public static void LoadMainLineScene()
        {
            CSPrefabCfg.Load("PrefabCfg", "mainlineScene");
        }

        //有攻略的主线场景
        public static void LoadShowCounsellorScene()
        {
            // Same prefab config load as LoadMainLineScene, with nothing different for this
            // variant.
            LoadMainLineScene();
        }

        // 进入精英地图
        public static void JoinSelectLevelScene(string sFlag)
        {
            // Stores the flag for OnLevelWasLoaded to switch on and marks the state as not in
            // battle.
            ms_sLevelFlag = sFlag;
            ms_bBattleScene = false;
            CSPrefabCfg.Load("PrefabCfg", "mainlineScene");
        }
               
        // 输入：战役信息(普通、精英)
        // 进入选关（关卡分布图）
        public static void OnLevelWasLoaded()
        {
            // "主线普通" maps to scene type 2, and "主线精英" or "精英" to 3; any other flag skips Mapinfo.
            // LoadSelectLevelScene uses type 1 for its flags.
            switch (ms_sLevelFlag)
            {
                case "主线普通":
                    Mapinfo.RetLevelSceneType(ms_sLevelFlag, 2);
                    break;
                case "主线精英":
                case "精英":
                    Mapinfo.RetLevelSceneType(ms_sLevelFlag, 3);
                    break;
            }

            // With no main camera, the previous ms_fCameraDist is kept.
            if (null == Camera.main)
            {
                return;
            }
            // An orthographic camera's height is taken as its orthographicSize, and a perspective
            // camera's as its world y position.
            if (Camera.main.orthographic)
            {
                ms_fCameraDist = Camera.main.orthographicSize;
            }
            else
            {
                ms_fCameraDist = Camera.main.transform.position.y;
            }
        }

        // 输入：战役信息(普通、精英)
        // 进入选关（关卡分布图）
        public static void LoadSelectLevelScene(string sFlag, bool bFromHeroMain = true, string sHeroName = "", string sEquipName = "", int uNeedItemCount = 0)
        {
            ms_sLevelFlag = sFlag;
            ms_bBattleScene = false;
            SCR_InitGame.LoadedLevelName = "selectLevelScene";
            CSLoadSceneUIRoot.LoadSceneUIRoot("selectLevelScene");
			if (null != SCR_ShiftBtn.f_instance)
			{
				SCR_ShiftBtn.f_instance.InitSelectLevelScene();
			}

            // The hero, equipment and item-count arguments are used only for "ComplexSkip", which
            // goes to Mapinfo.RetComplexChapInfo instead of setting a scene type.
            switch (ms_sLevelFlag)
            {
                case "主线普通":
                case "精英":
                    Mapinfo.RetLevelSceneType(ms_sLevelFlag, 1);
                    break;
                case "ComplexSkip":
                    Mapinfo.RetComplexChapInfo(bFromHeroMain, sHeroName, sEquipName, uNeedItemCount);
                    break;
            }

        }

        /// <summary>
        /// 扫荡场景动画播放完毕
        /// </summary>
        /// <param name="dicAwardItem"></param>
        public static void SweepAnimationEnd(Dictionary<string, int> dicAwardItem)
        {
            Mapinfo.SweepAnimationEnd(dicAwardItem);
        }

        /// <summary>
        /// 扫荡结束，清除扫荡中或扫荡完成管理的装备
        /// </summary>
        public static void DestorySweepEquip()
        {
            Mapinfo.DestorySweepEquip();
        }


        // 输入：关卡名，指定加载场景名字
        // 加载关卡
        public static void LoadLevel(string name)
        {
            // Releases the previous scene's bundle before the pre-load hook. ms_sceneMgr comes
            // from Init.
            CSAssetBundleData.DelLastSceneBundle();

            ms_sceneMgr.OnPreLoadLevel();
            SCR_InitGame.LoadedLevelName = name;
        }


        /// <summary>
        /// Shows or hides the object from LoadZhucheng and the fort manager's object together;
        /// either one is skipped when absent.
        /// </summary>
        public static void ShowMainCity(bool bFlag)
        {
            if (m_MainCity != null)
            {
                m_MainCity.SetActive(bFlag);
            }
#region 添加关闭、打开燧石矿脉、城门的动画脚本

            if (SCR_SceneFortMgr.f_instance != null && SCR_SceneFortMgr.f_instance.gameObject != null)
            {
                SCR_SceneFortMgr.f_instance.gameObject.SetActive(bFlag);
            }

#endregion
        }

        /// <summary>
        /// The first registration per name wins and later calls with the same name are ignored, so
        /// replacing an asset needs f_dicTextScene.
        /// </summary>
        public static void SetAStar(string sAStarName,TextAsset textAsset)
        {
            if (!m_dicTextScene.ContainsKey(sAStarName))
            {
                m_dicTextScene[sAStarName] = textAsset;
            }
        }
        public static string f_sCurFieldId
        {
            get { return ms_sCurFieldId; }
            set { ms_sCurFieldId = value; }
        }

        public static bool f_bBattleScene
        {
            get { return ms_bBattleScene; }
        }

        public static float f_fCameraDist
        {
            get { return ms_fCameraDist; }
        }

        /// <summary>
        /// Write-only: lets outside code preset the flag that OnLevelWasLoaded switches on.
        /// </summary>
        public static string f_sLevelFlag
        {
            set { ms_sLevelFlag = value; }
        }

        public static GameObject f_MainCity
        {
            get { return m_MainCity; }
        }

        /// <summary>
        /// Replaces the whole cache object rather than merging entries.
        /// </summary>
        public static Dictionary<string, TextAsset> f_dicTextScene
        {
            set { m_dicTextScene = value; }
        }
    }
}
