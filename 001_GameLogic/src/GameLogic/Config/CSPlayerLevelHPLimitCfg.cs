/*
 * Loads, when the class is first used, the stamina cap and the stamina gained on level-up for each
 * player level, keyed by player level.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPlayerLevelHPLimitCfg
    {
        static private Dictionary<int, CSPlayerLevelHPLimitCfg> m_dictTextData;
        
        private int m_uIndex;                           //玩家等级
        private int m_uHPLimit;                         //体力上限
        private int m_uUpLevelAddHP;                    //升级增加体力值

        static CSPlayerLevelHPLimitCfg()
        {
            m_dictTextData = new Dictionary<int, CSPlayerLevelHPLimitCfg>();
            Load("Item/Integral/PlayerLevelHPLimitCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPlayerLevelHPLimitCfg cfg = new CSPlayerLevelHPLimitCfg();

                cfg.m_uIndex = int.Parse(lst[nRow]["玩家等级"]);
                cfg.m_uHPLimit = int.Parse(lst[nRow]["体力上限"]);
                cfg.m_uUpLevelAddHP = int.Parse(lst[nRow]["升级增加体力"]);

                // A repeated level overwrites the earlier row.
                m_dictTextData[cfg.m_uIndex] = cfg;
            }
        }

        /// <summary>
        /// Has no containment check, so an unconfigured level throws KeyNotFoundException instead
        /// of returning null.
        /// </summary>
        public static CSPlayerLevelHPLimitCfg GetData(int uIndex)
        {
            return m_dictTextData[uIndex];
        } 

        //property
        public int f_uPlayerHPLimit { get { return m_uHPLimit; } }
        public int f_uUpLevelAddHP { get { return m_uUpLevelAddHP; } }
    }
}
