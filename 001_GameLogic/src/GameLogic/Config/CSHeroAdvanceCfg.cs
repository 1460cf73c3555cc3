/*
 * Loads the hero advancement table once into a static dictionary keyed by hero name and stage
 * joined with an underscore. Each hero therefore has one record per stage, listing up to four
 * required item names. GetData looks a record up by that composite key, and GetNeedItemName picks
 * one of the four item slots.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    public class CSHeroAdvanceCfg
    {
        private string m_sHeroName;
        private string m_sShowName;
        private int m_uStage;
        private string m_sNeedItemName1;
        private string m_sNeedItemName2;
        private string m_sNeedItemName3;
        private string m_sNeedItemName4;
        private static Dictionary<string, CSHeroAdvanceCfg> m_dictTextData;

        static CSHeroAdvanceCfg()
        {
            CSHeroAdvanceCfg.m_dictTextData = new Dictionary<string, CSHeroAdvanceCfg>();
            CSHeroAdvanceCfg.Load("Hero/HeroAdvanceCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSHeroAdvanceCfg cSHeroAdvanceCfg = new CSHeroAdvanceCfg();
                cSHeroAdvanceCfg.m_sHeroName = list[i]["英雄名"];
                cSHeroAdvanceCfg.m_sShowName = list[i]["显示名"];
                // int.Parse on the stage cell throws for an empty or non-numeric value, stopping
                // the static constructor.
                cSHeroAdvanceCfg.m_uStage = int.Parse(list[i]["阶段"]);
                cSHeroAdvanceCfg.m_sNeedItemName1 = list[i]["所需物品1"];
                cSHeroAdvanceCfg.m_sNeedItemName2 = list[i]["所需物品2"];
                cSHeroAdvanceCfg.m_sNeedItemName3 = list[i]["所需物品3"];
                cSHeroAdvanceCfg.m_sNeedItemName4 = list[i]["所需物品4"];
                // The key is the hero name, then "_", then the stage number. A hero named X at
                // stage 2 gives "X_2", and GetData callers must build the same string. A repeated
                // hero and stage pair keeps the last row.
                CSHeroAdvanceCfg.m_dictTextData[cSHeroAdvanceCfg.m_sHeroName + "_" + cSHeroAdvanceCfg.m_uStage] = cSHeroAdvanceCfg;
            }
        }

        public string f_sHeroName
        {
            get
            {
                return this.m_sHeroName;
            }
        }

        public string f_sShowName
        {
            get
            {
                return this.m_sShowName;
            }
        }

        public int f_uStage
        {
            get
            {
                return this.m_uStage;
            }
        }

        /// <summary>
        /// Slots are numbered 1 to 4; any other value, including 0, returns null.
        /// </summary>
        public string GetNeedItemName(int uPart)
        {
            if (uPart == 1)
            {
                return this.m_sNeedItemName1;
            }
            if (uPart == 2)
            {
                return this.m_sNeedItemName2;
            }
            if (uPart == 3)
            {
                return this.m_sNeedItemName3;
            }
            if (uPart != 4)
            {
                return null;
            }
            return this.m_sNeedItemName4;
        }

        /// <summary>
        /// A missing key is logged with Debug.LogError, and the indexer below then throws
        /// KeyNotFoundException, so the method never returns null.
        /// </summary>
        public static CSHeroAdvanceCfg GetData(string sName)
        {
            if (!CSHeroAdvanceCfg.m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("HeroAdvanceCfg中没有对应的" + sName);
            }
            return CSHeroAdvanceCfg.m_dictTextData[sName];
        }
    }
}
