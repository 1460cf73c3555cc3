using UnityEngine;

namespace GameLogic.Scene
{
    /// <summary>
    /// Loading variant used after login. It loads the mainline prefab configuration instead of a
    /// battlefield.
    /// </summary>
    class CSLoginLoading : CSBaseLoading
    {
        public CSLoginLoading()
        {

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

            // The demo battle stops (its units leave the grids) before the battle state is cleared,
            // as ShowLoginBg does; the scene change that removes the units comes only at the end of
            // the frame.
            CSBattleShowMgr.StopBattleShowCheck();
            Framework.CSDll2Unity.OnPreLoadLevel();

            smrBattleScene.OnPreLoadLevel();
            Config.CSPrefabCfg.Load("PrefabCfg", "mainlineScene");
        }
        /// <summary>
        /// Goes straight to the mainline interface, without the battle setup in the base class.
        /// </summary>
        protected override void FinishLoadingChangeScene()
        {
            ms_goRoot.SetActive(false);
            SCR_InitGame.LoadedLevelName = "mainlineScene";
            CSLoadSceneUIRoot.LoadSceneUIRoot("");
            ms_instance = null;
        }
    }
}
