/*
 * Loads per-hero base stats from Hero/HeroBasePropertyCfg the first time the type is used. Each
 * row's seven stat cells are stored as raw strings in a per-hero map, keyed by the integer value
 * of an EProperty member. GetData finds a hero by name, and GetProperty parses the requested stat
 * each time it is called.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using GameLogic.ConcretEntity.Character.Property;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// 英雄基础属性
    /// </summary>
    internal class CSHeroBasePropertyCfg
    {
        private string m_sName;
        /// <summary>
        /// This is an instance map, and every row builds a fresh object, so the Add calls in Load
        /// cannot collide.
        /// </summary>
        private Dictionary<int, string> m_dicProperty = new Dictionary<int, string>();
        private static Dictionary<string, CSHeroBasePropertyCfg> m_dictTextData = new Dictionary<string, CSHeroBasePropertyCfg>();
        static CSHeroBasePropertyCfg()
        {
            Load("Hero/HeroBasePropertyCfg");
        }


        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));

            for (int i = 1; i < list.Count; ++i)
            {
                CSHeroBasePropertyCfg oTextData = new CSHeroBasePropertyCfg();

                oTextData.m_sName = list[i]["英雄名"];

                oTextData.m_dicProperty.Add((int)(EProperty.CritRate), list[i]["物理暴击"]);
                oTextData.m_dicProperty.Add((int)(EProperty.AttackTimeInterval), list[i]["攻击速度"]);
                oTextData.m_dicProperty.Add((int)(EProperty.MoveSpeed), list[i]["移动速度"]);
                oTextData.m_dicProperty.Add((int)(EProperty.RangeMax), list[i]["攻击距离"]);
                oTextData.m_dicProperty.Add((int)(EProperty.TriggerRange), list[i]["伤害范围"]);
                oTextData.m_dicProperty.Add((int)(EProperty.TriggerAngle), list[i]["伤害角度"]);
                oTextData.m_dicProperty.Add((int)(EProperty.TriggerNum), list[i]["伤害次数"]);

                // A later row with the same hero name replaces the earlier one.
                m_dictTextData[oTextData.m_sName] = oTextData;
            }
        }

        /// <summary>
        /// Any EProperty other than the seven loaded ones returns 0. A loaded cell that is not a
        /// number throws here, at lookup time, not during Load.
        /// </summary>
        public float GetProperty(EProperty ePro)
        {
            if (m_dicProperty.ContainsKey((int)ePro))
            {
                return float.Parse(m_dicProperty[(int)ePro]);
            }
            return 0;
        }


        /// <summary>
        /// An unknown name is logged, and then the dictionary indexer throws KeyNotFoundException,
        /// so callers must pass a configured hero.
        /// </summary>
        public static CSHeroBasePropertyCfg GetData(string sHeroName)
        {
            if (!m_dictTextData.ContainsKey(sHeroName))
            {
                Debug.LogError("Hero/HeroBasePropertyCfg : " + sHeroName + " 没有配置");
            }
            return m_dictTextData[sHeroName];
        }
    }
}
