/*
 * Tracks the player's skill levels by skill name and reports progress for one achievement type
 * through CSAchievementMgr. The first UpdateSkillData call reads that type's config through
 * InitAchieveNum. Entries whose max-value list has several items become counted level thresholds;
 * single-value entries go to a separate list. Each real level change goes through ChangeSkill to
 * update the counters, and every update is passed on to CSHeroSkillProperty to recompute combat
 * values. It also caches, per skill name, whether an enemy hero's skill is open at the current
 * battlefield's monster stage, and gives the level cap for each skill slot.
 */
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.Config.Achievement;
using GameLogic.Achievement;
using GameLogic.Scene;
using UnityEngine;
using System.Linq;

namespace GameLogic.InitData
{
    /// <summary>
    /// 英雄技能数据
    /// </summary>
    class CSHeroSkillData
    {
        /// <summary>
        /// 每个英雄技能等级数据
        /// </summary>
        static Dictionary<string, int> ms_HeroSkillData = new Dictionary<string, int>();

        /// <summary>
        /// 技能等级的个数
        /// </summary>
        static Dictionary<int, int> ms_dictSkilLevelNum = new Dictionary<int, int>();

        /// <summary>
        /// 敌人的技能细节
        /// </summary>
        static Dictionary<string, bool> ms_dictEnemySkill = new Dictionary<string, bool>();

        /// <summary>
        /// Threshold levels from achievement entries that have a single max value; ChangeSkill
        /// reports each one the new level reaches.
        /// </summary>
        static List<int> ms_lstMaxSkillNum = new List<int>();

        /// <summary>
        /// Makes InitAchieveNum run on the first update after start-up or after ClearData, so the
        /// config is read lazily rather than when the class is initialised.
        /// </summary>
        static bool ms_bFirst = true;

        public static void UpdateSkillData(string sSkillName, int uSkillLevel)
        {
            if (ms_bFirst)
            {
                ms_bFirst = false;
                InitAchieveNum();
            }

            // A skill seen for the first time counts as previous level 0, which ChangeSkill treats
            // as newly acquired.
            int uPreSkillLevel = 0;
            if (ms_HeroSkillData.ContainsKey(sSkillName))
            {
                uPreSkillLevel = ms_HeroSkillData[sSkillName];
            }
            ms_HeroSkillData[sSkillName] = uSkillLevel;

            // Counters move only on a real change of level; a repeated update at the same level
            // still refreshes the skill properties below.
            if (uPreSkillLevel != uSkillLevel)
            {
                ChangeSkill(uPreSkillLevel, uSkillLevel);
            }

            CSHeroSkillProperty.UpdatePlayerHeroSkillInfo(sSkillName, uSkillLevel);
        }

        private static void ChangeSkill(int uPreSkillLevel, int uSkillLevel)
        {
            // A newly acquired skill counts toward every tracked threshold at or below its level
            // at once. Example: counters {10:3, 20:1, 30:0} and a new skill at level 20 report 4
            // for 10 and 2 for 20, then both counters are incremented. The report uses Value + 1
            // because the increments only happen after the loop; the keys are collected first
            // because changing a Dictionary while enumerating it throws.
            if (uPreSkillLevel == 0)
            {
                List<int> lstKeyID = new List<int>();
                foreach (var pair in ms_dictSkilLevelNum)
                {
                    if (pair.Key <= uSkillLevel)
                    {
                        lstKeyID.Add(pair.Key);
                        CSAchievementMgr.UpdateAchievementValue("兵种技能等级", pair.Key, pair.Value + 1);
                    }
                }

                for (int i = 0; i < lstKeyID.Count; i++)
                {
                    ms_dictSkilLevelNum[lstKeyID[i]]++;
                }
            }
            else
            {
                // For a skill that already existed, only a counter whose threshold equals the new
                // level is incremented and reported.
                if (ms_dictSkilLevelNum.ContainsKey(uSkillLevel))
                {
                    ms_dictSkilLevelNum[uSkillLevel]++;
                    CSAchievementMgr.UpdateAchievementValue("兵种技能等级", uSkillLevel, ms_dictSkilLevelNum[uSkillLevel]);
                }
            }

            // For every single-value threshold the new level reaches, the level is reported with
            // -1 as the value.
            for (int i = 0; i < ms_lstMaxSkillNum.Count; i++)
            {
                if (uSkillLevel >= ms_lstMaxSkillNum[i])
                {
                    CSAchievementMgr.UpdateAchievementValue("兵种技能等级", uSkillLevel, -1);
                }
            }
        }

