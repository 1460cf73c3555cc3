/*
 * Loads guide messages keyed by trigger text when the class is first used into a dictionary that
 * DictTextData exposes directly. Callers therefore read and can change the same instance.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSTemporaryGuideCfg
    {

        private static Dictionary<string, string> m_dictTextData;
        public static string currentEndChapter = "";
        public static Dictionary<string, string> DictTextData
        {
            get { return CSTemporaryGuideCfg.m_dictTextData; }
        }
        //-----------------------------------------------------------------------
        static CSTemporaryGuideCfg()
        {
            m_dictTextData = new Dictionary<string, string>();
            Load("Guide/TemporaryGuideCfg");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                string sEvent = lst[nRow]["指引触发时机"];
                string sMessage = lst[nRow]["提示内容"];
                // Add throws on a repeated trigger, which also makes a second Load call fail on
                // its first row.
                m_dictTextData.Add(sEvent, sMessage);
            }
        }
    }
}
