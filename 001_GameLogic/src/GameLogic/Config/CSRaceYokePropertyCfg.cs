/*
 * Loads race bond bonuses when the class is first used. For each race and bond count, one object
 * collects attribute-to-value pairs from every row with that race and count. GetYokeCount rounds a
 * unit count down to the largest configured bond count not above it. GetDataByRaceCount uses that
 * rounded count to fetch the bonus set, while GetDataByYokeCount needs an exact count.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSRaceYokePropertyCfg
    {
        static private Dictionary<string, Dictionary<int, CSRaceYokePropertyCfg>> m_dictTextData;

        static CSRaceYokePropertyCfg()
        {
            m_dictTextData = new Dictionary<string, Dictionary<int, CSRaceYokePropertyCfg>>();
            Load("Hero/RaceYokePropertyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                string sRace = lst[nRow]["种族名称"];
                int uYokeCount = int.Parse(lst[nRow]["羁绊数量"]);
                string sYokeType = lst[nRow]["羁绊属性"];
                int uYokeValue = int.Parse(lst[nRow]["属性值"]);


                // Rows with the same race and count merge into one object, so several attributes
                // can share a bond level.
                if (!m_dictTextData.ContainsKey(sRace))
                {
                    Dictionary<int, CSRaceYokePropertyCfg> dictTmp = new Dictionary<int, CSRaceYokePropertyCfg>();
                    m_dictTextData[sRace] = dictTmp;
                }
                if (!m_dictTextData[sRace].ContainsKey(uYokeCount))
                {
                    CSRaceYokePropertyCfg yokeCfg = new CSRaceYokePropertyCfg();
                    m_dictTextData[sRace][uYokeCount] = yokeCfg;
                }
                
                CSRaceYokePropertyCfg cfg = m_dictTextData[sRace][uYokeCount];
                // A repeated attribute name for the same race and count keeps the last value.
                cfg.m_dictYokePro[sYokeType] = uYokeValue;
            }
        }

        /// <summary>
        /// Attribute name maps to bonus value for one race and bond count.
        /// </summary>
        private Dictionary<string, int> m_dictYokePro = new Dictionary<string, int>();
        //property
        public Dictionary<string, int> f_dictYokePro { get { return m_dictYokePro; } }
        /// <summary>
        /// Counts down from uRaceCount and returns the first configured count. With counts 2, 4 and
        /// 6, uRaceCount 5 gives 4. The result is 0 for an unknown race, a value below the smallest
        /// count, or a value of 0 or less.
        /// </summary>
        public static int GetYokeCount(string sRace, int uRaceCount)
        {
            int uResult = 0;
            if (m_dictTextData.ContainsKey(sRace))
            {
                for (int uCount = uRaceCount; uCount >= 1; uCount--)
                {
                    if (m_dictTextData[sRace].ContainsKey(uCount))
                    {
                        uResult = uCount;
                        break;
                    }
                }
            }
            return uResult;
        }

        public static CSRaceYokePropertyCfg GetDataByRaceCount(string sRace, int uRaceCount)
        {
            int uYokeCount = GetYokeCount(sRace, uRaceCount);

            // 0 means no configured count was reached.
            if (uYokeCount == 0)
                return null;
            if (m_dictTextData.ContainsKey(sRace) && m_dictTextData[sRace].ContainsKey(uYokeCount))
                return m_dictTextData[sRace][uYokeCount];
            return null;
        }

        /// <summary>
        /// Needs an exact match, with no rounding down, and returns null otherwise.
        /// </summary>
        public static CSRaceYokePropertyCfg GetDataByYokeCount(string sRace, int uYokeCount)
        {
            if (m_dictTextData.ContainsKey(sRace) && m_dictTextData[sRace].ContainsKey(uYokeCount))
                return m_dictTextData[sRace][uYokeCount];
            return null;
        }
    }
}
