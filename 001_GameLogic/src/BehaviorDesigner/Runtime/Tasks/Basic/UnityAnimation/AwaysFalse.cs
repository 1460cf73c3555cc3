/*
 * A condition that fails on every update. It can be used to block a branch or force the other path
 * of a selector.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Easy")]
    [TaskDescription("Returns failure.")]
    public class AwaysFalse : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Failure;
        }
    }
}
