/*
 * Loads a bullet chosen by the type of the character's attack rule, then launches every queued
 * bullet. A vertigo rule with a pending debuff loads a named skill bullet carrying that debuff and
 * the skill attack value. The pending debuff is then reset so it applies once. Snipe and line
 * rules load their own bullets; any other rule loads nothing here and just launches what is
 * already queued.
 */
using GameLogic.ConcretEntity.Bullet;
using GameLogic.ConcretEntity.Character;
using GameLogic.ConcretEntity.Character.AttackRule;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using UnityEngine;

namespace GameLogic.Fight.MagicOp
{
    internal class CSDirectLaunchBulletMOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter f_character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            bool f_bIsPlayer = f_character.f_bIsPlayer;
            string sDebuff = " ";
            string sSkillName = " ";
            CSVertigoAttackRule csVertigoAttackRule = f_character.f_AttackRule as CSVertigoAttackRule;
            if (csVertigoAttackRule != null)
            {
                sDebuff = csVertigoAttackRule.f_sDebuff;
                // A single space " " is the "no debuff / no name" marker in these calls.
                if (sDebuff != " ")
                {
                    sSkillName = "骷髅1";
                    f_character.LoadBullet(1, "骷髅回行镖2", "Bone06", sDebuff, false, 2f, 1f, CSHeroSkillProperty.GetSkillAtk(f_character.GetModelName(), f_bIsPlayer, 1), sSkillName);
                }
                else
                    f_character.LoadBullet(1, " ", " ", " ", false, 0.2f, 1f, 0.0f, sSkillName);
            }
            // Cleared after loading so the next attack does not carry the same debuff.
            if (csVertigoAttackRule != null)
                csVertigoAttackRule.f_sDebuff = " ";
            if (f_character.f_AttackRule is CSSnipeAttackRule)
                f_character.LoadBullet(1, "狙击", " ", sDebuff, false, 1f, 1f, 0.0f, " ");
            if (f_character.f_AttackRule is CSLineAttackRule)
                f_character.LoadBullet(1, " ", " ", " ", false, 1f, 1f, 0.0f, " ");
            // -1 means launch all queued bullets.
            f_character.LaunchBullet(-1);
        }
    }
}
