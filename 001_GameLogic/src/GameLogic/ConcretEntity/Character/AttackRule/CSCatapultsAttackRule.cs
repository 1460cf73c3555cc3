/*
 * Attack rule that updates the attack clip length, then asks
 * CSCheckTarget.CheckAttackTargetByAttackRandomRange for a target and turns the attacker toward
 * it.
 */
using GameEngine.Pool;
using GameLogic.AI.CheckTarget;
using GameLogic.ConcretEntity.Character.Property;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.MagicEffect;
using GameLogic.Fight.Sufferer;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSCatapultsAttackRule : CSBaseAttackRule
    {
        public CSCatapultsAttackRule(CSBaseAttacker character)
            : base(character)
        {
        }

        protected override void Attack()
        {
            CSCharacter m_CSCharacter = m_CSAttacker as CSCharacter;
            // m_fAnilength is refreshed from the Attack01 clip before every target search.
            m_fAnilength = m_CSCharacter.GetClipLength(EActionState.eAS_Attack01);
            CSCheckTarget.CheckAttackTargetByAttackRandomRange(m_CSAttacker, false, CheckTarget);
        }

        protected void CheckTarget(CSBaseSufferer target)
        {
            // A null or dead result leaves the current target and facing unchanged.
            if (target == null || target.f_bIsDie)
                return;

            m_CSAttacker.f_target = target;

            // Height is removed so the facing stays horizontal; a zero offset is skipped because
            // it has no direction to normalize.
            Vector3 dis = new Vector3(m_CSAttacker.f_target.f_position.x, 0, m_CSAttacker.f_target.f_position.z) - new Vector3(m_CSAttacker.f_position.x, 0, m_CSAttacker.f_position.z);
            if (dis != Vector3.zero)
            {
                m_AIContor.f_vecDir = dis.normalized;    
            }
        }
    }
}
