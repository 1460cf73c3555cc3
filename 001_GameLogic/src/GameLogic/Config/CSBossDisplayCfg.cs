/*
 * Builds a lookup of boss display texts from a loaded text table, with one record per row keyed by
 * its level column. The static constructor runs Load once, before any member of the class is first
 * used. CanTriggerBossDisplay reports whether a key exists. GetData indexes the dictionary
 * directly, so it should only be called for keys that test true.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    /// <summary>
    /// 编辑器不识别英文逗号，故使用制表符
    /// </summary>
    class CSBossDisplayCfg
    {
        /// <summary>
        /// Shared by every instance and filled only by Load. Keys are the raw level strings,
        /// compared exactly and case-sensitively.
        /// </summary>
        static Dictionary<string, CSBossDisplayCfg> m_dictTextData = new Dictionary<string, CSBossDisplayCfg>();
        static CSBossDisplayCfg()
        {
            // Runs on first access to the type, so the dictionary is already filled when any
            // static method runs.
            Load("Chapter/BossDisplay/BossDisplayCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> out_dictTextData = CSCfgLoad.LoadTxtData(fileName);
            // Starts at 1, so the first entry of the loaded list never becomes a record. Each
            // column lookup below throws KeyNotFoundException if the table lacks that column,
            // which stops the load partway through.
            for (int i = 1; i < out_dictTextData.Count; ++i)
            {
                CSBossDisplayCfg data = new CSBossDisplayCfg();
            
                data.m_sFieldId = out_dictTextData[i]["关卡"];

                data.m_sDisplayName = out_dictTextData[i]["显示名字"];
                data.m_sDescription = out_dictTextData[i]["特征描述"];
                data.m_sIllnessDesc = out_dictTextData[i]["病症信息"];
                data.m_sBossPic = out_dictTextData[i]["贴图"];

                data.m_sSkillName = out_dictTextData[i]["增益技能名"];
                data.m_sDeSkillName = out_dictTextData[i]["减益技能名"];
                data.m_sSkill = out_dictTextData[i]["增益技能"];
                data.m_sDeSkill = out_dictTextData[i]["减益技能"];

                string key = data.m_sFieldId;
                // Indexer assignment means a later row with the same level replaces an earlier one
                // instead of throwing. A second call to Load adds to the existing entries and
                // replaces matching ones.
                m_dictTextData[key] = data;
            }
        }

        public static CSBossDisplayCfg GetData(string sFieldID)
        {
            // Throws KeyNotFoundException for an unknown key, unlike the null-returning GetData
            // methods of the other config classes.
            return m_dictTextData[sFieldID];
        }

        public static bool CanTriggerBossDisplay(string sName)
        {
            if (m_dictTextData.ContainsKey(sName) == true)
            {
                return true;
            }
            return false;
        }

        public string f_sBossDisplayName
        {
            get {
                return m_sDisplayName;
            }
        }
        public string f_sDescription
        {
            get { 
                return m_sDescription;
            }
        }
        public string f_sIllnessDesc
        {
            get {
                return m_sIllnessDesc;
            }
        }
        public string f_sBossPic
        {
            get {
                return m_sBossPic;
            }
        }
        public string f_sSkillName
        {
            get { 
                return m_sSkillName;
            }
        }
        public string f_sDeSkillName
        {
            get {
                return m_sDeSkillName;
            }
        }
        public string f_sSkill
        {
            get { 
                return m_sSkill;
            }
        }
        public string f_sDeSkill
        {
            get {
                return m_sDeSkill;
            }
        }

        string m_sFieldId;
        string m_sDisplayName;
        string m_sDescription;
        string m_sIllnessDesc;
        string m_sBossPic;
        string m_sSkillName;
        string m_sDeSkillName;
        string m_sSkill;
        string m_sDeSkill;
    }
}
