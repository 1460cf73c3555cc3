/*
 * Loads base tech entries from Fight/Fort/FortLevelTechCfg the first time the type is used,
 * caching each by tech name with its unlock level, cost, icon, tips and cooldown. A second map
 * records each row's tech name by row index. This lets GetTechName(i) and GetData be chained to
 * walk the techs in file order.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    internal class CSFortLevelTechCfg
    {
        private string m_sTechName;
        private int m_uFortLevel;
        private int m_uStudyConsume;
        private string m_sTechIcon;
        private string m_sTips;
        private int m_uCD;

        private static Dictionary<string, CSFortLevelTechCfg> m_dictTextData = new Dictionary<string, CSFortLevelTechCfg>();
        /// <summary>
        /// Keys are row indexes starting at 1, because row 0 of the loaded list is skipped, so
        /// GetTechName(1) returns the first data row.
        /// </summary>
        private static Dictionary<int, string> m_dicTechName = new Dictionary<int, string>();
        static CSFortLevelTechCfg()
        {
            Load("Fight/Fort/FortLevelTechCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            for (int i = 1; i < list.Count; ++i)
            {
                CSFortLevelTechCfg oTextData = new CSFortLevelTechCfg();

                oTextData.m_sTechName = list[i]["科技名"];
                oTextData.m_uFortLevel = int.Parse(list[i]["开启的基地等级"]);
                oTextData.m_uStudyConsume = int.Parse(list[i]["消耗魔法值"]);
                oTextData.m_sTechIcon = list[i]["小图标"];
                oTextData.m_sTips = list[i]["描述Tips"];
                oTextData.m_uCD = int.Parse(list[i]["研究CD时间"]);

                // A duplicate tech name replaces the earlier entry here, but both row indexes
                // still map to that name.
                m_dictTextData[oTextData.m_sTechName] = oTextData;
                m_dicTechName[i] = oTextData.m_sTechName;
            }
        }

        /// <summary>
        /// Both lookups throw KeyNotFoundException for a missing name or index.
        /// </summary>
        public static CSFortLevelTechCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }

        public static string GetTechName(int uIndex)
        {
            return m_dicTechName[uIndex];
        }

        public int f_uFortLevel
        {
            get { return m_uFortLevel; }
        }

        public int f_uStudyConsume
        {
            get { return m_uStudyConsume; }
        }

        public string f_sTechIcon
        {
            get { return m_sTechIcon; }
        }

        public string f_sTips
        {
            get { return m_sTips; }
        }

        public int f_uCD
        {
            get { return m_uCD; }
        }
    }
}
