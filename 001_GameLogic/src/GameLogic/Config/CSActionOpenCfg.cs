/*
 * Loads function-unlock rows once, from the static constructor, into two maps: one keyed by name,
 * and one from required level to function name for level-type unlocks. The open type decides what
 * happens to the 开启条件 cell. Level unlocks parse it into the integer condition, stage unlocks keep
 * it as a string, and any other type leaves both fields unset. GetData and GetLevelOpenName return
 * null when nothing matches.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;

    internal class CSActionOpenCfg
    {
        private static Dictionary<string, CSActionOpenCfg> m_dictTextData;
        private string m_sActionName;
        private string m_sOpenActionType;
        private string m_sOpenCondition;
        private string m_sShowIcon;
        private string m_sActionDesc;
        private string m_sConditionDesc;
        private int m_uOpenCondition;
        /// <summary>
        /// Filled only by 等级开启 rows. If two functions share a level, only the later name is kept.
        /// </summary>
        private static Dictionary<int, string> m_LevelOpenActionName;

        static CSActionOpenCfg()
        {
            m_dictTextData = new Dictionary<string, CSActionOpenCfg>();
            m_LevelOpenActionName = new Dictionary<int, string>();
            Load("Guide/ActionOpenCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSActionOpenCfg item = new CSActionOpenCfg();
                item.m_sActionName = list[i]["功能名称"];
                item.m_sOpenActionType = list[i]["开启类型"];
                item.m_sShowIcon = list[i]["图标"];
                item.m_sActionDesc = list[i]["描述"];
                item.m_sConditionDesc = list[i]["条件描述"];
                // The 开启条件 column is read only for these two types. For any other type,
                // f_uOpenCondition stays 0 and f_sOpenCondition stays null.
                if (item.m_sOpenActionType == "等级开启")
                {
                    item.m_uOpenCondition = int.Parse(list[i]["开启条件"]);
                    m_LevelOpenActionName[item.m_uOpenCondition] = item.m_sActionName;
                }
                else if (item.m_sOpenActionType == "关卡开启")
                {
                    item.m_sOpenCondition = list[i]["开启条件"];
                }
                m_dictTextData[item.m_sActionName] = item;
            }
        }

        public static CSActionOpenCfg GetData(string sActionName)
        {
            if (!m_dictTextData.ContainsKey(sActionName))
            {
                return null;
            }
            return m_dictTextData[sActionName];
        }

        /// <summary>
        /// Matches the level exactly. With an unlock at level 10, asking for 10 returns its name
        /// and asking for 11 returns null.
        /// </summary>
        public static string GetLevelOpenName(int sLevel)
        {
            if (!m_LevelOpenActionName.ContainsKey(sLevel))
            {
                return null;
            }
            return m_LevelOpenActionName[sLevel];
        }

        public string f_sOpenActionType =>
            m_sOpenActionType;

        public string f_sOpenCondition =>
            m_sOpenCondition;

        public int f_uOpenCondition =>
            m_uOpenCondition;

        public string f_sShowIcon =>
            m_sShowIcon;

        public string f_sActionDesc =>
            m_sActionDesc;

        public string f_sConditionDesc =>
            m_sConditionDesc;
    }
}
