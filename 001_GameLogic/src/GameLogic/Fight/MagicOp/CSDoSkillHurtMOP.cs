using UnityEngine;
using GameLogic.InitData;
using GameLogic.ConcretEntity.Character;
namespace GameLogic.Fight.MagicOp
{
    /// <summary>
    /// Skill single hit ("技能单体伤害"): the unit's current target takes the hero's skill damage,
    /// under the skill name that the other skill hits use (model name + 1).
    /// </summary>
    class CSDoSkillHurtMOP : CSDoMOP
    {
        public override void Do(UnityEngine.GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;      //外层特效
            if (character == null || character.f_target == null)
                return;

            character.AddAttackEffect(null, false);
            float fSkillAtk = CSHeroSkillProperty.GetSkillAtk(character.GetModelName(), character.f_bIsPlayer, 1);
            Vector3 project = character.f_target.GetNearestPos(character.f_position) - character.f_position;
            character.f_target.Hurt(character, project.normalized, Vector3.zero, 0, true, fSkillAtk, false, character.f_sModelName + 1);
        }
    }
}
