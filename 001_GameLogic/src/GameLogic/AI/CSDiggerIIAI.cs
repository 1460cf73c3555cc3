/*
 * Plays a birth animation before the unit's normal AI starts. On the first update it stops the AI,
 * plays the birth clip and registers a tick 100 ms shorter than the clip. The tick unregisters
 * itself and resumes the AI. m_bCanBirth makes the setup run once, and the time checkpoint is
 * refreshed on every update and at resume.
 */
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.AI.CheckTarget;
using GameLogic.ConcretEntity.Character;
using GameLogic.Fight.Attacker;
using GameLogic.Performance;
using GameLogic.Scene.BattleScene;
using UnityEngine;


namespace GameLogic.AI
{
    class CSDiggerIIAI:CSBaseAttackerAI
    {
        CSCharacter m_character;
        CSTick m_tick;
        CSTimeCheckPoint m_timeCheckPoint;
        bool m_bCanBirth;

        public CSDiggerIIAI(CSBaseAttacker attacker)
            : base(attacker)
        {
            // Flag held by the base AI, marking this attacker as this kind.
            m_bIsDiggerII = true;
            m_character = attacker as CSCharacter;
            m_timeCheckPoint = new CSTimeCheckPoint();
            m_bCanBirth = true;
        }

        public override void OnUpdate()
        {
            if(m_bCanBirth)
            {
                m_character.StopAI();
                m_character.PlayAnimation(EActionState.eAS_Birth);

                float length = m_character.GetClipLength(EActionState.eAS_Birth);

                // Clip length in seconds becomes milliseconds minus 100: a 1.5 s clip gives 1400.
                m_tick = CSBattleMgr.f_instance.RegisterTick(OnTickBirth, (int)(length * 1000) - 100);

                m_bCanBirth = false;
            }
            m_timeCheckPoint.SetCheckPoint();
            base.OnUpdate();
        }

        public void OnTickBirth()
        {
            // Unregistering here makes the tick fire only once.
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
            m_character.ResumeAI(true);
            m_timeCheckPoint.SetCheckPoint();
        }
    }
}
