/*
 * Loads the hero soul-stone table once, grouping rows by hero name so each hero has a list of
 * records, one per star level. A record carries the exchange, star-raising and summon stone names
 * and counts for that star level. GetData finds a hero's list and scans it for the requested star
 * level.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    public class CSHeroSoulStoneCfg
    {
        private string m_sName;
        private int m_uStarLevel;
        private int m_uExchangeStoneType;
        private string m_sExchangeStone;
        private int m_uExchangeStoneNum;
        private string m_sRisingStarNeedStoneName;
        private int m_sRisingStarNeedStoneNum;
        private string m_sSummonStoneName;
        private int m_uSummonStoneNum;
        /// <summary>
        /// Maps hero name to that hero's rows in file order; several rows per hero are expected, so
        /// the values are lists rather than single records.
        /// </summary>
        private static Dictionary<string, List<CSHeroSoulStoneCfg>> m_dictTextData;

        static CSHeroSoulStoneCfg()
        {
            CSHeroSoulStoneCfg.m_dictTextData = new Dictionary<string, List<CSHeroSoulStoneCfg>>();
            CSHeroSoulStoneCfg.Load("Hero/HeroSoulStoneCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Row 0 from LoadTxtData is skipped.
            for (int i = 1; i < list.Count; i++)
            {
                CSHeroSoulStoneCfg cSHeroSoulStoneCfg = new CSHeroSoulStoneCfg();
                cSHeroSoulStoneCfg.m_sName = list[i]["英雄名"];
                // Every numeric column goes through int.Parse, so an empty or non-numeric cell
                // throws and stops the static constructor.
                cSHeroSoulStoneCfg.m_uStarLevel = int.Parse(list[i]["英雄星级"]);
                cSHeroSoulStoneCfg.m_uExchangeStoneType = int.Parse(list[i]["物品类型"]);
                cSHeroSoulStoneCfg.m_sExchangeStone = list[i]["转化灵魂石名"];
                cSHeroSoulStoneCfg.m_uExchangeStoneNum = int.Parse(list[i]["转化灵魂石数量"]);
                cSHeroSoulStoneCfg.m_sRisingStarNeedStoneName = list[i]["升星灵魂石类型"];
                cSHeroSoulStoneCfg.m_sRisingStarNeedStoneNum = int.Parse(list[i]["升星灵魂石数量"]);
                cSHeroSoulStoneCfg.m_sSummonStoneName = list[i]["召唤灵魂石名"];
                cSHeroSoulStoneCfg.m_uSummonStoneNum = int.Parse(list[i]["召唤灵魂石数量"]);
                // Creates the hero's list the first time the name appears and then appends, so
                // rows for one hero need not be adjacent in the file.
                if (!CSHeroSoulStoneCfg.m_dictTextData.ContainsKey(cSHeroSoulStoneCfg.m_sName))
                {
                    List<CSHeroSoulStoneCfg> value = new List<CSHeroSoulStoneCfg>();
                    CSHeroSoulStoneCfg.m_dictTextData[cSHeroSoulStoneCfg.m_sName] = value;
                }
                CSHeroSoulStoneCfg.m_dictTextData[cSHeroSoulStoneCfg.m_sName].Add(cSHeroSoulStoneCfg);
            }
        }

        public string f_sName
        {
            get
            {
                return this.m_sName;
            }
        }

        public int f_uStarLevel
        {
            get
            {
                return this.m_uStarLevel;
            }
        }

        public string f_sExchangeStoneName
        {
            get
            {
                return this.m_sExchangeStone;
            }
        }

        public int f_uExchangeStoneType
        {
            get
            {
                return this.m_uExchangeStoneType;
            }
        }

        public int f_uExchangeStoneNum
        {
            get
            {
                return this.m_uExchangeStoneNum;
            }
        }

        public string f_sRisingStarNeedStoneName
        {
            get
            {
                return this.m_sRisingStarNeedStoneName;
            }
        }

        public int f_sRisingStarNeedStoneNum
        {
            get
            {
                return this.m_sRisingStarNeedStoneNum;
            }
        }

        public string f_sSummonStoneName
        {
            get
            {
                return this.m_sSummonStoneName;
            }
        }

        public int f_uSummonStoneNum
        {
            get
            {
                return this.m_uSummonStoneNum;
            }
        }

        /// <summary>
        /// A linear scan returns the first row whose star level equals StarLevel, so if a hero has
        /// two rows at star 3, the later one is never returned. Returns null both for an unknown
        /// hero and for a star level the hero lacks.
        /// </summary>
        public static CSHeroSoulStoneCfg GetData(string sHeroName, int StarLevel)
        {
            if (CSHeroSoulStoneCfg.m_dictTextData.ContainsKey(sHeroName))
            {
                for (int i = 0; i < CSHeroSoulStoneCfg.m_dictTextData[sHeroName].Count; i++)
                {
                    if (CSHeroSoulStoneCfg.m_dictTextData[sHeroName][i].f_uStarLevel == StarLevel)
                    {
                        return CSHeroSoulStoneCfg.m_dictTextData[sHeroName][i];
                    }
                }
                return null;
            }
            return null;
        }
    }
}
