/*
 * Loads stamina costs per activity when the class is first used, keyed by activity name, with
 * separate costs for a win and a loss. GetData returns null for an unknown name.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPlayerUseHPCfg
    {
        static private Dictionary<string, CSPlayerUseHPCfg> m_dictTextData;

        private string m_sIndex;                            //活动名称
        private string m_sActionType;                       //活动类型
        private int m_uWinNeedHPValue;                      //消耗体力血量
        private int m_FailNeedHPValue;                      //失败消耗的体力血量 

        static CSPlayerUseHPCfg()
        {
            m_dictTextData = new Dictionary<string, CSPlayerUseHPCfg>();
            Load("Item/Integral/PlayerUseHP");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPlayerUseHPCfg cfg = new CSPlayerUseHPCfg();

                // The activity name column is the lookup key for GetData.
                cfg.m_sIndex = lst[nRow]["活动名称"];
                cfg.m_sActionType = lst[nRow]["活动类型"];
                cfg.m_uWinNeedHPValue = int.Parse(lst[nRow]["胜利消耗体力值"]);
                cfg.m_FailNeedHPValue = int.Parse(lst[nRow]["失败消耗体力值"]);

                // A repeated activity name keeps the last row.
                m_dictTextData[cfg.m_sIndex] = cfg;
            }
        }

        /// <summary>
        /// Returns null for an unknown activity, so callers must check before reading costs.
        /// </summary>
        public static CSPlayerUseHPCfg GetData(string sIndex)
        {
            if (!m_dictTextData.ContainsKey(sIndex))
                return null;
            return m_dictTextData[sIndex];
        } 

        //property
        public int f_uWinNeedHPValue { get { return m_uWinNeedHPValue; } }
        public int f_FailNeedHPValue { get { return m_FailNeedHPValue; } }
    }
}
