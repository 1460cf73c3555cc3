/*
 * Loads enchant steps from "Item/Equip/EquipEnchantCfg", where each row gives an equipment colour,
 * an enchant level, its display name and the points and money it costs. Rows are grouped into a
 * list per colour in file order. GetData finds a step by colour and level by scanning that
 * colour's list, and each row can report how many steps its colour has.
 */
using System.Collections.Generic;
using GameEngine.Loader;
namespace GameLogic.Config
{
    class CSEquipEnchantCfg
    {
        private string m_sColor;            //装备颜色 (#ffb761)
        private int m_uLevel;                //装备等级
        private string m_sLevelDisplayName;  //等级显示名
        private int m_uNeedPoints;           //装备附魔需要点数
        private int m_uNeedMoney;            //装备附魔需要金钱


        //<颜色，附魔配置数据>
        private static Dictionary<string, List<CSEquipEnchantCfg>> m_dictTextData = null;

        static CSEquipEnchantCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSEquipEnchantCfg>>();
            Load("Item/Equip/EquipEnchantCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSEquipEnchantCfg item = new CSEquipEnchantCfg();

                item.m_sColor = list[i]["装备颜色"];
                item.m_uLevel = int.Parse(list[i]["附魔等级"]);
                item.m_sLevelDisplayName = list[i]["附魔等级名称"];
                item.m_uNeedPoints = int.Parse(list[i]["附魔点数"]);
                item.m_uNeedMoney = int.Parse(list[i]["金钱消耗"]);
                // Rows with the same colour add to one list, so the list order follows the file
                // and not the level numbers.
                if (!m_dictTextData.ContainsKey(item.m_sColor))
                {
                    m_dictTextData[item.m_sColor] = new List<CSEquipEnchantCfg>();
                }
                m_dictTextData[item.m_sColor].Add(item);
            }
        }


        public string f_sEquipColor
        {
            get { return m_sColor; }
        }

        /// <summary>
        /// Counts the rows stored for this row's colour, not the largest level value. For rows with
        /// levels 1, 2 and 3 it returns 3, but it matches the top level only when levels are
        /// numbered 1 to n without gaps or repeats.
        /// </summary>
        public int f_uMaxLevel
        {
            get
            {
                int maxLevel = 0;
                if (m_dictTextData.ContainsKey(m_sColor))
                    maxLevel = m_dictTextData[m_sColor].Count;
                return maxLevel;
            }
        }

        public int f_uLevel
        {
            get { return m_uLevel; }
        }

        public string f_sLevelDisplayName
        {
            get { return m_sLevelDisplayName; }
        }

        public int f_uNeedPoints
        {
            get { return m_uNeedPoints; }
        }

        public int f_uNeedMoney
        {
            get { return m_uNeedMoney; }
        }

        /// <summary>
        /// Scans that colour's list and returns the first row whose level matches, so with a
        /// repeated level the earlier row in the file wins. Returns null when the colour or the
        /// level is not present.
        /// </summary>
        public static CSEquipEnchantCfg GetData(string sColor, int uLevel)
        {
            if (m_dictTextData.ContainsKey(sColor))
            {
                for (int i = 0; i < m_dictTextData[sColor].Count; i++)
                {
                    if (m_dictTextData[sColor][i].f_uLevel == uLevel)
                    {
                        return m_dictTextData[sColor][i];
                    }
                }
            }
            return null;
        }
    }
}
