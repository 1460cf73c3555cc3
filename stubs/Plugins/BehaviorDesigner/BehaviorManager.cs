// Stand-in for Behavior Designer's BehaviorManager: each frame it ticks every enabled tree. A tick
// runs the tree from its root: a parent runs the child its CurrentChildIndex names while its
// CanExecute holds, passing each result to OnChildExecuted; a task that returns Running is resumed
// on the next tick; a finished tree restarts if its Behavior says restartWhenComplete, else stops.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    public class BehaviorManager : MonoBehaviour
    {
        public static BehaviorManager instance;

        private static readonly Dictionary<string, Type> s_taskTypes = new Dictionary<string, Type>();

        private readonly List<Behavior> m_lstBehaviors = new List<Behavior>();

        public void Awake()
        {
            instance = this;
        }

        public void enableBehavior(Behavior behavior)
        {
            Task root = behavior.GetBehaviorSource().RootTask;
            if (behavior.m_bPaused)
            {
                behavior.m_bPaused = false;
                Pause(root, false);
            }
            if (!m_lstBehaviors.Contains(behavior))
            {
                m_lstBehaviors.Add(behavior);
            }
        }

        public void disableBehavior(Behavior behavior)
        {
            disableBehavior(behavior, false);
        }

        // A paused tree keeps its running tasks and goes on from them when enabled again.
        public void disableBehavior(Behavior behavior, bool paused)
        {
            if (!m_lstBehaviors.Remove(behavior))
            {
                return;
            }
            Task root = behavior.GetBehaviorSource().RootTask;
            if (paused)
            {
                behavior.m_bPaused = true;
                Pause(root, true);
            }
            else
            {
                EndRunning(root);
            }
        }

        // Ends whatever runs, so the next tick starts the tree again from its root.
        public void restartBehavior(Behavior behavior)
        {
            EndRunning(behavior.GetBehaviorSource().RootTask);
        }

        public void Update()
        {
            foreach (Behavior behavior in m_lstBehaviors.ToArray())
            {
                Tick(behavior);
            }
        }

        private void Tick(Behavior behavior)
        {
            Task root = behavior.GetBehaviorSource().RootTask;
            if (root == null || !m_lstBehaviors.Contains(behavior))
            {
                return;
            }
            if (RunTask(root) != TaskStatus.Running && !behavior.restartWhenComplete)
            {
                m_lstBehaviors.Remove(behavior);
            }
        }

        private static TaskStatus RunTask(Task task)
        {
            if (!task.m_bRunning)
            {
                task.m_bRunning = true;
                task.OnStart();
                ParentTask started = task as ParentTask;
                if (started != null)
                {
                    started.m_childStatus = TaskStatus.Inactive;
                }
            }
            TaskStatus status;
            ParentTask parent = task as ParentTask;
            if (parent != null)
            {
                while (parent.m_bRunning && parent.CanExecute())
                {
                    if (parent.m_iRunningChild < 0)
                    {
                        parent.m_iRunningChild = parent.CurrentChildIndex();
                    }
                    TaskStatus childStatus = RunTask(parent.children[parent.m_iRunningChild]);
                    if (childStatus == TaskStatus.Running)
                    {
                        return TaskStatus.Running;
                    }
                    // A child ended from outside (an interrupt) is not reported as executed.
                    if (parent.m_iRunningChild >= 0)
                    {
                        parent.m_iRunningChild = -1;
                        parent.m_childStatus = childStatus;
                        parent.OnChildExecuted(childStatus);
                    }
                }
                status = parent.OverrideStatus(parent.m_childStatus);
            }
            else
            {
                status = task.OnUpdate();
            }
            if (status != TaskStatus.Running && task.m_bRunning)
            {
                task.m_bRunning = false;
                task.OnEnd();
            }
            return status;
        }

        // Ends the running child of a parent (and everything running below it).
        internal static void EndRunningChild(ParentTask parent)
        {
            if (parent.m_iRunningChild >= 0)
            {
                EndRunning(parent.children[parent.m_iRunningChild]);
                parent.m_iRunningChild = -1;
            }
        }

        private static void EndRunning(Task task)
        {
            if (task == null || !task.m_bRunning)
            {
                return;
            }
            ParentTask parent = task as ParentTask;
            if (parent != null)
            {
                EndRunningChild(parent);
            }
            task.m_bRunning = false;
            task.OnEnd();
        }

        private static void Pause(Task task, bool paused)
        {
            if (task == null || !task.m_bRunning)
            {
                return;
            }
            task.OnPause(paused);
            ParentTask parent = task as ParentTask;
            if (parent != null && parent.m_iRunningChild >= 0)
            {
                Pause(parent.children[parent.m_iRunningChild], paused);
            }
        }

        // Builds the tree a Behavior's view holds: the first child line under the Behavior's
        // GameObject is the root task, the lines below a parent task are its children in order,
        // e.g. "Root : GameLogicSelector(bPlayer=true)". A task is added to its parent before its
        // own children are read, then every task gets OnAwake, root first.
        internal static Task LoadTree(Behavior behavior)
        {
            Task root = null;
            List<Task> tasks = new List<Task>();
            foreach (Transform line in behavior.transform)
            {
                root = ReadTask(line, behavior, null, 0, tasks);
                if (root != null)
                {
                    break;
                }
            }
            foreach (Task task in tasks)
            {
                task.OnAwake();
            }
            return root;
        }

        // The task a view line names, e.g. "GameLogicSelector(bPlayer=true)", its fields set as a
        // component's are; null for a line that names none.
        private static Task ViewTask(Transform line, Behavior behavior)
        {
            foreach (string entry in Views.Entries(line.gameObject))
            {
                int p = entry.IndexOf('(');
                Type type = TaskType(p < 0 ? entry : entry.Substring(0, p));
                if (type == null)
                {
                    continue;
                }
                Task task = (Task)Activator.CreateInstance(type);
                if (p >= 0)
                {
                    foreach (string field in Views.SplitTop(entry.Substring(p + 1, entry.Length - p - 2), ','))
                    {
                        int eq = field.IndexOf('=');
                        FieldInfo info = eq > 0 ? type.GetField(field.Substring(0, eq).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                        if (info == null)
                        {
                            Debug.LogError(behavior.name + ": " + type.Name + " has no field " + field);
                            continue;
                        }
                        info.SetValue(task, Views.ParseValue(info.FieldType, field.Substring(eq + 1).Trim(), behavior.gameObject, behavior.name));
                    }
                }
                return task;
            }
            return null;
        }

        private static Type TaskType(string name)
        {
            Type type;
            if (!s_taskTypes.TryGetValue(name, out type))
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    Type[] types;
                    try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                    foreach (Type t in types)
                    {
                        if (t != null && t.Name == name && typeof(Task).IsAssignableFrom(t) && !t.IsAbstract)
                        {
                            type = t;
                        }
                    }
                }
                s_taskTypes[name] = type;
            }
            return type;
        }

        private static Task ReadTask(Transform line, Behavior behavior, ParentTask parent, int index, List<Task> tasks)
        {
            Task task = ViewTask(line, behavior);
            if (task == null)
            {
                return null;
            }
            task.Owner = behavior;
            tasks.Add(task);
            if (parent != null)
            {
                parent.AddChild(task, index);
            }
            ParentTask asParent = task as ParentTask;
            if (asParent != null)
            {
                if (asParent.children == null)
                {
                    asParent.children = new List<Task>();
                }
                int childIndex = 0;
                foreach (Transform childLine in line)
                {
                    if (ReadTask(childLine, behavior, asParent, childIndex, tasks) != null)
                    {
                        childIndex++;
                    }
                }
            }
            return task;
        }
    }
}
