/*
 * Loads a key/value table when the class is first used, keeping one row object per key. GetData
 * returns that row or null. The value stays as text and is parsed to float only when f_fPVPValue
 * is read.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSPVPValueCfg
    {
        static Dictionary<string, CSPVPValueCfg> m_dictTextData;

        private string m_sPVPKey;
        private string m_sPVPValue;
        //-----------------------------------------------------------------------
        static CSPVPValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSPVPValueCfg>();
            Load("Fight/PVPValue");
        }
        //-----------------------------------------------------------------------
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);

            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSPVPValueCfg cfg = new CSPVPValueCfg();
                cfg.m_sPVPKey = lst[nRow]["键值"];
                cfg.m_sPVPValue = lst[nRow]["数值"];

                // Assignment by indexer, so a repeated key keeps the last row and does not throw.
                m_dictTextData[cfg.m_sPVPKey] = cfg;
            }
        }
        //property
        public string f_sPVPKey { get { return m_sPVPKey; } }
        public string s_sPVPValue { get { return m_sPVPValue; } }
        /// <summary>
        /// Parses on every read and throws FormatException when the text is not a number.
        /// s_sPVPValue gives the raw text.
        /// </summary>
        public float f_fPVPValue { get { return float.Parse(m_sPVPValue); } }

        public static CSPVPValueCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
                return null;

            return m_dictTextData[sName];
        }



    }
}
