/*
 * Spawns a Typhoon object on the floor under the owning character and stores it in the character's
 * AI. The AI must be a CSTyphoonAI, since the as-cast result is used without a check.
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
using GameLogic.AI;

namespace GameLogic.Fight.MagicOp
{
    class CSTyphoonMOP:CSDoMOP
    {
        public override void Do(GameObject MagicEffectObject)
        {
            CSCharacter character = MagicEffectObject.transform.parent.parent.GetComponent<SCR_Character>().f_character;
            (character.f_AI as CSTyphoonAI).f_goTyphoon = CSPrefabMgr.CreateGameObject("Typhoon");
            (character.f_AI as CSTyphoonAI).f_goTyphoon.transform.position = CSBattleMgr.f_instance.GetFloorHeight(character.f_position);
        }
    }
}
