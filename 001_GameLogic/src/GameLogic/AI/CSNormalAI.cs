/*
 * Default attacker AI the factory falls back to for an unlisted type; it adds nothing, so all
 * behaviour comes from CSBaseAttackerAI.
 */
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using GameLogic.Movement;
using UnityEngine;
using GameLogic.InitData;
using GameEngine.Tick;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.Update;
using GameEngine.TimeMgr;

namespace GameLogic.AI
{
    class CSNormalAI : CSBaseAttackerAI
    {
        public CSNormalAI(CSBaseAttacker character)
            : base(character)
        {
        }
    }

}
