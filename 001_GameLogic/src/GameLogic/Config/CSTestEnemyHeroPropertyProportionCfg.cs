/*
 * Loads per-hero coefficient rows from Hero/TestEnemyHeroPropertyProportionCfg the first time the
 * type is used. Each row holds three float ratios plus integer level, star level and stage values.
 * Rows are cached by hero name and fetched with GetData.
 */
using System.Collections.Generic;
using System.Globalization;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    internal class CSTestEnemyHeroPropertyProportionCfg
    {
        private string m_sName;
        private float m_fAtkRadio;
        private float m_fHpRadio;
        private float m_fAvdioRadio;
        private int m_uLevel;
        private int m_uStarLevel;
        private int m_uStage;

        /// <summary>
        /// A later row with the same hero name replaces the earlier one.
        /// </summary>
        private static Dictionary<string, CSTestEnemyHeroPropertyProportionCfg> m_dictTextData = new Dictionary<string, CSTestEnemyHeroPropertyProportionCfg>();

        static CSTestEnemyHeroPropertyProportionCfg()
        {
            Load("Hero/TestEnemyHeroPropertyProportionCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            // Row 0 of the loaded list is skipped, and each later row becomes one cached entry.
            for (int i = 1; i < list.Count; ++i)
            {
                CSTestEnemyHeroPropertyProportionCfg oTextData = new CSTestEnemyHeroPropertyProportionCfg();

                oTextData.m_sName = list[i]["英雄名"];
                // The three ratios are parsed with InvariantCulture, so "1.5" reads as one and a
                // half on any device. The integer cells use int.Parse with the current culture.
                oTextData.m_fAtkRadio = float.Parse(list[i]["攻击系数"], CultureInfo.InvariantCulture);
                oTextData.m_fHpRadio = float.Parse(list[i]["生命系数"], CultureInfo.InvariantCulture);
                oTextData.m_fAvdioRadio = float.Parse(list[i]["防御系数"], CultureInfo.InvariantCulture);
                oTextData.m_uLevel = int.Parse(list[i]["等级"]);
                oTextData.m_uStarLevel = int.Parse(list[i]["星级"]);
                oTextData.m_uStage = int.Parse(list[i]["阶级"]);

                m_dictTextData[oTextData.m_sName] = oTextData;
            }
        }

        public float f_fAtkRadio
        {
            get { return m_fAtkRadio; }
        }

        public float f_fHpRadio
        {
            get { return m_fHpRadio; }
        }

        public float f_fAvdioRadio
        {
            get { return m_fAvdioRadio; }
        }

        public int f_uLevel
        {
            get { return m_uLevel; }
        }

        public int f_uStarLevel
        {
            get { return m_uStarLevel; }
        }

        public int f_uStage
        {
            get { return m_uStage; }
        }

        /// <summary>
        /// An unknown name is logged, and then the dictionary indexer throws KeyNotFoundException,
        /// so callers must pass a configured hero.
        /// </summary>
        public static CSTestEnemyHeroPropertyProportionCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("Hero/TestEnemyHeroPropertyProportionCfg : " + sName + " 没有配置");
            }
            return m_dictTextData[sName];
        }
    }
}
