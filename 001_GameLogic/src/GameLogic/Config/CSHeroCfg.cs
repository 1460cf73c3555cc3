/*
 * Holds hero config rows keyed by name. The static constructor loads the HeroCfg table into a
 * shared dictionary the first time the class is used. GetData then looks rows up by name and
 * throws KeyNotFoundException for a name that was never loaded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.Config
{
    /// <summary>
    /// (自动生成，请不要修改此文件) 武将配置
    /// </summary>
    public class CSHeroCfg
    {
        string m_sName;
        string m_sPrefabName;
        int m_uHP;

        static Dictionary<string, CSHeroCfg> m_dictTextData;

        static CSHeroCfg()
        {
            m_dictTextData = new Dictionary<string, CSHeroCfg>();
            Load("HeroCfg");
        }

        //////////////////////////////////////////////////////////////////////////
        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> dataArray = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            // Row 0 is skipped, so only rows from index 1 onward become entries.
            for (int i = 1; i < dataArray.Count; ++i)
            {
                CSHeroCfg data = new CSHeroCfg();
                data.m_sName = dataArray[i]["sName"];
                data.m_sPrefabName = dataArray[i]["sPrefabName"];
                data.m_uHP = int.Parse(dataArray[i]["uHP"]);
                // A later row with the same sName replaces the earlier one. Calling Load again
                // adds to the existing entries rather than clearing them.
                m_dictTextData[dataArray[i]["sName"]] = data;
            }
        }

        public string name { get { return m_sName; } }
        public string prefabName { get { return m_sPrefabName; } }
        public int HP { get { return m_uHP; } }

        public static CSHeroCfg GetData(string sName)
        {
            return m_dictTextData[sName];
        }
    };
}
