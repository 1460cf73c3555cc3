/*
 * Loads a string key-value table once, from the static constructor. GetData returns the entry
 * holding the raw value string, or logs an error and returns null for an unknown key.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSBattleStrValueCfg
    {
        private string m_sKey;
        private string m_sValue;
        private static Dictionary<string, CSBattleStrValueCfg> m_dictTextData;

        static CSBattleStrValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSBattleStrValueCfg>();
            Load("Scene/BattleStrValueCfg");
        }

        /// <summary>
        /// The key match is exact and case-sensitive.
        /// </summary>
        public static CSBattleStrValueCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("CSBattleValueCfg中不存在该索引：" + sName);
                return null;
            }
            return m_dictTextData[sName];
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBattleStrValueCfg item = new CSBattleStrValueCfg();
                item.m_sKey = list[i]["key"];
                // The value is stored unparsed, so callers convert it themselves.
                item.m_sValue = list[i]["value"];
                // A repeated key keeps the last row's value.
                m_dictTextData[item.m_sKey] = item;
            }
        }

        public string Value =>
            m_sValue;
    }
}
