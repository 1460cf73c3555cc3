/*
 * Builds the hero list screen by splitting the comma-separated hero names from the soldier config
 * into three groups. The groups are shown in this order: unsummoned heroes whose stone count
 * reaches the summon requirement, summoned heroes, then unsummoned heroes short of stones.
 * Summoned heroes are sorted by level, then stage, then star before display. If a guide hero name
 * is set, its display position is computed and stored before the groups go to ShowList. ShowList
 * builds item objects only for the first slots but records every name under a running index, which
 * GetHeroNameByShowIndex reads later.
 */
#region 命名空间引用

using System;
using System.Collections.Generic;
using GameLogic.InitData;
using GameLogic.Rpc;
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Framework;

#endregion 命名空间引用

namespace GameLogic.Item { 
    class CSHeroList
    {
        private static CSHeroList ms_instance;

        /// <summary>
        /// Name of the hero the guide points at; null or empty means no guide, and
        /// ResetGuideHeroName sets it back to empty.
        /// </summary>
        private string m_sGuideHeroName;
        /// <summary>
        /// Display position of the guide hero from the last ShowAllHero run, or -1 when no guide is
        /// set; ShowList reads it to decide how many item objects to build.
        /// </summary>
        private int m_uGuideHeroIndex;

        /// <summary>
        /// Maps each running display index to a hero name for the latest list build; it covers
        /// every listed hero, including those ShowList built no item object for.
        /// </summary>
        private static Dictionary<int, string> ms_dictHeroName;
        /// <summary>
        /// Running display index shared by the three ShowList calls, so indexes continue across
        /// groups instead of restarting at zero.
        /// </summary>
        private static int ms_uHeroIndex;

        static CSHeroList()
        {
            ms_dictHeroName = new Dictionary<int,string>();
        }

        /// <summary>
        /// 按所有英雄排列 召唤的英雄发送数据最全排在列表前面
        /// </summary>
        private void ShowAllHero(GameObject goContent)
        {
            List<string> lstNotHeroName = new List<string>();
            List<string> lstHeroName = new List<string>();
            List<string> lstOtherHeroName = new List<string>();

            //读配表
            string sAllHeroName = CSSoldierCfg.GetAllSoldiersName();
            
            string[] arrHeroName = sAllHeroName.Split(',');


            // Refilled with summoned names in config order; the list exposed by
            // f_lstsunmmonHeroList is filled before the sort and is not the sorted one.
            m_lstsunmmonHeroList.Clear();
            bool bHasGuideHeroName = false;
            // Stays 1 unless the guide hero is found: 1 for the can-summon group, 2 for summoned,
            // 3 for short of stones. A guide name that matches no config name falls back to group
            // 1.
            int uGuideType = 1;

            if (m_sGuideHeroName!=null&&m_sGuideHeroName.Length!=0)
            {
                 bHasGuideHeroName = true;
            }
            for (int i = 0; i < arrHeroName.Length; i++)
            {
                CSHeroData heroData = CSHeroData.GetHeroData(arrHeroName[i]);
                if (heroData == null)
                {
                    // The star level 1 row gives the summon requirement. When no row exists, both
                    // the count and the requirement are 0, so the hero lands in the can-summon
                    // group.
                    CSHeroSoulStoneCfg soulStoneData = CSHeroSoulStoneCfg.GetData(arrHeroName[i], 1);
                    int uStoneCount = (soulStoneData != null) ? CSBagItemData.GetItemCount(soulStoneData.f_sRisingStarNeedStoneName) : 0;
                    int uRisingStarNeedStoneNum = (soulStoneData != null) ? soulStoneData.f_uSummonStoneNum : 0;

                    if (uStoneCount >= uRisingStarNeedStoneNum)
                    {
                        if (bHasGuideHeroName)
                        {
                            if (m_sGuideHeroName == arrHeroName[i])
                            {
                                uGuideType = 1;
                            }
                        }
                        lstNotHeroName.Add(arrHeroName[i]);
                    }
                    else
                    {
                        if (bHasGuideHeroName)
                        {
                            if (m_sGuideHeroName == arrHeroName[i])
                            {
                                uGuideType = 3;
                            }
                        }
                        lstOtherHeroName.Add(arrHeroName[i]);
                    }
                }
                else
                {
                    if (heroData != null)
                    {
                        if (bHasGuideHeroName)
					    {
						    if (m_sGuideHeroName==arrHeroName[i])
						    {
						        uGuideType=2;
						    }
					    }
                        lstHeroName.Add(arrHeroName[i]);
                        m_lstsunmmonHeroList.Add(arrHeroName[i]);
                    }
                }
            }

            #region 将英雄数据分为召唤此英雄所需要的数据不够 和 召唤了的 两种  再将召唤了的英雄自己升级排序排列
            // Selection-style sort in descending order. Slot i keeps the best hero seen so far and
            // swaps whenever a later hero has a higher level, or the same level and a higher
            // stage, or the same level and stage and a higher star. Equal heroes keep no
            // guaranteed order.
            for (int i = 0; i < lstHeroName.Count - 1; i++)
            {
                string sHeroName = lstHeroName[i];
                CSHeroData HeroData = CSHeroData.GetHeroData(sHeroName);
                for (int j = i + 1; j < lstHeroName.Count; j++)
                {
                    string sCandidateName = lstHeroName[j];
                    CSHeroData CandidateData = CSHeroData.GetHeroData(sCandidateName);
                    #region 选择排序（等级 进阶 星级）
                    if (CandidateData.f_uCurHeroLevel > HeroData.f_uCurHeroLevel)
                    {
                        lstHeroName[i] = sCandidateName;
                        lstHeroName[j] = sHeroName;
                        // Tracking the new holder of slot i means later candidates are compared
                        // against it, not against the hero that was swapped out.
                        sHeroName = sCandidateName;
                        HeroData = CandidateData;
                    }
                    else if (CandidateData.f_uCurHeroLevel == HeroData.f_uCurHeroLevel && CandidateData.f_uHeroStage > HeroData.f_uHeroStage)
                    {
                        lstHeroName[i] = sCandidateName;
                        lstHeroName[j] = sHeroName;
                        sHeroName = sCandidateName;
                        HeroData = CandidateData;
                    }
                    else if (CandidateData.f_uCurHeroLevel == HeroData.f_uCurHeroLevel && CandidateData.f_uHeroStage == HeroData.f_uHeroStage && CandidateData.f_uStarLevel > HeroData.f_uStarLevel)
                    {
                        lstHeroName[i] = sCandidateName;
                        lstHeroName[j] = sHeroName;
                        sHeroName = sCandidateName;
                        HeroData = CandidateData;
                    }
                    #endregion

                }
            } 
            #endregion

            // The index is the offset of the guide's group plus the guide's one-based position in
            // that group. Example: 3 can-summon heroes and the guide second among summoned heroes
            // gives 3 + 2 = 5. If the name is not in its group, the result is the offset plus the
            // group count; with no guide it stays -1.
            int uGuideIndex = -1;
			if (bHasGuideHeroName)
			{
				List<string> lstGuideGroup;
                if (uGuideType == 1)
                {
                    uGuideIndex = 0;
                    lstGuideGroup = lstNotHeroName;
                }
                else if (uGuideType == 2)
                {
                    uGuideIndex = lstNotHeroName.Count + 0;
                    lstGuideGroup = lstHeroName;
                }
                else
                {
                    uGuideIndex = lstNotHeroName.Count;
                    uGuideIndex += lstHeroName.Count;
                    lstGuideGroup = lstOtherHeroName;
                }

                // Runs after the sort, so a summoned guide hero's position reflects the sorted
                // order.
                for (int i = 0; i < lstGuideGroup.Count; i++)
                {
                    uGuideIndex = uGuideIndex + 1;
                    if (lstGuideGroup[i] == m_sGuideHeroName)
                    {
                        break;
                    }
                }
				
			}
			// Must be stored before the ShowList calls below, which read it.
			m_uGuideHeroIndex=uGuideIndex;

            // Reset before building so the indexes and the name map describe only this build.
            ms_uHeroIndex = 0;
            ms_dictHeroName.Clear();
            CSDll2Unity.BeginAddShowHeroList(goContent, uGuideIndex);
            ShowList(goContent, lstNotHeroName, false);
            ShowList(goContent, lstHeroName, true);
            ShowList(goContent, lstOtherHeroName, false);
            // Receives the total number of listed heroes, which can exceed the number of item
            // objects built.
            CSDll2Unity.EndAddShowHeroList(goContent, ms_uHeroIndex);
        }

