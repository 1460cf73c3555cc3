/*
 * Attack fires no bullet; it casts bh to CSCharacter and records the length of its Attack01 clip
 * in m_fAnilength.
 */
using GameLogic.Fight.Attacker;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSAniAttackRule : CSBaseAttackRule
    {
        public CSAniAttackRule(CSBaseAttacker character) : base(character)
        {

        }

        protected override void Attack()
        {
            CSCharacter character = bh as CSCharacter;
            m_fAnilength = character.GetClipLength(EActionState.eAS_Attack01);
        }
    }
}
