/*
 * Loads per-field lists of position indexes from "Scene/PlayerSoldierPosCfg" into a two-level
 * dictionary, keyed first by field ID and then by soldier name, and returns the list for one pair.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPlayerSoldierPosCfg
    {
        // 数据集
        static Dictionary<string, Dictionary<string, CSPlayerSoldierPosCfg>> m_dictTextData = new Dictionary<string, Dictionary<string, CSPlayerSoldierPosCfg>>();

        // 关卡ID
        private string m_sFieldId;
        // 小兵名称
        private string m_sSoldierName;
        // 坐标索引
        private string[] m_arrSoliderPosIndex;

        static CSPlayerSoldierPosCfg()
        {
            Load("Scene/PlayerSoldierPosCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSPlayerSoldierPosCfg data = new CSPlayerSoldierPosCfg();
                data.m_sFieldId = list[i]["关卡ID"];
                data.m_sSoldierName = list[i]["小兵名称"];
                string sIndexPos = list[i]["坐标索引"];
                // Strips the first and last character, then splits on commas. The parts stay
                // strings and are neither trimmed nor parsed.
                sIndexPos = sIndexPos.Substring(1, sIndexPos.Length - 2);
                data.m_arrSoliderPosIndex = sIndexPos.Split(new char[] { ',' });
                // The inner dictionary is created the first time a field ID appears. A repeated
                // field and soldier pair overwrites the earlier row.
                if (!m_dictTextData.ContainsKey(data.m_sFieldId))
                {
                    m_dictTextData[data.m_sFieldId] = new Dictionary<string, CSPlayerSoldierPosCfg>();
                }
                m_dictTextData[data.m_sFieldId][data.m_sSoldierName] = data;
            }
        }

        public static string[] GetSoliderPosIndex(string sFieldId, string sSoldierName)
        {
            // A missing key at either level throws KeyNotFoundException. The stored array itself
            // is returned, so any change a caller makes to it shows up in later calls.
            return m_dictTextData[sFieldId][sSoldierName].m_arrSoliderPosIndex;
        }
    }
}
