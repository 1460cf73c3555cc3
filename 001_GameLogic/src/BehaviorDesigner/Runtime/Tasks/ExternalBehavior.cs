/*
 * A deprecated abstract action holding the GameObject of an external task to run. Its only
 * behavior is clearing that reference on reset.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [System.Obsolete("External Behavior Task is deprecated. Use Behavior Reference Task instead.")]
    [TaskIcon("ExternalBehaviorTreeIcon.png")]
    [TaskDescription("External Behavior allows you to run another behavior tree within the current behavior tree.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=15")]
    public abstract class ExternalBehavior : Action
    {
        [Tooltip("External task that this task should reference")]
        public GameObject externalTask;

        public override void OnReset()
        {
            externalTask = null;
        }
    }
}
