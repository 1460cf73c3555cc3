using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskIcon("{SkinColor}SelectorIcon.png")]
    [TaskCategory("AI/Solider")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=26")]
    [TaskDescription("The selector task is similar to an \"or\" operation. It will return success as soon as one of its child tasks return success. If a child task returns failure then it will sequentially run the next task. If no child task returns success then it will return failure.")]
    public class GameLogicSelector : Composite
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

        // A child task has been executed. The Selector task will check all of the child tasks until one returns success. If one returns a status of 
        // success or running then it will also return success or running to the parent.
        public override void OnChildExecuted(TaskStatus childStatus)
        {
            currentChildIndex++;
            executionStatus = childStatus;
        }

        // Can the selector task execute? If there are no longer child tasks to run (currentChildIndex is at the end of the list) or one of the child 
        // tasks returned success then it should no longer execute.
        public override bool CanExecute()
        {
            // Stops after the first success or once every child has run; with no children, no
            // child runs.
            return currentChildIndex < children.Count && executionStatus != TaskStatus.Success;
        }

        // Add the child.
        public override void AddChild(Task child, int index)
        {
            base.AddChild(child, index);
            // Set after the base call, so the child takes this node's side and any side it had is
            // replaced.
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
            // Both are cleared so the next run starts again at child 0 with no leftover success.
            currentChildIndex = 0;
        }
    }
}
