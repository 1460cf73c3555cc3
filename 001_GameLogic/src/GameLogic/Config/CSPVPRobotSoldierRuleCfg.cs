/*
 * Loads the robot soldier rule table when the class is first used into two static dictionaries
 * keyed by the integer Index column. One holds the SoldierIndex cell parsed into an int array; the
 * other holds the raw SoldierType text. Both are exposed directly through properties, so callers
 * work on the same instances. The instance built for each row only carries values during the loop
 * and is not stored.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPVPRobotSoldierRuleCfg
    {
        private int m_uConfigId;
        private string m_sSoldierTypes;
        /// <summary>
        /// Index maps to parsed soldier indexes.
        /// </summary>
        static private Dictionary<int, int[]> m_dictTextData;
        //-----------------------------------------------------------------------
        //后台种类组Dic
        static private Dictionary<int,string> m_dictTextData1;

        public static Dictionary<int, string> DictTextData1
        {
            get { return CSPVPRobotSoldierRuleCfg.m_dictTextData1; }
        }

        public static Dictionary<int, int[]> DictTextData
        {
            get { return CSPVPRobotSoldierRuleCfg.m_dictTextData; }
        }
        //-----------------------------------------------------------------------
        static CSPVPRobotSoldierRuleCfg()
        {
            m_dictTextData = new Dictionary<int, int[]>();
            m_dictTextData1 = new Dictionary<int, string>();
            Load("Fight/PVPRobotSoldierRuleCfg");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPVPRobotSoldierRuleCfg cfg = new CSPVPRobotSoldierRuleCfg();
                cfg.m_uConfigId = int.Parse(lst[nRow]["Index"]);

                // The cell is expected to be wrapped, e.g. "[3,5,8]". Splitting gives "[3", "5",
                // "8]"; the first piece loses its first character and the last loses its last,
                // giving {3,5,8}. A one-entry cell "[4]" is a single piece, loses both, and gives
                // {4}.
                string[] SoldierIndexs = lst[nRow]["SoldierIndex"].Split(new char[] { ',' });
                int[] snewSoldierIndexs = new int[SoldierIndexs.Length];
                for (int i = 0; i < SoldierIndexs.Length; i++)
                {
                    if (i == 0)
                    {
                        SoldierIndexs[i] = SoldierIndexs[i].Remove(0, 1);
                    }
                    if (i == SoldierIndexs.Length - 1)
                    {
                        SoldierIndexs[i] = SoldierIndexs[i].Remove(SoldierIndexs[i].Length-1, 1);
                    }
                    snewSoldierIndexs[i] = int.Parse(SoldierIndexs[i]);
                }
                // Add throws if an Index repeats, including when Load runs again over the same
                // file.
                m_dictTextData.Add(cfg.m_uConfigId, snewSoldierIndexs);

                cfg.m_sSoldierTypes = lst[nRow]["SoldierType"];
                // The soldier type text is stored unsplit, exactly as in the cell.
                m_dictTextData1.Add(cfg.m_uConfigId, lst[nRow]["SoldierType"]);

            }
        }


    }
}
