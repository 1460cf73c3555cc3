// Stand-in for Behavior Designer's Interrupt task: runs its one child; a PerformInterruption task
// can stop that child at any time, and the Interrupt then ends with the status it was given.
namespace BehaviorDesigner.Runtime.Tasks
{
    public class Interrupt : ParentTask
    {
        private TaskStatus interruptStatus = TaskStatus.Failure;
        private TaskStatus executionStatus = TaskStatus.Inactive;
        private bool m_bInterrupted;

        public override bool CanExecute()
        {
            return !m_bInterrupted && (executionStatus == TaskStatus.Inactive || executionStatus == TaskStatus.Running);
        }

        public override void OnChildExecuted(TaskStatus childStatus)
        {
            executionStatus = childStatus;
        }

        public void interrupt(TaskStatus status)
        {
            interruptStatus = status;
            m_bInterrupted = true;
            BehaviorManager.EndRunningChild(this);
        }

        public override TaskStatus OverrideStatus(TaskStatus status)
        {
            return m_bInterrupted ? interruptStatus : status;
        }

        public override void OnEnd()
        {
            interruptStatus = TaskStatus.Failure;
            executionStatus = TaskStatus.Inactive;
            m_bInterrupted = false;
        }
    }
}
