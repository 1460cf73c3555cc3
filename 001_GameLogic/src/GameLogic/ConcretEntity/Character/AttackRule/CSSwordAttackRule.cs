/*
 * A normal attack plays Attack01, while a skill attack plays the Skill03 animation directly on the
 * character. Skill damage is fixed at construction from the level-1 skill attack for this model.
 * OnHurtTargets gathers the distinct sufferers in the attacker's sector and hurts each with that
 * damage. OnTickSkillHurt does that once and unregisters its tick, and OnTickSkillCircle resumes
 * the AI the first time it runs. OnRest and OnDie cancel a pending circle tick before the base
 * cleanup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.AI.CheckTarget;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSSwordAttackRule : CSBaseAttackRule
    {
        private List<CSBaseSufferer> m_lstTargets;

        private CSTick m_tickSkillCircle;
        private CSTick m_tickSkillHurt;

        private CSCharacter m_character;

        float m_fSkillDmg;
        Int32 m_uSkillHureNum;

        public CSSwordAttackRule(CSBaseAttacker character)
            : base(character)
        {
            m_character = character as CSCharacter;
            m_lstTargets = new List<CSBaseSufferer>();
            // Read only here, so later level changes do not reach this rule's skill damage.
            m_fSkillDmg = CSHeroSkillProperty.GetSkillAtk(m_character.GetModelName(), m_character.f_bIsPlayer, 1);
        }

        protected override void PlayAction()
        {
            if (m_bIsDoSkill)
            {
                m_character.PlayAni(EActionState.eAS_Skill03);
            }
            else
            {
                bh.DoActionState(EActionState.eAS_Attack01, false);
            }
        }

        private void OnTickSkillCircle()
        {
            m_uSkillHureNum++;
            // The counter is never reset in this class, so only the run that brings it to 1
            // unregisters the tick and resumes the AI; later runs only count.
            if (m_uSkillHureNum == 1)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillCircle);
                m_tickSkillCircle = null;

                m_character.ResumeAI(true);
            }
        }

        private void OnTickSkillHurt()
        {
            OnHurtTargets();

            CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillHurt);
            m_tickSkillHurt = null;
        }

        void OnHurtTargets()
        {
            m_lstTargets.Clear();

            CSCheckTarget.CheckSectorHurtTarget(bh, CheckTarget);
            for (int i = 0; i < m_lstTargets.Count; i++)
            {
                // The last argument is the model name with the digit 1 appended by string
                // concatenation, so A becomes A1.
                m_lstTargets[i].Hurt(bh, Vector3.zero, Vector3.zero, 0, true, m_fSkillDmg, false, m_character.f_sModelName + 1);
            }
        }

        void CheckTarget(CSBaseSufferer target)
        {
            if (!m_lstTargets.Contains(target))
            {
                m_lstTargets.Add(target);
            }
        }

        public override void OnRest()
        {
            if (m_tickSkillCircle != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillCircle);
            }

            base.OnRest();
        }

        public override void OnDie()
        {
            if (m_tickSkillCircle != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tickSkillCircle);
            }

            base.OnDie();
        }
    }
}
