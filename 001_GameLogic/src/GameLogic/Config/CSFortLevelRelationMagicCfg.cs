/*
 * Loads one record per fortress level from "Fight/Fort/FortTechRelationMPCfg", each holding MP
 * recovery per second, extra MP, MP cost and MP carried. The records are keyed by level and
 * fetched with GetData. The static constructor fills the table before first use.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 配置表格读取 堡垒等级与法力数值和获得MP值 对应读取类
    /// </summary>
    internal class CSFortLevelRelationMagicCfg
    {
        /// <summary> 堡垒等级 </summary>
        private int m_uLevel;
        /// <summary> 每秒恢复MP量 </summary>
        private int m_uSecondRecover;
        /// <summary> 额外获得MP量 </summary>
        private int m_uExtraValue;
        /// <summary> 消耗MP量 </summary>
        private int m_uConsumeValue;
        /// <summary> 携带MP量 </summary>
        private int m_uMaxMP;


        /// <summary>
        /// Keyed by the Level column.
        /// </summary>
        private static Dictionary<int, CSFortLevelRelationMagicCfg> m_dictTextData;
        static CSFortLevelRelationMagicCfg()
        {
            m_dictTextData = new Dictionary<int, CSFortLevelRelationMagicCfg>();
            Load("Fight/Fort/FortTechRelationMPCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> iResult = CSCfgLoad.LoadTxtData(fileName);
            // Row 0 is skipped. Each cell goes through int.Parse, so a blank or non-numeric cell
            // throws FormatException and stops the load partway.
            for (int i = 1; i < iResult.Count; i++)
            {
                CSFortLevelRelationMagicCfg val = new CSFortLevelRelationMagicCfg();
                val.m_uLevel = int.Parse(iResult[i]["Level"]);
                val.m_uSecondRecover = int.Parse(iResult[i]["SecondRecover"]);
                val.m_uExtraValue = int.Parse(iResult[i]["ExtraValue"]);
                val.m_uConsumeValue = int.Parse(iResult[i]["ConsumeValue"]);
                val.m_uMaxMP = int.Parse(iResult[i]["MaxMP"]);
                // A level that appears twice keeps the later row.
                m_dictTextData[val.m_uLevel] = val;
            }
        }

        /// <summary>
        /// Plain indexer lookup, so a level with no row throws KeyNotFoundException.
        /// </summary>
        public static CSFortLevelRelationMagicCfg GetData(int level)
        {
            return m_dictTextData[level];
        }

        public int f_uLevel { get { return m_uLevel; } }
        public int f_uSecondRecover { get { return m_uSecondRecover; } }
        public int f_uExtraValue { get { return m_uExtraValue; } }
        public int f_uConsumeValue { get { return m_uConsumeValue; } }
        public int f_uMaxMP { get { return m_uMaxMP; } }
    }
}
