/*
 * Chapter list for the elite tournament, read from
 * "Chapter/Tournament/Elite/TournamentEliteMapCfg" and keyed by integer map ID. Each chapter has a
 * stage count, a name, a name image and three icons. Besides GetData, the class sums stage counts
 * across chapters and turns a player's total completed stage count into progress within one
 * chapter. Both calculations look chapters up as 1, 2, 3 and so on, so they need map IDs numbered
 * from 1 with no gaps.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Loader;

namespace GameLogic.Config
{
    class CSTournamentEliteMapCfg
    {
        private int m_uMapId;//地图ID

        private int m_uChapterLevelCount;//关卡数

        private string m_sChapName;//章节名

        private string m_sChapNameIcon;//章节名图片

        private string m_sColorIcon;//亮图标

        private string m_sGreyIcon;//灰图标

        private string m_sFightIcon;//战斗图标

        private static Dictionary<int, CSTournamentEliteMapCfg> m_dictTextData = new Dictionary<int, CSTournamentEliteMapCfg>();

        static CSTournamentEliteMapCfg()
        {
            Load("Chapter/Tournament/Elite/TournamentEliteMapCfg");
        }

        public static void Load(string fileName)
        {
            List<Dictionary<string, string>> TxtData;
            TxtData = CSCfgLoad.LoadTxtData(fileName);

            for (int i = 1; i < TxtData.Count; i++)
            {
                CSTournamentEliteMapCfg CCFinDenseFog = new CSTournamentEliteMapCfg();

                CCFinDenseFog.m_uMapId = int.Parse(TxtData[i]["地图ID"]);
                CCFinDenseFog.m_uChapterLevelCount = int.Parse(TxtData[i]["关卡数"]);
                CCFinDenseFog.m_sChapName = TxtData[i]["章节名"];
                CCFinDenseFog.m_sChapNameIcon = TxtData[i]["章节名图标"];
                CCFinDenseFog.m_sColorIcon = TxtData[i]["亮图标"];
                CCFinDenseFog.m_sGreyIcon = TxtData[i]["灰图标"];
                CCFinDenseFog.m_sFightIcon = TxtData[i]["战斗图标"];


                m_dictTextData[CCFinDenseFog.m_uMapId] = CCFinDenseFog;
            }
        }
        public static CSTournamentEliteMapCfg GetData(int uChapterID)
        {
            if (!m_dictTextData.ContainsKey(uChapterID))
            {
                return null;
            }
            return m_dictTextData[uChapterID];
        }

        public static int RetChapterSum()
        {
            return m_dictTextData.Count;
        }

        /// <summary>
        /// Example: chapters with IDs 1 to 3 holding 5, 6 and 7 stages give 18. If an ID in
        /// 1..Count is missing, GetData returns null and reading its count throws
        /// NullReferenceException.
        /// </summary>
        public static int RetLevelSum()
        {
            int uLevelSum = 0;
            for (int i = 1; i <= m_dictTextData.Count; i++)
            {
                uLevelSum += GetData(i).f_uChapterLevelCount;
            }

            return uLevelSum;
        }

        /// <summary>
        /// 获取当前章节已完成的关卡数
        /// </summary>
        public static int RetComleteLevelCount(int uChapter, int ComplevelCount)
        {
            // Subtracts the stage counts of all earlier chapters from the overall completed count.
            // With chapters of 5 and 6 stages, chapter 2 with 8 completed gives 8 - 5 = 3.
            for (int i = 1; i < uChapter; i++)
            {
                ComplevelCount -= GetData(i).f_uChapterLevelCount;
            }
            // A finished chapter reports 0 instead of its full count. In the same example, 11
            // completed leaves 6, which equals chapter 2's six stages, so 0 is returned. uChapter
            // must have a row or this throws.
            if (ComplevelCount == GetData(uChapter).f_uChapterLevelCount)
            {
                ComplevelCount = 0;
            }

            return ComplevelCount;
        }

        public int f_uChapterLevelCount { get { return m_uChapterLevelCount; } }

        public string f_sChapName
        {
            get { return m_sChapName; }
        }
        public string f_sChapNameIcon { get { return m_sChapNameIcon; } }

        public string f_sColorIcon { get { return m_sColorIcon; } }

        public string f_sGreyIcon { get { return m_sGreyIcon; } }

        public string f_sFightIcon { get { return m_sFightIcon; } }





    }
}
