/*
 * Loads base level rows from Fight/Fort/FortLevelCfg the first time the type is used. Each row
 * holds a next level, three sprite names, a cost, a tech list cell, tips, and recovery,
 * population, cooldown and limit values. Rows are cached by their float level, and the levels are
 * also kept in file order in a list, so callers can walk f_lstAllFortLevel and fetch each row with
 * GetData. GetCurLevelTech splits the tech cell into names on each call.
 */
using System;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 基地等级表
    /// </summary>
    internal class CSFortLevelCfg
    {
        private float m_fFortLevel;
        private float m_fNextFortLevel;
        private string m_sNormalSprite;
        private string m_sUnlockedSprite;
        private string m_sPressSprite;
        private int m_uComsumeMP;
        private string m_sTech;
        private string m_sTips;
        private int m_uSecondRecovery;
        private int m_uAddPopulation;
        private int m_uUpgradeCD;
        private int m_uLimitMP;

        /// <summary>
        /// Float keys are compared exactly, so GetData must be given the same value the cell parsed
        /// to (for example 1.5), not a computed value that differs by rounding error.
        /// </summary>
        private static Dictionary<float, CSFortLevelCfg> m_dictTextData = new Dictionary<float, CSFortLevelCfg>();
        /// <summary>
        /// Holds every row's level in file order, duplicates included, while the dictionary keeps
        /// only the last row per level. Another Load call appends to this list.
        /// </summary>
        private static List<float> ms_lstFotLevel = new List<float>();
        static CSFortLevelCfg()
        {
            Load("Fight/Fort/FortLevelCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            for (int i = 1; i < list.Count; ++i)
            {
                CSFortLevelCfg oTextData = new CSFortLevelCfg();

                // float.Parse and int.Parse here use the current culture and throw on an empty or
                // non-numeric cell. That stops the loop and leaves only the earlier rows cached.
                oTextData.m_fFortLevel = float.Parse(list[i]["FortLevel"]);
                oTextData.m_fNextFortLevel = float.Parse(list[i]["NextFortLevel"]);
                oTextData.m_sNormalSprite = list[i]["NormalSprite"];
                oTextData.m_sUnlockedSprite = list[i]["UnlockedSprite"];
                oTextData.m_sPressSprite = list[i]["PressSprite"];
                oTextData.m_uComsumeMP = int.Parse(list[i]["Consume"]);
                oTextData.m_sTech = list[i]["Tech"];
                oTextData.m_sTips = list[i]["Tips"];
                oTextData.m_uSecondRecovery = int.Parse(list[i]["SecondRecovery"]);
                oTextData.m_uAddPopulation = int.Parse(list[i]["AddPopulation"]);
                oTextData.m_uUpgradeCD = int.Parse(list[i]["UpgradeCD"]);
                oTextData.m_uLimitMP = int.Parse(list[i]["LimitMP"]);
                ms_lstFotLevel.Add(oTextData.m_fFortLevel);
                m_dictTextData[oTextData.m_fFortLevel] = oTextData;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a level that has no row.
        /// </summary>
        public static CSFortLevelCfg GetData(float level)
        {
            return m_dictTextData[level];
        }

        public static List<float> f_lstAllFortLevel
        {
            get { return ms_lstFotLevel; }
        }

        public float f_fNextFortLevel
        {
            get { return m_fNextFortLevel; }
        }

        public string f_sNormalSprite
        {
            get { return m_sNormalSprite; }
        }

        public string f_sUnlockedSprite
        {
            get { return m_sUnlockedSprite; }
        }

        public string f_sPressSprite
        {
            get { return m_sPressSprite; }
        }

        public int f_uConsume
        {
            get { return m_uComsumeMP; }
        }

        public string f_sTips
        {
            get { return m_sTips; }
        }

        public int f_uSecondRecovery
        {
            get { return m_uSecondRecovery; }
        }

        public int f_uAddPopulation
        {
            get { return m_uAddPopulation; }
        }

        public int f_uUpgradeCD
        {
            get { return m_uUpgradeCD; }
        }

        public int f_uLimitMP
        {
            get { return m_uLimitMP; }
        }
        /// <summary>
        /// Drops the first and last characters of the tech cell, splits on commas, and returns
        /// every piece except the last. For example, "[A,B,]" splits into A, B and an empty piece,
        /// giving A and B. A cell shorter than two characters makes Substring throw.
        /// </summary>
        public List<string> GetCurLevelTech()
        {
            List<string> lstTech = new List<string>();
            string str = m_sTech.Substring(1, m_sTech.Length - 2);
            string[] arr = str.Split(',');
            for (int i = 0; i < arr.Length - 1; i++)
            {
                lstTech.Add(arr[i]);
            }
            return lstTech;
        }
    }
}