        private void ShowList(GameObject goContent,List<string> lstHeroName,bool bSunmmon)
        {
            // At least 10 item objects are built, and more when the guide hero sits further down,
            // so the guide item and the one after it exist. Example: guide index 15 gives 17; no
            // guide (-1) gives 10.
            int uMinItemCount = Mathf.Max(m_uGuideHeroIndex + 2, 10);

            for (int i = 0; i < lstHeroName.Count; ++i)
            {
                if (ms_uHeroIndex < uMinItemCount)
                {
                    CSHeroListItem.ShowItem(ms_uHeroIndex, lstHeroName[i], goContent, bSunmmon);
                }

                // Every hero is recorded here, even past the limit, so a name can still be looked
                // up by index.
                ms_dictHeroName[ms_uHeroIndex] = lstHeroName[i];
                ++ms_uHeroIndex;
            }
        }

        /// <summary>
        /// 显示英雄条目
        /// </summary>
        public void ShowHeroList(GameObject goHeroContent)
        {
            ShowAllHero(goHeroContent);
        }

        /// <summary>
        /// Returns an empty string for an index not assigned by the last build.
        /// </summary>
        public static string GetHeroNameByShowIndex(int uIndex)
        {
            if (ms_dictHeroName.ContainsKey(uIndex))
            {
                return ms_dictHeroName[uIndex];
            }
            return "";
        }

        /// <summary>
        /// Creates the single instance on first access.
        /// </summary>
        public static CSHeroList f_instance
        {
            get
            {
                if (ms_instance == null)
                {
                    ms_instance = new CSHeroList();
                }
                return ms_instance;
            }
        }

        private List<string> m_lstsunmmonHeroList = new List<string>();
        public List<string> f_lstsunmmonHeroList
        {
            get
            {
                return m_lstsunmmonHeroList;
            }
        }
        /// <summary>
        /// 设置引导时所引导的英雄
        /// </summary>
        public void SetGuideHreoName(string sName)
        {
            m_sGuideHeroName = sName;
        }

        /// <summary>
        /// 重置当前所引导的英雄
        /// </summary>
        public void ResetGuideHeroName()
        {
            // An empty name makes the next ShowAllHero treat the guide as unset.
            m_sGuideHeroName = "";
            m_uGuideHeroIndex = -1;
        }

        /// <summary>
        /// 获取当前所引导英雄的序号
        /// </summary>
        public int GetGuideHeroIndex()
        {
            return m_uGuideHeroIndex;
        }
    }
}
