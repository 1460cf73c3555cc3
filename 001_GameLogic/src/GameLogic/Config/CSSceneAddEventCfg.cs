/*
 * Loads a table from stage ID to event name when the class is first used. GetData returns the row
 * for a stage, or null.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSceneAddEventCfg
    {
        private string m_sSceneID;                     //关卡ID
        private string m_sEventName;                   //事件名称

        static Dictionary<string, CSSceneAddEventCfg> m_dictTextData;
        //-----------------------------------------------------------------------
        static CSSceneAddEventCfg()
        {
            m_dictTextData = new Dictionary<string, CSSceneAddEventCfg>();
            Load("Scene/Award/SceneAddEvent");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSSceneAddEventCfg cfg = new CSSceneAddEventCfg();
                cfg.m_sSceneID = lst[nRow]["关卡ID"];
                cfg.m_sEventName = lst[nRow]["事件名称"];
                
                // Each stage holds one event, so a later row for the same stage replaces the
                // earlier one.
                m_dictTextData[cfg.m_sSceneID] = cfg;
            }
        }
        //property
        public string f_sSceneID { get { return m_sSceneID; } }
        public string f_sEventName { get { return m_sEventName; } }

        /// <summary>
        /// Returns null for an unknown stage ID.
        /// </summary>
        public static CSSceneAddEventCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
                return null;

            return m_dictTextData[sName];
        }

    }
}
