/*
 * Decides whether a hero skill fires on a given attack. Its settings come from the skill config
 * once. CheckPlaySkill rejects the roll while the caller's cooldown runs or the attack type
 * mismatches, and scales the config chance down when the skill level trails the enemy's level. It
 * then rolls 0 to 99 and, on success, starts that caller's cooldown. Cooldowns are kept per entity
 * id, so one instance can serve several characters, and ResetSkillCD clears one of them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Scene;
using GameLogic.Fight.Sufferer;

namespace GameLogic.ConcretEntity.Character
{
    class CSHeroSkill
    {
        CSHeroFightSkillCfg m_skillCfg;

        String m_sHeroName;
        String m_sSkillName;

        String m_sUpgradeType;  // 升级技能类型（概率，必放，固定）
        String m_sSkillType;    // 技能攻击类型

        Int32 m_uCD;
        Int32 m_uProb;
        Boolean m_bPlayer;

        /// <summary>
        /// One cooldown per caster entity id, created on that caster's first check.
        /// </summary>
        Dictionary<Int32, CSHeroSkillCD> m_dictSkillCD = new Dictionary<Int32, CSHeroSkillCD>();

        public CSHeroSkill(String sHeroName, String sSkillName, Boolean bPlayer)
        {
            m_sHeroName = sHeroName;
            m_sSkillName = sSkillName;
            m_bPlayer = bPlayer;

            m_skillCfg = CSHeroFightSkillCfg.GetData(m_sSkillName);

            // Interval from config times 1000, used as the cooldown delay; 1.5 becomes 1500.
            m_uCD = (Int32)(m_skillCfg.f_fIntervalTime * 1000);
            m_uProb = m_skillCfg.f_uSkillProb;
            m_sUpgradeType = m_skillCfg.f_sUpgradeType;
            m_sSkillType = m_skillCfg.f_sSkillType;
        }

        public Boolean CheckPlaySkill(CSCharacter character, CSBaseSufferer enemy, String sAttackType)
        {
            if (!m_dictSkillCD.ContainsKey(character.f_uEntityId))
            {
                m_dictSkillCD[character.f_uEntityId] = new CSHeroSkillCD();
            }
            if (m_dictSkillCD[character.f_uEntityId].CheckSkillCD())
            {
                return false;
            }

            // A null type on either side skips this filter; only two non-null, different types
            // block the skill.
            if (m_sSkillType != null && sAttackType != null && m_sSkillType != sAttackType)
            {
                return false;
            }

            float correct = 1.0f;
            if (m_sUpgradeType.Contains("概率"))
            {

                String sEnemyName = enemy.GetModelName();

                //根据英雄等级计算技能概率
                int uHeroLevel = 1;
                int uSkillLevel = 1;

                if (enemy.f_bIsPlayer)
                {
                    CSHeroData heroData = CSHeroData.GetHeroData(sEnemyName);
                    if (heroData != null)
                    {
                        uHeroLevel = CSHeroData.GetHeroData(sEnemyName).f_uCurHeroLevel;
                    }
                }
                else
                {
                    // For a non-player enemy, its level is the current battlefield's monster
                    // level.
                    uHeroLevel = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId).f_uMonsterLevel;
                }

                if (m_bPlayer)
                {
                    uSkillLevel = CSHeroSkillData.GetSkillLevel(m_sSkillName);
                }
                else
                {
                    CSBattlefieldSceneCfg cfg = CSBattlefieldSceneCfg.GetData(CSSceneMgr.f_sCurFieldId);
                    uSkillLevel = cfg.f_uMonsterLevel;

                    // On the field id test, the test config's level for this hero replaces the
                    // battlefield level.
                    if (CSSceneMgr.f_sCurFieldId == "test")
                    {
                        CSTestEnemyHeroPropertyProportionCfg testCfg = CSTestEnemyHeroPropertyProportionCfg.GetData(m_sHeroName);
                        uSkillLevel = testCfg.f_uLevel;
                    }
                }


                // Only a skill level below the enemy's lowers the chance, by 0.1 per level with a
                // floor of 0.2; an equal or higher level leaves it at 1.
                int level_delta = uSkillLevel - uHeroLevel;
                if (level_delta < 0)
                {
                    correct = correct + level_delta * 0.1f;
                    correct = Mathf.Max(0.2f, correct);
                }
            }

            // With probability 40 and a level gap of -5, correct is 0.5 and the threshold is 20,
            // so 20 of the 100 rolls from 0 to 99 succeed.
            int uFinalSkillProb = Mathf.CeilToInt(m_uProb * correct);
            int rand = UnityEngine.Random.Range(0, 100);
            if (rand < uFinalSkillProb)
            {
                m_dictSkillCD[character.f_uEntityId].StartCD(m_uCD);
                return true;
            }

            return false;
        }

        public void ResetSkillCD(CSCharacter character)
        {
            if (m_dictSkillCD.ContainsKey(character.f_uEntityId))
            {
                m_dictSkillCD[character.f_uEntityId].RestCD();
            }
        }
    }
}
