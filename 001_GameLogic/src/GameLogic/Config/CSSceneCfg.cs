/*
 * Reads "Scene/SceneCfg" once, in the static constructor, into a dictionary keyed by the scene
 * model column. Each row becomes one instance holding its prefab, skybox, terrain, light probe and
 * lightmap names, plus its ground widths. GetGroundWidth and GetLightmapFarArr unpack the two list
 * cells while loading. GetData then returns the whole record, and the f_ properties expose its
 * fields.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSceneCfg
    {
        private static Dictionary<string, CSSceneCfg> m_dictTextData = new Dictionary<string, CSSceneCfg>();

        private string m_sSceneName;//场景模型名
        private string m_sSceneModel;//场景模型预设
        private string m_sGroundModel;//地面模型预设
        private string m_sScenePathName;//地形文件名称

        /// <summary>
        /// 动态烘焙
        /// </summary>
        private string m_sLightProbes;

        private string m_sSkyModel;//天空盒子

          /// <summary>
        /// 地面宽
        /// </summary>
        private List<float> m_lstGroudWidth;

        /// <summary>
        /// 灯光烘焙贴图
        /// </summary>
        private List<string> m_lstLightmapFar;

        static CSSceneCfg()
        {
            Load("Scene/SceneCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped, and rows sharing a scene model value overwrite each other, so the
            // last one wins.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSceneCfg CSSceneCfg = new CSSceneCfg();
                CSSceneCfg.m_sSceneName = TxtData[i]["场景模型"];
                CSSceneCfg.m_sGroundModel = TxtData[i]["地面模型预设"];
                CSSceneCfg.m_sSkyModel = TxtData[i]["天空盒子"];
                CSSceneCfg.m_sSceneModel = TxtData[i]["场景模型预设"];
                CSSceneCfg.m_sScenePathName = TxtData[i]["地形文件名称"];
				CSSceneCfg.m_sLightProbes = TxtData[i]["动态烘焙"];
                // Both list cells must be present and at least two characters long, or the helpers
                // throw and loading stops partway through the file.
                CSSceneCfg.m_lstLightmapFar = GetLightmapFarArr(TxtData[i]["烘焙贴图"]);
                CSSceneCfg.m_lstGroudWidth = GetGroundWidth(TxtData[i]["地形宽"]);

                m_dictTextData[CSSceneCfg.m_sSceneName] = CSSceneCfg;
            }
        }

        /// <summary>
        /// There is no presence check, so an unknown scene name throws KeyNotFoundException from
        /// the dictionary.
        /// </summary>
        public static CSSceneCfg GetData(string sSceneName)
        {
            return m_dictTextData[sSceneName];
        }

        private static List<float> GetGroundWidth(string str)
        {
            // Drops the first and last characters and splits on commas, so "[10,20.5]" yields 10
            // and 20.5. "[]" leaves one empty piece, which float.Parse rejects. A cell shorter
            // than two characters makes Substring throw.
            str = str.Substring(1, str.Length - 2);
            string[] aArr = str.Split(',');
            List<float> lst = new List<float>();

            for (int i = 0; i < aArr.Length; i++)
            {
                lst.Add(float.Parse(aArr[i]));
            }

            return lst;
        }

        private static List<string> GetLightmapFarArr(string str)
        {
            // Unwraps the cell the same way as GetGroundWidth, but the pieces stay untrimmed
            // strings, so "[a, b]" gives "a" and " b". "[]" gives a list holding one empty string.
            str = str.Substring(1, str.Length - 2);
            string[] aArr = str.Split(',');
            List<string> lst = new List<string>();

            for (int i = 0; i < aArr.Length; i++)
            {
                lst.Add(aArr[i]);
            }

            return lst;
        }



        public string f_sSceneName { get { return m_sSceneName; } }
        public string f_sGroundModel { get { return m_sGroundModel; } }
        public string f_sSceneModelName { get { return m_sSceneModel; } }
        public string f_sScenePathName { get { return m_sScenePathName; } }
        public string f_sLightProbes { get { return m_sLightProbes; } }
        /// <summary>
        /// Returns the stored list itself, so any change a caller makes is seen by every later
        /// caller for this scene.
        /// </summary>
        public List<string> f_lstLightmapFar { get { return m_lstLightmapFar; } }
        public List<float> f_lstGroudWidth { get { return m_lstGroudWidth; } }
        public string f_sSkyModel { get { return m_sSkyModel; } }






    }
}
