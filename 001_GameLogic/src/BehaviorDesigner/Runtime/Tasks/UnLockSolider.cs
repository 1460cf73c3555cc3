/*
 * Behavior-tree action that unlocks the camp of the soldier in this task's LocalID slot of the
 * side's auto list when the camp manager reports that camp as unlockable.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    using UnityEngine;
    using GameLogic.Scene.BattleScene;
    using GameLogic.Scene.BattleScene.RefreshSoldiers;
    using GameLogic.Config;
    using GameLogic.Scene;

    [TaskCategory("AI")]
    [TaskDescription("解锁兵营.")]
    [TaskIcon("{SkinColor}LogIcon.png")] 
    public class UnLockSolider : Action
    {
        CSBattlefieldSoliderCfg m_BattlefieldSolidesCfg;
        CSTeam m_team;
        public override void OnAwake()
        {
            m_BattlefieldSolidesCfg = CSBattlefieldSoliderCfg.GetData(CSSceneMgr.f_sCurFieldId);
            m_team = this.PlayerTask ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }

        public override TaskStatus OnUpdate()
        {
            string[] fsSoliders = CSRefreshSoldiersMgr.instance.GetAutoSolider(PlayerTask);
            // When this side has no auto list, the task counts as Success.
            if (fsSoliders == null)
                return TaskStatus.Success;
            // LocalID is one-based. Only the needs-MP state fails the task. An unlockable camp is
            // unlocked, and any other state passes through as Success.
            ECampState state=CSCampMgr.GetCampState(fsSoliders[LocalID - 1]);

            if (state == ECampState.ecs_NeedMp)
            {
                return TaskStatus.Failure;
            }
            else if (state == ECampState.ecs_CanUnLock)
            {
                CSCampMgr.UnLocakCamp(fsSoliders[LocalID-1]);
            }
            return TaskStatus.Success;
        }

        public override void OnReset()
        {

        }
    }
}
