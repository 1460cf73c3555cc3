/*
 * A condition that succeeds on every update. It can be used to force a branch to pass.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameLogic.Scene.BattleScene;

namespace BehaviorDesigner.Runtime.Tasks.Basic.UnityAnimation
{
    [TaskCategory("AIConditionals/Easy")]
    [TaskDescription("Returns Success.")]
    public class AwaysTrue : Conditional
    {
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
