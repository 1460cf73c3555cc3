/*
 * Loads action-limit rows once, from the static constructor. It groups them by limit name in a
 * static map, so each name can carry several type/condition/value entries in file order.
 * GetLstData hands back the stored list, or null for an unknown name.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;

    internal class CSActionLimitCfg
    {
        private string m_sLimitName;
        private string m_sLimitType;
        private float m_sLimitCondition;
        private float m_sLimitValue;
        private static Dictionary<string, List<CSActionLimitCfg>> m_dictTextData;

        static CSActionLimitCfg()
        {
            m_dictTextData = new Dictionary<string, List<CSActionLimitCfg>>();
            Load("Fight/ActionLimitCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSActionLimitCfg item = new CSActionLimitCfg();
                item.m_sLimitName = list[i]["限制名称"];
                item.m_sLimitType = list[i]["限制类型"];
                // Both the condition and value columns are parsed as floats. A non-numeric cell
                // throws out of Load and makes the static constructor fail.
                item.m_sLimitCondition = float.Parse(list[i]["限制条件"]);
                item.m_sLimitValue = float.Parse(list[i]["限制参数"]);
                if (!m_dictTextData.ContainsKey(item.m_sLimitName))
                {
                    m_dictTextData[item.m_sLimitName] = new List<CSActionLimitCfg>();
                }
                m_dictTextData[item.m_sLimitName].Add(item);
            }
        }

        public string f_sLimitName =>
            m_sLimitName;

        public string f_sLimitType =>
            m_sLimitType;

        public float f_sLimitCondition =>
            m_sLimitCondition;

        public float f_sLimitValue =>
            m_sLimitValue;

        public static List<CSActionLimitCfg> GetLstData(string sName)
        {
            if (!m_dictTextData.ContainsKey(sName))
            {
                return null;
            }
            // The returned list is the stored one, so a caller that changes it changes the cached
            // configuration.
            return m_dictTextData[sName];
        }
    }
}
