/*
 * Loads action-event rows once, from the static constructor, into a static name-keyed map holding
 * each event's type and parameter string. GetData returns the whole entry, and GetLstData splits
 * the parameter into its comma-separated parts. Both return null for an unknown name, and a
 * repeated name keeps its last row.
 */
namespace GameLogic.Config
{
    using System;
    using System.Collections.Generic;

    internal class CSActionEventCfg
    {
        private string m_sActionEventName;
        private string m_sActionEventType;
        private string m_sActionEventValue;
        private static Dictionary<string, CSActionEventCfg> m_dictTextData;

        static CSActionEventCfg()
        {
            m_dictTextData = new Dictionary<string, CSActionEventCfg>();
            Load("Guide/ActionEvent");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSActionEventCfg item = new CSActionEventCfg();
                item.m_sActionEventName = list[i]["事件名称"];
                item.m_sActionEventType = list[i]["事件类型"];
                item.m_sActionEventValue = list[i]["事件参数"];
                // A parameter containing a comma loses its first and last characters, so "(x,y)"
                // is stored as "x,y". A value without a comma is kept whole.
                if (item.m_sActionEventValue.Contains(","))
                {
                    item.m_sActionEventValue = item.m_sActionEventValue.Substring(1, item.m_sActionEventValue.Length - 2);
                }
                m_dictTextData[item.m_sActionEventName] = item;
            }
        }

        public string f_sActionEventName =>
            m_sActionEventName;

        public string f_sActionEventType =>
            m_sActionEventType;

        public string f_sActionEventValue =>
            m_sActionEventValue;

        public static CSActionEventCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            return m_dictTextData[sName];
        }

        public static List<string> GetLstData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            string s = m_dictTextData[sName].f_sActionEventValue;
            // Without a comma, the result is a one-element list holding the whole value. For
            // example, "a,b" gives ["a","b"] and "a" gives ["a"].
            string[] strArray = s.Split(new char[] { ',' });
            List<string> list = new List<string>();
            for (int i = 0; i < strArray.Length; i++)
            {
                list.Add(strArray[i]);
            }
            return list;
        }
    }
}
