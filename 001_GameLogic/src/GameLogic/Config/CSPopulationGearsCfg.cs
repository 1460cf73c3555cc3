/*
 * Loads population tiers when the class is first used, each with an upper and lower population
 * limit, keyed by tier index. GetData fetches one tier and GetAllGears reports how many there are.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPopulationGearsCfg
    {
        static private Dictionary<int, CSPopulationGearsCfg> m_dictTextData;

        private int m_uIndex;                           //档位下标
        private int m_uMaxLimit;                        //档位人口上限
        private int m_uMinLimit;                        //档位人口下限

        static CSPopulationGearsCfg()
        {
            m_dictTextData = new Dictionary<int, CSPopulationGearsCfg>();
            Load("Hero/PopulationGearsCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPopulationGearsCfg cfg = new CSPopulationGearsCfg();

                cfg.m_uIndex = int.Parse(lst[nRow]["档位"]);
                cfg.m_uMaxLimit = int.Parse(lst[nRow]["档位人口上限"]);
                cfg.m_uMinLimit = int.Parse(lst[nRow]["档位人口下限"]);

                // A repeated tier index overwrites, so it reduces the count GetAllGears reports.
                m_dictTextData[cfg.m_uIndex] = cfg;
            }
        }

        /// <summary>
        /// Unknown indexes throw KeyNotFoundException.
        /// </summary>
        public static CSPopulationGearsCfg GetData(int uIndex)
        {
            return m_dictTextData[uIndex];
        }

        /// <summary>
        /// Returns the number of distinct tier indexes, not the highest index. Tiers 1, 2 and 5
        /// give 3, so the count matches the top index only when the file numbers tiers
        /// consecutively.
        /// </summary>
        public static int GetAllGears()
        {
            return m_dictTextData.Count;
        }

        //property
        public int f_uMaxLimit { get { return m_uMaxLimit; } }
        public int f_uMinLimit { get { return m_uMinLimit; } }
    }
}
