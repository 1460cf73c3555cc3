/*
 * Loads the technology tree config once and indexes it three ways: by Index string, by grid
 * column, and by the top and bottom row of each column. Each Index is expected in the form
 * "row_col". Load stores every entry in the dictionary, tracks the largest row, and sorts indices
 * with columns 0 to 3 into four column lists. SetFirstAndLastIndex then derives the first and last
 * index of each column from those lists. GetData, IsContainTech and the static list properties
 * read this shared state, which is complete only after Load finishes.
 */
using System;
using System.Collections.Generic;

namespace GameLogic.Config
{
    class CSTechnologyCfg
    {
        private string m_sIndex;
        private string m_sDisplayName;
        private string m_sDesc;
        private string m_sType;
        private float  m_fValue;
        private int    m_uConsume;
        private string m_sNormalSptite;
        private string m_sDisabledSprite;
        private int    m_uFollowCountUnLock;
        private string m_sNormalBg;
        private string m_sDisableBg;
        private string m_sShowPrebPath;
        private string m_sOpenTerm;

        private static Dictionary<string, CSTechnologyCfg> m_dictTextData;
        /// <summary>
        /// Holds four entries, one per column in order 0 to 3, each "minRow_col" for that column;
        /// m_lastRowIndexList holds the same for the max row.
        /// </summary>
        private static List<string> m_firstRowIndexList;
        private static List<string> m_lastRowIndexList;
        private static List<string> m_firstColList;
        private static List<string> m_secondColList;
        private static List<string> m_thirdColList;
        private static List<string> m_fourColList;
        /// <summary>
        /// Largest row number seen in any Index; f_uRowCount adds one to turn it into a count.
        /// </summary>
        private static int m_uRowCount = 0;

        static CSTechnologyCfg()
        {
            m_dictTextData = new Dictionary<string, CSTechnologyCfg>();
            m_firstRowIndexList = new List<string>();
            m_lastRowIndexList = new List<string>();
            m_firstColList = new List<string>();
            m_secondColList = new List<string>();
            m_thirdColList = new List<string>();
            m_fourColList = new List<string>();

            Load("Tech/TechnologyCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> retDictList = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < retDictList.Count; ++i)
            {
                CSTechnologyCfg data = new CSTechnologyCfg();
                data.m_sIndex = retDictList[i]["Index"];
                data.m_sDisplayName = retDictList[i]["DisplayName"];
                data.m_sDesc = retDictList[i]["Desc"];
                data.m_sType = retDictList[i]["Type"];
                data.m_fValue = float.Parse(retDictList[i]["Value"]);
                data.m_uConsume = int.Parse(retDictList[i]["Consume"]);
                data.m_sNormalSptite = retDictList[i]["NormalSprite"];
                data.m_sDisabledSprite = retDictList[i]["DisabledSprite"];
                data.m_uFollowCountUnLock = int.Parse(retDictList[i]["FollowCountUnLock"]);
                data.m_sNormalBg = retDictList[i]["NormalBg"];
                data.m_sDisableBg = retDictList[i]["DisableBg"];
                data.m_sShowPrebPath = retDictList[i]["ShowPrebPath"];
                data.m_sOpenTerm = retDictList[i]["OpenTerm"];

                // A repeated Index replaces the earlier dictionary entry, but the column lists
                // below still receive that Index a second time.
                m_dictTextData[data.m_sIndex] = data;

                // Index is split on '_' into a row (part 0) and a column (part 1). An Index
                // without '_' makes strIndex[1] throw IndexOutOfRangeException, and a non-numeric
                // part makes int.Parse throw FormatException.
                string[] strIndex = data.m_sIndex.Split(new char[] { '_' });
                // Because m_uRowCount starts at 0, a negative row never lowers it.
                if (int.Parse(strIndex[0]) > m_uRowCount)
                {
                    m_uRowCount = int.Parse(strIndex[0]);
                }

                // Entries with a column outside 0 to 3 stay in the dictionary but go into no
                // column list, so they never affect the first or last row indices.
                if (int.Parse(strIndex[1]) == 0)
                {
                    m_firstColList.Add(data.m_sIndex);
                }
                else if (int.Parse(strIndex[1]) == 1)
                {
                    m_secondColList.Add(data.m_sIndex);
                }
                else if (int.Parse(strIndex[1]) == 2)
                {
                    m_thirdColList.Add(data.m_sIndex);
                }
                else if (int.Parse(strIndex[1]) == 3)
                {
                    m_fourColList.Add(data.m_sIndex);
                }
            }
            // Runs only after all rows are read, because it needs the complete column lists.
            // Calling Load again appends four more entries to each first/last list rather than
            // replacing the old ones.
            SetFirstAndLastIndex();
        }

        public static CSTechnologyCfg GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            return null;
        }
        // data struct
        // 0------------->
        //|  0_0,0_1,0_2,0_3
        //|  1_0,1_1,1_2,1_3
        //|  2_0,2_1,2_2,2_3
        //v

