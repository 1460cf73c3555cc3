/*
 * Spawns the unit assigned to this task's slot of the automatic refresh list. OnUpdate picks the
 * name by LocalID and, when no refresh is pending, checks and spends the unit's resource cost from
 * the team's base. It then recruits the unit near the battle camera. bCanRefresh remembers a cost
 * that has been paid but not yet used, so a failed spawn is retried on later ticks without paying
 * again.
 */
using System;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using GameLogic;
using GameLogic.Config;
using GameLogic.Scene;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene.BattleScene.RefreshSoldiers;
using GameLogic.Scene.BattleScene.RefreshSoldiers.PlayerRefreshSoldiers;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI")]
    [TaskDescription("Refresh Sholider.")]
    [TaskIcon("{SkinColor}LogIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=16")]
    public class RefreshSolider : Action
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        private CSTeam m_team;

        // Solider Name
        private String sName;

        // Can Refresh
        private bool bCanRefresh;

        // Use this for initialization
        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            m_team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            bCanRefresh = false;
        }

        public override TaskStatus OnUpdate()
        {
            // Auto Refresh Timer Soldier
            String[] solider = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
            if (solider == null)
            {
                // With no auto-soldier list there is nothing to spawn, and the task still reports
                // success.
                return TaskStatus.Success;
            }

            // Get Solider Name
            sName = solider[LocalID - 1];

            if (!bCanRefresh)
            {
                // Check can refresh
                int needMP = CSSoldierCfg.GetData(sName).f_uArmsDamageFortMP;
                bCanRefresh = m_team.f_fort.IsHaveEnoughMP(needMP, 1);
                if (bCanRefresh)
                {
                    // The cost is deducted here, before the spawn is attempted.
                    m_team.f_fort.UseMP(needMP, 1);
                }
            }
            
            // Can't Refresh
            if (!bCanRefresh)
            {
                // Being unable to afford the unit is not a failure. The task succeeds without
                // spawning, and the payment is attempted again on the next tick.
                return TaskStatus.Success;
            }

            // Refresh Center
            Vector3 vecRefreshCenter = new Vector3(SCR_BattleCameraMove.f_instance.f_CameraPosition.x + 5.0f,
                                                      3.0f, 9.0f);

            bool success = CSParabolicRefreshSoldiers.RecruitSoldiersAndUseMP(sName, vecRefreshCenter, PlayerTask);

            if (success)
            {
                // Clearing the flag after a spawn makes the next tick pay for the next unit.
                bCanRefresh = false;
            }

            if (!success)
            {
                // bCanRefresh stays true here, so the next tick retries the spawn without charging
                // the cost again.
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
