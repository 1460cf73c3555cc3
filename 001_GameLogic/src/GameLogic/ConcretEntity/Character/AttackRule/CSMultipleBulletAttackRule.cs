/*
 * Fires one bullet per distinct sufferer found in the attacker's sector. Each Attack clears and
 * refills the same list, which the attacker holds as f_lstTarget.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.AI.CheckTarget;
using GameLogic.Scene.BattleScene;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSMultipleBulletAttackRule : CSBaseAttackRule
    {
        List<CSBaseSufferer> m_lstTarget = new List<CSBaseSufferer>();

        public CSMultipleBulletAttackRule(CSBaseAttacker character)
            : base(character)
        {
        }

        protected override void Attack()
        {
            CSCharacter character = bh as CSCharacter;

            m_lstTarget.Clear();

            // The sector check calls callBack for each hit, and callBack skips sufferers already
            // listed, so the bullet count is the number of distinct targets.
            CSCheckTarget.CheckSectorHurtTarget(bh, callBack);

            // If a different target list is already assigned, this attack does nothing; a null list
            // or this rule's own list takes the fresh set.
            if (bh.f_lstTarget == null || bh.f_lstTarget == m_lstTarget)
            {
                bh.f_lstTarget = m_lstTarget;
            }
            else
            {
                return;
            }

            // 没有攻击目标时，就不攻击
            if (bh.f_lstTarget.Count == 0)
            {
                return;
            }

            bh.LoadBullet(m_lstTarget.Count, " ", " ", " ",false, 1f, 1f);
            // Requires bh to be a CSCharacter, since the clip length is read through that cast.
            m_fAnilength = character.GetClipLength(EActionState.eAS_Attack01);
        }

        void callBack(CSBaseSufferer suffer)
        {
            if (!m_lstTarget.Contains(suffer))
            {
                m_lstTarget.Add(suffer);
            }
        }
    }
}
