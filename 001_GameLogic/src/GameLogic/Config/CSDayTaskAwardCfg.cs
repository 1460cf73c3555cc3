/*
 * Groups daily-task award rows by award ID, keeping a list of rows per ID in file order. GetAward
 * turns one ID's rows into an item name to count map. GetAwardItem appends chosen item names to a
 * list the caller supplies. Both index the dictionary directly and throw KeyNotFoundException for
 * an unknown ID. CSDayTaskCfg and CSDayTaskBoxCfg pass their award column straight into these
 * methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSDayTaskAwardCfg
    {
        static Dictionary<string, List<CSDayTaskAwardCfg>> m_dictTextData = new Dictionary<string, List<CSDayTaskAwardCfg>>();
        static CSDayTaskAwardCfg()
        {
            Load("DayTask/DayTaskAwardCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSDayTaskAwardCfg data = new CSDayTaskAwardCfg();

                data.m_sAwardName = out_dictTextData[i]["奖励ID"];
                data.m_sItemName = out_dictTextData[i]["物品名"];
                // A non-numeric type or count throws FormatException and stops the load at that
                // row.
                data.m_uItemType = int.Parse(out_dictTextData[i]["物品类型"]);
                data.m_uItemCount = int.Parse(out_dictTextData[i]["物品数量"]);

                // The list is created on first sight of an ID, so rows for one award need not be
                // adjacent.
                if (!m_dictTextData.ContainsKey(data.m_sAwardName))
                {
                    m_dictTextData[data.m_sAwardName] = new List<CSDayTaskAwardCfg>();
                }

                m_dictTextData[data.m_sAwardName].Add(data);
            }
        }

        public static Dictionary<string, int> GetAward(string sAwardName)
        {
            Dictionary<string, int> dictAward = new Dictionary<string, int>();
            List<CSDayTaskAwardCfg> list = m_dictTextData[sAwardName];
            for (int i = 0; i < list.Count; ++i)
            {
                // If one award lists the same item twice, the later count replaces the earlier one
                // rather than being summed.
                dictAward[list[i].f_sAwardItem] = list[i].f_uItemCount; 
            }
            return dictAward;
        }

        /// <summary>
        /// Changes and returns the same list the caller passed in. Because of short-circuit
        /// evaluation, a null list only throws once a matching item is reached.
        /// </summary>
        public static List<string> GetAwardItem(List<string> lstAwardBubble, string sAwardName)
        {
            List<CSDayTaskAwardCfg> list = m_dictTextData[sAwardName];
            for (int i = 0; i < list.Count; ++i)
            {
                //暂只判断打捞券
                if (list[i].f_sAwardItem == "打捞券" && lstAwardBubble.Contains(list[i].f_sAwardItem) == false)
                {
                    lstAwardBubble.Add(list[i].f_sAwardItem); 
                }
            }
            return lstAwardBubble;
        }

        public string f_sAwardItem
        {
            get { return m_sItemName; }
        }
        public int f_uItemCount
        {
            get { return m_uItemCount; }
        }

        string m_sAwardName;
        string m_sItemName;
        int m_uItemType;
        int m_uItemCount;
    }
}
