/*
 * Pauses or disables a behavior tree and then succeeds. When no tree is assigned, the tree that
 * owns this task is used.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Pause or disable a behavior tree and return success after it has been stopped.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=21")]
    [TaskIcon("{SkinColor}StopBehaviorTreeIcon.png")]
    public class StopBehaviorTree : Action
    {
        [Tooltip("The behavior tree that we want to stop. If null use the current behavior")]
        public Behavior behavior;
        [Tooltip("Should the behavior be paused or completely disabled")]
        public bool pauseBehavior;

        /// <summary>
        /// Runs before any update, so a null behavior field is replaced by the owner before
        /// DisableBehavior is called.
        /// </summary>
        public override void OnAwake()
        {
            if (behavior == null) {
                behavior = this.Owner;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Disable the behavior
            behavior.DisableBehavior(pauseBehavior);
            return TaskStatus.Success;
        }

        /// <summary>
        /// Clearing the field makes the next awake fall back to the owning tree again.
        /// </summary>
        public override void OnReset()
        {
            behavior = null;
            pauseBehavior = false;
        }
    }
}
