/*
 * Loads the guide-trigger table once into a static dictionary that maps the value read into
 * m_sFieldName to the record naming its guide.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    internal class CSGuideTriggerCfg
    {
        private string m_sFieldName;
        private string m_sGuideName;
        private static Dictionary<string, CSGuideTriggerCfg> m_dictTextData;

        static CSGuideTriggerCfg()
        {
            CSGuideTriggerCfg.m_dictTextData = new Dictionary<string, CSGuideTriggerCfg>();
            CSGuideTriggerCfg.Load("Guide/GuideTriggerCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            // Row 0 from LoadTxtData is skipped, as in the other tables.
            for (int i = 1; i < list.Count; i++)
            {
                CSGuideTriggerCfg cSGuideTriggerCfg = new CSGuideTriggerCfg();
                cSGuideTriggerCfg.m_sFieldName = list[i]["关卡"];
                cSGuideTriggerCfg.m_sGuideName = list[i]["指引"];
                // Duplicate keys keep the last row.
                CSGuideTriggerCfg.m_dictTextData[cSGuideTriggerCfg.m_sFieldName] = cSGuideTriggerCfg;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a key with no row; check f_dictTextData first when the
        /// key may be absent.
        /// </summary>
        public static CSGuideTriggerCfg GetData(string sName)
        {
            return CSGuideTriggerCfg.m_dictTextData[sName];
        }

        /// <summary>
        /// Exposes the live dictionary, so callers can enumerate or alter the loaded data directly.
        /// </summary>
        public static Dictionary<string, CSGuideTriggerCfg> f_dictTextData
        {
            get
            {
                return CSGuideTriggerCfg.m_dictTextData;
            }
        }

        /// <summary>
        /// The setters change the shared record that every later GetData caller receives.
        /// </summary>
        public string f_sFieldName
        {
            get
            {
                return this.m_sFieldName;
            }
            set
            {
                this.m_sFieldName = value;
            }
        }

        public string f_sGuideName
        {
            get
            {
                return this.m_sGuideName;
            }
            set
            {
                this.m_sGuideName = value;
            }
        }
    }
}
