/*
 * Reads dialog trigger settings from Guide/DialogTriggerCfg the first time the type is used. It
 * stores the start and end dialog names per level, and keeps a separate flat list of one column
 * from every row. The Has queries check that a level is configured and, for the start or end
 * dialog, that its text is not empty. GetData returns the shared cached object, and its setters
 * change what later queries see.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    internal class CSDialogTriggerCfg
    {
        private string m_sFieldName;
        private string m_sStartDialog;
        private string m_sEndDialog;

        /// <summary>
        /// Keyed by the level column, so a duplicate level keeps its last row.
        /// </summary>
        private static Dictionary<string, CSDialogTriggerCfg> m_dictTextData = new Dictionary<string, CSDialogTriggerCfg>();
        /// <summary>
        /// Filled in file order with one entry per row, including duplicates and blank cells, and
        /// not tied to the dictionary keys. Calling Load again appends to it rather than replacing
        /// it.
        /// </summary>
        private static List<string> m_lstEndCommunication = new List<string>();
        static CSDialogTriggerCfg()
        {
            Load("Guide/DialogTriggerCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = (GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName));
            for (int i = 1; i < list.Count; ++i)
            {
                CSDialogTriggerCfg oTextData = new CSDialogTriggerCfg();

                oTextData.m_sFieldName = list[i]["关卡"];
                oTextData.m_sStartDialog = list[i]["开始对话"];
                oTextData.m_sEndDialog = list[i]["结束对话"];
                m_lstEndCommunication.Add(list[i]["关卡结束对话"]);

                m_dictTextData[oTextData.m_sFieldName] = oTextData;
            }
        }

        public static CSDialogTriggerCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            return m_dictTextData[sName];
        }

        /// <summary>
        /// True for any configured level, even if both of its dialog cells are empty.
        /// </summary>
        public static bool HasStoryLine(string sFieldName)
        {
            return m_dictTextData.ContainsKey(sFieldName);
        }

        public static bool HasStartDialog(string sFieldName)
        {
            if (m_dictTextData.ContainsKey(sFieldName) && m_dictTextData[sFieldName].m_sStartDialog != "")
            {
                return true;
            }
            return false;
        }

        public static bool HasEndDialog(string sFieldName)
        {
            if (m_dictTextData.ContainsKey(sFieldName) && m_dictTextData[sFieldName].f_sEndDialog != "")
            {
                return true;
            }
            return false;
        }

        public static List<string> f_lstEndCommunication
        {
            get { return m_lstEndCommunication; }
        }

        /// <summary>
        /// Setting either dialog changes the shared cached object, so HasStartDialog and
        /// HasEndDialog answer from the new value afterwards.
        /// </summary>
        public string f_sStartDialog
        {
            get { return m_sStartDialog; }
            set { m_sStartDialog = value; }
        }

        public string f_sEndDialog
        {
            get { return m_sEndDialog; }
            set { m_sEndDialog = value; }
        }
    }
}
