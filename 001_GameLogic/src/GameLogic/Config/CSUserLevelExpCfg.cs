/*
 * Player level table from "user/UserLevelExpCfg", keyed by level and loaded once by the static
 * constructor. Each row holds the experience needed to level up, a money reward and a soldier
 * experience value.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSUserLevelExpCfg
    {
        private int m_uLevel;//等级
        private int m_uNeedExp;//升级经验值
        private int m_uAwardMoney;//奖励金钱
        private int m_uSoldierExp;//兵种经验

        private static Dictionary<int, CSUserLevelExpCfg> m_dictTextData =
        new Dictionary<int, CSUserLevelExpCfg>();

        static CSUserLevelExpCfg()
        {
            Load("user/UserLevelExpCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Every column is int-parsed, so a blank or decimal cell throws and stops the load. A
            // repeated level keeps the last row.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSUserLevelExpCfg CSSoldierLevelUpCfg = new CSUserLevelExpCfg();
                CSSoldierLevelUpCfg.m_uLevel = int.Parse(TxtData[i]["等级"]);
                CSSoldierLevelUpCfg.m_uNeedExp = int.Parse(TxtData[i]["升级经验值"]);
                CSSoldierLevelUpCfg.m_uAwardMoney = int.Parse(TxtData[i]["奖励金钱"]);
                CSSoldierLevelUpCfg.m_uSoldierExp = int.Parse(TxtData[i]["兵种经验"]);

                m_dictTextData[CSSoldierLevelUpCfg.m_uLevel] = CSSoldierLevelUpCfg;
            }
        }

        /// <summary>
        /// A level with no row, such as one past the end of the table, throws KeyNotFoundException,
        /// so callers must stay within the loaded levels.
        /// </summary>
        public static CSUserLevelExpCfg GetData(int uLevel)
        {
            return m_dictTextData[uLevel];
        }


        public int f_uLevel{ get { return m_uLevel; } }
        public int f_uNeedExp { get { return m_uNeedExp; } }
        public int f_uAwardMoney { get { return m_uAwardMoney; } }





    }
}
