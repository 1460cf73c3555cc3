/*
 * Loads the item property table once and groups rows by item name, so one item can carry several
 * typed property values; GetData returns the whole group for an item.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    internal class CSItemPropertyCfg
    {
        private string m_sItemName;
        private string m_sItemType;
        private int m_uPropertyValue;
        /// <summary>
        /// Maps item name to its rows in file order; a repeated name adds an entry instead of
        /// replacing the earlier one.
        /// </summary>
        private static Dictionary<string, List<CSItemPropertyCfg>> m_dictTextData;

        static CSItemPropertyCfg()
        {
            CSItemPropertyCfg.m_dictTextData = new Dictionary<string, List<CSItemPropertyCfg>>();
            CSItemPropertyCfg.Load("Item/ItemPropertyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Row 0 from LoadTxtData is skipped.
            for (int i = 1; i < list.Count; i++)
            {
                CSItemPropertyCfg cSItemPropertyCfg = new CSItemPropertyCfg();
                cSItemPropertyCfg.m_sItemName = list[i]["物品名"];
                cSItemPropertyCfg.m_sItemType = list[i]["物品类型"];
                // int.Parse throws on an empty or non-numeric cell, aborting the load.
                cSItemPropertyCfg.m_uPropertyValue = int.Parse(list[i]["物品数据"]);
                if (!CSItemPropertyCfg.m_dictTextData.ContainsKey(cSItemPropertyCfg.m_sItemName))
                {
                    CSItemPropertyCfg.m_dictTextData[cSItemPropertyCfg.m_sItemName] = new List<CSItemPropertyCfg>();
                }
                CSItemPropertyCfg.m_dictTextData[cSItemPropertyCfg.m_sItemName].Add(cSItemPropertyCfg);
            }
        }

        public string f_sItemName
        {
            get
            {
                return this.m_sItemName;
            }
        }

        public string f_sItemType
        {
            get
            {
                return this.m_sItemType;
            }
        }

        public int f_uPropertyValue
        {
            get
            {
                return this.m_uPropertyValue;
            }
        }

        /// <summary>
        /// Returns null for an unknown item, otherwise the live list, so changes by a caller are
        /// seen by later callers.
        /// </summary>
        public static List<CSItemPropertyCfg> GetData(string sName)
        {
            if (!CSItemPropertyCfg.m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            return CSItemPropertyCfg.m_dictTextData[sName];
        }
    }
}
