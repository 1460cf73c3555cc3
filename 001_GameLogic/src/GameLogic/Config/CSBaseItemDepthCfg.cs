/*
 * Maps each integer gear number to a depth value, loaded once from the static constructor. GetData
 * returns the matching entry, or logs an error and returns null for an unknown gear.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSBaseItemDepthCfg
    {
        private int m_uDepthGears;
        private int m_uDepth;
        private static Dictionary<int, CSBaseItemDepthCfg> m_dictTextData;

        static CSBaseItemDepthCfg()
        {
            m_dictTextData = new Dictionary<int, CSBaseItemDepthCfg>();
            Load("Item/BaseItemDepthCfg");
        }

        /// <summary>
        /// Callers must check for null. With gears 1 and 2 loaded, GetData(3) logs an error and
        /// returns null.
        /// </summary>
        public static CSBaseItemDepthCfg GetData(int sIndex)
        {
            if (!m_dictTextData.ContainsKey(sIndex))
            {
                Debug.LogError("BaseItemScaleCfg 中不存在索引为 [" + sIndex + "]的配置");
                return null;
            }
            return m_dictTextData[sIndex];
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBaseItemDepthCfg item = new CSBaseItemDepthCfg();
                item.m_uDepthGears = int.Parse(list[i]["档位"]);
                item.m_uDepth = int.Parse(list[i]["层级深度"]);
                // Rows that share a gear overwrite each other, so the last row's depth is kept.
                m_dictTextData[item.m_uDepthGears] = item;
            }
        }

        public int f_uDepth =>
            m_uDepth;
    }
}
