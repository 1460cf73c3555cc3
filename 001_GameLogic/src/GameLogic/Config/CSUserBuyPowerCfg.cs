/*
 * Loads stamina purchase prices when the class is first used, keyed by purchase count. Each entry
 * gives the diamond cost and the stamina gained.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSUserBuyPowerCfg
    {
        private int m_uCount;                          //购买次数
        private int m_uTicket;                         //钻石
        private int m_uPower;                          //体力

        static private Dictionary<int, CSUserBuyPowerCfg> m_dictTextData;

        static CSUserBuyPowerCfg()
        {
            m_dictTextData = new Dictionary<int, CSUserBuyPowerCfg>();
            Load("user/UserBuyPowerCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSUserBuyPowerCfg cfg = new CSUserBuyPowerCfg();
                cfg.m_uCount = int.Parse(lst[nRow]["次数"]);
                cfg.m_uTicket = int.Parse(lst[nRow]["钻石"]);
                cfg.m_uPower = int.Parse(lst[nRow]["体力"]);
                // A repeated count keeps the last row.
                m_dictTextData[cfg.m_uCount] = cfg;
            }
        }

        /// <summary>
        /// uLevel is used as the purchase count. A count missing from the table throws
        /// KeyNotFoundException, so callers must stay within the configured counts.
        /// </summary>
        public static CSUserBuyPowerCfg GetData(int uLevel)
        {
            return m_dictTextData[uLevel];
        }  

        //property
        public int f_uTicket { get { return m_uTicket; } }
        public int f_uPower  { get { return m_uPower; } }
    }
}
