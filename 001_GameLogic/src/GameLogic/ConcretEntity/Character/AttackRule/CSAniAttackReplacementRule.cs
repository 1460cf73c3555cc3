/*
 * Attack rule that either swaps the hero's normal attack for a replacement prefab or plays the
 * ordinary Attack01 state. The swap happens only when three checks pass: the target's sufferer
 * type is "敌人", its model name is not "英雄", and the hero skill manager allows the skill named by
 * m_sSkillName against that target.
 */
using UnityEngine;
using GameEngine.Tick;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Common;
using GameLogic.Scene.BattleScene;
using GameLogic.UI;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    // 冰欢的攻击动作替换，单独实现
    class CSAniAttackReplacementRule : CSBaseAttackRule
    {
        private GameObject m_goReplacement;
        private string m_sSkillName;// 英雄技能名，决定添加那个动作替换逻辑

        public CSAniAttackReplacementRule(CSBaseAttacker character)
            : base(character)
        {
            m_sSkillName = m_character.f_sSkillName;
        }

        protected override void Attack()
        {
            if (m_attacker == null || m_attacker.f_target == null)
            {
                return;
            }
            if (m_attacker.f_target.f_suffererType == "敌人" && m_attacker.f_target.GetModelName() != "英雄" 
                && CSHeroSkillMgr.CheckPlaySkill(m_sSkillName, m_character, m_attacker.f_target))
            // 替换冰欢攻击动作
            {
                CSCharacter character = m_actor as CSCharacter;
                // A new replacement object is spawned on every qualifying attack. m_fAnilength is
                // then taken from the Skill01 clip, so the rule's timing follows that clip rather
                // than Attack01.
                m_goReplacement = CSPrefabMgr.CreateGameObject("Hero13A");
                SCR_CharacterReplace goRC = m_goReplacement.GetComponent<SCR_CharacterReplace>();
                if (goRC == null)
                {
                    goRC = m_goReplacement.AddComponent<SCR_CharacterReplace>();
                }
                goRC.Init(character,"Hero13A", 2);
                m_fAnilength = character.GetClipLength(EActionState.eAS_Skill01);
            }
            else
            {
                m_actor.DoActionState(EActionState.eAS_Attack01);
            }
        }

        /// <summary>
        /// Left empty, so this rule adds no step of its own at the action phase.
        /// </summary>
        protected override void PlayAction()
        {
        }
    }
}
