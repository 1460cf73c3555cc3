/*
 * Loads chapter rows once, keyed by map ID, each with a description and a level count, and derives
 * totals from them. The summing helpers look chapters up by consecutive IDs starting at 1, so they
 * rely on IDs running 1, 2, 3 without gaps. GetData uses the indexer directly and throws for a
 * missing ID.
 */
namespace GameLogic.Config
{
    using System.Collections.Generic;

    internal class CSAntiChapterCfg
    {
        private static Dictionary<int, CSAntiChapterCfg> m_dictTextData;
        private int m_uMapId;
        private string m_sDescription;
        private int m_uChapterLevelCount;

        static CSAntiChapterCfg()
        {
            m_dictTextData = new Dictionary<int, CSAntiChapterCfg>();
            Load("Chapter/Anti/AntiChapterCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = GameEngine.Loader.CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSAntiChapterCfg item = new CSAntiChapterCfg();
                item.m_uMapId = int.Parse(list[i]["地图ID"]);
                item.m_sDescription = list[i]["地图描述"];
                item.m_uChapterLevelCount = int.Parse(list[i]["关卡数"]);
                m_dictTextData[item.m_uMapId] = item;
            }
        }

        public static CSAntiChapterCfg GetData(int uMapId) => 
            m_dictTextData[uMapId];

        public static int RetChapterSum() => 
            m_dictTextData.Count;

        /// <summary>
        /// Turns a running total of completed levels into a count within uChapter by subtracting
        /// the level counts of every earlier chapter. A chapter that is fully complete maps to 0.
        /// Example with chapters of 10 and 8 levels and uChapter 2: a total of 15 gives 15 - 10 =
        /// 5, and a total of 18 gives 8, which becomes 0.
        /// </summary>
        public static int RetComleteLevelCount(int uChapter, int ComplevelCount)
        {
            for (int i = 1; i < uChapter; i++)
            {
                ComplevelCount -= GetData(i).f_uChapterLevelCount;
            }
            if (ComplevelCount == GetData(uChapter).f_uChapterLevelCount)
            {
                ComplevelCount = 0;
            }
            return ComplevelCount;
        }

        public static int RetLevelSum()
        {
            int uLevelSum = 0;
            for (int i = 1; i <= m_dictTextData.Count; i++)
            {
                uLevelSum += m_dictTextData[i].f_uChapterLevelCount;
            }
            return uLevelSum;
        }

        public string f_sDescription =>
            m_sDescription;

        public int f_uChapterLevelCount =>
            m_uChapterLevelCount;
    }
}
