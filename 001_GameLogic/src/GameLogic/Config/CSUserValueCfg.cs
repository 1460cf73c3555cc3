/*
 * Loads named user settings as text when the class is first used. f_uNum and f_fNum parse the text
 * again on every read, and GetData logs an error and returns null for unknown names.
 */
using System.Collections.Generic;
using GameEngine.Loader;
using UnityEngine;

namespace GameLogic.Config
{
    class CSUserValueCfg
    {
        private string m_sName;                     
        private string m_sContent;   

        static private Dictionary<string, CSUserValueCfg> m_dictTextData;

        static CSUserValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSUserValueCfg>();
            Load("user/UserValueCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> lst = CSCfgLoad.LoadTxtData(fileName);
            for (int nRow = 1; nRow < lst.Count; ++nRow)
            {
                CSUserValueCfg cfg = new CSUserValueCfg();
                cfg.m_sName = lst[nRow]["Name"];
                cfg.m_sContent = lst[nRow]["Value"];
                // A repeated name keeps the last row.
                m_dictTextData[cfg.m_sName] = cfg;
            }
        }

        //property
        public string f_sContent { get { return m_sContent; } }
        /// <summary>
        /// Throws FormatException when the text is not an integer. A value such as "1.5" needs
        /// f_fNum instead.
        /// </summary>
        public int f_uNum { get { return int.Parse(m_sContent); } }
        public float f_fNum { get { return float.Parse(m_sContent); } }

        /// <summary>
        /// Looks up by exact name. A miss is logged as an error and returns null.
        /// </summary>
        public static CSUserValueCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("UserValueCfg中不存在该索引：" + sName);
                return null;
            }
            return m_dictTextData[sName];
        }
    }
}
