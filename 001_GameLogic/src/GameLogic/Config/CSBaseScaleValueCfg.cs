/*
 * Maps string keys to float scale values, loaded once from the static constructor. GetData returns
 * the entry, or logs an error and returns null for an unknown key.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSBaseScaleValueCfg
    {
        private string m_sIndex;
        private float m_fItemScale;
        private static Dictionary<string, CSBaseScaleValueCfg> m_dictTextData;

        static CSBaseScaleValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSBaseScaleValueCfg>();
            Load("Item/BaseScaleValueCfg");
        }

        /// <summary>
        /// The match is exact and case-sensitive, since the dictionary uses the default string
        /// comparer.
        /// </summary>
        public static CSBaseScaleValueCfg GetData(string sIndex)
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
                CSBaseScaleValueCfg item = new CSBaseScaleValueCfg();
                item.m_sIndex = list[i]["字符串索引"];
                // Parsed with float.Parse, so a non-numeric cell throws from the static
                // constructor and leaves the type unusable.
                item.m_fItemScale = float.Parse(list[i]["缩放值"]);
                // Duplicate keys keep the last row.
                m_dictTextData[item.m_sIndex] = item;
            }
        }

        public float f_fItemScale =>
            m_fItemScale;
    }
}
