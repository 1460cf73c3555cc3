// Not a Unity type: the headless runtime behind the Unity stand-in. It holds the scene (root GameObjects),
// runs the frame loop (Step), the lifecycle messages (Awake/OnEnable/Start/Update/LateUpdate/FixedUpdate/OnGUI/
// OnDisable/OnDestroy), Invoke timers, coroutines, end-of-frame Destroy and Application.LoadLevel.
// The Player (stubs/Player) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the scene as a list of root GameObjects and advances it one frame per Step: fixed
    /// steps catch up with game time, then Start runs for awoken behaviours that have not started,
    /// followed by Update, due Invoke entries, coroutines, each component's Tick, LateUpdate and
    /// OnGUI, and finally queued destroys and any level change requested during the frame. Message
    /// methods are found by name through reflection and cached per type, name and parameter count,
    /// and a message method that returns an IEnumerator is run as a coroutine. Coroutines keep a
    /// stack of nested enumerators and resume on a later frame, once a WaitForSeconds time has
    /// passed or a yielded Coroutine is done. Instantiate copies trees through Views and then
    /// activates the copy.
    /// </summary>
    public static class Runtime
    {
        internal class InvokeEntry { public string method; public float due; public float repeat; public bool cancelled; }

        static readonly List<GameObject> s_roots = new List<GameObject>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_delayedDestroy = new List<KeyValuePair<Object, float>>();
        static readonly List<string> s_levels = new List<string>();
        static string s_pendingLevel;
        internal static bool s_buildingAsset;
        internal static int s_frame;

        /// <summary>Fixed frame step the Player and the tests use (seconds).</summary>
        public static float FrameStep = 1f / 30f;
        public static int FrameCount { get { return s_frame; } }
        /// <summary>Set by Application.Quit; the Player stops.</summary>
        public static bool QuitRequested;

        // ---------------------------------------------------------------- scene

        internal static void AddRoot(GameObject go) { if (!s_roots.Contains(go)) s_roots.Add(go); }
        internal static void RemoveRoot(GameObject go) { s_roots.Remove(go); }
        public static GameObject[] Roots { get { return s_roots.ToArray(); } }

        /// <summary>Every GameObject of the scene, parents before children (optionally inactive ones too).</summary>
        internal static List<GameObject> AllSceneObjects(bool includeInactive)
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject root in s_roots.ToArray()) Walk(root.transform, includeInactive, res);
            return res;
        }
        static void Walk(Transform t, bool includeInactive, List<GameObject> res)
        {
            if (t.m_destroyed || (!includeInactive && !t.m_gameObject.m_activeSelf)) return;
            res.Add(t.m_gameObject);
            for (int i = 0; i < t.m_children.Count; i++) Walk(t.m_children[i], includeInactive, res);
        }

        /// <summary>GameObject.Find: a name, or a path "a/b" ("/a/b" starts at a root); active objects only. Not Unity:
        /// nth > 1 gives the nth match in tree order (same-named siblings make one path name several).</summary>
        public static GameObject Find(string path, int nth = 1)
        {
            bool fromRoot = path.StartsWith("/");
            string[] parts = path.Trim('/').Split('/');
            foreach (GameObject go in AllSceneObjects(false))
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.m_parent;
                    ok = t != null && t.m_gameObject.name == parts[i];
                }
                if (ok && (!fromRoot || t.m_parent == null) && --nth == 0) return go;
            }
            return null;
        }

        /// <summary>Opens a scene now: everything not kept with DontDestroyOnLoad goes, the scene is built (the
        /// view Resources/Scenes/&lt;name&gt;.prefab if there is one), then
        /// OnLevelWasLoaded(level) is sent.</summary>
        public static void LoadLevelNow(string name)
        {
            s_pendingLevel = null;
            foreach (GameObject root in s_roots.ToArray())
                if (!root.m_dontDestroyOnLoad) DestroyNow(root);
            if (!s_levels.Contains(name)) s_levels.Add(name);
            Application.s_loadedLevelName = name;
            Application.s_loadedLevel = s_levels.IndexOf(name);
            // what a scene itself held, where the code finds it by name or tag: the view Resources/Scenes/<name>
            GameObject content = Resources.Load("Scenes/" + name, typeof(GameObject)) as GameObject;
            if (content != null) Instantiate(content).name = content.name;
            LightmapSettings.lightmaps = new LightmapData[content != null ? content.m_sceneLightmaps : 0];
            for (int i = 0; i < LightmapSettings.lightmaps.Length; i++) LightmapSettings.lightmaps[i] = new LightmapData();
            foreach (GameObject go in AllSceneObjects(false))
                foreach (Component c in go.m_components.ToArray())
                    if (c is MonoBehaviour && !c.m_destroyed) CallMessage(c, "OnLevelWasLoaded", Application.s_loadedLevel);
        }
        internal static void LoadLevelAtEndOfFrame(string name) { s_pendingLevel = name; }

        /// <summary>Forgets the whole scene (kept objects too) and resets time: a fresh start for tests.</summary>
        public static void Reset()
        {
            foreach (GameObject root in s_roots.ToArray()) DestroyNow(root);
            s_roots.Clear();
            s_pendingDestroy.Clear();
            s_delayedDestroy.Clear();
            s_pendingLevel = null;
            s_frame = 0;
            Time.Reset();
            Input.Reset();
            Resources.ClearCache();
            QuitRequested = false;
            GUI.s_pressCaptions.Clear();
            GUI.s_typed = null;
        }

        // ---------------------------------------------------------------- frame loop

        /// <summary>Runs one frame of dt seconds (unscaled).</summary>
        public static void Step(float dt)
        {
            s_frame++;
            Time.Advance(dt);
            while (Time.s_fixedTime + Time.fixedDeltaTime <= Time.s_time)
            {
                Time.s_fixedTime += Time.fixedDeltaTime;
                Time.s_inFixed = true;
                ForEachBehaviour(true, "FixedUpdate");
                Time.s_inFixed = false;
            }
            RunStarts();
            ForEachBehaviour(true, "Update");
            RunInvokes();
            RunCoroutines();
            foreach (GameObject go in AllSceneObjects(false))
                for (int i = 0; i < go.m_components.Count; i++)
                    if (!go.m_components[i].m_destroyed) go.m_components[i].Tick(Time.s_deltaTime);
            ForEachBehaviour(true, "LateUpdate");
            GUI.s_frameDone = false;
            ForEachBehaviour(true, "OnGUI");
            GUI.EndFrame();
            Input.EndFrame();
            RunDestroys();
            if (s_pendingLevel != null) LoadLevelNow(s_pendingLevel);
        }

        /// <summary>Runs frames for the given game seconds; with realTime, at wall-clock pace (other threads, such as
        /// network ones, get the same time to answer).</summary>
        public static void RunFor(float seconds, bool realTime)
        {
            int frames = Math.Max(1, (int)Math.Round(seconds / FrameStep));
            Stopwatch sw = Stopwatch.StartNew();
            for (int i = 0; i < frames; i++)
            {
                Step(FrameStep);
                if (realTime)
                {
                    int ahead = (int)((i + 1) * FrameStep * 1000 - sw.ElapsedMilliseconds);
                    if (ahead > 0) Thread.Sleep(ahead);
                }
            }
        }

        static List<MonoBehaviour> SceneBehaviours()
        {
            List<MonoBehaviour> res = new List<MonoBehaviour>();
            foreach (GameObject go in AllSceneObjects(false))
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour) res.Add((MonoBehaviour)c);
            return res;
        }

        static void ForEachBehaviour(bool startedOnly, string message)
        {
            foreach (MonoBehaviour mb in SceneBehaviours())
            {
                if (mb.m_destroyed || !mb.m_enabled || !mb.m_awoken || (startedOnly && !mb.m_started)) continue;
                if (!mb.m_gameObject.activeInHierarchy) continue;
                Call(mb, message);
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in SceneBehaviours())
                {
                    if (mb.m_started || mb.m_destroyed || !mb.m_enabled || !mb.m_awoken || !mb.m_gameObject.activeInHierarchy) continue;
                    mb.m_started = true;
                    any = true;
                    Call(mb, "Start");
                }
                if (!any) break;
            }
        }

        static void RunInvokes()
        {
            foreach (GameObject go in AllSceneObjects(true))
                foreach (Component c in go.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb == null || mb.m_destroyed || mb.m_invokes.Count == 0) continue;
                    foreach (InvokeEntry e in mb.m_invokes.ToArray())
                    {
                        if (e.cancelled || e.due > Time.s_time || mb.m_destroyed) continue;
                        if (e.repeat > 0) e.due += e.repeat;
                        else mb.m_invokes.Remove(e);
                        if (!Call(mb, e.method)) Debug.LogError("Trying to Invoke method: " + mb.GetType().Name + "." + e.method + " couldn't be called.");
                    }
                }
        }

        // ---------------------------------------------------------------- lifecycle

        /// <summary>Awake (once) and OnEnable for a component that is now active in the scene.</summary>
        internal static void Activate(Component c)
        {
            if (c is Animation) ((Animation)c).OnAwakeEngine();
            if (c is ParticleSystem) ((ParticleSystem)c).OnAwakeEngine();
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb == null || mb.m_destroyed) return;
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            if (mb.m_enabled && !mb.m_onEnabled && !mb.m_destroyed && mb.m_gameObject.activeInHierarchy)
            {
                mb.m_onEnabled = true;
                Call(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb)
        {
            if (mb.m_onEnabled)
            {
                mb.m_onEnabled = false;
                Call(mb, "OnDisable");
            }
        }

        internal static void OnActiveChanged(GameObject go, bool active)
        {
            List<GameObject> subtree = new List<GameObject>();
            Walk(go.transform, true, subtree);
            foreach (GameObject g in subtree)
            {
                if (g.m_destroyed || g.activeInHierarchy != active) continue;
                foreach (Component c in g.m_components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (active) Activate(c);
                    else if (mb != null)
                    {
                        foreach (Coroutine co in mb.m_coroutines) co.m_done = true;
                        mb.m_coroutines.Clear();
                        Deactivate(mb);
                    }
                }
            }
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            MonoBehaviour mb = b as MonoBehaviour;
            if (mb == null || !mb.m_gameObject.InScene || !mb.m_gameObject.activeInHierarchy) return;
            if (b.m_enabled) Activate(mb);
            else Deactivate(mb);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (t <= 0) s_pendingDestroy.Add(obj);
            else s_delayedDestroy.Add(new KeyValuePair<Object, float>(obj, Time.s_time + t));
        }

        static void RunDestroys()
        {
            foreach (KeyValuePair<Object, float> kv in s_delayedDestroy.ToArray())
                if (kv.Value <= Time.s_time)
                {
                    s_delayedDestroy.Remove(kv);
                    s_pendingDestroy.Add(kv.Key);
                }
            while (s_pendingDestroy.Count > 0)
            {
                Object[] list = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in list) if (o) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> subtree = new List<GameObject>();
                Walk(go.transform, true, subtree);
                foreach (GameObject g in subtree)
                    foreach (Component c in g.m_components.ToArray())
                        if (c is MonoBehaviour) DestroyBehaviour((MonoBehaviour)c);
                Transform t = go.transform;
                if (t.m_parent != null) t.m_parent.m_children.Remove(t);
                else RemoveRoot(go);
                t.m_parent = null;
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_components) c.m_destroyed = true;
                    g.m_destroyed = true;
                }
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'."); return; }
                if (comp is MonoBehaviour) DestroyBehaviour((MonoBehaviour)comp);
                comp.m_gameObject.m_components.Remove(comp);
            }
            obj.m_destroyed = true;
        }

        static void DestroyBehaviour(MonoBehaviour mb)
        {
            if (mb.m_destroyed) return;
            foreach (Coroutine co in mb.m_coroutines) co.m_done = true;
            mb.m_coroutines.Clear();
            mb.CancelInvoke();
            Deactivate(mb);
            if (mb.m_awoken) Call(mb, "OnDestroy");
            mb.m_destroyed = true;
        }

        // ---------------------------------------------------------------- coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { m_owner = owner };
            co.m_stack.Push(routine);
            owner.m_coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            co.m_waitUntil = -1f;
            co.m_waitFor = null;
            while (!co.m_done)
            {
                IEnumerator top = co.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); more = false; co.m_stack.Clear(); }
                if (!more)
                {
                    if (co.m_stack.Count > 0) co.m_stack.Pop();
                    if (co.m_stack.Count == 0) { co.m_done = true; break; }
                    continue;
                }
                object y = top.Current;
                co.m_frameStarted = s_frame;
                if (y is WaitForSeconds) { co.m_waitUntil = Time.s_time + ((WaitForSeconds)y).m_seconds; return; }
                if (y is Coroutine) { co.m_waitFor = (Coroutine)y; return; }
                if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
                return;     // null, WaitForEndOfFrame, anything else: next frame
            }
            co.m_owner.m_coroutines.Remove(co);
        }

        static void RunCoroutines()
        {
            foreach (MonoBehaviour mb in SceneBehaviours())
                foreach (Coroutine co in mb.m_coroutines.ToArray())
                {
                    if (co.m_done || co.m_frameStarted >= s_frame) continue;
                    if (co.m_waitFor != null && !co.m_waitFor.m_done) continue;
                    if (co.m_waitUntil > Time.s_time) continue;
                    Advance(co);
                }
        }

        // ---------------------------------------------------------------- calling methods by name

        static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>An instance method by name with argc parameters (0 or 1), any visibility, base classes included.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            MethodInfo found;
            if (s_methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argc && !m.ContainsGenericParameters) { found = m; break; }
            s_methods[key] = found;
            return found;
        }

        /// <summary>Calls a parameterless message method if the component declares it.</summary>
        internal static bool Call(Component c, string name)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 0);
            if (m == null) return false;
            Invoke(m, c, null);
            return true;
        }

        /// <summary>SendMessage to one component: the method with one parameter (given value), else the one without.</summary>
        internal static bool CallMessage(Component c, string name, object value)
        {
            MethodInfo m = FindMethod(c.GetType(), name, 1);
            if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
            {
                Invoke(m, c, new[] { value });
                return true;
            }
            return Call(c, name);
        }

        static void Invoke(MethodInfo m, object target, object[] args)
        {
            try
            {
                object r = m.Invoke(target, args);
                // a message method written as a coroutine (IEnumerator Start()) runs as one
                if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
        }

        internal static void LogException(Exception ex)
        {
            while (ex is TargetInvocationException && ex.InnerException != null) ex = ex.InnerException;
            Debug.LogException(ex);
        }

        // ---------------------------------------------------------------- instantiate

        /// <summary>Object.Instantiate: copies a GameObject (or a component's GameObject) with its children,
        /// components and their fields; references to objects inside the copied tree are remapped to the copies.</summary>
        internal static Object Instantiate(Object original)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (src == null) return Views.CloneAsset(original);
            GameObject copy = Views.CloneTree(src, false);
            copy.name = src.name + "(Clone)";
            if (copy.activeInHierarchy) OnActiveChanged(copy, true);
            if (original is Component)
                return copy.GetComponents(original.GetType())[Array.IndexOf(src.GetComponents(original.GetType()), original)];
            return copy;
        }
    }
}