        private static void SetFirstAndLastIndex()
        {
            // For each of the four columns, records the lowest and highest row as "row_col".
            // Example: if column 1 holds 0_1 and 2_1, the first list gets "0_1" and the last list
            // gets "2_1".
            for (int i = 0; i < 4; ++i)
            {
                int uMinRow = 0;
                int uMaxRow = 0;
                switch (i)
                {
                    case 0:
                        uMinRow = GetColMin(m_firstColList);
                        uMaxRow = GetColMax(m_firstColList);
                        break;
                    case 1:
                        uMinRow = GetColMin(m_secondColList);
                        uMaxRow = GetColMax(m_secondColList);
                        break;
                    case 2:
                        uMinRow = GetColMin(m_thirdColList);
                        uMaxRow = GetColMax(m_thirdColList);
                        break;
                    case 3:
                        uMinRow = GetColMin(m_fourColList);
                        uMaxRow = GetColMax(m_fourColList);
                        break;
                }

                m_firstRowIndexList.Add(uMinRow + "_" + i);
                m_lastRowIndexList.Add(uMaxRow + "_" + i);
            }
        }

        private static int GetColMin(List<string> list)
        {
            // Starts at 1000, so an empty column yields "1000_col" as its first index, and a row
            // of 1000 or more is never picked as the minimum.
            int uMinRow = 1000;
            for (int i = 0; i < list.Count; ++i)
            {
                string[] strIndex = list[i].Split(new char[] { '_' });
                int uRow = int.Parse(strIndex[0]);
                if (uRow < uMinRow)
                {
                    uMinRow = uRow;
                }
            }
            return uMinRow;
        }

        private static int GetColMax(List<string> list)
        {
            // Starts at 0, so an empty column yields "0_col" as its last index, the same result as
            // a column whose only row is 0.
            int uMaxRow = 0;
            for (int i = 0; i < list.Count; ++i)
            {
                string[] strIndex = list[i].Split(new char[] { '_' });
                int uRow = int.Parse(strIndex[0]);
                if (uRow > uMaxRow)
                {
                    uMaxRow = uRow;
                }
            }
            return uMaxRow;
        }

        /// <summary>
        /// Matches on the Type field, not on Index, and scans entries until the first hit; the
        /// result is true if any entry has that Type.
        /// </summary>
        public static bool IsContainTech(string sTechName)
        {
            bool bFlag = false;
            foreach(KeyValuePair<string, CSTechnologyCfg> data in m_dictTextData)
            {
                if (data.Value.m_sType == sTechName)
                {
                    bFlag = true;
                    break;
                }
            }

            return bFlag;
        }

        public string f_sDisplayName
        {
            get
            {
                return m_sDisplayName;
            }
        }

        public string f_sDesc
        {
            get
            {
                return m_sDesc;
            }
        }

        public string f_sType
        {
            get
            {
                return m_sType;
            }
        }

        public float f_fValue
        {
            get
            {
                return m_fValue;
            }
        }

        public int f_uConsume
        {
            get
            {
                return m_uConsume;
            }
        }

        public string f_sNormalSptite
        {
            get
            {
                return m_sNormalSptite;
            }
        }

        public string f_sDisabledSprite
        {
            get
            {
                return m_sDisabledSprite;
            }
        }

        public int f_uFollowCountUnLock
        {
            get
            {
                return m_uFollowCountUnLock;
            }
        }

        public string f_sNormalBg
        {
            get
            {
                return m_sNormalBg;
            }
        }

        public string f_sDisableBg
        {
            get
            {
                return m_sDisableBg;
            }
        }

        public string f_sOpenTerm
        {
            get
            {
                return m_sOpenTerm;
            }
        }

        public string f_sShowPrebPath
        {
            get
            {
                return m_sShowPrebPath;
            }
        }

        public static List<string> f_firstRowIndexList
        {
            get
            {
                return m_firstRowIndexList;
            }
        }

        public static List<string> f_lastRowIndexList
        {
            get
            {
                return m_lastRowIndexList;
            }
        }

        public static int f_uRowCount
        {
            get
            {
                // Returns the highest row plus one, so rows 0 to 2 give 3; with no rows loaded it
                // still reports 1.
                return m_uRowCount + 1;
            }
        }

        public string f_sIndex
        {
            get
            {
                return m_sIndex;
            }
        }
    }
}
