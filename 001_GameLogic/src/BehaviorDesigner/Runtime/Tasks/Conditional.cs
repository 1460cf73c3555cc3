/*
 * An empty abstract base that marks a Task as a condition.
 */
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Conditional : Task
    {

    }
}
