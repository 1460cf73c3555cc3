/*
 * Elite counterpart of the normal chapter table, read from
 * "Chapter/Tournament/Elite/TournamentEliteChapCfg" into a dictionary keyed by stage ID string.
 * Each row gives the enemy's icon, name and skill text and the last-stage flag, but has no chapter
 * boss column.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSTournamentEliteChapCfg
    {
        /// <summary>
        /// 关卡ID
        /// </summary>
        private string m_sFieldID;

        /// <summary>
        /// 是否是本章的最后一关
        /// </summary>
        private string m_sIsLast;

        /// <summary>
        /// 敌方头像
        /// </summary>
        private string m_sEnemyIcon;

        /// <summary>
        /// 敌方名称
        /// </summary>
        private string m_sEnemyName;

        /// <summary>
        ///敌方技能说明
        /// </summary>
        private string m_sEnemySkillDesc;

        private static Dictionary<string, CSTournamentEliteChapCfg> m_dictTextData = new Dictionary<string, CSTournamentEliteChapCfg>();

        static CSTournamentEliteChapCfg()
        {
            Load("Chapter/Tournament/Elite/TournamentEliteChapCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Skips row 0, and repeated IDs keep the last row. A missing column throws and halts
            // the rest of the load.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSTournamentEliteChapCfg CCFinDenseFog = new CSTournamentEliteChapCfg();

                CCFinDenseFog.m_sFieldID = TxtData[i]["关卡ID"];
                CCFinDenseFog.m_sIsLast = TxtData[i]["是否是本章最后一关"];
                CCFinDenseFog.m_sEnemyIcon = TxtData[i]["敌方头像"];
                CCFinDenseFog.m_sEnemyName = TxtData[i]["敌方姓名"];
                CCFinDenseFog.m_sEnemySkillDesc = TxtData[i]["敌方技能说明"];

                m_dictTextData[CCFinDenseFog.m_sFieldID] = CCFinDenseFog;
            }
        }
        public static CSTournamentEliteChapCfg GetData(string sFieldName)
        {
            // Unknown IDs give null, with nothing logged.
            if (!m_dictTextData.ContainsKey(sFieldName))
            {
                return null;
            }
            return m_dictTextData[sFieldName];
        }

        /// <summary>
        /// Uses ordinal equality, so only the exact cell text "是" yields true.
        /// </summary>
        public bool f_bIsLast { get { if (m_sIsLast != "是") return false; else return true; } }
        public string f_sEnemyIcon { get { return m_sEnemyIcon; } }
        public string f_sEnemyName { get { return m_sEnemyName; } }
        public string f_sEnemySkillDesc { get { return m_sEnemySkillDesc; } }





    }
}
