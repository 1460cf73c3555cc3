/*
 * Chooses the action for each attack: Skill01 when the base rule's m_bIsDoSkill flag is set,
 * Attack01 otherwise.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSSwallowAttackRule : CSBaseAttackRule
    {
        public CSSwallowAttackRule(CSBaseAttacker character)
            : base(character)
        {

        }

        protected override void PlayAction()
        {
            if (m_bIsDoSkill)
            {
                bh.DoActionState(EActionState.eAS_Skill01, false);
            }
            else
            {
                bh.DoActionState(EActionState.eAS_Attack01, false);
            }
        }
    }
}
