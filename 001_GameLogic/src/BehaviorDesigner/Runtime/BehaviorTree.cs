/*
 * A Behavior subclass that declares no members of its own.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorTree : Behavior
    {
    }
}
