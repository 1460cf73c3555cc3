/*
 * Loads the achievement table and the achievement-reward table, each once in its static
 * constructor on first use, and serves lookups from static tables. Achievements are indexed by
 * name and by type, with names kept in file order. There are also lists of all names and of types
 * in order of first appearance. Reward rows are grouped under their achievement name. GetData and
 * GetSameTypeAchieve log a missing key and then let the dictionary indexer throw
 * KeyNotFoundException. GetAward flattens one achievement's rewards to item name and count.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using GameLogic.Config;
using UnityEngine;

namespace GameLogic.Config.Achievement
{
    class CSAchievementCfg
    {
        string m_sAchievementName;
        string m_sAchievementType;
        string m_sMaxValue;
        string m_sNormalSprite;
        Int32 m_uShowOrder;
        
        static Dictionary<string, CSAchievementCfg> m_dicAchieve;
        static Dictionary<string, List<string>> m_dicSameTypeAchieve;//同一大类的成就名
        static List<string> m_listAchievementName;
        static List<string> m_listAchievementType;

        static CSAchievementCfg()
        {
            m_dicAchieve = new Dictionary<string, CSAchievementCfg>();
            m_listAchievementName = new List<string>();
            m_listAchievementType = new List<string>();
            m_dicSameTypeAchieve = new Dictionary<string, List<string>>();

            // Runs once, before first use of any static member; Load is also public, and a second
            // call adds rows to the same tables rather than replacing them.
            Load("Achievement/AchievementCfg");
        }

        public static void Load(string sFileName)
        {
            var dataArray = CSCfgLoad.LoadTxtData(sFileName);
            // Index 0 of the loaded data is never read; parsing begins at index 1.
            for (var i = 1; i < dataArray.Count; ++i)
            {
                CSAchievementCfg cfg = new CSAchievementCfg();
                
                cfg.m_sAchievementName = dataArray[i]["成就名"];
                cfg.m_sAchievementType = dataArray[i]["成就大类"];
                cfg.m_sMaxValue = dataArray[i]["可领取的最大限度值"];
                cfg.m_sNormalSprite = dataArray[i]["成就图标"];
                // A cell that is not an integer makes int.Parse throw and stops the load.
                cfg.m_uShowOrder = int.Parse(dataArray[i]["同一大类显示顺序"]);

                // Every row is appended here, so a repeated name appears twice in this list while
                // the dictionary keeps the last row for it.
                m_listAchievementName.Add(cfg.m_sAchievementName);

                m_dicAchieve[cfg.m_sAchievementName] = cfg;

                if (!m_dicSameTypeAchieve.ContainsKey(cfg.m_sAchievementType))
                {
                    m_dicSameTypeAchieve[cfg.m_sAchievementType] = new List<string>();
                }
                m_dicSameTypeAchieve[cfg.m_sAchievementType].Add(cfg.m_sAchievementName);

                bool bIsRecord = false;
                // The linear search keeps the type list free of repeats and in order of first
                // appearance.
                for (int j = 0; j < m_listAchievementType.Count; j++)
                {
                    if (m_listAchievementType[j] == cfg.m_sAchievementType)
                    {
                        bIsRecord = true;
                        break;
                    }
                }
                if (!bIsRecord)
                {
                    m_listAchievementType.Add(cfg.m_sAchievementType);
                }
            }
        }

        public static CSAchievementCfg GetData(string sAchievementName)
        {
            if (!m_dicAchieve.ContainsKey(sAchievementName))
            {
                // A missing name is only logged; the indexer below then throws
                // KeyNotFoundException.
                Debug.LogError("AchievementCfg配置表中没有此成就:" + sAchievementName);
            }

            return m_dicAchieve[sAchievementName];
        }

        public static List<string> GetAllAchievementName()
        {
            // Returns the stored list itself, so a caller that modifies it changes the table.
            return m_listAchievementName;
        }

        public static List<string> GetAllAchievemetType()
        {
            return m_listAchievementType;
        }

        public static List<string> GetSameTypeAchieve(string sType)
        {
            if (!m_dicSameTypeAchieve.ContainsKey(sType))
            {
                Debug.LogError("AchievementCfg配置表中没有此大类:" + sType);
            }

            return m_dicSameTypeAchieve[sType];
        }

        //------------------------------------------属性start------------------------------------
        public string f_sAchievementType
        {
            get { return m_sAchievementType; }
        }
        public List<int> f_lstMaxValue
        {
            get 
            {
                // Drops the first and last characters, splits on commas and skips empty pieces, so
                // "[5,10,]" gives 5 and 10. The value must be at least two characters long or
                // Substring throws. A new list is built on each read.
                string str = m_sMaxValue.Substring(1, m_sMaxValue.Length - 2);
                string[] strList = str.Split(',');
                List<int> listNum = new List<int>();
                for (int i = 0; i < strList.Length; i++)
                {
                    if (strList[i] != "")
                    {
                        listNum.Add(int.Parse(strList[i]));
                    }
                }
                return listNum;
            }
        }
        public string f_sNormalSprite
        {
            get { return m_sNormalSprite; }
        }
        public Int32 f_uShowOrder
        {
            get { return m_uShowOrder; }
        }
        public string f_sName
        {
            get { return m_sAchievementName; }
        }
        //----------------------------------------属性end--------------------------------------
    }

    class CSAchievementRewardCfg
    {
        string m_sAchievementName;
        string m_sRewardItemName;
        Int32 m_uRewardItemType;
        Int32 m_uRewardItemNum;

        static Dictionary<string, List<CSAchievementRewardCfg>> m_dicReward;

        static CSAchievementRewardCfg()
        {
            m_dicReward = new Dictionary<string, List<CSAchievementRewardCfg>>();

            Load("Achievement/AchievementRewardCfg");
        }

        public static void Load(string sFileName)
        {
            var dataArray = CSCfgLoad.LoadTxtData(sFileName);
            for (var i = 1; i < dataArray.Count; ++i)
            {
                CSAchievementRewardCfg cfg = new CSAchievementRewardCfg();
                cfg.m_sAchievementName = dataArray[i]["成就名"];
                cfg.m_sRewardItemName = dataArray[i]["奖励物品名"];
                // The item type cell is also parsed with int.Parse, so a non-integer value there
                // stops the load too.
                cfg.m_uRewardItemType = int.Parse(dataArray[i]["奖励物品类型"]);
                cfg.m_uRewardItemNum = int.Parse(dataArray[i]["奖励物品数量"]);

                if (!m_dicReward.ContainsKey(cfg.m_sAchievementName))
                {
                    m_dicReward[cfg.m_sAchievementName] = new List<CSAchievementRewardCfg>();
                }
                // Rows for the same achievement accumulate in file order.
                m_dicReward[cfg.m_sAchievementName].Add(cfg);
            }
        }

        public static List<CSAchievementRewardCfg> GetData(string sAchievementName)
        {
            if (!m_dicReward.ContainsKey(sAchievementName))
            {
                Debug.LogError("AchievementRewardCfg配置表中没有此成就:" + sAchievementName);
            }

            return m_dicReward[sAchievementName];
        }

        public static Dictionary<string, int> GetAward(string sAchievementName)
        {
            Dictionary<string, int> dictAward = new Dictionary<string, int>();
            List<CSAchievementRewardCfg> listData = GetData(sAchievementName);
            for (int i = 0; i < listData.Count; i++)
            {
                // If an item name repeats within one achievement, only the last row's count is
                // kept.
                dictAward[listData[i].f_sRewardItemName] = listData[i].f_uRewardItemNum;
            }
            return dictAward;
        }

        //------------------------------------------属性start------------------------------------
        public string f_sRewardItemName
        {
            get { return m_sRewardItemName; }
        }
        public Int32 f_uRewardItemNum
        {
            get { return m_uRewardItemNum; }
        }
        //----------------------------------------属性end--------------------------------------
    }
}
