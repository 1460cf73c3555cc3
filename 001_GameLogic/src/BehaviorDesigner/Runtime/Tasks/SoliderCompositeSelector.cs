using UnityEngine;
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    /// <summary>
    /// Has no side flag of its own. Children copy this node's PlayerTask when they are added, so
    /// later changes to it do not reach children already attached.
    /// </summary>
    [TaskDescription("权重出兵，兵种栏， 出兵条件作为他的子控件")]
    [TaskCategory("AI/Solider")]
    [TaskIcon("{SkinColor}SequenceIcon.png")]
	
    public class SoliderCompositeSelector : Composite
    {
        // The index of the current child.
        private int currentChildIndex;
        // Cache the status to prevent an unnecessary status checks.
        private TaskStatus executionStatus = TaskStatus.Inactive;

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
            return currentChildIndex < children.Count && executionStatus != TaskStatus.Success;
        }

        // Add the child.
        public override void AddChild(Task child, int index)
        {
            if (children == null)
            {
                // Created on first use, so a child can be added before any list exists.
                children = new List<Task>();
            }
            if (child != null)
            {
                // Children share this node's LocalID.
                child.LocalID = LocalID;
            }
            children.Insert(index, child);
            child.PlayerTask = PlayerTask;
        }

        // Add the child to one of the parent's existing children, which will be replaced.
        public override void ReplaceAddChild(Task child, int index)
        {
            // An index at or past the end falls through to AddChild, which inserts. List.Insert
            // accepts an index up to Count, so a larger index throws.
            if (children != null && index < children.Count)
            {
                children[index] = child;
            }
            else
            {
                AddChild(child, index);
            }
            if (child != null)
            {
                // Needed on the replace path, where the child is stored without going through
                // AddChild.
                child.LocalID = LocalID;
            }
            child.PlayerTask = PlayerTask;
        }

        // Reset the parent.
        public override void OnEnd()
        {
            executionStatus = TaskStatus.Inactive;
            // Cleared so the next run starts at child 0.
            currentChildIndex = 0;
        }
    }
}
