/*
 * Attack rule that only acts when attacker and target are both alive and on the same side, and
 * passes negative amounts equal to the attacker's ATK to Hurt. A normal attack affects one target
 * at most once per window: m_fCureCD is set to 1 on use and cleared by a one-second tick that
 * DoAttack registers. The skill branch applies the attacker's impacts to the target at once. It
 * then schedules an area pass 1500 ms later that gathers same-side units near the target into
 * m_lstTarget and applies the negative Hurt to those below max HP.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene;
using GameLogic.Common;
using GameLogic.UI;
using GameLogic.AI.CheckTarget;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    //奶妈的攻击逻辑
    class CSCureAttackRule : CSBaseAttackRule
    {
        /// <summary>
        /// Null when the attacker is not a CSCharacter, which makes DoAttack and PlayAction return
        /// at once.
        /// </summary>
        CSCharacter m_character;                     //攻击者
        private CSTick m_tick;
        private CSTick m_tickSkill;
        private float m_fCureCD;
        /// <summary>
        /// Area targets; CheckTarget adds each unit only once, and the list is cleared only when a
        /// new skill cast starts.
        /// </summary>
        List<CSBaseSufferer> m_lstTarget = new List<CSBaseSufferer>();

        public CSCureAttackRule(CSBaseAttacker character)
            : base(character)
        {
            m_character = character as CSCharacter;
        }
        public override void DoAttack(bool bIsDoStopMove = false)
        {
            if (m_character == null || m_character.f_bIsDie || m_character.f_target == null || m_character.f_target.f_bIsDie)
            {
                return;
            }
            if (m_character.f_bIsPlayer != m_character.f_target.f_bIsPlayer)
            {
                return;
            }
            // Only one cooldown tick runs at a time; calling DoAttack again while it is pending
            // does not restart it.
            if (m_tick == null)
            {
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTickTime, 1000);    // 最小单位1秒
            }
            base.DoAttack(bIsDoStopMove);
        }

        private void OnTickTime()
        {
            this.m_fCureCD = 0;
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }

        protected override void PlayAction()
        {
            if (m_character == null || m_character.f_bIsDie || m_character.f_target == null || m_character.f_target.f_bIsDie)
            {
                return;
            }
            if (m_character.f_bIsPlayer != m_character.f_target.f_bIsPlayer)
            {
                return;
            }
            if (m_bIsDoSkill)   //技能
            {
                if (m_character.f_target != null)
                {
                    if (m_character.f_target.f_implactManager != null)
                    {
                        m_character.f_target.f_implactManager.DoImpacts(m_character.f_target, m_character.f_sImpacts);
                    }
                    m_lstTarget.Clear();
                    CSEffectControler.CreateParticleEffect("CureAOEffect", m_character.f_position, 2, 1, false);
                    // If an earlier area pass is still pending, it runs now, so a recast never
                    // drops the previous pass.
                    if (m_tickSkill != null)
                    {
                        OnTickSkill();
                    }
                    m_tickSkill = CSBattleMgr.f_instance.RegisterTick(OnTickSkill, 1500);
                }
            }
            else   //普通攻击
            {
                if (m_character.f_target != null && m_character.f_target != m_character &&
                    m_fCureCD <= 0 && (m_character.f_target as CSCharacter).f_tickCureEffect == null)
                {
                    m_character.f_character.PlayAnimation(EActionState.eAS_Attack01,true);
                    CSEffectControler.CreateParticleEffect("CuredEffect", m_character.f_target.f_position, 1, 1, false);
                    m_fCureCD = 1;
                    // Example: with ATK 40, the target's Hurt receives -40 as its amount.
                    m_character.f_target.Hurt(m_character, Vector3.zero, Vector3.zero, 0, true, -m_character.ATK * 1);
                }
            }

        }

        private void OnTickSkill()
        {
            if (m_tickSkill != null)
            {
                GameLogic.Scene.BattleScene.CSBattleMgr.f_instance.UnRegisterTick(m_tickSkill);
                m_tickSkill = null;
            }
            if (m_character.f_target == null)
            {
                return;
            }

            // CheckTarget is called for each unit found within f_fhurtRange of the target's
            // position, with the attacker's side flag passed along; the results accumulate in
            // m_lstTarget.
            CSCheckTarget.CheckNormalHurtTarget(m_character.f_target.f_position, "地面", m_character.f_fhurtRange, CheckTarget, m_character.f_bIsPlayer);
            for (int i = 0; i < m_lstTarget.Count; i++)
            {
                // The attacker itself is skipped, and units already at max HP get no animation,
                // effect or Hurt call.
                if (m_lstTarget[i] != m_character)
                {
                    Vector3 vec3HurtDirection = m_lstTarget[i].GetNearestPos(m_character.f_position) - m_character.f_position;
                    if (m_lstTarget[i].f_Property.m_fCurHP < m_lstTarget[i].f_Property.m_fMaxHP)
                    {
                        m_character.f_character.PlayAnimation(EActionState.eAS_Attack01, true);
                        m_lstTarget[i].Hurt(m_character, vec3HurtDirection.normalized, Vector3.zero, 0, true, -m_character.ATK * 1);
                        CSEffectControler.CreateParticleEffect("CuredEffect", m_lstTarget[i].f_position, 1, 1, false);
                    }
                }
            }
        }

        private void CheckTarget(CSBaseSufferer target)
        {
            if (!m_lstTarget.Contains(target))
            {
                m_lstTarget.Add(target);
            }
        }
    }
}