        private static void InitAchieveNum()
        {
            List<string> lstAllName = CSAchievementCfg.GetSameTypeAchieve("兵种技能等级");
            for (int i = 0; i < lstAllName.Count; i++)
            {
                string sName = lstAllName[i];
                CSAchievementCfg pData = CSAchievementCfg.GetData(sName);
                List<int> lstMaxValue = pData.f_lstMaxValue;
                // An entry with more than one max value registers its first value as a counted
                // threshold starting at 0; otherwise its only value is added to ms_lstMaxSkillNum.
                if (lstMaxValue.Count > 1)
                {
                    ms_dictSkilLevelNum[lstMaxValue[0]] = 0;
                }
                else
                {
                    ms_lstMaxSkillNum.Add(lstMaxValue[0]);
                }
            }
        }

        public static int GetSkillLevel(string sSkillName)
        {
            if (ms_HeroSkillData.ContainsKey(sSkillName))
            {
                return ms_HeroSkillData[sSkillName];
            }
            // A skill that has never been updated reads as level 1, not 0.
            return 1;
        }

        public static bool CheckIsHaveSkill(string sSkillName, bool bPlayer = true)
        {
            if (bPlayer)
            {
                return ms_HeroSkillData.ContainsKey(sSkillName);
            }
            else
            {
                // The enemy answer is computed once per skill name from the battlefield current at
                // that first query, and is cached until ResetEnemySkill or ClearData.
                if (ms_dictEnemySkill.ContainsKey(sSkillName) == false)
                {
                    int uSkillIndex = CSHeroSkillProperty.GetSkillIndex(sSkillName);
                    // The slot index (1-4) comes from the digit in the skill name;
                    // CSHeroMain.f_SkillStage at index-1 holds that slot's stage requirement,
                    // which is compared with the battlefield's monster stage level.
                    int uSceneMonsterStageLevel = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uMonsterStageLevel;
                    //必须是普通英雄，而且技能被开启
                    if(Item.Hero.CSHeroMain.f_SkillStage[uSkillIndex-1] <= uSceneMonsterStageLevel)
                    {
                        ms_dictEnemySkill[sSkillName] = true;
                    }
                    else
                    {
                        ms_dictEnemySkill[sSkillName] = false;
                    }
                }
                return ms_dictEnemySkill[sSkillName];
            }
        }

        public static int RetSkillMaxLevel(int uHeroLevel, int uSkillIndex)
        {
            // Level caps per slot: slots 1 and 2 equal the hero level, slot 3 is 20 lower and any
            // other slot 40 lower, never below 1. Example: hero level 45 gives 45, 45, 25, 5; hero
            // level 30 gives 1 for slot 4.
            if (uSkillIndex == 1 || uSkillIndex == 2)
            {
                return uHeroLevel;
            }
            else if (uSkillIndex == 3)
            {
                return Mathf.Max(1, uHeroLevel - 20);
            }
            else
            {
                return Mathf.Max(1, uHeroLevel - 40);
            }
        }
        public static void ResetEnemySkill()
        {
            if (ms_dictEnemySkill != null)
            {
                ms_dictEnemySkill.Clear();
            }
        }

        public static void ClearData()
        {
            if (ms_HeroSkillData != null)
            {
                ms_HeroSkillData.Clear();
            }
            if (ms_dictSkilLevelNum != null)
            {
                ms_dictSkilLevelNum.Clear();
            }
            if (ms_dictEnemySkill != null)
            {
                ms_dictEnemySkill.Clear();
            }
            if (ms_lstMaxSkillNum != null)
            {
                ms_lstMaxSkillNum.Clear();
            }
            // Resetting the flag makes the next UpdateSkillData reread the achievement config into
            // the tables just cleared.
            ms_bFirst = true;
        }
    }
}
