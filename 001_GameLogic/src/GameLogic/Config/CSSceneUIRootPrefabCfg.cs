/*
 * Maps each scene name to a UI root prefab name, loaded once from "Scene/SceneUIRootPrefabCfg"
 * when the class is first used. GetData returns the row, and f_sUIRootPrefab reads the prefab name
 * from it.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSceneUIRootPrefabCfg
    {
        private string m_sSceneName;//场景

        private string m_sUIRootPrefab;//UI

        private static Dictionary<string, CSSceneUIRootPrefabCfg> m_dictTextData
            = new Dictionary<string, CSSceneUIRootPrefabCfg>();

        static CSSceneUIRootPrefabCfg()
        {
            Load("Scene/SceneUIRootPrefabCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Skips row 0, and a repeated Scene value keeps only the last row.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSceneUIRootPrefabCfg sceneRootInfo = new CSSceneUIRootPrefabCfg();

                sceneRootInfo.m_sSceneName = TxtData[i]["Scene"];
                sceneRootInfo.m_sUIRootPrefab = TxtData[i]["UIRootPrefab"];

                m_dictTextData[sceneRootInfo.m_sSceneName] = sceneRootInfo;
            }
        }

        /// <summary>
        /// A scene with no row throws KeyNotFoundException rather than returning null.
        /// </summary>
        public static CSSceneUIRootPrefabCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }

        public string f_sUIRootPrefab{ get { return m_sUIRootPrefab; } }



    }
}
