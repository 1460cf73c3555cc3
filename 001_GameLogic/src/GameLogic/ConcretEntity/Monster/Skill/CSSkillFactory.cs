/*
 * Maps a configured skill name to its class. Three names get CSMonsterPushSkil,
 * CSMonsterAddSolidersSkill or CSMonsterShockWaveSkill. Any other name, including null, gets a
 * plain CSBaseMonsterSkill whose DoSkill does nothing. Each call returns a new, non-null instance.
 */
using GameLogic.Fight.Attacker;
namespace GameLogic.ConcretEntity.Monster.Skill
{
    class CSSkillFactory
    {

        public static CSBaseMonsterSkill CreateSkill(CSBaseAttacker attacker, string sSkillName)
        {
            CSBaseMonsterSkill rule = null;
            switch (sSkillName)
            {
                case "如来神掌":
                    rule = new CSMonsterPushSkil(attacker);
                    break;
                case "张嘴出兵":
                    rule = new CSMonsterAddSolidersSkill(attacker);
                    break;
                case "眼神":
                    rule = new CSMonsterShockWaveSkill(attacker);
                    break;
                default:
                    rule = new CSBaseMonsterSkill(attacker);
                    break;
            }

            return rule;
        }
    }
}
