/*
 * A deprecated concrete form of ExternalBehavior that adds only editor attributes.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    [System.Obsolete("External Behavior Tree Task is deprecated. Use Behavior Tree Reference Task instead.")]
    [TaskIcon("ExternalBehaviorTreeIcon.png")]
    [TaskDescription("External Behavior Tree allows you to run another behavior tree within the current behavior tree.")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=15")]
    public class ExternalBehaviorTree : ExternalBehavior
    {

    }
}
