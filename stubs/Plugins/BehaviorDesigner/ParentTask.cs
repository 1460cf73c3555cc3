// Stand-in for Behavior Designer's runtime ParentTask: a task with children. The runtime asks
// the parent which child runs next (CurrentChildIndex), whether it goes on (CanExecute), tells it
// each child's result (OnChildExecuted) and lets it change its own result (OverrideStatus).
using System.Collections.Generic;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class ParentTask : Task
    {
        public List<Task> children;

        // The child now running, picked by CurrentChildIndex when it started; -1 when none.
        internal int m_iRunningChild = -1;
        // The result of the last child that finished in this run.
        internal TaskStatus m_childStatus;

        public virtual int CurrentChildIndex()
        {
            return 0;
        }

        public virtual bool CanExecute()
        {
            return true;
        }

        public virtual void OnChildExecuted(TaskStatus childStatus)
        {
        }

        public virtual TaskStatus OverrideStatus(TaskStatus status)
        {
            return status;
        }

        public virtual void AddChild(Task child, int index)
        {
            if (children == null)
            {
                children = new List<Task>();
            }
            children.Insert(index, child);
        }

        // Puts the child in place of the one at index, or adds it when there is none there.
        public virtual void ReplaceAddChild(Task child, int index)
        {
            if (children != null && index < children.Count)
            {
                children[index] = child;
            }
            else
            {
                AddChild(child, index);
            }
        }
    }
}
