/*
 * Maps a position index to a rate read from the Scene/AutoRefreshSoldierCfg table, which the
 * static constructor loads the first time the class is used.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSAutoRefreshSoldierCfg
    {
        static Dictionary<int, CSAutoRefreshSoldierCfg> m_dictTextData;
        private int m_uIndex;
        private float m_fRate;

        static CSAutoRefreshSoldierCfg()
        {
            m_dictTextData = new Dictionary<int, CSAutoRefreshSoldierCfg>();
            Load("Scene/AutoRefreshSoldierCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> vec = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped, and a repeated index keeps the last row's rate.
            for (int i = 1; i < vec.Count; i++)
            {
                CSAutoRefreshSoldierCfg cfg = new CSAutoRefreshSoldierCfg();
                cfg.m_uIndex = int.Parse(vec[i]["位置索引"]);
                cfg.m_fRate = float.Parse(vec[i]["概率"]);

                m_dictTextData[cfg.m_uIndex] = cfg;
            }
        }

        public static CSAutoRefreshSoldierCfg GetData(int uIndex)
        {
            // Throws KeyNotFoundException for an index missing from the table.
            return m_dictTextData[uIndex];
        }

        public float f_fRate
        {
            get
            {
                return m_fRate;
            }
        }
    }
}
