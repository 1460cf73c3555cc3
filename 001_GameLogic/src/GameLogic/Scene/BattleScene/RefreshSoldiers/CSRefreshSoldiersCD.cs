/*
 * Tracks a cooldown for one soldier name. StartTick registers a tick, and OnTick unregisters and
 * clears it; CheckCD reports true while that tick is pending. Starting while a tick is pending
 * does nothing.
 */
using GameEngine.TimeMgr;
using GameEngine.Tick;
using GameLogic.CallSoldier;
using GameLogic.Config;
using UnityEngine;

namespace GameLogic.Scene.BattleScene.RefreshSoldiers
{
    class CSRefreshSoldiersCD
    {
        private string m_sSoliderName = null;
        private CSTick m_tick = null;
        public CSRefreshSoldiersCD(string sSoliderName)
        {
            m_sSoliderName = sSoliderName;
        }

        public void StartTick()
        {
            if (m_tick != null)
            {
                return;
            }

            // Uses the configured CD times 1000 as the tick interval, e.g. 5 gives 5000.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, CSSoldierCfg.GetData(m_sSoliderName).f_uArmsCD * 1000);
        }
        public void StartTick(int fCDTime)
        {
            if (m_tick != null)
            {
                return;
            }

            // Takes the interval directly, without the ×1000.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, fCDTime);
        }

        private void OnTick()
        {
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
            m_tick = null;
        }

        /// <summary>
        /// True means still cooling down.
        /// </summary>
        public bool CheckCD()
        {
            if (m_tick != null)
            {
                return true;
            }
            return false;
        }
    }
}
