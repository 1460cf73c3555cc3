/*
 * Shared abstract base from which the AI action tasks below derive.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Action : Task
    {
        protected Action()
        {
        }
    }
}
