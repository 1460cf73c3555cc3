/*
 * Casts the owning character's attack rule to CSLineAttackRule and asks it to create lightning;
 * with any other rule the as-cast gives null and the call throws.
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
using GameLogic.Scene.BattleScene;

namespace GameLogic.Fight.MagicOp
{
    class CSLightingMOP:CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            (character.f_AttackRule as GameLogic.ConcretEntity.Character.AttackRule.CSLineAttackRule).CreateLighting();
        }
    }
}
