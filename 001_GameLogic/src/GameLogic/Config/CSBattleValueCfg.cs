/*
 * Loads a name-to-number battle value table once, from the static constructor. Each value is
 * exposed as a float, or as an int truncated toward zero. Unknown names log an error and return
 * null.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSBattleValueCfg
    {
        private string m_sName;
        private float m_fContent;
        private static Dictionary<string, CSBattleValueCfg> m_dictTextData;

        static CSBattleValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSBattleValueCfg>();
            Load("Scene/BattleValueCfg");
        }

        public static CSBattleValueCfg GetData(string sName)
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
                CSBattleValueCfg item = new CSBattleValueCfg();
                item.m_sName = list[i]["Name"];
                // Parsed with float.Parse, which follows the current culture's number format.
                item.m_fContent = float.Parse(list[i]["Value"]);
                // A repeated name keeps the last row.
                m_dictTextData[item.m_sName] = item;
            }
        }

        /// <summary>
        /// For example, a stored 1.75 gives num 1, while f_fNum stays 1.75.
        /// </summary>
        public int num =>
            ((int)m_fContent);

        public float f_fNum =>
            m_fContent;
    }
}
