/*
 * Attack rule with a lightning skill aimed at targets of one soldier type, the string passed to
 * the checks below. When the skill is due, PlayAction looks for one such target within the range
 * set in the skill config. If it finds one, it locks the AI's direction and plays Skill01;
 * otherwise it cancels the skill. Attack turns toward the lightning target while the direction is
 * locked. CreateLighting gathers sector targets around the lightning target, spawns the Lighting
 * effect there and hurts each target once. Normal attacks skip targets of that soldier type by
 * resetting the target.
 */
using System;
using System.Collections.Generic;
using GameLogic.AI.CheckTarget;
using GameLogic.Config;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSLineAttackRule : CSBaseAttackRule
    {
        /// <summary>
        /// Target picked for the current lightning skill; CreateLighting centres the effect and the
        /// sector search on it.
        /// </summary>
        private CSBaseSufferer m_LightingTarget;
        /// <summary>
        /// Targets gathered for one lightning strike, deduplicated by CheckTarget and cleared after
        /// they are hurt.
        /// </summary>
        private List<CSBaseSufferer> m_lstTarget = new List<CSBaseSufferer>();

        public CSLineAttackRule(CSBaseAttacker character)
            : base(character)
        {

        }

        protected override void PlayAction()
        {
            if (m_bIsDoSkill)
            {
                m_LightingTarget = CSCheckTarget.CheckOneTarget(m_AIContor, "天空", CSHeroFightSkillCfg.GetData("蓝精灵1").f_fSkillRange);
                if (m_LightingTarget == null)
                {
                    // With no target of that type in range, the skill is dropped for this action
                    // and the AI may turn freely again.
                    m_bIsDoSkill = false;
                    m_AIContor.f_AI.m_bCanSetDir = true;
                }
                else
                {
                    m_AIContor.f_AI.m_bCanSetDir = false;
                    m_CSAttacker.DoActionState(EActionState.eAS_Skill01, false);
                }
            }
            else
            {
                m_AIContor.f_AI.m_bCanSetDir = true;
                CSCharacter m_CSTarget = m_CSAttacker.f_target as CSCharacter;
                // `&&` binds tighter than `||`: attack when the target is not a character, or is a
                // character of another type; a character of the lightning's type makes the AI drop
                // it.
                if (m_CSTarget != null && m_CSTarget.f_sSoliderType != "天空" || m_CSTarget == null)
                {
                    m_CSAttacker.DoActionState(EActionState.eAS_Attack01, false);
                }
                else
                {
                    this.m_AIContor.ResetTarget();
                }
            }
        }

        protected override void Attack()
        {
            // A locked direction marks a skill in progress. The attacker faces the nearest point
            // on the lightning target, height removed, before the base attack runs.
            if (!m_AIContor.f_AI.m_bCanSetDir && m_LightingTarget != null && !m_LightingTarget.f_bIsDie)
            {
                Vector3 nearestPos = m_LightingTarget.GetNearestPos(m_AIContor.f_position);
                Vector3 dis = new Vector3(nearestPos.x, 0, nearestPos.z) - new Vector3(m_AIContor.f_position.x, 0, m_AIContor.f_position.z);
                if (dis != Vector3.zero)
                {
                    m_AIContor.f_vecDir = dis.normalized;
                }
            }
            base.Attack();
        }

        public void CreateLighting()
        {
            if (m_AIContor.f_target != null)
            {
                 // The sector search is centred on the lightning target's position and limited to
                 // the lightning's soldier type.
                 CSCheckTarget.CheckSectorHurtTarget(m_CSAttacker, CheckTarget, false, true, false,false,m_LightingTarget.f_position,"天空");

                 CSEffectControler.CreateParticleEffect("Lighting", m_LightingTarget.f_position, 1f, 1f);

                 for (int i = 0; i < m_lstTarget.Count;i++ )
                 {
                     m_lstTarget[i].Hurt(m_AIContor, Vector3.zero, Vector3.zero, 0f, false, 0f, false, "蓝精灵1", " ", 1f);
                 }
                 // Clearing afterwards leaves the list empty for the next strike.
                 m_lstTarget.Clear();
            }
        }

        void CheckTarget(CSBaseSufferer target)
        {
            // A sufferer reported more than once is stored once and so hurt only once per strike.
            if (!m_lstTarget.Contains(target))
            {
                m_lstTarget.Add(target);
            }
        }
    }
}
