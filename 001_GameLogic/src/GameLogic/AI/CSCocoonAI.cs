/*
 * Holds a cocoon in place and hatches it on a timer. The constructor registers a one-shot battle
 * tick with a delay of 15000, and until it fires every update stops movement and keeps the stand
 * pose. When the tick fires, the cocoon dies immediately. If a soldier name is set, one soldier of
 * that name then spawns at its position on its side.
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
    /// 茧AI
    /// </summary>
    class CSCocoonAI : CSBaseAttackerAI
    {
        public CSCocoonAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            m_character = attacker as CSCharacter;
            

            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, 15000);
        }

        public override void OnUpdate()
        {
            m_character.DoStopMove();
            m_character.DoActionState(EActionState.eAS_Stand01, false);
        }

        private void OnTick()
        {
            // Clearing m_tick before Death means an OnDie reached during the death finds no tick
            // left to unregister.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;

            m_character.f_bIsImmediately = true;
            m_character.Death(Vector3.zero, Vector3.zero, false, true, false);

            if (m_sSoliderName == null)
                return;

            CSBattleMgr.f_instance.RecruitSoldiers(m_sSoliderName, 1, m_character.f_position, m_character.f_bIsPlayer, false, true);
        }

        public override void OnDie()
        {
            // A cocoon killed before it hatches drops its hatch tick, so it neither dies again nor
            // hatches later.
            base.OnDie();
            if (m_tick != null)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
                m_tick = null;
            }
        }

        private CSCharacter m_character;
        private CSTick m_tick;
    }
}
