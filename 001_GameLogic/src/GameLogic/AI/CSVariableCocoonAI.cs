/*
 * When this attacker dies, it is replaced by one soldier of the name in m_sSoliderName, spawned at
 * its position on its side.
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
{/// <summary>
    /// 变茧AI
    /// </summary>
    class CSVariableCocoonAI : CSBaseAttackerAI
    {
        public CSVariableCocoonAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_character = attacker as CSCharacter;
            // Marks the death as immediate, the same flag CSCocoonAI sets before its own Death
            // call.
            m_character.f_bIsImmediately = true;
        }

        public override void DeathImplact(Vector3 MoveDis)
        {
            if (m_sSoliderName == null)
                return;

            CSBattleMgr.f_instance.RecruitSoldiers(m_sSoliderName, 1, m_attacker.f_position, m_attacker.f_bIsPlayer, false, true);
        }

        private CSCharacter m_character;
    }
}
