/*
 * Loads stage drop rules from "Scene/Award/FbItemAwardCfg", where each row gives a stage ID, an
 * item name, and the drop type, count and odds. Rows are grouped into a list per stage ID in file
 * order, so one stage can list several drops. GetData returns null for a stage with no rows, and
 * f_dictItemAward exposes the whole grouped map.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSFbItemAwardCfg
    {
        private string m_sFieldId;    //关卡ID
        private string m_sItemName;   //掉落物品
        private int m_uItemType;      //掉落类型
        private int m_uItemCount;     //掉落数量
        private int m_uItemOdds;      //掉落概率

        //<关卡ID，物品配置数据>
        private static Dictionary<string, List<CSFbItemAwardCfg>> m_dictTextData = null;

        static CSFbItemAwardCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSFbItemAwardCfg>>();

            Load("Scene/Award/FbItemAwardCfg");
        }
        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSFbItemAwardCfg item = new CSFbItemAwardCfg();

                item.m_sFieldId = list[i]["关卡ID"];
                item.m_sItemName = list[i]["掉落物品"];
                // The type, count and odds cells must all be integers; int.Parse throws on blanks,
                // and that stops the static constructor.
                item.m_uItemType = int.Parse(list[i]["掉落类型"]); 
                item.m_uItemCount = int.Parse(list[i]["掉落数量"]); 
                item.m_uItemOdds = int.Parse(list[i]["掉落概率"]); 

                // Rows for the same stage ID add to one list rather than replacing each other, so
                // a repeated item name in one stage gives two entries.
                if (!m_dictTextData.ContainsKey(item.m_sFieldId))
                {
                    m_dictTextData[item.m_sFieldId] = new List<CSFbItemAwardCfg>();
                }

                m_dictTextData[item.m_sFieldId].Add(item);
            }
        }

        public static List<CSFbItemAwardCfg> GetData(string sFieldId)
        {
            if (!m_dictTextData.ContainsKey(sFieldId))
            {
                return null;
            }

            return m_dictTextData[sFieldId];
        }

        /// <summary>
        /// Returns the live dictionary and the lists inside it; callers that change them change the
        /// drop data for all later lookups.
        /// </summary>
        public static Dictionary<string, List<CSFbItemAwardCfg>> f_dictItemAward
        {
            get { return m_dictTextData; }
        }

        public string f_sItemName
        {
            get { return m_sItemName; }
        }

        public int f_uItemCount
        {
            get { return m_uItemCount; }
        }
    }
}
