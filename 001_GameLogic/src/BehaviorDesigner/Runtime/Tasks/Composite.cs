/*
 * An abstract ParentTask subclass with no members, which the composite tasks extend.
 */
namespace BehaviorDesigner.Runtime.Tasks
{
    public abstract class Composite : ParentTask
    {
    }
}
