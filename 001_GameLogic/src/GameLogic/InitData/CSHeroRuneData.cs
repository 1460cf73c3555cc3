/*
 * Keeps a static registry of rune data per hero name. For each part number it stores the equipped
 * rune name and its level, and it counts how many equipped runes belong to each suit. A refresh
 * calls UpdateHeroRuneDataBegin to empty an existing hero's tables, then calls UpdateRuneData once
 * per part. That call creates the hero's entry on first use and adds one to the suit count found
 * through CSRuneSuitCfg. GetData then returns the instance whose getters read those tables, and
 * ClearData drops every hero.
 */
using System.Collections.Generic;
using GameLogic.Config;

namespace GameLogic.InitData
{
    class CSHeroRuneData
    {
        /// <summary>
        /// Part number to rune name; the string "none" marks an empty part, the same sentinel
        /// GetRuneNameByPart returns for a part it has never seen.
        /// </summary>
        private Dictionary<int, string> m_dictRunePartName = new Dictionary<int, string>();
        private Dictionary<int, int> m_dictRuneCount = new Dictionary<int, int>();
        /// <summary>
        /// Suit name to the number of equipped runes in that suit. UpdateRuneData only ever adds to
        /// these counts, so they are right only if UpdateHeroRuneDataBegin cleared them before the
        /// parts were resent; resending one part twice without it counts that rune twice.
        /// </summary>
        private Dictionary<string, int> m_dictSuitCount = new Dictionary<string, int>();

        static Dictionary<string, CSHeroRuneData> ms_HeroRuneData = new Dictionary<string, CSHeroRuneData>();
        
        /// <summary>
        /// 通过痕迹获得符名称
        /// </summary>
        public string GetRuneNameByPart(int uPart)
        {
            if (m_dictRunePartName.ContainsKey(uPart))
            {
                return m_dictRunePartName[uPart];
            }
            return "none";
        }

        /// <summary>
        /// 通过痕迹获得符几级
        /// </summary>
        public int GetRuneCountByPart(int uPart)
        {
            if (m_dictRuneCount.ContainsKey(uPart))
            {
                return m_dictRuneCount[uPart];
            }
            return 0;
        }

        /// <summary>
        /// 获得英雄符套信息
        /// </summary>
        public Dictionary<string, int> GetSuitInfo()
        {
            // Returns the stored dictionary itself, so changes the caller makes alter the hero's
            // data.
            return m_dictSuitCount;
        }

        /// <summary>
        /// 开始更新符信息
        /// </summary>
        /// <param name="sHeroName">英雄名称</param>
        public static void UpdateHeroRuneDataBegin(string sHeroName)
        {
            // Only an existing hero is emptied; an unknown hero gets its entry from the first
            // UpdateRuneData call instead.
            if (ms_HeroRuneData.ContainsKey(sHeroName))
            {
                ms_HeroRuneData[sHeroName].m_dictRunePartName.Clear();
                ms_HeroRuneData[sHeroName].m_dictRuneCount.Clear();
                ms_HeroRuneData[sHeroName].m_dictSuitCount.Clear();
            }
        }

        /// <summary>
        /// 更新单个符信息
        /// </summary>
        /// <param name="uPart">痕迹编号</param>
        /// <param name="sRuneName">符名称</param>
        /// <param name="uRuneCount">符几级</param>
        public static void UpdateRuneData(string sHeroName, int uPart, string sRuneName, int uRuneCount)
        {
            if (ms_HeroRuneData.ContainsKey(sHeroName) == false)
            {
                CSHeroRuneData pRuneData = new CSHeroRuneData();
                ms_HeroRuneData.Add(sHeroName, pRuneData);
            }
            ms_HeroRuneData[sHeroName].m_dictRunePartName[uPart] = sRuneName;
            ms_HeroRuneData[sHeroName].m_dictRuneCount[uPart] = uRuneCount;
            // Empty parts are stored but count toward no suit. Example: parts 1 and 2 holding
            // runes of suit A and part 3 set to "none" give the suit table {A: 2}.
            if (sRuneName != "none")
            {

                CSRuneSuitCfg pRuneSuitCfg = CSRuneSuitCfg.GetDataByRuneName(sRuneName);
                // The key is seeded with 0 first because incrementing through the indexer on a
                // missing key would throw KeyNotFoundException.
                if (ms_HeroRuneData[sHeroName].m_dictSuitCount.ContainsKey(pRuneSuitCfg.f_sSuitName) == false)
                {
                    ms_HeroRuneData[sHeroName].m_dictSuitCount[pRuneSuitCfg.f_sSuitName] = 0;
                }
                ms_HeroRuneData[sHeroName].m_dictSuitCount[pRuneSuitCfg.f_sSuitName]++;
            }
        }

        /// <summary>
        /// 获得英雄的符信息
        /// </summary>
        public static CSHeroRuneData GetData(string sHeroName)
        {
            if (ms_HeroRuneData.ContainsKey(sHeroName))
            {
                return ms_HeroRuneData[sHeroName];
            }
            return null;
        }

        /// <summary>
        /// 清除数据
        /// </summary>
        public static void ClearData()
        {
            if (ms_HeroRuneData != null)
            {
                ms_HeroRuneData.Clear();
            }
        }
    }
}
