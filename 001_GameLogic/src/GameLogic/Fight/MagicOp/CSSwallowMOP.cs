/*
 * Kills the caster's target outright when it is allowed; otherwise it resets the caster's skill
 * cooldown. The caster is taken from an SCR_CharacterReplace child's real character when there is
 * one, else from the SCR_Character two transform levels above the effect object.
 */
using UnityEngine;
using GameLogic.ConcretEntity.Character;
using GameLogic.Map;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.ConcretEntity.Bullet;
using GameLogic.Fight.MagicEffect;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.InitData;

namespace GameLogic.Fight.MagicOp
{
    class CSSwallowMOP:CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = null;
            SCR_CharacterReplace script = MagicEffectObject.GetComponentInChildren<SCR_CharacterReplace>();
            if (script != null)
            {
                character = script.f_realityCharacter;
            }
            else
            {
                character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            }

            if (character == null)
            {
                return;
            }
            // Only a living CSCharacter target whose model name is not the hero name can be
            // swallowed.
            if (character.f_target != null && !character.f_target.f_bIsDie && character.f_target is CSCharacter &&
                character.f_target.GetModelName() != "英雄")
            {
                (character.f_target as CSCharacter).f_bIsImmediately = true;
                // The immediate flag is set before Death so the death uses it.
                character.f_target.Death(Vector3.zero);
            }
            else
            {
                // A failed swallow refunds the cooldown instead of wasting the skill.
                CSHeroSkillMgr.ResetSkillCD(character.f_sSkillName, character);
            }
        }
    }
}
