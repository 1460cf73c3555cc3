/*
 * Builds the UI root for whichever scene has just been loaded. LoadSceneUIRoot looks up the
 * scene's UI root prefab name in CSSceneUIRootPrefabCfg and instantiates it, doing extra work for
 * some scenes. The mainline and level-select scenes share two cached containers that
 * ShowMainlineObj shows one at a time, and they keep their UI root once it is created, while other
 * scenes create a fresh one on each call. The battle scene case is the only place that sets the
 * GUI camera exposed by f_objUICam.
 */
using GameLogic.Config;
using UnityEngine;
using GameLogic.Common;
using GameLogic.DayTask;
using GameLogic.Item.Hero;
using GameLogic.Guide;
using GameLogic.UI.Activies;


namespace GameLogic.Scene
{
    class CSLoadSceneUIRoot
    {
        #region field
        private static Camera ms_camera;
        public static bool _isShowCounsellor = false;
        private static GameObject ms_goMainline;
        private static GameObject ms_goSelectLevel;
        #endregion
        public static void LoadSceneUIRoot(string sLevelName = "")
        {
            // An empty argument falls back to SCR_InitGame.LoadedLevelName, which is why the
            // loaders assign that name and then pass an empty string.
            sLevelName = (sLevelName == "") ? SCR_InitGame.LoadedLevelName : sLevelName;

            // StressTest returns before the config lookup, so it needs no UI root entry.
            if (sLevelName == "StressTest")
            {
                return;
            }
            string sPrefabName = CSSceneUIRootPrefabCfg.GetData(sLevelName).f_sUIRootPrefab;
            GameObject goPrefab;
            switch (sLevelName)
            {
                case "mainlineScene":
                    ShowMainlineObj(true);
                    CSSceneMgr.ShowMainCity(true);
                    // The root is created only when the container has no child named
                    // mainlineScene. The new object is parented, zeroed and renamed to the prefab
                    // name, and the main city loads with it.
                    if (ms_goMainline.transform.FindChild("mainlineScene") == null)
                    {
                        goPrefab = CSPrefabMgr.CreateGameObject(sPrefabName);
                        goPrefab.transform.parent = ms_goMainline.transform;
                        goPrefab.transform.localPosition = Vector3.zero;
                        if (goPrefab == null)
                            Debug.Log("mainline null");
                        goPrefab.name = sPrefabName;
                        CSSceneMgr.LoadZhucheng();
                    }

                    // These refresh calls run on every entry into the mainline scene, even when
                    // the root already exists.
                    CSCartoon.GameBeginFirst();
                    CSHeroMain.RetCanEquip();
                    CSDayTask.RetCanReceiveAward();
                    SCR_ActivityBtn.ShowActivityBtn();
                    break;
                case "selectLevelScene":
                    ShowMainlineObj(false);
                    CSSceneMgr.ShowMainCity(false);

                    if (ms_goSelectLevel.transform.FindChild("selectLevelScene") == null)
                    {
                        goPrefab = CSPrefabMgr.CreateGameObject(sPrefabName);
                        goPrefab.transform.parent = ms_goSelectLevel.transform;
                        goPrefab.transform.localPosition = Vector3.zero;
                        goPrefab.name = sPrefabName;
                    }

                    break;
                case "battleScene":
                    // The battle camera is renamed MainCamera, then the GUI camera is found by its
                    // GUICamera tag; FindGameObjectWithTag returns null when nothing has that tag.
                    GameObject battleSceneCamera = CSPrefabMgr.CreateGameObject("battleSceneCamera");
                    battleSceneCamera.name = "MainCamera";

                    goPrefab = CSPrefabMgr.CreateGameObject(sPrefabName);
                    goPrefab.name = sPrefabName;
                    ms_camera = GameObject.FindGameObjectWithTag("GUICamera").GetComponent<Camera>();
                    break;
                case "loginScene":
                    // Re-enables the demo battle that StopBattleShowCheck turned off.
                    CSBattleShowMgr.bCloseBattleShow = false;

                    goPrefab = CSPrefabMgr.CreateGameObject(sPrefabName);
                    goPrefab.name = sPrefabName;
                    break;
                default:
                    goPrefab = CSPrefabMgr.CreateGameObject(sPrefabName);
                    goPrefab.name = sPrefabName;
                    break;
            }
        }

        public static Camera f_objUICam
        {
            get
            {
                return ms_camera;
            }
        }

        public static void ShowMainlineObj(bool bShowMainline)
        {
            // GameObject.Find only finds active objects, so the containers are cached on first
            // lookup; once one is deactivated it could not be found again.
            if (ms_goMainline == null)
            {
                ms_goMainline = GameObject.Find("mainline");
            }
            if (ms_goSelectLevel == null)
            {
                ms_goSelectLevel = GameObject.Find("selectLevel");
            }
            if (ms_goMainline != null)
            {
                ms_goMainline.SetActive(bShowMainline);
            }
            if (ms_goSelectLevel != null)
            {
                // When both containers exist, exactly one of them is shown.
                ms_goSelectLevel.SetActive(!bShowMainline);
            }
        }
        
    }
}
