/*
 * Loads named refresh-time strings when the class is first used. As a side effect, every time
 * whose name contains "BallAward" is trimmed and appended to CSBallGameMgr's reset-award list.
 * GetData logs an error and returns null for unknown names.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;
using GameLogic.Scene.BattleScene.Activities;

namespace GameLogic.Config
{
    class CSRefreshTimeCfg
    {
        private string m_sRefreshName;
        private string m_sRefreshTime;

        private static Dictionary<string, CSRefreshTimeCfg> m_dictTextData;
        //-----------------------------------------------------------------------
        static CSRefreshTimeCfg()
        {
            m_dictTextData = new Dictionary<string, CSRefreshTimeCfg>();
            Load("refresh/RefreshTime");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSRefreshTimeCfg cfg = new CSRefreshTimeCfg();
                cfg.m_sRefreshName = lst[nRow]["RefreshName"];
                cfg.m_sRefreshTime = lst[nRow]["RefreshTime"];
                if (cfg.m_sRefreshName.Contains("BallAward"))
                {
                    // Substring(1, Length - 3) drops the first character and the last two. A
                    // 3-character cell gives an empty string, and a shorter one throws. A second
                    // Load appends these entries again.
                    CSBallGameMgr._lstResetAwardTime.Add(cfg.m_sRefreshTime.Substring(1, cfg.m_sRefreshTime.Length - 3));
                }
                // A repeated name keeps the last row.
                m_dictTextData[cfg.m_sRefreshName] = cfg;
            }
        }
        //property
        public string Time { get { return m_sRefreshTime; } }
        /// <summary>
        /// Looks up by exact name. A miss is logged as an error and returns null.
        /// </summary>
        public static CSRefreshTimeCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("CSRefreshTimeCfg中不存在该索引：" + sName);
                return null;
            }
            return m_dictTextData[sName];
        }

    }
}
