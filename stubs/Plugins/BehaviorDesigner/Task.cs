// Stand-in for Behavior Designer's runtime Task: the base of every task in a tree. The runtime
// (BehaviorManager) calls its virtuals: OnAwake once when the tree loads, OnStart when the task
// begins, OnUpdate every tick while it runs, OnEnd when it finishes, OnPause when its tree pauses.
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Task
    {
        // This game's copy of the runtime added these two to Task: the side a task acts for and
        // its soldier slot (1-based). Composites pass them on to children as they are added.
        public bool PlayerTask;
        public int LocalID;

        // Whether the task has started and not yet ended; kept by the runtime.
        internal bool m_bRunning;

        public Behavior Owner { get; internal set; }

        public virtual void OnAwake()
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public virtual void OnEnd()
        {
        }

        public virtual void OnPause(bool paused)
        {
        }

        // Called by the designer when the task's values are reset in the inspector; not at run time.
        public virtual void OnReset()
        {
        }
    }

    /// <summary>
    /// Inactive is the 0 default for an unset status.
    /// </summary>
    public enum TaskStatus
    {
        Inactive = 0,
        Failure = 1,
        Success = 2,
        Running = 3,
    }
}
