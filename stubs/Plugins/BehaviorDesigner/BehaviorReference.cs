// Stand-ins for Behavior Designer's BehaviorReference (base of the tasks that stand for another
// tree), BehaviorSource (the task tree a Behavior owns) and SharedVariable (base of the tree's
// named variables; the game declares none).
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class BehaviorReference : Task
    {
    }
}

namespace BehaviorDesigner.Runtime
{
    public class BehaviorSource
    {
        public Task RootTask;
    }

    public abstract class SharedVariable
    {
    }
}
