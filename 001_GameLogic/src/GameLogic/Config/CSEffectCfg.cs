/*
 * Loads the effect table and groups its rows by magic effect tag, so that one tag maps to an
 * ordered list of operation names. GetData returns that list, or null for an unknown tag, and
 * CSMagicEffect turns each name into an operation object.
 */
using System.Collections.Generic;
using GameEngine.Loader;
namespace GameLogic.Config
{
    class CSEffectCfg
    {
        private string m_sMagicEffectName;       //效果标签
        public string f_sEffectTag
        {
            get { return m_sMagicEffectName; }
        }
        private string m_sMOPName;               //效果名字
        public string f_sMOPName
        {
            get { return m_sMOPName; }
        }

 
        /// <summary>
        /// Each list keeps its rows in file order; several rows with one tag are appended rather
        /// than replaced.
        /// </summary>
        static Dictionary<string, List<CSEffectCfg>> m_dictTextData;//文本数据  

        static CSEffectCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSEffectCfg>>();
            Load("Fight/Skill/Effect/EffectCfg"); //常量数据文件AssetBundle/Fight/Skill/Effect/EffectCfg
        }
        /// <summary>
        /// 读取TXT数据标
        /// </summary>
        public static void Load(string fileName)
        {

            List<Dictionary<string, string>> readString = CSCfgLoad.LoadTxtData(fileName);

            // Starts at 1, so the first loaded row is never stored.
            for (int i = 1; i < readString.Count; i++)
            {
                CSEffectCfg cfg = new CSEffectCfg();

                cfg.m_sMagicEffectName = readString[i]["sMagicEffectName"];
                cfg.m_sMOPName = readString[i]["sMOPName"];

                if (!m_dictTextData.ContainsKey(cfg.m_sMagicEffectName))
                {
                    m_dictTextData[cfg.m_sMagicEffectName] = new List<CSEffectCfg>();
                }
                m_dictTextData[cfg.m_sMagicEffectName].Add(cfg);
            }
        }
        /// <summary>
        /// Returns the cached list itself, so a caller that changes it changes the cache.
        /// </summary>
        public static List<CSEffectCfg> GetData(string sName)
        {
            if (m_dictTextData.ContainsKey(sName))
            {
                return m_dictTextData[sName];
            }
            return null;
        }
    }
}
