/*
 * Checks whether the unit in this task's slot of the automatic refresh list is unlocked. OnAwake
 * picks the player or enemy team by PlayerTask. Each OnUpdate then fetches the auto-soldier name
 * array and indexes it by LocalID. The task succeeds when there is no list, or when the camp state
 * for that name is Lib_Open while the team's fort exists.
 */
using System;
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;
using GameLogic.Scene;
using GameLogic.Config;
using GameLogic.Scene.BattleScene.RefreshSoldiers;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("兵种是否解锁.")]
    public class AutoCheckUnLockSolider : Conditional
    {
        private CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;

        private CSTeam m_team;

        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            // The team is captured once here, so OnUpdate reads the same CSTeam on every tick.
            m_team = PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }

        public override TaskStatus OnUpdate()
        {
            String[] solider = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);

            // With no auto-soldier list there is nothing to gate, so the task lets the branch
            // continue.
            if (solider == null)
            {
                return TaskStatus.Success;
            }

            if (m_team.f_fort == null)
            {
                return TaskStatus.Failure;
            }

            // LocalID is 1-based here: LocalID 1 reads solider[0] and LocalID 3 reads solider[2].
            ECampState state = CSCampMgr.GetCampState(solider[LocalID - 1]);
            if (state != ECampState.Lib_Open)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
        }
    }
}
