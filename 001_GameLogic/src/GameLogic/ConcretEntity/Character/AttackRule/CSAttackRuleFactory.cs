/*
 * Maps an attack-type string to a new attack-rule object bound to one attacker. The single static
 * method switches on the exact string, constructs the matching CSBaseAttackRule subclass with the
 * attacker passed to its constructor, and returns it to the caller. String matching is ordinal and
 * case-sensitive, so a label that differs by one character or by surrounding whitespace falls
 * through to the default rule.
 */
using System;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.Framework;
using Object = UnityEngine.Object;

namespace GameLogic.ConcretEntity.Character.AttackRule
{
    class CSAttackRuleFactory
    {
        /// <summary>
        /// Builds a fresh rule on every call, so two attackers never share one rule object even
        /// when they pass the same type string. A null sAttackType matches no case label and also
        /// yields the base rule rather than throwing.
        /// </summary>
        public static CSBaseAttackRule CreateAttackRule(string sAttackType, CSBaseAttacker attacker)
        {
            CSBaseAttackRule attackRule = null;
            switch(sAttackType)
            {
                case "多重":
                    attackRule = new CSMultipleBulletAttackRule(attacker);
                    break;
                case "子弹":
                    attackRule = new CSBulletAttackRule(attacker);
                    break;
                case "关键帧子弹":
                    attackRule = new CSAniBulletAttackRule(attacker);
                    break;
                case "关键帧":
                    attackRule = new CSAniAttackRule(attacker);
                    break;
                case "人间大炮":
                    attackRule = new CSAniCharacterBulletAttackRule(attacker);
                    break;
                case "蚊子冲锋": // for mosquito  
                    attackRule = new CSMorphAttackRule(attacker);
                    break;
                case "冲锋":
                    attackRule = new CSAniChargeAttackRule(attacker);
                    break;
                case "大头狗替身":
                    attackRule = new CSAniAttackReplacementRule(attacker);
                    break;
                case "治愈": // for cure soldier
                    attackRule = new CSCureAttackRule(attacker);
                    break;
                case "仙人掌":  // for desert digger
                    attackRule = new CSDiggerAttackRule(attacker);
                    break;
                case "长大":  // digger two 
                    attackRule = new CSDiggerIIAttackRule(attacker);
                    break;
                case "闪电": // for line attack
                    attackRule = new CSLineAttackRule(attacker);
                    break;
                case "聚气剑": // daoke
                    attackRule = new CSSwordAttackRule(attacker);
                    break;
                case "拉人":
                    attackRule = new CSComeHereAttackRule(attacker);
                    break;
                case "雷神": // thor
                    attackRule = new CSLineIIAttackRule(attacker);
                    break;
                case "吞噬": // swallow
                    attackRule = new CSSwallowAttackRule(attacker);
                    break;
                case "眩晕": // vertigo
                    attackRule = new CSVertigoAttackRule(attacker);
                    break;
                case "过渡隐藏":  // fatGunner
                    attackRule = new CSFatGunnerAttackRule(attacker);
                    break;
                case "狙击":
                    attackRule = new CSSnipeAttackRule(attacker);
                    break;
                case "基地子弹":
                    attackRule = new CSFortBulletAttackRule(attacker);
                    break;
                case "伪子弹":
                    attackRule = new CSFakeBulletAttackRule(attacker);
                    break;
                case "嘲讽脸":
                    attackRule = new CSBarrelAttackRuie(attacker);
                    break;
                case "小恶魔":
                    attackRule = new CSBatAttackRule(attacker);
                    break;
                case "飞机":
                    attackRule = new CSPlaneAttackRule(attacker);
                    break;
                case "投石机":
                    attackRule = new CSCatapultsAttackRule(attacker);
                    break;
                // Any type string not listed above, including an empty one, gets the plain
                // CSBaseAttackRule. A new rule class therefore needs its own case here, or
                // attackers that ask for it quietly fall back to base behaviour.
                default:
                    attackRule = new CSBaseAttackRule(attacker);
                    break;
            }
            return attackRule;
        }
    }
}
