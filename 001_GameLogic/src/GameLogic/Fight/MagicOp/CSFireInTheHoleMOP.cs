/*
 * Throws a grenade at the target's current position, with attack taken from the caster's hero
 * skill at level 1. It returns without firing when the caster is missing or dead, or has no
 * target.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Map;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;

namespace GameLogic.Fight.MagicOp
{
    class CSFireInTheHoleMOP : CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            if (character == null || character.f_bIsDie || character.f_target == null)
            {
                return;
            }
            // The aim point is read once; the grenade does not follow a target that moves
            // afterwards.
            Vector3 vec = character.f_target.f_position;
            character.LoadBullet(1, "手榴弹", " ", " ", false, 1, 1, CSHeroSkillProperty.GetSkillAtk(character.GetModelName(), character.f_bIsPlayer, 1)," ");
            character.LaunchBulletByBulletName("手榴弹", vec);
        }
    }
}
