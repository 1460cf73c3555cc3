using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("AI/Solider")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=25")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
    [TaskDescription("The sequence task is similar to an \"and\" operation. It will return failure as soon as one of its child tasks return failure. If a child task returns success then it will sequentially run the next task. If all child tasks return success then it will return success.")]
    public class GameLogicSequence : Composite
    {
        /// <summary>
        /// Copied into PlayerTask on awake and into each child as it is added, so the subtree acts
        /// for one side.
        /// </summary>
        [Tooltip("是否玩家的兵种")]
        public bool bPlayer = false;

        // The index of the current child.
        private int currentChildIndex;
        // Cache the status to prevent an unnecessary status checks.
        private TaskStatus executionStatus = TaskStatus.Inactive;

        public override void OnAwake()
        {
            PlayerTask = bPlayer;
        }

        // Returns the index of the child being executed.
        public override int CurrentChildIndex()
        {
            return currentChildIndex;
        }

        // A child task has been executed. The Sequence task will check all of the child tasks until one doesn't return success. If one returns a status of 
        // success or running then it will also return success or running to the parent.
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            currentChildIndex++;
            executionStatus = childStatus;
        }

        // Can the sequence task execute? If there are no longer child tasks to run (currentChildIndex is at the end of the list) or one of the child 
        // tasks returned failure then it should no longer execute.
        public override bool CanExecute()
        {
            // Stops at the first failure or after the last child; with no children, no child runs.
            return currentChildIndex < children.Count && executionStatus != TaskStatus.Failure;
        }

        // Add the child.
        public override void AddChild(Task child, int index)
        {
            base.AddChild(child, index);
            // The child takes this node's side, replacing any value it already had.
            child.PlayerTask = bPlayer;
        }

        // Add the child to one of the parent's existing children, which will be replaced.
        public override void ReplaceAddChild(Task child, int index)
        {
            base.ReplaceAddChild(child, index);
            child.PlayerTask = bPlayer;
        }

        // Reset the parent.
        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            // Both are cleared so the next run starts again at child 0 with no leftover failure.
            currentChildIndex = 0;
        }
    }
}
