/*
 * Gold purchase table from "user/UserBuyGoldCfg". For each purchase count it stores the diamond
 * cost and the gold received, keyed by that count, and GetData returns the row.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSUserBuyGoldCfg
    {
        private int m_uCount;//购买次数
        private int m_uTicket;//钻石
        private int m_uGold;//金币

        private static Dictionary<int, CSUserBuyGoldCfg> m_dictTextData =
        new Dictionary<int, CSUserBuyGoldCfg>();

        static CSUserBuyGoldCfg()
        {
            Load("user/UserBuyGoldCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Skips row 0, and a repeated count keeps the last row. All three cells must be
            // integers or loading throws.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSUserBuyGoldCfg CSGoldCfg = new CSUserBuyGoldCfg();
                CSGoldCfg.m_uCount = int.Parse(TxtData[i]["次数"]);
                CSGoldCfg.m_uTicket = int.Parse(TxtData[i]["钻石"]);
                CSGoldCfg.m_uGold = int.Parse(TxtData[i]["金币"]);
                

                m_dictTextData[CSGoldCfg.m_uCount] = CSGoldCfg;
            }
        }

        /// <summary>
        /// The argument is matched against the purchase-count column, and a count with no row
        /// throws KeyNotFoundException.
        /// </summary>
        public static CSUserBuyGoldCfg GetData(int uLevel)
        {
            return m_dictTextData[uLevel];
        }


        public int f_uTicket{get{return m_uTicket;}}
        public int f_uGold{get{return m_uGold;}}





    }
}
