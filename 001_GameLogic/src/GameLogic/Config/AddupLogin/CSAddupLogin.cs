/*
 * Loads the AddupLogin reward table and entry table from files under
 * CSConst.sAddupLogin_ConfigPath, each once in its static constructor. Rewards are grouped by
 * index. GetAward flattens them to item counts and GetAwardByType to item types. Entries are
 * looked up by index. f_lstOrderItem returns entry indexes sorted by display order and sorts only
 * once, on first read.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;
using GameLogic.Config;
using GameLogic.Config.Achievement;
using UnityEngine;

namespace GameLogic.Config.AddupLogin
{
    class CSAddupLoginAwardCfg
    {
        string m_sIndex;
        string m_sRewardItemName;
        Int32 m_uRewardItemNum;
        string m_sRewardItemType;

        static Dictionary<string, List<CSAddupLoginAwardCfg>> m_dicReward;

        static CSAddupLoginAwardCfg()
        {
            m_dicReward = new Dictionary<string, List<CSAddupLoginAwardCfg>>();

            Load(CSConst.sAddupLogin_ConfigPath + "AddupLoginAwardCfg");
        }

        public static void Load(string sFileName)
        {
            var dataArray = CSCfgLoad.LoadTxtData(sFileName);
            // Parsing starts at index 1, so index 0 is skipped, and rows sharing an index are
            // grouped under it in file order.
            for (var i = 1; i < dataArray.Count; ++i)
            {
                CSAddupLoginAwardCfg cfg = new CSAddupLoginAwardCfg();
                cfg.m_sIndex = dataArray[i]["索引"];
                cfg.m_sRewardItemName = dataArray[i]["物品名"];
                cfg.m_uRewardItemNum = int.Parse(dataArray[i]["物品数量"]);
                cfg.m_sRewardItemType = dataArray[i]["物品类型"];

                if (!m_dicReward.ContainsKey(cfg.m_sIndex))
                {
                    m_dicReward[cfg.m_sIndex] = new List<CSAddupLoginAwardCfg>();
                }
                m_dicReward[cfg.m_sIndex].Add(cfg);
            }
        }

        public static List<CSAddupLoginAwardCfg> GetData(string sIndex)
        {
            if (!m_dicReward.ContainsKey(sIndex))
            {
                // A missing index is only logged before the indexer throws KeyNotFoundException.
                Debug.LogError("AddupLoginAwardCfg配置表中没有索引:" + sIndex);
            }

            return m_dicReward[sIndex];
        }

        public static Dictionary<string, int> GetAward(string sIndex)
        {
            Dictionary<string, int> dictAward = new Dictionary<string, int>();
            List<CSAddupLoginAwardCfg> listData = GetData(sIndex);
            for (int i = 0; i < listData.Count; i++)
            {
                // Two rows with the same item name under one index leave only the last row's
                // count.
                dictAward[listData[i].f_sRewardItemName] = listData[i].f_uRewardItemNum;
            }
            return dictAward;
        }

        public static Dictionary<string, string> GetAwardByType(string sIndex)
        {
            Dictionary<string, string> dictAward = new Dictionary<string, string>();
            List<CSAddupLoginAwardCfg> listData = GetData(sIndex);
            for (int i = 0; i < listData.Count; i++)
            {
                // Same flattening as GetAward, but each item name maps to its type string.
                dictAward[listData[i].f_sRewardItemName] = listData[i].f_sRewardItemType;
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
        public string f_sRewardItemType
        {
            get { return m_sRewardItemType; }
        }
        //----------------------------------------属性end--------------------------------------
    }

    class CSAddupLoginCfg
    {
        string m_sIndex;
        string m_sPreIndex;
        string m_sIcon;
        string m_sGrayIcon;
        string m_sDisplayTitle;
        string m_sDescTitle;
        string m_sDescContent;
        Int32 m_uIsVIP;
        Int32 m_uOrder;
        
        static Dictionary<string, CSAddupLoginCfg> m_dicAddupLoginCfg;
        static List<string> m_lstAllItem;
        static List<string> m_lstOrderItem;
        static bool m_bIsOrder = false;

        static CSAddupLoginCfg()
        {
            m_dicAddupLoginCfg = new Dictionary<string, CSAddupLoginCfg>();
            m_lstAllItem = new List<string>();
            m_lstOrderItem = new List<string>();

            Load(CSConst.sAddupLogin_ConfigPath + "AddupLoginCfg");
        }

        public static void Load(string sFileName)
        {
            var dataArray = CSCfgLoad.LoadTxtData(sFileName);
            for (var i = 1; i < dataArray.Count; ++i)
            {
                CSAddupLoginCfg cfg = new CSAddupLoginCfg();

                cfg.m_sIndex = dataArray[i]["索引"];
                // A null previous-index cell is stored as an empty string, so f_sPreIndex is not
                // null for rows loaded here.
                cfg.m_sPreIndex = (dataArray[i]["上一天"] == null ? "" : dataArray[i]["上一天"]);
                cfg.m_sIcon = dataArray[i]["彩图标"];
                cfg.m_sGrayIcon = dataArray[i]["灰图标"];

                cfg.m_sDisplayTitle = dataArray[i]["标题"];
                cfg.m_sDescTitle = dataArray[i]["描述标题"];
                cfg.m_sDescContent = dataArray[i]["描述内容"];

                // int.Parse throws on a non-integer VIP or order cell, ending the load.
                cfg.m_uIsVIP = int.Parse(dataArray[i]["是否是VIP"]);
                cfg.m_uOrder = int.Parse(dataArray[i]["显示顺序"]);

                // The dictionary keeps the last row for a repeated index, while m_lstAllItem lists
                // that index once per row.
                m_dicAddupLoginCfg[cfg.m_sIndex] = cfg;
                m_lstAllItem.Add(cfg.m_sIndex);
            }
        }

        public static CSAddupLoginCfg GetData(string sIndex)
        {
            if (!m_dicAddupLoginCfg.ContainsKey(sIndex))
            {
                Debug.LogError(CSConst.sAddupLogin_ConfigPath + "AddupLoginCfg配置表中没有此索引:" + sIndex);
            }

            return m_dicAddupLoginCfg[sIndex];
        }

        public static void RetAllByOrder()
        {
            // Set first, so f_lstOrderItem calls this at most once.
            m_bIsOrder = true;
            // The pass count is taken before the loop; a later direct call finds m_lstAllItem
            // empty and adds nothing.
            int uItemCount = m_lstAllItem.Count;
            // Selection sort: each pass finds the smallest order among the remaining indexes,
            // moves it to m_lstOrderItem and removes it, which leaves m_lstAllItem empty. Strict <
            // keeps file order on ties: orders A 3, B 1, C 3 give B, A, C.
            for(int i=0;i<uItemCount;i++)
            {
                string strIndex = "";
                int uMinOrder = Int32.MaxValue;
                for (int j = 0; j < m_lstAllItem.Count; j++)
                {
                    // Every pass looks up each remaining index through GetData, so n entries cost
                    // about n squared lookups.
                    int uOrder = GetData(m_lstAllItem[j]).m_uOrder;
                    if (uOrder < uMinOrder)
                    {
                        uMinOrder = uOrder;
                        strIndex = m_lstAllItem[j];
                    }
                }

                m_lstOrderItem.Add(strIndex);
                m_lstAllItem.Remove(strIndex);
            }
        }

        //------------------------------------------属性start------------------------------------
        public static List<string> f_lstOrderItem
        {
            get
            {
                // Sorted lazily on first read; the same list is returned every time after that.
                if (!m_bIsOrder)
                {
                    RetAllByOrder();
                }
                return m_lstOrderItem;
            }
        }
        public string f_sPreIndex
        {
            get { return m_sPreIndex; }
        }
        public string f_sIcon
        {
            get { return m_sIcon; }
        }
        public string f_sGrayIcon
        {
            get { return m_sGrayIcon; }
        }
        public string f_sDisplayTitle{
            get { return m_sDisplayTitle; }
        }
        public string f_sDescTitle
        {
            get { return m_sDescTitle; }
        }
        public string f_sDescContent
        {
            get { return m_sDescContent; }
        }
        //----------------------------------------属性end--------------------------------------

        
    }
}
