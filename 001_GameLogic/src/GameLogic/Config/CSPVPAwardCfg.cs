/*
 * Loads the PVP award table when the class is first used and groups its rows under a key made by
 * joining the award level text and the position number. GetLstData builds the same key to find a
 * group and returns null when there is none.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPVPAwardCfg
    {
        private string m_sAwardLevel;                  //奖励类型
        private int m_uAwardPos;                       //奖励位置
        private string m_sAwardName;                   //奖励体名称

        private int m_uAwardNum;                       //奖励内容
        /// <summary>
        /// Key example: level "Gold" with position 3 gives "Gold3". There is no separator, so level
        /// "A1" with position 12 and level "A11" with position 2 both give "A112" and share one
        /// list.
        /// </summary>
        static private Dictionary<string, List<CSPVPAwardCfg>> m_dictTextData;
        //-----------------------------------------------------------------------
        static CSPVPAwardCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSPVPAwardCfg>>();
            Load("Scene/Award/PVPAwardCfg");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            // Skips the first loader row. Rows with the same level and position are collected into
            // one list in file order.
            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPVPAwardCfg cfg = new CSPVPAwardCfg();
                cfg.m_sAwardLevel = lst[nRow]["AwardLevel"];
                cfg.m_uAwardPos = int.Parse(lst[nRow]["AwardPos"]);
                cfg.m_sAwardName = lst[nRow]["AwardName"];
                cfg.m_uAwardNum = int.Parse(lst[nRow]["AwardNum"]);
                string sKey = cfg.m_sAwardLevel + cfg.m_uAwardPos;
                if (!m_dictTextData.ContainsKey(sKey))
                    m_dictTextData[sKey] = new List<CSPVPAwardCfg>();
                m_dictTextData[sKey].Add(cfg);
            }
        }
        //property
        public string f_sAwardLevel { get { return m_sAwardLevel; } }
        public int f_uAwardPos { get { return m_uAwardPos; } }
        public string f_sAwardName { get { return m_sAwardName; } }
        public int f_uAwardNum { get { return m_uAwardNum; } }

        /// <summary>
        /// Returns the shared list for that level and position, or null.
        /// </summary>
        public static List<CSPVPAwardCfg> GetLstData(string sAwardLevel, int uAwardPos)
        {
            string uKey = sAwardLevel + uAwardPos;
            if (!m_dictTextData.ContainsKey(uKey))
                return null;

            return m_dictTextData[uKey];
        }


    }
}
