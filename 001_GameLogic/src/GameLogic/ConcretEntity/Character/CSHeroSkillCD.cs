/*
 * Tracks one cooldown. StartCD sets the flag and registers a tick that clears it, replacing any
 * tick already pending. RestCD cancels the tick and clears the flag early.
 */
using System;
using UnityEngine;
using GameLogic.Config;
using GameLogic.InitData;
using GameLogic.Scene.BattleScene;
using GameEngine.Tick;

namespace GameLogic.ConcretEntity.Character
{
    class CSHeroSkillCD
    {
        CSTick m_tick;
        bool m_bInCD = false;
        
        public bool CheckSkillCD()
        {
            return m_bInCD;
        }

        public void StartCD(Int32 uCD)
        {
            if (m_bInCD)
            {
                // Dropping the pending tick keeps at most one tick live, so an old tick cannot end
                // the new cooldown early.
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            }

            m_bInCD = true;
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, uCD);
        }

        void OnTick()
        {
            m_bInCD = false;

            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        }

        public void RestCD()
        {
            if (m_bInCD)
            {
                CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            }
            m_bInCD = false;
        }
    }
}
