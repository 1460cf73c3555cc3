/*
 * Loads CD-key reward rows once, from the static constructor, into a static map from CDKey type to
 * that type's list of reward entries, and answers lookups by type. Load appends to the lists, so
 * one type can hold several rewards in file order. GetAward then folds one type's list into a
 * dictionary from item name to count.
 */
namespace GameLogic.Config.CDKey
{
    using System.Collections.Generic;

    internal class CSCDKeyRewardCfg
    {
        private int m_uCDKeyType;
        private string m_sRewardItemName;
        private int m_uRewardItemType;
        private int m_uRewardItemNum;
        /// <summary>
        /// Keyed by CDKey type and filled only by Load. Load adds to existing lists rather than
        /// clearing them, so calling it again adds the same rows a second time.
        /// </summary>
        private static Dictionary<int, List<CSCDKeyRewardCfg>> m_dicReward;

        static CSCDKeyRewardCfg()
        {
            m_dicReward = new Dictionary<int, List<CSCDKeyRewardCfg>>();
            Load("CDKey/CDKeyRewardCfg");
        }

        public static void Load(string sFileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(sFileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSCDKeyRewardCfg item = new CSCDKeyRewardCfg();
                item.m_uCDKeyType = int.Parse(list[i]["CDKey大类"]);
                item.m_sRewardItemName = list[i]["奖励物品名"];
                item.m_uRewardItemType = int.Parse(list[i]["奖励物品类型"]);
                item.m_uRewardItemNum = int.Parse(list[i]["奖励物品数量"]);
                if (!m_dicReward.ContainsKey(item.m_uCDKeyType))
                {
                    m_dicReward[item.m_uCDKeyType] = new List<CSCDKeyRewardCfg>();
                }
                m_dicReward[item.m_uCDKeyType].Add(item);
            }
        }

        public static List<CSCDKeyRewardCfg> GetData(int uType)
        {
            if (!m_dicReward.ContainsKey(uType))
            {
                UnityEngine.Debug.LogError("CDKeyRewardCfg配置表中没有此大类[:" + uType + "]");
            }
            return m_dicReward[uType];
        }

        public static Dictionary<string, int> GetAward(int uType)
        {
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            List<CSCDKeyRewardCfg> list = GetData(uType);
            for (int i = 0; i < list.Count; i++)
            {
                // Entries with the same item name overwrite each other instead of summing. For
                // example, rows Gold 100 and Gold 50 give Gold = 50.
                dictionary[list[i].f_sRewardItemName] = list[i].f_uRewardItemNum;
            }
            return dictionary;
        }

        public string f_sRewardItemName =>
            m_sRewardItemName;

        public int f_uRewardItemNum =>
            m_uRewardItemNum;
    }
}
