// Not a Unity type: the one reader of views (the text form of prefabs, Resources/<path>.prefab, format in
// DESIGN.md "Views") and the copier behind Object.Instantiate. A view line is
//   Name [inactive, tag=T, layer=N] : Comp1(field=value, field2=Child/Path) Comp2
// indented two spaces per level. A scene's view (Resources/Scenes/<name>) may give its root `lightmaps=N`:
// the number of light maps baked with that scene (LightmapSettings.lightmaps while it is loaded).
// Views build "asset" GameObjects: not in the scene, no lifecycle, until copied.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Views
    {
        const BindingFlags Inst = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

        /// <summary>A component type by simple (or full) name, searched in all loaded assemblies.</summary>
        public static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found) && found != null) return found;
            foreach (string asm in new[] { "GameEngine", "Plugins" })
                try { AppDomain.CurrentDomain.Load(asm); } catch (Exception) { }
            List<Assembly> asms = new List<Assembly>(AppDomain.CurrentDomain.GetAssemblies());
            asms.Sort((x, y) => Rank(x).CompareTo(Rank(y)));
            foreach (Assembly a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t))
                    {
                        found = t;
                        break;
                    }
                if (found != null) break;
            }
            s_types[name] = found;
            return found;
        }

        // the game's own types first, then the asset stand-ins, then the engine
        static int Rank(Assembly a)
        {
            string n = a.GetName().Name;
            return n == "GameEngine" ? 0 : n == "Plugins" ? 1 : n == "UnityEngine" ? 2 : 3;
        }

        class Line { public int depth; public GameObject go; public List<KeyValuePair<Component, List<KeyValuePair<string, string>>>> comps = new List<KeyValuePair<Component, List<KeyValuePair<string, string>>>>(); }

        /// <summary>Reads a view into an asset GameObject tree (returns its root), binding fields after the whole tree exists.</summary>
        public static GameObject Parse(string text, string sourceName)
        {
            List<Line> lines = new List<Line>();
            List<Line> stack = new List<Line>();
            bool wasBuilding = Runtime.s_buildingAsset;
            Runtime.s_buildingAsset = true;
            try
            {
                foreach (string raw in text.Replace("\r", "").Split('\n'))
                {
                    if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                    int indent = raw.Length - raw.TrimStart(' ').Length;
                    Line line = new Line { depth = indent / 2 };
                    string body = raw.Trim();
                    string head = body, compText = "";
                    int colon = body.IndexOf(" : ", StringComparison.Ordinal);
                    if (colon >= 0) { head = body.Substring(0, colon).Trim(); compText = body.Substring(colon + 3); }
                    else if (body.EndsWith(" :")) head = body.Substring(0, body.Length - 2).Trim();
                    string attrs = null;
                    if (head.EndsWith("]") && head.IndexOf('[') > 0)
                    {
                        int b = head.LastIndexOf('[');
                        attrs = head.Substring(b + 1, head.Length - b - 2);
                        head = head.Substring(0, b).Trim();
                    }
                    GameObject go = new GameObject(head, true);
                    line.go = go;
                    if (attrs != null)
                        foreach (string a in SplitTop(attrs, ','))
                        {
                            string at = a.Trim();
                            if (at == "inactive") go.m_activeSelf = false;
                            else if (at.StartsWith("tag=")) go.tag = at.Substring(4).Trim();
                            else if (at.StartsWith("layer=")) go.layer = int.Parse(at.Substring(6).Trim(), CultureInfo.InvariantCulture);
                            else if (at.StartsWith("lightmaps=")) go.m_sceneLightmaps = int.Parse(at.Substring(10).Trim(), CultureInfo.InvariantCulture);
                        }
                    while (stack.Count > line.depth) stack.RemoveAt(stack.Count - 1);
                    if (stack.Count > 0) go.transform.SetParent(stack[stack.Count - 1].go.transform, false);
                    else if (lines.Count > 0) Debug.LogError(sourceName + ": a second root '" + head + "'");
                    stack.Add(line);
                    lines.Add(line);
                    HashSet<Type> named = new HashSet<Type>();   // a type named twice on a line gets two components
                    foreach (string ct in SplitTop(compText, ' '))
                    {
                        string c = ct.Trim();
                        if (c.Length == 0) continue;
                        int p = c.IndexOf('(');
                        string typeName = p < 0 ? c : c.Substring(0, p);
                        Type type = FindType(typeName);
                        if (type == null && FindClass(typeName)) { Entries(go).Add(c); continue; }
                        if (type == null) { Debug.LogError(sourceName + ": no component type " + typeName); continue; }
                        bool again = !named.Add(type);
                        Component comp = type == typeof(Transform) ? go.transform : go.GetComponent(type);
                        if (comp == null || comp.GetType() != type || again) comp = AddAssetComponent(go, type);
                        List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
                        if (p >= 0)
                            foreach (string f in SplitTop(c.Substring(p + 1, c.Length - p - 2), ','))
                            {
                                int eq = f.IndexOf('=');
                                if (eq > 0) fields.Add(new KeyValuePair<string, string>(f.Substring(0, eq).Trim(), f.Substring(eq + 1).Trim()));
                            }
                        line.comps.Add(new KeyValuePair<Component, List<KeyValuePair<string, string>>>(comp, fields));
                    }
                }
                if (lines.Count == 0) return null;
                GameObject root = lines[0].go;
                foreach (Line line in lines)
                    foreach (var kv in line.comps)
                        foreach (var f in kv.Value)
                            try { SetMember(kv.Key, f.Key, f.Value, root, sourceName); }
                            catch (Exception ex) { Debug.LogError(sourceName + ": " + kv.Key.GetType().Name + "." + f.Key + "=" + f.Value + ": " + ex.Message); }
                return root;
            }
            finally { Runtime.s_buildingAsset = wasBuilding; }
        }

        static Component AddAssetComponent(GameObject go, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.m_gameObject = go;
            go.m_components.Add(c);
            return c;
        }

        /// <summary>Splits at sep outside (), [] and quotes.</summary>
        public static List<string> SplitTop(string s, char sep)
        {
            List<string> res = new List<string>();
            int depth = 0, start = 0;
            bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '"') quoted = !quoted;
                else if (quoted) continue;
                else if (ch == '(' || ch == '[') depth++;
                else if (ch == ')' || ch == ']') depth--;
                else if (ch == sep && depth == 0) { res.Add(s.Substring(start, i - start)); start = i + 1; }
            }
            res.Add(s.Substring(start));
            return res;
        }

        static void SetMember(Component comp, string name, string value, GameObject root, string source)
        {
            for (Type t = comp.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, Inst);
                if (f != null)
                {
                    f.SetValue(comp, ParseValue(f.FieldType, value, root, source));
                    comp.ViewFields.Add(f.Name);
                    return;
                }
                PropertyInfo p = t.GetProperty(name, Inst);
                if (p != null && p.CanWrite)
                {
                    p.SetValue(comp, ParseValue(p.PropertyType, value, root, source), null);
                    comp.ViewFields.Add(p.Name);
                    return;
                }
            }
            Debug.LogError(source + ": " + comp.GetType().Name + " has no field " + name);
        }

        /// <summary>A view value read by the type it goes into (paths bind objects of the view).</summary>
        public static object ParseValue(Type type, string value, GameObject root, string source)
        {
            CultureInfo ci = CultureInfo.InvariantCulture;
            if (type == typeof(string))
                return (value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"' ? value.Substring(1, value.Length - 2) : value).Replace("\\n", "\n");
            if (value == "null") return null;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsPrimitive || type == typeof(decimal)) return Convert.ChangeType(value, type, ci);
            if (type == typeof(Vector3) || type == typeof(Vector2) || type == typeof(Color) || type == typeof(Vector4) || type == typeof(Quaternion) || type == typeof(Rect))
            {
                string[] p = value.Trim('(', ')').Split(',');
                float[] v = new float[4];
                for (int i = 0; i < p.Length && i < 4; i++) v[i] = float.Parse(p[i].Trim(), ci);
                if (type == typeof(Vector3)) return new Vector3(v[0], v[1], v[2]);
                if (type == typeof(Vector2)) return new Vector2(v[0], v[1]);
                if (type == typeof(Vector4)) return new Vector4(v[0], v[1], v[2], v[3]);
                if (type == typeof(Quaternion)) return Quaternion.Euler(v[0], v[1], v[2]);
                if (type == typeof(Rect)) return new Rect(v[0], v[1], v[2], v[3]);
                return new Color(v[0], v[1], v[2], p.Length > 3 ? v[3] : 1f);
            }
            Type elem = type.IsArray ? type.GetElementType() : (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null);
            if (elem != null)
            {
                string inner = value.Trim();
                if (inner.StartsWith("[")) inner = inner.Substring(1, inner.Length - 2);
                IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(elem));
                if (inner.Trim().Length > 0)
                    foreach (string item in SplitTop(inner, ',')) list.Add(ParseValue(elem, item.Trim(), root, source));
                if (!type.IsArray) return list;
                Array arr = Array.CreateInstance(elem, list.Count);
                list.CopyTo(arr, 0);
                return arr;
            }
            ConstructorInfo toMethod = type.GetConstructor(new[] { typeof(MonoBehaviour), typeof(string) });
            int at = value.LastIndexOf(':'), dot = value.LastIndexOf('.');
            if (toMethod != null && at > 0 && dot > at)
            {
                // a callback, `path:Component.Method` (e.g. NGUI's EventDelegate in UIButton.onClick)
                MonoBehaviour target = (MonoBehaviour)ParseValue(FindType(value.Substring(at + 1, dot - at - 1)), value.Substring(0, at), root, source);
                return toMethod.Invoke(new object[] { target, value.Substring(dot + 1) });
            }
            MethodInfo fromText = type.GetMethod("FromViewText", BindingFlags.Static | BindingFlags.Public, null, new[] { typeof(string) }, null);
            if (fromText != null) return fromText.Invoke(null, new object[] { value });
            if (typeof(Object).IsAssignableFrom(type))
            {
                Transform t = value == "." ? root.transform : root.transform.Find(value);
                if (t == null && value == root.name) t = root.transform;
                if (t != null)
                {
                    if (type == typeof(GameObject) || type == typeof(Object)) return t.gameObject;
                    Component c = t.gameObject.GetComponent(type);
                    if (c == null) Debug.LogError(source + ": " + value + " has no " + type.Name);
                    return c;
                }
                Object asset = Resources.Load(value, type);
                if (asset == null) Debug.LogError(source + ": no child or resource " + value + " for a " + type.Name);
                return asset;
            }
            Debug.LogError(source + ": can't read a " + type.Name + " from " + value);
            return null;
        }

        static readonly ConditionalWeakTable<GameObject, List<string>> s_entries = new ConditionalWeakTable<GameObject, List<string>>();

        /// <summary>The entries of a view line that name a class that is not a Component (e.g. a Behavior Designer
        /// task, which its runtime builds from them), as written: "Type(field=value, ...)". Copies keep them.</summary>
        public static List<string> Entries(GameObject go) { return s_entries.GetOrCreateValue(go); }

        static bool FindClass(string name)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); } catch (ReflectionTypeLoadException ex) { types = ex.Types; }
                foreach (Type t in types) if (t != null && t.Name == name && t.IsClass) return true;
            }
            return false;
        }

        // ---------------------------------------------------------------- copying (Instantiate)

        /// <summary>Copies a GameObject tree. Components are new instances (their initialisers run, as in Unity)
        /// that get the serialized fields of the original: public or [SerializeField] fields, fields a view set,
        /// and all fields of the engine's own components. References into the copied tree go to the copies.</summary>
        internal static GameObject CloneTree(GameObject src, bool asset)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            bool wasBuilding = Runtime.s_buildingAsset;
            Runtime.s_buildingAsset = asset;
            GameObject copy;
            try { copy = CopyObject(src, null, map, pairs); }
            finally { Runtime.s_buildingAsset = wasBuilding; }
            if (src.transform.m_parent != null)
            {
                copy.transform.localPosition = src.transform.position;
                copy.transform.localRotation = src.transform.rotation;
            }
            foreach (var kv in pairs) CopyFields(kv.Key, kv.Value, map);
            return copy;
        }

        static GameObject CopyObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, Runtime.s_buildingAsset);
            go.m_activeSelf = src.m_activeSelf;
            go.tag = src.tag;
            go.layer = src.layer;
            map[src] = go;
            map[src.transform] = go.transform;
            List<string> entries;
            if (s_entries.TryGetValue(src, out entries)) Entries(go).AddRange(entries);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                Component cc = AddAssetComponent(go, c.GetType());
                map[c] = cc;
                pairs.Add(new KeyValuePair<Component, Component>(c, cc));
            }
            foreach (Transform ch in src.transform.m_children)
                if (!ch.m_destroyed) CopyObject(ch.m_gameObject, go.transform, map, pairs);
            return go;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            dst.ViewFields.UnionWith(src.ViewFields);
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(Inst))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool serialized = engineType || src.ViewFields.Contains(f.Name)
                        || (f.Name.StartsWith("<") && src.ViewFields.Contains(f.Name.Substring(1, f.Name.IndexOf('>') - 1)))
                        || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, 0));
                    if (serialized) f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
                }
                foreach (PropertyInfo p in t.GetProperties(Inst))
                    if (src.ViewFields.Contains(p.Name) && p.CanRead && p.CanWrite && t.GetField(p.Name, Inst) == null)
                        p.SetValue(dst, CopyValue(p.GetValue(src, null), map, 0), null);
            }
        }

        /// <summary>Types Unity serializes (and so copies on Instantiate): primitives, enums, strings, the engine's
        /// structs, object references, arrays and lists of those, and [Serializable] classes of the game.</summary>
        static bool Serializable(Type t, int depth)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
            if (depth == 0 && t.IsArray && t.GetArrayRank() == 1) return Serializable(t.GetElementType(), 1);
            if (depth == 0 && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0], 1);
            return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
                && (t.Namespace == null || !t.Namespace.StartsWith("System"));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : o; }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
            if (v is AnimationState) return ((AnimationState)v).Clone();
            if (depth > 7) return v;
            if (v is Array)
            {
                Array a = (Array)v;
                Array r = Array.CreateInstance(type.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return r;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList r = (IList)Activator.CreateInstance(type);
                foreach (object e in (IList)v) r.Add(CopyValue(e, map, depth + 1));
                return r;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.GetConstructor(Type.EmptyTypes) != null)
            {
                object r = Activator.CreateInstance(type);
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(Inst))
                        if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType, 0))
                            f.SetValue(r, CopyValue(f.GetValue(v), map, depth + 1));
                return r;
            }
            return v;
        }

        /// <summary>Instantiate of something that is not a GameObject (a material, a text asset...): a copy.</summary>
        internal static Object CloneAsset(Object original)
        {
            // This copy is shallow: reference-typed fields stay shared with the original. Unity's
            // Instantiate gives the copy its own serialized data.
            Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            copy.m_id = Object.NextId();
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
