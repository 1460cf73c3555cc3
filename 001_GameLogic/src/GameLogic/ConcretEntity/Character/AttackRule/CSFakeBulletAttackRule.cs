/*
 * Area attack: each Attack gathers the sufferers CSCheckTarget reports around the current target's
 * position into a reused list and hurts each of them right away. PlayAction only plays the
 * Attack01 animation.
 */
using GameLogic.AI.CheckTarget;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSFakeBulletAttackRule : CSBaseAttackRule
    {
        private List<CSBaseSufferer> m_lstTarget;
        private float m_HurtRange;

        public CSFakeBulletAttackRule(CSBaseAttacker character):base(character)
        {
            m_lstTarget = new List<CSBaseSufferer>();
            // Radius is read once, at construction, from the hero base property config for this
            // model's eP_HurtRange.
            m_HurtRange = Config.CSHeroBasePropertyCfg.GetData(m_CSAttacker.f_sModelName).GetProperty(Property.EProperty.eP_HurtRange);
        }

        protected override void Attack()
        {
            if (m_AIContor.f_target != null)
            {
                // Clearing first keeps targets from the previous attack from being hit again.
                m_lstTarget.Clear();
                CSCheckTarget.CheckTargetAroundTarget(m_CSAttacker, m_CSAttacker.f_target.f_position, m_HurtRange, AddTarget);

                for (int i = 0; i < m_lstTarget.Count; i++)
                {
                    CSBaseSufferer target = m_lstTarget[i];
                    target.Hurt(m_AIContor, Vector3.zero, Vector3.zero, 0f, false, 0f, false, " ", " ", 1f);
                }
            }
        }

        private void AddTarget(CSBaseSufferer target)
        {
            m_lstTarget.Add(target);
        }

        protected override void PlayAction()
        {
            m_AIContor.PlayAni(EActionState.eAS_Attack01, false);
        }
    }
}
