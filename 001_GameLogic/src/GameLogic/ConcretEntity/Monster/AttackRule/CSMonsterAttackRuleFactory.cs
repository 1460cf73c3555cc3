/*
 * Builds a monster's attack rule. sAttackType is not consulted, so every call returns a new
 * CSMonsterBaseAttackRule for the attacker.
 */
using GameLogic.Fight.Attacker;
namespace GameLogic.ConcretEntity.Monster.AttackRule
{
    class CSMonsterAttackRuleFactory
    {

        public static CSMonsterBaseAttackRule CreateAttackRule(string sAttackType, CSBaseAttacker attacker)
        {
            CSMonsterBaseAttackRule rule = null;
            rule = new CSMonsterBaseAttackRule(attacker);
            return rule;
        }
    }
}
