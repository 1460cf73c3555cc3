/*
 * Loads a name-to-number table once, from the static constructor, and serves each value as a float
 * or as a truncated int. Unknown names log an error and return null.
 */
namespace GameLogic.Config
{
    using GameEngine.Loader;
    using System.Collections.Generic;
    using UnityEngine;

    internal class CSActivitiesValueCfg
    {
        private string m_sName;
        private float m_fContent;
        private static Dictionary<string, CSActivitiesValueCfg> m_dictTextData;

        static CSActivitiesValueCfg()
        {
            m_dictTextData = new Dictionary<string, CSActivitiesValueCfg>();
            Load("Activities/ActivitiesValueCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSActivitiesValueCfg item = new CSActivitiesValueCfg();
                item.m_sName = list[i]["Name"];
                item.m_fContent = float.Parse(list[i]["Value"]);
                // A repeated name keeps the last row's value.
                m_dictTextData[item.m_sName] = item;
            }
        }

        /// <summary>
        /// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        public int num =>
            ((int)m_fContent);

        public float f_fNum =>
            m_fContent;

        public static CSActivitiesValueCfg GetData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("ActivitiesValueCfg中不存在该索引：" + sName);
                return null;
            }
            return m_dictTextData[sName];
        }
    }
}
