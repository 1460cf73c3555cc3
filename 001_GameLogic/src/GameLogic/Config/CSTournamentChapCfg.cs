/*
 * Per-stage data for normal tournament chapters from
 * "Chapter/Tournament/Normal/TournamentChapCfg". Each row, keyed by its stage ID string, gives the
 * enemy's icon, name, chapter boss and skill text, plus a flag marking the chapter's last stage.
 * GetData returns null for unknown IDs, and f_bIsLast turns the flag cell into a bool.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSTournamentChapCfg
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
        ///敌方章节Boss
        /// </summary>
        private string m_sChapterBoss;

        /// <summary>
        ///敌方技能说明
        /// </summary>
        private string m_sEnemySkillDesc;

        private static Dictionary<string, CSTournamentChapCfg> m_dictTextData = new Dictionary<string, CSTournamentChapCfg>();

        static CSTournamentChapCfg()
        {
            Load("Chapter/Tournament/Normal/TournamentChapCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Row 0 is skipped, and a repeated stage ID keeps the last row.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSTournamentChapCfg CCFinDenseFog = new CSTournamentChapCfg();

                CCFinDenseFog.m_sFieldID = TxtData[i]["关卡ID"];
                CCFinDenseFog.m_sIsLast = TxtData[i]["是否是本章最后一关"];
                CCFinDenseFog.m_sEnemyIcon = TxtData[i]["敌方头像"];
                CCFinDenseFog.m_sEnemyName = TxtData[i]["敌方姓名"];
                CCFinDenseFog.m_sChapterBoss = TxtData[i]["章节Boss"];
                CCFinDenseFog.m_sEnemySkillDesc = TxtData[i]["敌方技能说明"];

                m_dictTextData[CCFinDenseFog.m_sFieldID] = CCFinDenseFog;
            }
        }
        public static CSTournamentChapCfg GetData(string sFieldName)
        {
            // Returns null without logging, so callers must check the result before using it.
            if (!m_dictTextData.ContainsKey(sFieldName))
            {
                return null;
            }
            return m_dictTextData[sFieldName];
        }

        /// <summary>
        /// True only when the cell is exactly "是"; a blank cell, other text or added spaces all
        /// give false.
        /// </summary>
        public bool f_bIsLast { get { if (m_sIsLast != "是") return false; else return true; } }
        public string f_sEnemyIcon { get { return m_sEnemyIcon; } }
        public string f_sEnemyName { get { return m_sEnemyName; } }
        public string f_sChapterBoss { get { return m_sChapterBoss; } }
        public string f_sEnemySkillDesc { get { return m_sEnemySkillDesc; } }





    }
}
