/*
 * Loads refresh rules from "Scene/RefreshSoldierAICfg" and groups them by field ID in file order,
 * so one field can own several rows. GetAllData returns a field's rows as an array.
 * GetSolidersList derives the distinct soldier names listed across those rows and then caches
 * them. Nothing removes entries from either dictionary, so a cached name list stays as first built
 * even if Load runs again.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSRefreshSoldierAICfg
    {
        // 数据集
        static Dictionary<string, List<CSRefreshSoldierAICfg>> ms_dictData = new Dictionary<string, List<CSRefreshSoldierAICfg>>();

        /// <summary>
        /// Cache filled by GetSolidersList: maps field ID to its distinct soldier names in
        /// first-seen order.
        /// </summary>
        static Dictionary<string, List<string>> m_dicSoldierName = new Dictionary<string, List<string>>();
        //关卡ID
        private string m_sFieldId;
        //刷怪方式 0表示按时间刷新;1表示按兵线刷新
        private int m_uRefreshType;
        //刷怪时间
        private int m_uRefreshTime;
        //一次刷多少波
        private int m_uRefreshCount;
        //概率
        private int m_uPercentage;
        //间隔时间
        private int m_uIntervalTime;
        /// <summary>
        /// Read from the RefreshNextTime and DelayTime columns. Like the other numeric columns,
        /// they default to 0 when the cell is empty.
        /// </summary>
        private int m_uNextTime;
        private int m_uDelayTime;
        //刷怪的种类和数目
        private string m_uRefreshSoldiers;
        //怪物固定出生在哪些类型的怪物
        private string m_uRefreshMonsters;
        //怪物固定刷新点，为空就是随机
        private string m_uRefreshMonsterPos;
        //制造恐惧,提前多少秒
        private string m_sShowPrompt;
        /// <summary>
        /// Read from the ShowForwardPrompt column and kept as raw text.
        /// </summary>
        private string m_sShowForwardPrompt;

        static CSRefreshSoldierAICfg()
        {
            Load("Scene/RefreshSoldierAICfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSRefreshSoldierAICfg data = new CSRefreshSoldierAICfg();
                data.m_sFieldId = list[i]["关卡ID"];
                // The numeric columns here are optional: a null or empty cell becomes 0 instead of
                // throwing. A non-numeric cell still makes int.Parse throw.
                data.m_uRefreshType = list[i]["RefreshType"] != null && list[i]["RefreshType"].Length > 0 ? int.Parse(list[i]["RefreshType"]) : 0;
                data.m_uRefreshTime = list[i]["RefreshTime"] != null && list[i]["RefreshTime"].Length > 0 ? int.Parse(list[i]["RefreshTime"]) : 0;
                data.m_uRefreshCount = list[i]["RefreshCount"] != null && list[i]["RefreshCount"].Length > 0 ? int.Parse(list[i]["RefreshCount"]) : 0;
                data.m_uPercentage = list[i]["Percentage"] != null && list[i]["Percentage"].Length > 0 ? int.Parse(list[i]["Percentage"]) : 0;
                data.m_uIntervalTime = list[i]["RefreshIntervalTime"] != null && list[i]["RefreshIntervalTime"].Length > 0 ? int.Parse(list[i]["RefreshIntervalTime"]) : 0;
                data.m_uNextTime = list[i]["RefreshNextTime"] != null && list[i]["RefreshNextTime"].Length > 0 ? int.Parse(list[i]["RefreshNextTime"]) : 0;
                // The soldier, monster and position columns are kept as raw strings; only
                // GetSolidersList parses the soldier column.
                data.m_uRefreshSoldiers = list[i]["Soliders"];
                data.m_uRefreshMonsters = list[i]["Monsters"];
                data.m_uRefreshMonsterPos = list[i]["MonsterPos"];
                data.m_uDelayTime = list[i]["DelayTime"] != null && list[i]["DelayTime"].Length > 0 ? int.Parse(list[i]["DelayTime"]) : 0;
                data.m_sShowPrompt = list[i]["ShowPrompt"];
                data.m_sShowForwardPrompt = list[i]["ShowForwardPrompt"];
                if (!ms_dictData.ContainsKey(data.m_sFieldId))
                {
                    ms_dictData[data.m_sFieldId] = new List<CSRefreshSoldierAICfg>();
                }
                ms_dictData[data.m_sFieldId].Add(data);
            }
        }

        /// <summary>
        /// Returns null for an unknown field. Otherwise ToArray builds a new array on each call, so
        /// reordering it leaves the stored rows untouched, though the row objects themselves are
        /// shared.
        /// </summary>
        public static CSRefreshSoldierAICfg[] GetAllData(string sFieldId)
        {
            if (!ms_dictData.ContainsKey(sFieldId))
            {
                return null;
            }
            return ms_dictData[sFieldId].ToArray();
        }

        public int refreshType
        {
            get { return m_uRefreshType; }
        }

        public int refreshTime
        {
            get { return m_uRefreshTime; }
        }

        public int refreshCount
        {
            get { return m_uRefreshCount; }
        }

        public int percentage
        {
            get { return m_uPercentage; }
        }

        public int f_uIntervalTime
        {
            get { return m_uIntervalTime; }
        }

        public int f_uNextTime
        {
            get { return m_uNextTime; }
        }

        public int f_uDelayTime
        {
            get { return m_uDelayTime; }
        }

        public string refreshSoldiers
        {
            get { return m_uRefreshSoldiers; }
        }

        public string f_uRefreshMonsters
        {
            get { return m_uRefreshMonsters; }
        }

        public string f_uRefreshMonsterPos
        {
            get { return m_uRefreshMonsterPos; }
        }

        public string f_sShowPrompt
        {
            get { return m_sShowPrompt; }
        }

        public string f_sShowForwardPrompt
        {
            get { return m_sShowForwardPrompt; }
        }

        /// <summary>
        /// A null field ID returns null. A field with no rows also returns null and is not cached.
        /// A field whose rows list no soldiers gets an empty list, and that list is cached.
        /// </summary>
        public static List<string> GetSolidersList(string sFieldId)
        {
            if (sFieldId != null)
            {
                if (m_dicSoldierName.ContainsKey(sFieldId))
                {
                    // Later calls return this same list instance, so a caller that adds to it or
                    // removes from it changes what every later caller gets.
                    return m_dicSoldierName[sFieldId];
                }
                if (!ms_dictData.ContainsKey(sFieldId))
                {
                    return null;
                }
                List<CSRefreshSoldierAICfg> list = ms_dictData[sFieldId];
                for (int i = 0; i < list.Count; ++i)
                {
                    string refreshSoldiers = list[i].m_uRefreshSoldiers;
                    if (string.IsNullOrEmpty(refreshSoldiers))
                    {
                        continue;
                    }
                    // Drops the first and last character and splits on commas, skipping empty
                    // parts. For example, "[a=2,b=1,a=3]" gives "a=2", "b=1" and "a=3".
                    refreshSoldiers = refreshSoldiers.Substring(1, refreshSoldiers.Length - 2);
                    string[] refreshSoldiersArray = refreshSoldiers.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    string[] Soliders = null;
                    string solider = null;
                    foreach (string soliders in refreshSoldiersArray)
                    {
                        // Only the first non-empty piece between "=" signs is kept as the name.
                        // The three entries above yield a and b, and the Contains check skips the
                        // second a.
                        Soliders = soliders.Split(new string[] { "=" }, StringSplitOptions.RemoveEmptyEntries);
                        solider = Soliders[0];
                        // The list is created when the first entry is found. If every row's
                        // soldier list is empty, an empty list is created before the return below.
                        if (!m_dicSoldierName.ContainsKey(sFieldId))
                        {
                            m_dicSoldierName[sFieldId] = new List<string>();
                        }
                        if (!m_dicSoldierName[sFieldId].Contains(solider))
                        {
                            m_dicSoldierName[sFieldId].Add(solider);
                        }
                    }
                }
                if (!m_dicSoldierName.ContainsKey(sFieldId))
                {
                    m_dicSoldierName[sFieldId] = new List<string>();
                }
                return m_dicSoldierName[sFieldId];
            }
            return null;
        }
    }
}
