/*
 * Maps a completed-task count to an award ID taken from the daily-task box table. GetAward
 * resolves that ID through CSDayTaskAwardCfg.GetAward. GetData returns null for a count that is
 * not in the table, while GetAward indexes directly and throws KeyNotFoundException.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSDayTaskBoxCfg
    {
        static Dictionary<int, CSDayTaskBoxCfg> m_dictTextData = new Dictionary<int, CSDayTaskBoxCfg>();
        static CSDayTaskBoxCfg()
        {
            Load("DayTask/DayTaskBoxCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSDayTaskBoxCfg data = new CSDayTaskBoxCfg();

                // Only counts listed in the table have entries; counts in between are absent, not
                // rounded to a nearby entry.
                data.m_uCompleteNum = int.Parse(out_dictTextData[i]["完成数量"]);
                data.m_sAward = out_dictTextData[i]["奖励"];

                // A later row with the same count replaces the earlier one.
                m_dictTextData[data.m_uCompleteNum] = data;
            }
        }

        public static CSDayTaskBoxCfg GetData(int uCompleteNum)
        {
            if (m_dictTextData.ContainsKey(uCompleteNum))
            {
                return m_dictTextData[uCompleteNum];
            }
            return null;
        }

        public static Dictionary<string, int> GetAward(int uNum)
        {
            // Two lookups happen here, and either one throws KeyNotFoundException when its key is
            // missing.
            return CSDayTaskAwardCfg.GetAward(m_dictTextData[uNum].f_sAward);

        }

        public string f_sAward
        {
            get { return m_sAward; }
        }

        int m_uCompleteNum;
        string m_sAward;
    }
}
