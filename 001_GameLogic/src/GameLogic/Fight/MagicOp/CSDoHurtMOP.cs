/*
 * Applies one hit from a character to its current target when an attack keyframe fires.
 */
using UnityEngine;
using GameLogic.Config;
using GameLogic.Common;
using GameLogic.Load;
using GameLogic.Fight.Attacker;
using GameLogic.Fight.Sufferer;
using GameLogic.ConcretEntity.Character;
namespace GameLogic.Fight.MagicOp
{
    class CSDoHurtMOP : CSDoMOP
    {
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            CSCharacter character = null;
            // A replacement model has SCR_CharacterReplace in its children and points to the real
            // character. Otherwise the effect object must sit two levels below an SCR_Character,
            // or the access throws.
            SCR_CharacterReplace sCRCharacterReplace = MagicEffectObject.GetComponentInChildren<SCR_CharacterReplace>();
            if (sCRCharacterReplace != null)
            {
                character = sCRCharacterReplace.f_realityCharacter;
            }
            else
            {
                character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;      //外层特效
            }

            // 到达攻击时间点计算伤害
            character.AddAttackEffect(null, false);
            // The attack effect is added even without a target, but impacts and damage need
            // f_target. Impacts run before Hurt. The direction points from the attacker to the
            // target's nearest point, and the distance passed is 0.
            if (character.f_target != null)
            {
                if (character.f_target.f_implactManager != null)
                {
                    character.f_target.f_implactManager.DoImpacts(character.f_target, character.f_sImpacts);
                }

                Vector3 project = character.f_target.GetNearestPos(character.f_position) - character.f_position;
                character.f_target.Hurt(character, project.normalized, Vector3.zero, 0, false, 0, false, " ", " ", 1);
            }
        }

    }
}
