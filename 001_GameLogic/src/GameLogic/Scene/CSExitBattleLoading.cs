/*
 * Loader used when leaving a battle for the level-select scene. DoLoading makes the OnPreLoadLevel
 * calls that the base class makes in FinishLoadingChangeScene, then joins the select-level scene
 * for the stored battle type. When both completion signals have arrived, FinishLoadingChangeScene
 * clears the current loader first, hides the loading root and builds the selectLevelScene UI root.
 */
using UnityEngine;
using GameLogic.InitData;
using GameLogic.Config;

namespace GameLogic.Scene
{
    class CSExitBattleLoading : CSBaseLoading
    {
        private string m_sBattleType;
        public CSExitBattleLoading(string sBattleType)
        {
            m_sBattleType = sBattleType;
        }

        public override void InitLoadingInfo()
        {
            Config.CSLoadingCfg data = Config.CSLoadingCfg.GetData("战斗场景跳转");
            string sTitle = "";
            string sDes = "";
            ms_scrLoadingScene.InitLoadingMsg(data.f_sBackGround, sTitle, sDes);
        }

        public override void DoLoading()
        {
            SCR_BattleScene smrBattleScene = SCR_GameMain.f_instance.GetComponentInChildren<SCR_BattleScene>();

            Framework.CSDll2Unity.OnPreLoadLevel();

            smrBattleScene.OnPreLoadLevel();
            CSSceneMgr.JoinSelectLevelScene(m_sBattleType);
        }
        protected override void FinishLoadingChangeScene()
        {
            ms_instance = null;

            ms_goRoot.SetActive(false);
            // LoadSceneUIRoot is called with an empty name and so reads this LoadedLevelName; the
            // assignment must come first.
            SCR_InitGame.LoadedLevelName = "selectLevelScene";
            CSLoadSceneUIRoot.LoadSceneUIRoot("");
            CSSceneMgr.OnLevelWasLoaded();
            if (SCR_ShiftBtn.f_instance != null)
            {
                SCR_ShiftBtn.f_instance.InitSelectLevelScene();
            }
        }
    }
}
