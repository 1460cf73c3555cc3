/*
 * Spaces out automatic troop refreshes by the cooldown configured for the unit in this task's
 * slot. Each update reads the auto-soldier list, loads that unit's f_uArmsCD and works in integer
 * milliseconds of real time. m_bStartCD marks an open cooldown window, and m_uLastTime holds when
 * it opened. The task succeeds once the window has lasted the full cooldown, then closes it so the
 * next update opens a new one.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.RefreshSoldiers;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Easy")]
    [TaskDescription("出兵CD.")]
    public class RefreshSoliderCD : Conditional
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        private CSTeam m_team;

        /// <summary>
        /// Milliseconds. It is overwritten from the soldier config on every update that has an
        /// auto-soldier list, so the value set in OnReset is used only until then.
        /// </summary>
        private int CDTime;

        private int m_uLastTime;

        // 开始CD
        private bool m_bStartCD;

        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            m_team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            // Seeds the start time. The first update still overwrites it when it opens a window.
            m_uLastTime = (int)(Time.realtimeSinceStartup * 1000);
        }

        public override TaskStatus OnUpdate()
        {
            // Auto Refresh Timer Soldier
            String[] solider = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
            if (solider == null)
            {
                // With no auto-soldier list the cooldown is not enforced.
                return TaskStatus.Success;
            }

            // f_uArmsCD is multiplied by 1000 to match the millisecond clock below. For example, a
            // value of 3 gives 3000.
            this.CDTime = CSSoldierCfg.GetData(solider[LocalID - 1]).f_uArmsCD * 1000;

            int curTime = (int)(Time.realtimeSinceStartup * 1000);

            // Opening the window on the first tick means the elapsed time is 0 here. That tick can
            // succeed only with a zero or negative cooldown.
            if(!m_bStartCD)
            {
                m_bStartCD = true;
                m_uLastTime = curTime;
            }
            
            // Example: the window opens at 10000 ms with CDTime 3000. A tick at 12500 fails, and a
            // tick at 13000 succeeds and closes the window.
            if(curTime - m_uLastTime >= CDTime)
            {
                m_bStartCD = false;
                m_uLastTime = (int)(Time.realtimeSinceStartup * 1000);

                return TaskStatus.Success;
            }
            else
            {
                return TaskStatus.Failure;
            }
        }

        public override void OnReset()
        {
            this.CDTime = 500;
            m_uLastTime = 0;
        }
    }
}
