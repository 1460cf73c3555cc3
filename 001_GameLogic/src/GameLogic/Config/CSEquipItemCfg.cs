/*
 * Maps each equipment name to the number of enchant points it exchanges for. The data is loaded
 * from "CEquipItemCfg" when the class is first used. GetData returns null for a name that was not
 * loaded.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSEquipItemCfg
    {
        private string m_sEquipName;
        private int m_uChangeEnchantPoints;

        //<物品名字，碎片物品配置数据>
        private static Dictionary<string, CSEquipItemCfg> m_dictTextData = null;

        static CSEquipItemCfg()
        {
            m_dictTextData = new Dictionary<string, CSEquipItemCfg>();

            Load("CEquipItemCfg");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped; every other row needs an integer points cell, or loading throws.
            for (int i = 1; i < list.Count; i++)
            {
                CSEquipItemCfg item = new CSEquipItemCfg();

                item.m_sEquipName = list[i]["装备名"];
                item.m_uChangeEnchantPoints = int.Parse(list[i]["兑换附魔点"]);

                // A repeated equipment name keeps only the last row's points.
                m_dictTextData[item.m_sEquipName] = item;
            }
        }

        public string f_sEquipName
        {
            get { return m_sEquipName; }
        }

        public int f_uChangeEnchantPoints
        {
            get { return m_uChangeEnchantPoints; }
        }

        public static CSEquipItemCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }
    }
}
