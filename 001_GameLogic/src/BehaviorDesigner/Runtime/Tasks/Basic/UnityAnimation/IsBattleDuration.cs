/*
 * Succeeds only while the battle manager exists and reports rest time through f_bIsRestTime.
 * Otherwise, including when there is no manager instance, the task fails.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Easy")]
    [TaskDescription("是否中场休息.")]
    public class IsBattleDuration : Conditional
    {
        public override TaskStatus OnUpdate()
        {

            if (CSBattleMgr.f_instance != null && CSBattleMgr.f_instance.f_bIsRestTime)
            {
                return TaskStatus.Success;
            }
            return TaskStatus.Failure;
        }

        public override void OnReset()
        {
            
        }
    }
}
