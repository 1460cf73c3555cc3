/*
 * Loads the daily PVP award table and groups its rows by level text joined with position, the same
 * way as the plain award table. It also records, for each level, its positions in the order they
 * appear. That position list relies on each level's rows being contiguous in the file. Load
 * remembers the previous row's level in currentPVPLevel and starts a new list whenever the level
 * changes. GetLstData and GetAllPos read these two indexes and return null for unknown keys.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPVPDayAwardCfg
    {
        private string m_sAwardLevel;                  //奖励类型
        private int m_uAwardPos;                       //奖励位置
        private string m_sAwardName;                   //奖励体名称

        private int m_uAwardNum;                       //奖励内容
        static private Dictionary<string, List<CSPVPDayAwardCfg>> m_dictTextData;
        /// <summary>
        /// Award level maps to its positions in first-seen order.
        /// </summary>
        static private Dictionary<string, List<int>> m_PVPAwardRange;
        /// <summary>
        /// Holds the level of the last row read. Load resets it first, so the first row always
        /// opens a new list.
        /// </summary>
        static private string currentPVPLevel = "";
        //-----------------------------------------------------------------------
        static CSPVPDayAwardCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSPVPDayAwardCfg>>();
            m_PVPAwardRange = new Dictionary<string, List<int>>();
            Load("Scene/Award/PVPDayAwardCfg");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            currentPVPLevel = "";

            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);
            List<int> _pvpAWardPos = null;
            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPVPDayAwardCfg cfg = new CSPVPDayAwardCfg();
                cfg.m_sAwardLevel = lst[nRow]["AwardLevel"];
                cfg.m_uAwardPos = int.Parse(lst[nRow]["AwardPos"]);
                cfg.m_sAwardName = lst[nRow]["AwardName"];
                cfg.m_uAwardNum = int.Parse(lst[nRow]["AwardNum"]);

                // A new level opens a new list. Dictionary.Add throws ArgumentException if the
                // level is already present, which happens when a level's rows are split by another
                // level or when Load runs a second time.
                if (currentPVPLevel != cfg.m_sAwardLevel)
                {
                    _pvpAWardPos = new List<int>();
                    _pvpAWardPos.Add(cfg.m_uAwardPos);
                    currentPVPLevel = cfg.m_sAwardLevel;
                    m_PVPAwardRange.Add(currentPVPLevel, _pvpAWardPos);
                }
                else
                {
                    // Compares only against the last recorded position, so duplicates are dropped
                    // only when adjacent. Positions 1,1,2,1 record {1,2,1}.
                    if(_pvpAWardPos[_pvpAWardPos.Count -1] !=cfg.m_uAwardPos)
                        _pvpAWardPos.Add(cfg.m_uAwardPos);
                }
                // Key example: level "Gold" with position 2 gives "Gold2". GetLstData builds the
                // key the same way.
                string sKey = cfg.m_sAwardLevel + cfg.m_uAwardPos;
                if (!m_dictTextData.ContainsKey(sKey))
                    m_dictTextData[sKey] = new List<CSPVPDayAwardCfg>();
                m_dictTextData[sKey].Add(cfg);
            }
        }
        //property
        public string f_sAwardLevel { get { return m_sAwardLevel; } }
        public int f_uAwardPos { get { return m_uAwardPos; } }
        public string f_sAwardName { get { return m_sAwardName; } }
        public int f_uAwardNum { get { return m_uAwardNum; } }

        public static List<CSPVPDayAwardCfg> GetLstData(string sAwardLevel, int uAwardPos)
        {
            string uKey = sAwardLevel + uAwardPos;
            if (!m_dictTextData.ContainsKey(uKey))
                return null;

            return m_dictTextData[uKey];
        }

        /// <summary>
        /// Returns the shared list, or null for an unknown level.
        /// </summary>
        public static List<int> GetAllPos(string sAwardLevel)
        {
            if (!m_PVPAwardRange.ContainsKey(sAwardLevel))
                return null;
            return m_PVPAwardRange[sAwardLevel];
        }
        
    }
}
