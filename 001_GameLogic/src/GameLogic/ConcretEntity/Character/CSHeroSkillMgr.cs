/*
 * Keeps one lazily created CSHeroSkill per skill name, in separate static tables for the player
 * and enemy sides, and routes skill checks and cooldown resets to it. CheckPlaySkill creates the
 * entry on first use. ResetSkillCD only acts on an entry that CheckPlaySkill has already created,
 * so a reset before any check does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene;
using GameLogic.SuperMan;

namespace GameLogic.ConcretEntity.Character
{
    class CSHeroSkillMgr
    {
        /// <summary>
        /// Keyed by skill name only, so every player character using the same skill name shares one
        /// CSHeroSkill. That entry is built from the model name of whichever character asked first.
        /// </summary>
        private static Dictionary<string, CSHeroSkill> ms_dictPlayerHeroSkill = new Dictionary<string, CSHeroSkill>();
        private static Dictionary<string, CSHeroSkill> ms_dictEnemyHeroSkill = new Dictionary<string, CSHeroSkill>();

        public static bool CheckPlaySkill(string skillName, CSCharacter character, CSBaseSufferer enemy, string sSkillType = "")
        {
            if (character == null)
            {
                return false;
            }
            bool bPlayer = character.f_bIsPlayer;
            if (!CSHeroSkillData.CheckIsHaveSkill(skillName, bPlayer))
            {
                return false;
            }

            var dict = bPlayer ? ms_dictPlayerHeroSkill : ms_dictEnemyHeroSkill;
            if (!dict.ContainsKey(skillName))
            {
                dict[skillName] = new CSHeroSkill(character.GetModelName(), skillName, bPlayer);
            }
            bool bResult = dict[skillName].CheckPlaySkill(character, enemy, sSkillType);
            return bResult;
        }

        public static void ResetSkillCD(string skillName, CSCharacter character)
        {
            if (character == null)
            {
                return;
            }
            bool bPlayer = character.f_bIsPlayer;
            if (!CSHeroSkillData.CheckIsHaveSkill(skillName, bPlayer))
            {
                return;
            }

            var dict = bPlayer ? ms_dictPlayerHeroSkill : ms_dictEnemyHeroSkill;
            if (!dict.ContainsKey(skillName))
            {
                return;
            }
            
            dict[skillName].ResetSkillCD(character);
        }
    }
}
