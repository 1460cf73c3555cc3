/*
 * Loads skill-point purchase prices when the class is first used, keyed by purchase count. Each
 * entry gives the diamond cost and the skill points gained.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSUserBuySkillPointCfg
    {
        private int m_uCount;                          //购买次数
        private int m_uTicket;                         //钻石
        private int m_uSkillPoint;                     //技能点

        static private Dictionary<int, CSUserBuySkillPointCfg> m_dictTextData;

        static CSUserBuySkillPointCfg()
        {
            m_dictTextData = new Dictionary<int, CSUserBuySkillPointCfg>();
            Load("user/UserBuySkillPointCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSUserBuySkillPointCfg cfg = new CSUserBuySkillPointCfg();
                cfg.m_uCount = int.Parse(lst[nRow]["次数"]);
                cfg.m_uTicket = int.Parse(lst[nRow]["钻石"]);
                cfg.m_uSkillPoint = int.Parse(lst[nRow]["技能点"]);
                // A repeated count keeps the last row.
                m_dictTextData[cfg.m_uCount] = cfg;
            }
        }

        /// <summary>
        /// uLevel is used as the purchase count. A count missing from the table returns null,
        /// unlike CSUserBuyPowerCfg.GetData, which throws.
        /// </summary>
        public static CSUserBuySkillPointCfg GetData(int uLevel)
        {
            if(m_dictTextData.ContainsKey(uLevel))
                return m_dictTextData[uLevel];
            return null;
        }

      

        //property
        public int f_uTicket      { get { return m_uTicket; } }
        public int f_uSkillPoint  { get { return m_uSkillPoint; } }
    }
}
