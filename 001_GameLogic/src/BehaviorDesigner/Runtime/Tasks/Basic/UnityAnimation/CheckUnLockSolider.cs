/*
 * Checks whether the unit named sSoliderName is unlocked. OnAwake picks the team by bPlayer, and
 * OnUpdate fails when that team has no fort. Otherwise it succeeds only when CSCampMgr reports the
 * camp state Lib_Open for that name.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Solider")]
    [TaskDescription("兵种是否解锁.")]
    public class CheckUnLockSolider : Conditional
    {
        public string sSoliderName;

        public bool bPlayer;

        private CSTeam m_team;

        public override void OnAwake()
        {
            // Resolved once at awake. A team that is created later than this is not picked up.
            m_team = bPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
        }

        public override TaskStatus OnUpdate()
        {
            if (m_team.f_fort == null)
            {
                return TaskStatus.Failure;
            }

            // The lookup uses only the name, so bPlayer affects just the fort check above.
            ECampState state = GameLogic.Scene.BattleScene.CSCampMgr.GetCampState(sSoliderName);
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
