/*
 * Loads activity info-panel rows once, from the static constructor, into a static map keyed by
 * mode name. Each entry holds a title, portrait, detail text, required level, required spirit and
 * daily attempt count. Load is private, so this single load is the only source of data. GetData
 * returns null for an unknown mode.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;

    internal class CSActivitiesInfoPanelCfg
    {
        private string m_sGamingType;
        private string m_sTitleName;
        private string m_sHemiProfile;
        private string m_sDetailInfo;
        private int m_uRequiredLevel;
        private int m_uRequiredSpirit;
        private int m_uFightTimesPerday;
        private static Dictionary<string, CSActivitiesInfoPanelCfg> _dictActiviesPanelInfo;

        static CSActivitiesInfoPanelCfg()
        {
            _dictActiviesPanelInfo = new Dictionary<string, CSActivitiesInfoPanelCfg>();
            Load("Activities/ActivitiesInfoPanel");
        }

        private static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSActivitiesInfoPanelCfg item = new CSActivitiesInfoPanelCfg();
                item.m_sGamingType = list[i]["模式名称"];
                item.m_sTitleName = list[i]["玩法名称"];
                item.m_sHemiProfile = list[i]["半身像"];
                item.m_sDetailInfo = list[i]["文字说明"];
                // The three numeric columns use int.Parse, so an empty or non-integer cell throws
                // during type initialisation.
                item.m_uRequiredLevel = int.Parse(list[i]["等级"]);
                item.m_uRequiredSpirit = int.Parse(list[i]["体力值"]);
                item.m_uFightTimesPerday = int.Parse(list[i]["次数"]);
                // Add throws on a repeated mode name, unlike the indexer assignment used
                // elsewhere, so each mode must appear only once in the file.
                _dictActiviesPanelInfo.Add(item.m_sGamingType, item);
            }
        }

        public string SGamingType =>
            m_sGamingType;

        public string STitleName =>
            m_sTitleName;

        public string SHemiProfile =>
            m_sHemiProfile;

        public string SDetailInfo =>
            m_sDetailInfo;

        public int URequiredLevel =>
            m_uRequiredLevel;

        public int URequiredSpirit =>
            m_uRequiredSpirit;

        public int UFightTimesPerday =>
            m_uFightTimesPerday;

        public static CSActivitiesInfoPanelCfg GetData(string gamingType)
        {
            if (_dictActiviesPanelInfo.ContainsKey(gamingType))
            {
                return _dictActiviesPanelInfo[gamingType];
            }
            return null;
        }
    }
}
