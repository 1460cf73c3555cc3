/*
 * Name-to-number table of skill values from "Fight/Skill/SkillValueCfg", loaded once by the static
 * constructor. GetData returns an entry, and num or f_fNum give its value.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSSkillValueCfg
    {
        private string m_sName;//实际设置中想为技能添加的任何数值信息 
        private float m_fContent;//值

        private static Dictionary<string, CSSkillValueCfg> m_dictTextData
            = new Dictionary<string, CSSkillValueCfg>();

        static CSSkillValueCfg()
        {
            Load("Fight/Skill/SkillValueCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            // Skips row 0, and duplicate names keep the last value. Value must parse as a float or
            // loading throws.
            for (int i = 1; i < TxtData.Count; i++)
            {
                CSSkillValueCfg CSSkillValueCfg = new CSSkillValueCfg();

                CSSkillValueCfg.m_sName = TxtData[i]["Name"];
                CSSkillValueCfg.m_fContent = float.Parse(TxtData[i]["Value"]);

                m_dictTextData[CSSkillValueCfg.m_sName] = CSSkillValueCfg;
            }
        }

        /// <summary>
        /// Truncates toward zero, so 3.7 gives 3.
        /// </summary>
        public int num { get { return (int)m_fContent; } }
        public float f_fNum { get { return m_fContent; } }

        public static CSSkillValueCfg GetData(string sName)
        {
            // Logs an error and returns null for an unknown name, so callers must handle null.
            if (!m_dictTextData.ContainsKey(sName))
            {
                Debug.LogError("CSSkillValueCfg中不存在该索引：" + sName);
                return null;
            }

            return m_dictTextData[sName];
        }



    }
}
