/*
 * Loads battle-start soldier spawns once and splits the rows by FieldID into two maps. Rows whose
 * ID contains 距离敌方基地 are distances: their SoldierName cell is parsed as a float and stored under
 * the full ID. Every other row becomes a spawn entry, grouped per field in file order. GetDis
 * rebuilds the full key by appending that suffix, so a distance row must be named exactly as the
 * field ID plus the suffix.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System;
    using System.Collections.Generic;

    internal class CSBattleStartRefreshSoldierCfg
    {
        private int m_uSoldierNum;
        private bool m_bIsPlayer;
        private string m_sFieldID;
        private string m_sSoldierName;
        private static Dictionary<string, List<CSBattleStartRefreshSoldierCfg>> m_dictTextData;
        /// <summary>
        /// Keyed by the full FieldID including the suffix, not by the bare field ID.
        /// </summary>
        private static Dictionary<string, float> m_dictDis;

        static CSBattleStartRefreshSoldierCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSBattleStartRefreshSoldierCfg>>();
            m_dictDis = new Dictionary<string, float>();
            Load("Scene/BattleStartRefreshSoldier");
        }

        public static List<CSBattleStartRefreshSoldierCfg> GetData(string sFieldID)
        {
            if (m_dictTextData.ContainsKey(sFieldID))
            {
                return m_dictTextData[sFieldID];
            }
            return null;
        }

        /// <summary>
        /// For example, GetDis("A1") looks up "A1距离敌方基地". If that key is absent it returns 0, which
        /// looks the same as a configured distance of 0.
        /// </summary>
        public static float GetDis(string sFieldID)
        {
            sFieldID = sFieldID + "距离敌方基地";
            if (m_dictDis.ContainsKey(sFieldID))
            {
                return m_dictDis[sFieldID];
            }
            return 0f;
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSBattleStartRefreshSoldierCfg item = new CSBattleStartRefreshSoldierCfg();
                item.m_sFieldID = list[i]["FieldID"];
                if (item.m_sFieldID.Contains("距离敌方基地"))
                {
                    // Distance rows do not read SoldierNum or IsPlayer, so those cells need not be
                    // numeric on such rows.
                    m_dictDis[item.m_sFieldID] = float.Parse(list[i]["SoldierName"]);
                }
                else
                {
                    item.m_sSoldierName = list[i]["SoldierName"];
                    item.m_uSoldierNum = int.Parse(list[i]["SoldierNum"]);
                    item.m_bIsPlayer = int.Parse(list[i]["IsPlayer"]) == 1;
                    if (!m_dictTextData.ContainsKey(item.m_sFieldID))
                    {
                        m_dictTextData[item.m_sFieldID] = new List<CSBattleStartRefreshSoldierCfg>();
                    }
                    m_dictTextData[item.m_sFieldID].Add(item);
                }
            }
        }

        public int f_uSoldierNum =>
            m_uSoldierNum;

        public bool f_bIsPlayer =>
            m_bIsPlayer;

        public string f_sFieldID =>
            m_sFieldID;

        public string f_sSoldierName =>
            m_sSoldierName;
    }
}
