/*
 * Interrupts every listed Interrupt task in one update and then succeeds at once. interruptSuccess
 * sets the status handed to each interrupted task. It does not change this task's own result.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskDescription("Perform the actual interruption. This will immediately stop the specified tasks from running and will return " +
                     "success or failure depending on the value of interrupt success.")]
    [TaskIcon("{SkinColor}PerformInterruptionIcon.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=17")]
    public class PerformInterruption : Action
    {
        [Tooltip("The list of tasks to interrupt. Can be any number of tasks")]
        public Interrupt[] interruptTasks;
        [Tooltip("When we interrupt the task should we return a task status of success?")]
        public bool interruptSuccess;

        public override TaskStatus OnUpdate()
        {
            // interrupt each of the specified tasks
            for (int i = 0; i < interruptTasks.Length; ++i) {
                // Every Interrupt in the array receives the same status, either Success or
                // Failure.
                interruptTasks[i].interrupt(interruptSuccess ? TaskStatus.Success : TaskStatus.Failure);
            }
            // Succeeds whatever status was passed to the interrupted tasks.
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            interruptTasks = null;
            interruptSuccess = false;
        }
    }
}
