/*
 * Keeps an unlock state for each soldier camp listed in the current field's soldier configuration.
 * InitCampState rebuilds the static map. GetCampState works out CanUnLock, NeedLevel or NeedMp
 * each time it is asked, unless the camp is already unlocked or unlocking. UnLocakCamp spends MP
 * and registers a tick whose callback marks the camp unlocked after the configured cooldown. A
 * name missing from the map reads as locked and is ignored by UnLocakCamp.
 */
using System.Collections.Generic;
using GameLogic.Config;
using GameEngine.Tick;

namespace GameLogic.Scene.BattleScene
{
    class CSCampMgr
    {
        CSCampMgr(string sName)
        {
            m_sName = sName;
            m_campState = ECampState.ecs_Lock;
            m_bPlayer = false;
            int uLockNeedLevel = CSSoldierCfg.GetData(m_sName).f_uLockNeedLevel;
            // Camps whose required level is 1 start unlocked; every other camp starts locked.
            if(uLockNeedLevel == 1)
            {
                m_campState = ECampState.ecs_UnLock;
            }
            
        }

        public static void InitCampState()
        {
            if (ms_dictCampMgr == null)
            {
                ms_dictCampMgr = new Dictionary<string, CSCampMgr>();
            }
            // Rebuilt on each call so camps from the previous field do not remain; the map is
            // created here, so this must run before GetCampState or UnLocakCamp.
            ms_dictCampMgr.Clear();
            CSBattlefieldSoliderCfg temp = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // If the field has no soldier config, the map stays empty and every camp reads as
            // locked.
            if (temp == null)
            {
                return;
            }
            string[] arrSoldierName = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId).f_arrSolider;
            if (arrSoldierName == null)
            {
                arrSoldierName = new string[0];
            }
            for (int i = 0; i < arrSoldierName.Length; i++)
            {
                // A name listed twice in the config gets one shared entry.
                if (ms_dictCampMgr.ContainsKey(arrSoldierName[i]) == false)
                {
                    CSCampMgr campMgr = new CSCampMgr(arrSoldierName[i]);
                    ms_dictCampMgr[arrSoldierName[i]] = campMgr;
                }
            }
        }

        public static ECampState GetCampState(string sName)
        {
            if (ms_dictCampMgr.ContainsKey(sName) == false)
            {
                return ECampState.ecs_Lock;
            }

            return ms_dictCampMgr[sName].f_campState;
        }

        /// <summary>
        /// Reading this overwrites m_campState each time, so a stored NeedMp becomes CanUnLock once
        /// there is enough MP. Level is checked before MP, so a camp short of both reports
        /// NeedLevel.
        /// </summary>
        ECampState f_campState
        {
            get
            {
                if (m_campState == ECampState.ecs_UnLock ||
                    m_campState == ECampState.ecs_Locking)
                {
                    return m_campState;
                }

                int uLockConsume = CSSoldierCfg.GetData(m_sName).f_uLockConsume;
                int uLockCD = CSSoldierCfg.GetData(m_sName).f_uLockCD;

                m_campState = ECampState.ecs_CanUnLock;
                if (CheckLevel() == false)
                {
                    m_campState = ECampState.ecs_NeedLevel;
                }
                else if (CSBattleMgr.f_instance.IsHaveEnoughMP(uLockConsume, false, 2) == false)
                {
                    m_campState = ECampState.ecs_NeedMp;
                }
                return m_campState;
            }
        }

        /// <summary>
        /// Fort level 2 accepts camps that need level 2, and fort level 3 accepts camps that need 2
        /// or 3; any other combination returns false, for example fort level 3 with a required
        /// level of 4.
        /// </summary>
        bool CheckLevel()
        {
            int uLockNeedLevel = CSSoldierCfg.GetData(m_sName).f_uLockNeedLevel;

            int uLevel = (int)CSBattleMgr.f_instance.GetFortLevel(m_bPlayer);

            if(uLevel == 2)
            {
                if(uLockNeedLevel == 2)
                {
                    return true;
                }
            }
            else if(uLevel == 3)
            {
                if(uLockNeedLevel == 2 || uLockNeedLevel == 3)
                {
                    return true;
                }
            }

            return false;

        }

        public static void UnLocakCamp(string sName)
        {
            if (ms_dictCampMgr.ContainsKey(sName))
            {
                ms_dictCampMgr[sName].UnLocakCamp();
            }
        }

        void UnLocakCamp()
        {
            int uLockConsume = CSSoldierCfg.GetData(m_sName).f_uLockConsume;
            int uLockCD = CSSoldierCfg.GetData(m_sName).f_uLockCD;

            // MP is checked again here because the last state read may be stale; with too little
            // MP the state is left unchanged.
            if (CSBattleMgr.f_instance.IsHaveEnoughMP(uLockConsume, false, 2) == false)
            {
                return;
            }

            CSBattleMgr.f_instance.f_enemyTeam.f_fort.UseMP(uLockConsume, 2);
            // The cooldown value is multiplied by 1000 for the tick delay; for example, a cooldown
            // of 30 gives 30000.
            m_tick = CSBattleMgr.f_instance.RegisterTick(OnTick, uLockCD * 1000);
            // While the state is Locking, f_campState returns it without recomputing, until OnTick
            // sets it unlocked.
            m_campState = ECampState.ecs_Locking;
        }

        void OnTick()
        {
            // Unregistering right after setting the final state makes the callback run once.
            m_campState = ECampState.ecs_UnLock;
            CSBattleMgr.f_instance.UnRegisterTick(m_tick);
        }

        static Dictionary<string, CSCampMgr> ms_dictCampMgr;

        CSTick m_tick;
        ECampState m_campState;
        string m_sName;
        bool m_bPlayer;

    }
}
