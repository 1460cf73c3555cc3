/*
 * Lets a behavior tree react to its base or wall being hit. OnAwake registers SufferCallBack with
 * CSBattleMgr for the structure picked by Suffer, passing PlayerTask along with it. The callback
 * only raises bAttack. OnUpdate reports that flag, and OnEnd lowers it, so each hit counts for one
 * run of the task.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic
{
    [TaskCategory("AIConditionals/Fort")]
    [TaskDescription("基地或围墙是否被攻打.")]
    public class CheckAttack : Conditional
    {
        public TaskSelect Suffer;

        /// <summary>
        /// Raised by SufferCallBack and cleared in OnEnd. It stays true across updates until the
        /// task ends.
        /// </summary>
        private bool bAttack;

        public override void OnAwake()
        {
            // Only the two listed Suffer values register a callback. Any other value leaves
            // bAttack false, so the task keeps failing.
            if (Suffer == TaskSelect.基地被攻打)
            {
                CSBattleMgr.f_instance.SetFortSufferCallBack(SufferCallBack, PlayerTask);
            }
            else if (Suffer == TaskSelect.城墙被攻打)
            {
                CSBattleMgr.f_instance.SetWallSufferCallBack(SufferCallBack, PlayerTask);
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!bAttack)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        /// <summary>
        /// Clearing here means a hit seen in one run does not make the next run succeed as well.
        /// </summary>
        public override void OnEnd()
        {
            bAttack = false;
        }

        void SufferCallBack()
        {
            bAttack = true;
        }
    }
}
