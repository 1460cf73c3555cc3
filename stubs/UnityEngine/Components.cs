// Stand-in for Unity's built-in components and their assets: Camera (simple projection maths), legacy
// Animation/AnimationState/AnimationClip/AnimationEvent (clips play for their length), AudioSource/AudioClip,
// Renderer family/Material/Shader/Mesh, ParticleSystem, LineRenderer, colliders, Rigidbody, Physics.Raycast.
// Nothing is drawn or heard; time-based state (playing, lengths, events) advances with the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    // ------------------------------------------------------------------ Camera

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public float depth;

        /// <summary>The first enabled camera tagged MainCamera in the scene.</summary>
        static Camera s_main;
        static int s_mainFrame = -1;
        public static Camera main
        {
            get
            {
                // looked up once a frame while it stays valid
                if (s_mainFrame == Runtime.s_frame && s_main && s_main.enabled && s_main.gameObject.activeInHierarchy && s_main.CompareTag("MainCamera"))
                    return s_main;
                s_main = null;
                s_mainFrame = Runtime.s_frame;
                foreach (GameObject go in Runtime.AllSceneObjects(false))
                    if (go.CompareTag("MainCamera"))
                    {
                        Camera c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return s_main = c;
                    }
                return null;
            }
        }
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        float HalfHeightAt(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = transform.InverseTransformDirection(position - transform.position);
            float h = HalfHeightAt(l.z);
            if (h == 0) return new Vector3(Screen.width / 2f, Screen.height / 2f, l.z);
            return new Vector3((l.x / (h * aspect) + 1f) * 0.5f * Screen.width, (l.y / h + 1f) * 0.5f * Screen.height, l.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = HalfHeightAt(position.z);
            Vector3 l = new Vector3((position.x / Screen.width * 2f - 1f) * h * aspect, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.TransformDirection(l);
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            if (orthographic)
                return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.forward);
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, farClipPlane));
            return new Ray(near, far - near);
        }
    }

    // ------------------------------------------------------------------ Animation

    public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }

    public class TrackedReference
    {
        public static implicit operator bool(TrackedReference exists) { return exists != null; }
    }

    public sealed class AnimationEvent
    {
        public string functionName { get; set; }
        public float time { get; set; }
        public string stringParameter { get; set; }
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public sealed class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        public float length { get; set; }
        public float frameRate { get; set; }
        public WrapMode wrapMode { get; set; }
        public AnimationClip() { length = 1f; frameRate = 30f; }
        public void AddEvent(AnimationEvent evt) { m_events.Add(evt); }
        /// <summary>Not Unity: how a view writes a clip, "Name", "Name:length" or "Name:length:Function"
        /// (the clip's animation event calling Function at its end).</summary>
        public static AnimationClip FromViewText(string text)
        {
            string[] p = text.Split(':');
            AnimationClip c = new AnimationClip { name = p[0].Trim() };
            if (p.Length > 1) c.length = float.Parse(p[1], System.Globalization.CultureInfo.InvariantCulture);
            if (p.Length > 2) c.AddEvent(new AnimationEvent { functionName = p[2].Trim(), time = c.length });
            return c;
        }
    }

    public sealed class AnimationState : TrackedReference
    {
        internal Animation m_owner;
        public AnimationState() { speed = 1f; weight = 1f; }
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float length { get { return clip != null ? clip.length : 0f; } }
        public float time { get; set; }
        public float normalizedTime { get { return length > 0 ? time / length : 0f; } set { time = value * length; } }
        public float speed { get; set; }
        public float weight { get; set; }
        public int layer { get; set; }
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        internal AnimationState Clone() { return (AnimationState)MemberwiseClone(); }

        internal void Tick(float dt)
        {
            if (!enabled) return;
            float before = time;
            time += dt * speed;
            if (clip != null && m_owner != null)
                foreach (AnimationEvent e in clip.m_events.ToArray())
                    if (e.time > before && e.time <= time) m_owner.FireEvent(e);
            if (length <= 0f || time < length) return;
            WrapMode mode = wrapMode != WrapMode.Default ? wrapMode : (clip != null ? clip.wrapMode : WrapMode.Default);
            // Loop and PingPong both wrap the time back to the start, so a PingPong state here
            // runs forward again each cycle instead of playing backwards as in Unity.
            if (mode == WrapMode.Loop || mode == WrapMode.PingPong) time %= length;
            else if (mode == WrapMode.ClampForever) time = length;
            else { enabled = false; time = 0f; }
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        /// <summary>Clips of this Animation (a view sets them as clips=[Idle:1.5, Run:0.8]).</summary>
        public List<AnimationClip> clips = new List<AnimationClip>();
        public bool playAutomatically = true;
        public AnimationCullingType cullingType { get; set; }
        List<AnimationState> m_states;
        WrapMode m_wrapMode;
        readonly List<string> m_queue = new List<string>();

        List<AnimationState> States
        {
            get
            {
                if (m_states == null || (m_states.Count == 0 && clips.Count > 0))
                {
                    m_states = new List<AnimationState>();
                    foreach (AnimationClip c in clips) if (c != null) AddClip(c, c.name);
                }
                return m_states;
            }
        }
        public AnimationClip clip
        {
            get { return clips.Count > 0 ? clips[0] : null; }
            set { if (value != null && GetClip(value.name) == null) AddClip(value, value.name); }
        }
        public WrapMode wrapMode
        {
            get { return m_wrapMode; }
            set { m_wrapMode = value; foreach (AnimationState s in States) s.wrapMode = value; }
        }
        public AnimationState this[string name]
        {
            get { foreach (AnimationState s in States) if (s.name == name) return s; return null; }
        }
        public void AddClip(AnimationClip clip, string newName)
        {
            if (m_states == null) { List<AnimationState> _ = States; }
            if (!clips.Contains(clip)) clips.Add(clip);
            m_states.Add(new AnimationState { name = newName, clip = clip, m_owner = this, wrapMode = m_wrapMode });
        }
        public int GetClipCount() { return States.Count; }
        public AnimationClip GetClip(string name) { AnimationState s = this[name]; return s != null ? s.clip : null; }
        public bool isPlaying { get { foreach (AnimationState s in States) if (s.enabled) return true; return false; } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.enabled; }

        public bool Play() { return clip != null && Play(clip.name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        /// <summary>
        /// The mode is ignored: every other state is stopped and rewound, whatever its layer, while
        /// Unity's StopSameLayer stops only the states on the same layer.
        /// </summary>
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState st = this[animation];
            if (st == null)
            {
                Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
            m_queue.Clear();
            foreach (AnimationState s in States) if (s != st) { s.enabled = false; s.time = 0f; }
            st.m_owner = this;
            st.enabled = true;
            return true;
        }
        /// <summary>
        /// No blending here: CrossFade switches to the state at once like Play, and the fade length
        /// is ignored, where Unity fades weights over that time.
        /// </summary>
        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public AnimationState PlayQueued(string animation)
        {
            if (!isPlaying) Play(animation);
            else m_queue.Add(animation);
            return this[animation];
        }
        public void Stop() { m_queue.Clear(); foreach (AnimationState s in States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = this[name]; if (s != null) { s.enabled = false; s.time = 0f; } }
        /// <summary>
        /// Empty in this stub; Unity's Sample applies the current state of the animation to the
        /// object right away.
        /// </summary>
        public void Sample() { }
        public IEnumerator GetEnumerator() { return States.ToArray().GetEnumerator(); }

        internal override void Tick(float dt)
        {
            if (!enabled) return;
            bool was = isPlaying;
            foreach (AnimationState s in States.ToArray()) { s.m_owner = this; s.Tick(dt); }
            if (was && !isPlaying && m_queue.Count > 0)
            {
                string next = m_queue[0];
                m_queue.RemoveAt(0);
                Play(next);
            }
        }

        internal void OnAwakeEngine() { if (playAutomatically && clip != null && gameObject.activeInHierarchy) Play(); }

        internal void FireEvent(AnimationEvent e)
        {
            foreach (Component c in gameObject.m_components.ToArray())
            {
                if (!(c is MonoBehaviour)) continue;
                MethodInfo m = Runtime.FindMethod(c.GetType(), e.functionName, 1);
                if (m != null)
                {
                    Type pt = m.GetParameters()[0].ParameterType;
                    object arg = pt == typeof(AnimationEvent) ? e : pt == typeof(string) ? e.stringParameter
                        : pt == typeof(float) ? e.floatParameter : pt == typeof(int) ? (object)e.intParameter : e.objectReferenceParameter;
                    Runtime.CallMessage(c, e.functionName, arg);
                }
                else Runtime.CallMessage(c, e.functionName, null);
            }
        }
    }

    // ------------------------------------------------------------------ Audio

    public sealed class AudioClip : Object
    {
        public float length { get; set; }
    }

    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        float m_time = -1f;
        readonly List<string> m_heard = new List<string>();

        public bool isPlaying { get { return m_time >= 0f; } }
        public void Play() { if (clip != null) m_time = 0f; }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null && isActiveAndEnabled) m_heard.Add(clip.name); }
        public void Stop() { m_time = -1f; }
        /// <summary>Not Unity: the clips this source played one-shot since the last call, then the clip it plays now.</summary>
        public string[] TakeHeard()
        {
            if (isPlaying && isActiveAndEnabled) m_heard.Add(clip.name + (loop ? " (loop)" : ""));
            string[] res = m_heard.ToArray();
            m_heard.Clear();
            return res;
        }
        internal override void Tick(float dt)
        {
            if (m_time < 0f) return;
            m_time += dt * pitch;
            // a blank looping clip (length 0) plays on
            if (clip == null || m_time >= clip.length) m_time = loop && clip != null ? (clip.length > 0 ? m_time % clip.length : 0f) : -1f;
        }
    }

    // ------------------------------------------------------------------ Rendering

    public sealed class Shader : Object
    {
        /// <summary>
        /// Always gives a new shader with that name; Unity's Shader.Find gives null when no shader
        /// of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> m_props = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            foreach (KeyValuePair<string, object> kv in source.m_props) m_props[kv.Key] = kv.Value;
        }
        public Material(Shader shader) { this.shader = shader; }
        internal Material() { }

        T Get<T>(string prop) { object v; return m_props.TryGetValue(prop, out v) ? (T)v : default(T); }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return Get<Texture>("_MainTex"); } set { m_props["_MainTex"] = value; } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Color GetColor(string propertyName) { return Get<Color>(propertyName); }
        public void SetColor(string propertyName, Color color) { m_props[propertyName] = color; }
        public float GetFloat(string propertyName) { return Get<float>(propertyName); }
        public void SetFloat(string propertyName, float value) { m_props[propertyName] = value; }
        public Vector2 GetTextureOffset(string propertyName) { return Get<Vector2>(propertyName + "_ST_offset"); }
        public void SetTextureOffset(string propertyName, Vector2 offset) { m_props[propertyName + "_ST_offset"] = offset; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        [NonSerialized] Material m_instance;
        /// <summary>As in Unity: the first read makes this renderer's own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (m_instance == null) m_instance = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
                sharedMaterial = m_instance;
                return m_instance;
            }
            set { m_instance = value; sharedMaterial = value; }
        }
        /// <summary>
        /// Only one material is read or set here: the getter gives a one-element array and the
        /// setter keeps the first element, while Unity keeps every material of the renderer.
        /// </summary>
        public Material[] materials { get { return new[] { material }; } set { material = value != null && value.Length > 0 ? value[0] : null; } }
        /// <summary>
        /// A box at the object's position sized by its world scale, not the world bounds of the
        /// mesh it draws as in Unity.
        /// </summary>
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { public Mesh sharedMesh; }
    public class SpriteRenderer : Renderer { public Color color = Color.white; }

    public sealed class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth = 1f, endWidth = 1f;
        public void SetVertexCount(int count) { Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        /// <summary>Face normals summed per vertex.</summary>
        public void RecalculateNormals()
        {
            Vector3[] n = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                int a = triangles[i], b = triangles[i + 1], c = triangles[i + 2];
                Vector3 f = Vector3.Cross(vertices[b] - vertices[a], vertices[c] - vertices[a]);
                n[a] += f; n[b] += f; n[c] += f;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            normals = n;
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// Returns the shared mesh itself, creating an empty one when none is set; Unity's mesh
        /// getter gives this filter its own copy of the shared mesh on first use.
        /// </summary>
        public Mesh mesh { get { return sharedMesh ?? (sharedMesh = new Mesh()); } set { sharedMesh = value; } }
    }

    public sealed class ParticleSystem : Component
    {
        public float duration = 5f;
        public float startLifetime = 5f;
        public float startSize = 1f;
        public float startDelay;
        public bool loop = true;
        public bool playOnAwake = true;
        float m_time = -1f;

        public bool isPlaying { get { return m_time >= 0f; } }
        public float time { get { return Math.Max(0f, m_time); } }
        public void Play() { m_time = 0f; }
        /// <summary>
        /// The argument is ignored: children are always played, while Unity's Play(false) plays
        /// only this system.
        /// </summary>
        public void Play(bool withChildren) { foreach (ParticleSystem p in gameObject.GetComponentsInChildren<ParticleSystem>()) p.Play(); }
        public void Stop() { m_time = -1f; }
        public void Clear() { }
        internal override void Tick(float dt)
        {
            if (m_time < 0f) return;
            m_time += dt;
            if (!loop && m_time >= startDelay + duration + startLifetime) m_time = -1f;
        }
        internal void OnAwakeEngine() { if (playOnAwake) Play(); }
    }

    // ------------------------------------------------------------------ Physics

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;
        /// <summary>World axis-aligned box (rotation ignored).</summary>
        public override Bounds bounds
        {
            get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, Abs(transform.lossyScale))); }
        }
        static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
        internal override bool Intersect(Ray ray, out float distance)
        {
            Bounds b = bounds;
            Vector3 min = b.center - b.extents, max = b.center + b.extents;
            float tmin = 0f, tmax = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < lo[i] || o[i] > hi[i]) return false; continue; }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            // When the ray starts inside the box, tmin stays 0 and the box counts as hit at
            // distance 0; Unity's raycast does not detect a collider that contains the ray's
            // origin.
            distance = tmin;
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;
        float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.one * (2 * WorldRadius)); } }
        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 oc = ray.origin - transform.TransformPoint(center);
            float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - r * r;
            float disc = b * b - c;
            distance = 0;
            if (disc < 0) return false;
            float t = -b - (float)Math.Sqrt(disc);
            // From inside the sphere the near root is negative, so the exit point counts as the
            // hit; Unity's raycast does not detect a collider that contains the ray's origin.
            if (t < 0) t = -b + (float)Math.Sqrt(disc);
            if (t < 0) return false;
            distance = t;
            return true;
        }
    }

    public sealed class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public float mass = 1f;
        public Vector3 velocity;
        public void AddForce(Vector3 force) { if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime; }
        internal override void Tick(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
            transform.position += velocity * dt;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;

        /// <summary>The nearest enabled collider of an active object in the layer mask that the ray meets (boxes
        /// as world-aligned boxes, spheres), within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float best = float.MaxValue;
            foreach (GameObject go in Runtime.AllSceneObjects(false))
            {
                if ((layerMask & (1 << go.layer)) == 0) continue;
                foreach (Component c in go.m_components)
                {
                    Collider col = c as Collider;
                    float d;
                    if (col == null || !col.enabled || !col.Intersect(ray, out d) || d > maxDistance || d >= best) continue;
                    best = d;
                    hitInfo = new RaycastHit { collider = col, point = ray.GetPoint(d), distance = d };
                }
            }
            return best < float.MaxValue;
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(new Ray(origin, direction), out hit, maxDistance, layerMask);
        }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { return Raycast(origin, direction, maxDistance, DefaultRaycastLayers); }
    }
}
