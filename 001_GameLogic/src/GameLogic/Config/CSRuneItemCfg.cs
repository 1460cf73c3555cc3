/*
 * Loads rune items from Item/Rune/RuneItemCfg the first time the type is used, caching each rune's
 * name and integer part number by name. GetData logs an error for an unknown name before looking
 * it up.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;


namespace GameLogic.Config
{
    /// <summary>
    /// 符文物品
    /// </summary>
    public class CSRuneItemCfg
    {
        /// <summary>
        /// A later row with the same rune name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, CSRuneItemCfg> m_dictTextData = new Dictionary<string, CSRuneItemCfg>();

        static CSRuneItemCfg()
        {
            Load("Item/Rune/RuneItemCfg");
        }

        private string m_sRuneName;

        private int m_uPart;

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            for (int i = 1; i < list.Count; ++i)
            {
                CSRuneItemCfg oTextData = new CSRuneItemCfg();

                oTextData.m_sRuneName = list[i]["符文名称"];
                oTextData.m_uPart = int.Parse(list[i]["符文部位"]);

                m_dictTextData[oTextData.m_sRuneName] = oTextData;
            }
        }

        public string f_sRuneName
        {
            get { return m_sRuneName; }
        }

        public int f_uRunePart
        {
            get { return m_uPart; }
        }

        /// <summary>
        /// The log does not stop the lookup: an unknown name is logged, and then the indexer throws
        /// KeyNotFoundException.
        /// </summary>
        public static CSRuneItemCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                UnityEngine.Debug.LogError("CSRuneItemCfg 表 没有" + sName + " 信息");
            }

            return m_dictTextData[sName];
        }

    }

}
