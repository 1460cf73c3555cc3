/*
 * Keeps process-wide static achievement state: finished names, names ready to claim, and the
 * latest reported progress values. UpdateAchievementValue compares new progress against each
 * configured achievement of the given type and queues those that reach their thresholds, turning
 * the prompt on. UpdateAchievement removes a claimed one and turns the prompt off when none
 * remain. ClearData resets everything, since the static state otherwise lasts for the whole run.
 */
using System;
using System.Collections.Generic;
using GameLogic.Config.Achievement;
using UnityEngine;

namespace GameLogic.Achievement
{
    internal class CSAchievementMgr
    {
        /// <summary>
        /// Finished achievements; they are skipped when progress is evaluated.
        /// </summary>
        private static List<string> ms_lstFinishAchievement = new List<string>();
        /// <summary>
        /// Achievements ready to claim, each name at most once; a non-empty list means the prompt
        /// should show.
        /// </summary>
        private static List<string> ms_lstCanGetAchievement = new List<string>();
        //一维,二维
        public static Dictionary<string, int> ms_dicOneValueType = new Dictionary<string, int>();
        /// <summary>
        /// Per type, maps the first progress value to the second for two-value types; each new
        /// first value adds an entry.
        /// </summary>
        public static Dictionary<string, Dictionary<int, int>> ms_dicTwoValeType = new Dictionary<string, Dictionary<int, int>>();

        /// <summary>
        /// Records a finished achievement; the flag is set when the name is already present, so
        /// duplicates are not added.
        /// </summary>
        public static void RetFinishedAchievement(string sAchievement)
        {
            bool bCanAddToFinish = false;
            for (int i = 0; i < ms_lstFinishAchievement.Count; i++)
            {
                if (ms_lstFinishAchievement[i] == sAchievement)
                {
                    bCanAddToFinish = true;
                    break;
                }
            }
            if (bCanAddToFinish == false)
                ms_lstFinishAchievement.Add(sAchievement);
        }

        public static void RetFinishedAchievementEnd()
        {
        }

        /// <summary>
        /// A second value of -1 selects the one-value path. Progress is stored only inside the
        /// loop, so it is not recorded when every achievement of the type is already finished.
        /// </summary>
        public static void UpdateAchievementValue(string sAchievementType, int uOneValue,int uTwoValue = -1)
        {
            List<string> lstAchievement = CSAchievementCfg.GetSameTypeAchieve(sAchievementType);
            for (int i = 0; i < lstAchievement.Count; i++)
            {
                bool bAdd = CheckIsOwnAchievement(lstAchievement[i]);
                if (bAdd == false)
                {
                    if (uTwoValue == -1)
                    {
                        ms_dicOneValueType[sAchievementType] = uOneValue;
                        List<int> lstMaxValue = CSAchievementCfg.GetData(lstAchievement[i]).f_lstMaxValue;
                        // For this type a lower value is better, so it qualifies at or below the
                        // threshold: rank 50 meets a threshold of 100.
                        if (sAchievementType == "PVP的最高排名")
                        {
                            if (uOneValue <= lstMaxValue[0])
                            {
                                bool bCanAddCanGetAchievement = CheckIsAddtoCanReceive(lstAchievement[i]);
                                if (bCanAddCanGetAchievement == false)
                                    ms_lstCanGetAchievement.Add(lstAchievement[i]);

                                if (SCR_OpenAchievement.f_instance != null)
                                    SCR_OpenAchievement.f_instance.SetPromptState(true);
                            }
                        }
                        else
                        {
                            // Other one-value types qualify at or above the threshold, e.g. 12
                            // against 10.
                            if (uOneValue >= lstMaxValue[0])
                            {
                                bool bCanAddCanGetAchievement = CheckIsAddtoCanReceive(lstAchievement[i]);
                                if (bCanAddCanGetAchievement == false)
                                    ms_lstCanGetAchievement.Add(lstAchievement[i]);

                                if (SCR_OpenAchievement.f_instance != null)
                                    SCR_OpenAchievement.f_instance.SetPromptState(true);
                            }
                        }
                    }
                    else
                    {
                        if (!ms_dicTwoValeType.ContainsKey(sAchievementType))
                        {
                            Dictionary<int, int> dicValueType = new Dictionary<int, int>();
                            dicValueType[uOneValue] = uTwoValue;
                            ms_dicTwoValeType[sAchievementType] = dicValueType;
                        }
                        else
                            ms_dicTwoValeType[sAchievementType][uOneValue] = uTwoValue;
                        List<int> lstMaxValue = CSAchievementCfg.GetData(lstAchievement[i]).f_lstMaxValue;
                        // Both values must reach their thresholds: with thresholds 3 and 5, (4, 5)
                        // qualifies but (4, 4) does not.
                        if (uOneValue >= lstMaxValue[0] && uTwoValue >= lstMaxValue[1])
                        {
                            bool bCanAddCanGetAchievement = CheckIsAddtoCanReceive(lstAchievement[i]);
                            if (bCanAddCanGetAchievement == false)
                                ms_lstCanGetAchievement.Add(lstAchievement[i]);

                            if (SCR_OpenAchievement.f_instance != null)
                                SCR_OpenAchievement.f_instance.SetPromptState(true);
                        }
                    }
                }
            }
        }

        public static bool CheckIsOwnAchievement(string sName)
        {
            for (int i = 0; i < ms_lstFinishAchievement.Count; i++)
            {
                if (sName == ms_lstFinishAchievement[i])
                {
                    return true;
                }
            }
            return false;
        }
        public static bool CheckIsCanReceive(string sName)
        {
            for (int i = 0; i < ms_lstCanGetAchievement.Count; i++)
            {
                if (sName == ms_lstCanGetAchievement[i])
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Same membership test as CheckIsCanReceive, used here to avoid queuing a name twice.
        /// </summary>
        public static bool CheckIsAddtoCanReceive(string sName)
        {
            for (int i = 0; i < ms_lstCanGetAchievement.Count; i++)
            {
                if (ms_lstCanGetAchievement[i] == sName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// On success the claimed name leaves the ready list, the prompt goes off once the list is
        /// empty, and the reward is shown. On failure the state is untouched and only a log line is
        /// written.
        /// </summary>
        public static void UpdateAchievement(bool bIsSuccess, string sAchievement)
        {
            if (bIsSuccess == true)
            {
                ms_lstCanGetAchievement.Remove(sAchievement);
                if (ms_lstCanGetAchievement.Count <= 0)
                {
                    if (SCR_OpenAchievement.f_instance != null)
                        SCR_OpenAchievement.f_instance.SetPromptState(false);
                }
                SCR_AchievementMgr.f_instance.ShowReward(sAchievement);
            }
            else
                Debug.Log("成就领取物品失败");
        }

        /// <summary>
        /// True while at least one achievement is waiting to be claimed.
        /// </summary>
        public static bool IsShowPrompt()
        {
            if (ms_lstCanGetAchievement != null)
            {
                if (ms_lstCanGetAchievement.Count > 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Empties all four collections but keeps the instances, so later calls keep working.
        /// </summary>
        public static void ClearData()
        {
            if (ms_lstFinishAchievement != null)
                ms_lstFinishAchievement.Clear();
            if (ms_lstCanGetAchievement != null)
                ms_lstCanGetAchievement.Clear();
            if (ms_dicOneValueType != null)
                ms_dicOneValueType.Clear();
            if (ms_dicTwoValeType != null)
                ms_dicTwoValeType.Clear();
        }
    }
}
