/*
 * Attacker AI whose only change from the base is an empty DeathImplact override.
 */
using GameLogic.Scene.BattleScene;
using GameLogic.Fight.Attacker;
using GameLogic.ConcretEntity.Character;
using UnityEngine;
using GameLogic.Scene.BattleScene.Update;
using GameLogic.InitData;
using GameEngine.Tick;
using GameLogic.Movement;
using GameLogic.Common;
using GameLogic.Config;

namespace GameLogic.AI
{
    /// <summary>
    /// 死后生成障碍AI
    /// </summary>
    class CSDeathBlockingAI : CSBaseAttackerAI
    {
        public CSDeathBlockingAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_character = attacker as CSCharacter;
        }
        /// <summary>
        /// Replaces the base death reaction with nothing, so the base DeathImplact behaviour does
        /// not run when this attacker dies.
        /// </summary>
        public override void DeathImplact(Vector3 MoveDis)
        {

        }

        private CSCharacter m_character;
    }
}
