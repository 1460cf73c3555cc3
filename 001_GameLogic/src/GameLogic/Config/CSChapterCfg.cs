/*
 * Loads chapter rows from "Chapter/Elite/ChapterCfg" into a static dictionary keyed by map ID, and
 * derives level totals from them. The static constructor fills the table before any static method
 * runs. The counting helpers treat map IDs as chapter numbers 1, 2, 3 and so on, and walk them in
 * that order.
 */
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSChapterCfg
    {
        // 数据集
        static Dictionary<int, CSChapterCfg> m_dictTextData = new Dictionary<int, CSChapterCfg>();

		//地图ID
        private int m_uMapId;
		//地图描述
        private string m_sDescription;
		//关卡数
        private int m_uChapterLevelCount;

        static CSChapterCfg()
        {
            Load("Chapter/Elite/ChapterCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> list = CSCfgLoad.LoadTxtData(fileName);
            for (int i = 1; i < list.Count; i++)
            {
                CSChapterCfg data = new CSChapterCfg();
                data.m_uMapId = int.Parse(list[i]["地图ID"]);
                data.m_sDescription = list[i]["地图描述"];
                data.m_uChapterLevelCount = int.Parse(list[i]["关卡数"]);
                m_dictTextData[data.m_uMapId] = data;
            }
        }

        /// <summary>
        /// Indexes directly, so an unknown map ID throws KeyNotFoundException. Every helper below
        /// relies on this for each chapter it visits.
        /// </summary>
        public static CSChapterCfg GetData(int uMapId)
        {
            return m_dictTextData[uMapId];
        }

        /// <summary>
        /// 获取章节数量
        /// </summary>
        /// <returns></returns>
        public static int RetChapterSum()
        {
            return m_dictTextData.Count;
        }

        /// <summary>
        /// 获取关卡数量
        /// </summary>
        /// <returns></returns>
        public static int RetLevelSum()
        {
            int uLevelCount = 0;
            // Assumes keys 1 to Count with no gaps. For example, chapters 1 and 2 with 10 and 12
            // levels give 22.
            for (int i = 1; i<=m_dictTextData.Count; ++i)
            {
                uLevelCount += m_dictTextData[i].f_uChapterLevelCount;
            }
            return uLevelCount;
        }

        /// <summary>
        /// 全局已完成关卡数
        /// </summary>
        /// <param name="uChapter"></param>
        /// <param name="ComplevelCount"></param>
        /// <returns></returns>
        public static int RetComleteLevelCount(int uChapter, int ComplevelCount)
        {
            // Subtracts the level counts of every chapter before uChapter from the overall
            // completed count. With 10 and 12 levels, uChapter 3 and 25 completed gives 25 - 10 -
            // 12 = 3. For uChapter 1 or less, the count comes back unchanged.
            for (int i = 1;i < uChapter; ++ i)
            {
                ComplevelCount -= GetData(i).f_uChapterLevelCount;
            }
            return ComplevelCount;
        }

        /// <summary>
        /// 当前章节已完成关卡数
        /// </summary>
        /// <param name="uChapter"></param>
        /// <param name="ComplevelCount"></param>
        /// <returns></returns>
        public static int RetComleteNewLevelCount(int uChapter, int ComplevelCount)
        {
            for (int i = 1; i < uChapter; ++i )
            {
                ComplevelCount -= GetData(i).f_uChapterLevelCount;
            }
            // A chapter that is exactly finished reports 0. With chapter 1 at 10 levels and
            // chapter 2 at 12, uChapter 2 and 22 completed leaves 12, which equals chapter 2's
            // count and becomes 0.
            if (ComplevelCount == GetData(uChapter).f_uChapterLevelCount)
            {
                ComplevelCount = 0;
            }
            return ComplevelCount;
        }

        /// <summary>
        /// 地图描述
        /// </summary>
        public string f_sDescription
        {
            get { return m_sDescription; }
        }

        /// <summary>
        /// 关卡数
        /// </summary>
        public int f_uChapterLevelCount
        {
            get { return m_uChapterLevelCount; }
        }
    }
}
