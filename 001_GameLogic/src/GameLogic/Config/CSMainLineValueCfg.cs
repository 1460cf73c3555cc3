/*
 * Loads name-to-number pairs from "Scene/MainLineValueCfg" into a static dictionary the first time
 * the class is used. GetData then returns one entry by name, and num or f_fNum read its value.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSMainLineValueCfg
    {
        private string m_sName;//路线存储
        private float m_fContent;//值

        private static Dictionary<string, CSMainLineValueCfg> m_dictTextData
            = new Dictionary<string, CSMainLineValueCfg>();

        static CSMainLineValueCfg()
        {
            Load("Scene/MainLineValueCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Starts at index 1, so the first row LoadTxtData returns is never read. A later row
            // with the same Name replaces an earlier one.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSMainLineValueCfg CSMainLineCfg = new CSMainLineValueCfg();

                CSMainLineCfg.m_sName = TxtData[i]["Name"];
                CSMainLineCfg.m_fContent = float.Parse(TxtData[i]["Value"]);

                m_dictTextData[CSMainLineCfg.m_sName] = CSMainLineCfg;
            }
        }

        /// <summary>
        /// The cast truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public int num { get { return (int)m_fContent; } }
        public float f_fNum { get { return m_fContent; } }

        public static CSMainLineValueCfg GetData(string sName)
        {
            // An unknown name logs an error and returns null instead of throwing, so callers must
            // check the result before reading num.
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("CSBattleValueCfg中不存在该索引：" + sName);
                return null;
            }

            return m_dictTextData[sName];
        }



    }
}
