/*
 * Loads eight combat properties for each equipment name from "Item/Equip/EquipPropertyCfg" and
 * keeps them as a name-to-value dictionary per item. Every value is divided by 100 when it is
 * loaded, and GetPrppertyValue returns 0 for any property name outside the fixed eight.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSEquipPropertyCfg
    {
        private string m_sEquipName;
        private Dictionary<string, float> m_dictPrpperty;

        //<物品名字，属性物品配置数据>
        private static Dictionary<string, CSEquipPropertyCfg> m_dictTextData = null;

        static CSEquipPropertyCfg()
        {
            m_dictTextData = new Dictionary<string, CSEquipPropertyCfg>();

            Load("Item/Equip/EquipPropertyCfg");
        }

        public static void Load(string fileName)
        {
            //打开TXT
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < list.Count; i++)
            {
                CSEquipPropertyCfg item = new CSEquipPropertyCfg();
                // Each row gets its own dictionary, so items do not share property values.
                Dictionary<string, float> dictPrpperty = new Dictionary<string, float>();
                item.m_sEquipName = list[i]["装备名"];
                // Values are stored as the file number divided by 100; a cell of 250 becomes 2.5,
                // and 5 becomes 0.05.
                dictPrpperty["生命"] = float.Parse(list[i]["生命"]) / 100.0f;
                dictPrpperty["攻击力"] = float.Parse(list[i]["攻击力"]) / 100.0f;
                dictPrpperty["物理暴击"] = float.Parse(list[i]["物理暴击"]) / 100.0f;
                dictPrpperty["闪避"] = float.Parse(list[i]["闪避"]) / 100.0f;
                dictPrpperty["攻击速度"] = float.Parse(list[i]["攻击速度"]) / 100.0f;
                dictPrpperty["移动速度"] = float.Parse(list[i]["移动速度"]) / 100.0f;
                dictPrpperty["伤害范围"] = float.Parse(list[i]["伤害范围"]) / 100.0f;
                dictPrpperty["范围角度"] = float.Parse(list[i]["范围角度"]) / 100.0f;
                item.m_dictPrpperty = dictPrpperty;
                m_dictTextData[item.m_sEquipName] = item;
            }
        }

        public string f_sEquipName
        {
            get { return m_sEquipName; }
        }

        /// <summary>
        /// Returns the item's live property dictionary, so changes made by callers alter the loaded
        /// data.
        /// </summary>
        public Dictionary<string, float> f_dictPrpperty
        {
            get { return m_dictPrpperty; }
        }

        /// <summary>
        /// Looks up one of the eight fixed keys; a misspelt or unknown name returns 0 instead of
        /// throwing.
        /// </summary>
        public float GetPrppertyValue(string sPropertyName)
        {
            if (m_dictPrpperty.ContainsKey(sPropertyName))
            {
                return m_dictPrpperty[sPropertyName];
            }
            return 0;
        }

        /// <summary>
        /// Returns null for an equipment name not in the table; a repeated name in the file keeps
        /// only its last row.
        /// </summary>
        public static CSEquipPropertyCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }

            return m_dictTextData[sName];
        }
    }
}
