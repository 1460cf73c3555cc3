/*
 * Loads building HP and attack values for each player level into a dictionary keyed by the parsed
 * level. GetData returns null for levels that are absent from the table, so callers must handle
 * missing levels.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 建筑等级配置
    /// </summary>
    class CSBuildingLevelPropertyCfg
    {
        static Dictionary<int, CSBuildingLevelPropertyCfg> m_dictTextData = new Dictionary<int, CSBuildingLevelPropertyCfg>();
        static CSBuildingLevelPropertyCfg()
        {
            Load("Building/BuildingLevelPropertyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSBuildingLevelPropertyCfg data = new CSBuildingLevelPropertyCfg();

                // int.Parse and float.Parse throw FormatException on an empty or non-numeric cell,
                // which ends the load at that row. float.Parse uses the current culture's decimal
                // separator.
                data.m_uLevel = int.Parse(out_dictTextData[i]["玩家等级"]);
                data.m_fHp = float.Parse(out_dictTextData[i]["生命"]);
                data.m_fAtk = float.Parse(out_dictTextData[i]["攻击"]);

                int key = data.m_uLevel;
                // If two rows share a level, the later row wins.
                m_dictTextData[key] = data;
            }
        }

        public float f_fHp
        {
            get { return m_fHp; }
        }

        public float f_fAtk
        {
            get { return m_fAtk; }
        }

        public static CSBuildingLevelPropertyCfg GetData(int uLevel)
        {
            if (!m_dictTextData.ContainsKey(uLevel))
            {
                return null;
            }

            return m_dictTextData[uLevel];
        }

        int m_uLevel;
        float m_fHp;
        float m_fAtk;
    }
}
