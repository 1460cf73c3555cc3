/*
 * Loads daily-task definitions keyed by task name. Award queries are forwarded to
 * CSDayTaskAwardCfg using each task's award column. GetData returns null for unknown names.
 * GetAward and GetAwardItem index directly, so they throw KeyNotFoundException for an unknown task
 * or award ID.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSDayTaskCfg
    {
        static Dictionary<string, CSDayTaskCfg> m_dictTextData = new Dictionary<string, CSDayTaskCfg>();
        static CSDayTaskCfg()
        {
            Load("DayTask/DayTaskCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSDayTaskCfg data = new CSDayTaskCfg();

                data.m_sTaskName = out_dictTextData[i]["任务名称"];
                data.m_sTaskContent = out_dictTextData[i]["内容"];
                data.m_sAward = out_dictTextData[i]["奖励"];
                // A non-numeric count throws FormatException and stops the load at that row.
                data.m_uTaskNum = int.Parse(out_dictTextData[i]["次数"]);
                // Only exactly 1 gives true; 0, 2 or any other number gives false. Non-numeric
                // text throws FormatException.
                data.m_bShowBubble = int.Parse(out_dictTextData[i]["是否显示奖励气泡"]) == 1 ? true : false;

                // A later row with the same task name replaces the earlier one.
                m_dictTextData[data.m_sTaskName] = data;
            }
        }

        public static CSDayTaskCfg GetData(string sTaskName)
        {
            if (m_dictTextData.ContainsKey(sTaskName))
            {
                return m_dictTextData[sTaskName];
            }
            return null;
        }

        public static Dictionary<string, int> GetAward(string sTaskName)
        {
            return CSDayTaskAwardCfg.GetAward(m_dictTextData[sTaskName].f_sAward);

        }

        public static List<string> GetAwardItem(List<string> lstAward, string sTaskName)
        {
            // Returns the list instance it was given, with any qualifying award items appended.
            return CSDayTaskAwardCfg.GetAwardItem(lstAward, m_dictTextData[sTaskName].f_sAward);

        }

        public string f_sTaskContent
        {
            get { return m_sTaskContent; }
        }
        public int f_uTaskNum
        {
            get { return m_uTaskNum; }
        }
        public string f_sAward
        {
            get { return m_sAward; }
        }
        public bool f_bShowBubble
        {
            get { return m_bShowBubble;}
        }

        string m_sTaskName;
        string m_sTaskContent;
        string m_sAward;
        int m_uTaskNum;
        bool m_bShowBubble;
    }
}
