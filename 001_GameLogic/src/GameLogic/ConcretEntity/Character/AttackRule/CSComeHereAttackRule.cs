/*
 * Each time the action plays, this rule chooses between a pull skill and a normal attack.
 */
using GameLogic.Fight.Attacker;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSComeHereAttackRule:CSBaseAttackRule
    {
        public CSComeHereAttackRule(CSBaseAttacker character)
            :base(character)
        {
        }

        protected override void PlayAction()
        {
            // The skill is tried only when it is due and the AI is neither dragging nor already
            // holding a drag target. A target found by CheckComeHereTarget with 5f is stored as
            // f_DragSufferer before Skill01 plays; otherwise Attack01 plays.
            if (m_bIsDoSkill && !m_AIContor.f_bDrag && m_AIContor.f_DragSufferer == null)
            {
                var temp = GameLogic.AI.CheckTarget.CSCheckTarget.CheckComeHereTarget(m_CSAttacker, 5f);
                if (temp != null)
                {
                    m_AIContor.f_DragSufferer = temp;
                    m_CSAttacker.DoActionState(EActionState.eAS_Skill01, false);
                }
                else
                {
                    m_CSAttacker.DoActionState(EActionState.eAS_Attack01, false);
                }
            }
            else
            {
                m_CSAttacker.DoActionState(EActionState.eAS_Attack01, false);
            }
        }

    }
}
