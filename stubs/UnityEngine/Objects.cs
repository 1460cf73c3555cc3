// Stand-in for Unity's object model: Object (with Unity's "fake null" for destroyed objects), GameObject,
// Component, Transform, Behaviour, MonoBehaviour. The headless runtime that drives them is in Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Models engine objects in memory: each Object gets an increasing id and a destroyed flag, and
    /// the equality operators and bool conversion treat a destroyed object as null. A GameObject
    /// owns a list of components whose first entry is its Transform; component lookups scan that
    /// list, and the children and parent searches walk the transform tree. Lifecycle work is handed
    /// to Runtime: a non-asset GameObject registers itself as a root, AddComponent, SetActive and
    /// enabled changes lead to Awake, OnEnable or OnDisable there, and Destroy queues the object
    /// while DestroyImmediate removes it at once. MonoBehaviour keeps Invoke entries and Coroutine
    /// records that Runtime advances each frame.
    /// </summary>
    public class Object
    {
        static int s_nextId = 1;
        internal static int NextId() { return s_nextId++; }
        internal int m_id = NextId();
        internal bool m_destroyed;
        string m_name = "";

        public virtual string name { get { return m_name; } set { m_name = value; } }
        public int GetInstanceID() { return m_id; }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && m_destroyed); }
        public override int GetHashCode() { return m_id; }

        // Unity: a destroyed object compares equal to null.
        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null) return (object)y == null || y.m_destroyed;
            if ((object)y == null) return x.m_destroyed;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object o) { return (object)o != null && !o.m_destroyed; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t) { if (obj) Runtime.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (obj) Runtime.DestroyNow(obj); }
        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
            if (go != null) go.transform.root.gameObject.m_dontDestroyOnLoad = true;
        }
        public static Object Instantiate(Object original) { return Runtime.Instantiate(original); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object o = Runtime.Instantiate(original);
            Transform t = o is GameObject ? ((GameObject)o).transform : (o is Component ? ((Component)o).transform : null);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return o;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }
        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> res = new List<Object>();
            foreach (GameObject go in Runtime.AllSceneObjects(false))
            {
                if (type.IsAssignableFrom(typeof(GameObject))) res.Add(go);
                foreach (Component c in go.m_components)
                    if (type.IsInstanceOfType(c) && (!(c is Behaviour) || ((Behaviour)c).enabled)) res.Add(c);
            }
            return res.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_dontDestroyOnLoad;
        internal bool m_isAsset;
        internal int m_sceneLightmaps;      // a scene view's root: light maps baked with the scene            // a view loaded by Resources.Load: not in the scene, runs nothing
        internal Transform m_transform;
        string m_tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Runtime.s_buildingAsset) { }
        public GameObject(string name, params Type[] components) : this(name, Runtime.s_buildingAsset)
        {
            foreach (Type t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset)
        {
            this.name = name;
            m_isAsset = asset;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            if (!asset) Runtime.AddRoot(this);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_activeSelf; } }
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; t != null; t = t.m_parent)
                    if (!t.m_gameObject.m_activeSelf) return false;
                return true;
            }
        }
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
        internal bool InScene { get { return !m_isAsset && !m_destroyed; } }
        /// <summary>
        /// Any string is stored here and CompareTag is a plain comparison, unlike Unity, which
        /// throws when a tag that is not defined in the project is assigned.
        /// </summary>
        public string tag { get { return m_tag; } set { m_tag = value; } }
        /// <summary>
        /// Any int is stored here, unlike Unity, which accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) { return m_tag == tag; }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool before = activeInHierarchy;
            m_activeSelf = value;
            bool after = activeInHierarchy;
            if (before != after && InScene) Runtime.OnActiveChanged(this, after);
        }

        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        public Component GetComponent(string type)
        {
            foreach (Component c in m_components)
                if (c.GetType().Name == type && !c.m_destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() { return Cast<T>(GetComponents(typeof(T))); }
        public Component[] GetComponents(Type type)
        {
            List<Component> res = new List<Component>();
            foreach (Component c in m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) res.Add(c);
            return res.ToArray();
        }
        public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
        public Component GetComponentInChildren(Type type)
        {
            Component[] all = GetComponentsInChildren(type, false);
            return all.Length > 0 ? all[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(GetComponentsInChildren(typeof(T), includeInactive)); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            List<Component> res = new List<Component>();
            Collect(m_transform, type, includeInactive, res);
            return res.ToArray();
        }
        static void Collect(Transform t, Type type, bool includeInactive, List<Component> res)
        {
            if (!includeInactive && !t.m_gameObject.activeInHierarchy) return;
            foreach (Component c in t.m_gameObject.m_components)
                if (type.IsInstanceOfType(c) && !c.m_destroyed) res.Add(c);
            foreach (Transform ch in t.m_children.ToArray()) Collect(ch, type, includeInactive, res);
        }
        public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = m_transform; t != null; t = t.m_parent)
            {
                Component c = t.m_gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        static T[] Cast<T>(Component[] src)
        {
            T[] res = new T[src.Length];
            for (int i = 0; i < src.Length; i++) res[i] = (T)(object)src[i];
            return res;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type rt in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (rt != null && GetComponent(rt) == null) AddComponent(rt);
            if (InScene && activeInHierarchy) Runtime.Activate(c);
            return c;
        }

        public static GameObject Find(string name) { return Runtime.Find(name); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            GameObject[] all = FindGameObjectsWithTag(tag);
            return all.Length > 0 ? all[0] : null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            List<GameObject> res = new List<GameObject>();
            foreach (GameObject go in Runtime.AllSceneObjects(false))
                if (go.m_tag == tag) res.Add(go);
            return res.ToArray();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in m_components.ToArray())
                if (c is MonoBehaviour && !c.m_destroyed) received |= Runtime.CallMessage(c, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        /// <summary>
        /// The options argument is ignored, so a broadcast that no component receives logs nothing
        /// in this stub, unlike Unity, which logs an error for it under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
        {
            foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>())
                Runtime.CallMessage(mb, methodName, value);
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        HashSet<string> m_viewFields;
        /// <summary>Names of the fields/properties a view set (copied by Instantiate like serialized fields).</summary>
        internal HashSet<string> ViewFields { get { return m_viewFields ?? (m_viewFields = new HashSet<string>()); } }
        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }
        /// <summary>Not Unity: the engine's own per-frame work of a built-in component (animation time...).</summary>
        internal virtual void Tick(float dt) { }
        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
        public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
        public bool CompareTag(string tag) { return m_gameObject.CompareTag(tag); }

        public Animation animation { get { return m_gameObject.animation; } }
        public ParticleSystem particleSystem { get { return m_gameObject.particleSystem; } }
        public Renderer renderer { get { return m_gameObject.renderer; } }
        public AudioSource audio { get { return m_gameObject.audio; } }
        public Camera camera { get { return m_gameObject.camera; } }
        public Collider collider { get { return m_gameObject.collider; } }
        public Rigidbody rigidbody { get { return m_gameObject.rigidbody; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_gameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
        public Component GetComponentInChildren(Type type) { return m_gameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { m_gameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_gameObject.SendMessage(methodName, value); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { m_gameObject.SendMessage(methodName, value, options); }
        public void BroadcastMessage(string methodName) { m_gameObject.BroadcastMessage(methodName); }
        public void BroadcastMessage(string methodName, object value) { m_gameObject.BroadcastMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                Runtime.OnEnabledChanged(this);
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && m_gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;
        internal List<Runtime.InvokeEntry> m_invokes = new List<Runtime.InvokeEntry>();
        internal List<Coroutine> m_coroutines = new List<Coroutine>();


        public static void print(object message) { Debug.Log(message); }

        public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            m_invokes.Add(new Runtime.InvokeEntry { method = methodName, due = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke() { foreach (Runtime.InvokeEntry e in m_invokes) e.cancelled = true; m_invokes.Clear(); }
        public void CancelInvoke(string methodName)
        {
            foreach (Runtime.InvokeEntry e in m_invokes) if (e.method == methodName) e.cancelled = true;
            m_invokes.RemoveAll(e => e.method == methodName);
        }
        public bool IsInvoking() { return m_invokes.Count > 0; }
        public bool IsInvoking(string methodName) { return m_invokes.Exists(e => e.method == methodName); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Runtime.FindMethod(GetType(), methodName, value == null ? 0 : 1);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            IEnumerator e = (IEnumerator)m.Invoke(this, value == null ? null : new[] { value });
            Coroutine c = StartCoroutine(e);
            if (c != null) c.m_methodName = methodName;
            return c;
        }
        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in m_coroutines) if (c.m_methodName == methodName) c.m_done = true;
        }
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in m_coroutines) if (c.m_stack.Count > 0 && c.m_stack.ToArray()[c.m_stack.Count - 1] == routine) c.m_done = true;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_done = true; }
        public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines) c.m_done = true; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal float m_waitUntil = -1f;
        internal Coroutine m_waitFor;
        internal bool m_done;
        internal int m_frameStarted;
    }
}
