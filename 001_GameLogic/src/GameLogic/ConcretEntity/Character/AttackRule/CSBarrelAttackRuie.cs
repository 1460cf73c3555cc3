/*
 * Attack rule whose action step casts the attacker to a character and plays its Skill01 animation,
 * leaving every other part of the attack to the base rule.
 */
using GameLogic.Fight.Attacker;
using UnityEngine;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSBarrelAttackRuie:CSBaseAttackRule
    {

        public CSBarrelAttackRuie(CSBaseAttacker character)
            :base(character)
        {
        }

        protected override void PlayAction()
        {
            CSCharacter chatater = m_CSAttacker as CSCharacter;
            chatater.PlayAni(EActionState.eAS_Skill01, true);
        }

    }
}
