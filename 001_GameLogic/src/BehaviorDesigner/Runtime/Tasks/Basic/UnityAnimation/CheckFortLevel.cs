/*
 * Succeeds when the chosen team's base level is at least uNeedLevel. The team is picked by the
 * IsPlayer field rather than by PlayerTask. A missing team or fort makes the task fail.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;
using GameLogic.Config;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Fort")]
    [TaskDescription("基地等级.")]
    public class CheckFortLevel : Conditional
    {
        public bool IsPlayer;
        public int uNeedLevel;

        public override TaskStatus OnUpdate()
        {
            CSTeam team = IsPlayer ? CSBattleMgr.f_instance.f_playerTeam : CSBattleMgr.f_instance.f_enemyTeam;
            int curLevel = 0;
            if (team != null && team.f_fort != null)
            {
                // The int cast truncates the level. For example, a level of 2.9 becomes 2, so a
                // uNeedLevel of 3 fails.
                curLevel = (int)team.f_fort.f_fFortLevel;

                if (curLevel >= uNeedLevel)
                {
                    return TaskStatus.Success;
                }
            }

            return TaskStatus.Failure;
        }
    }
}
