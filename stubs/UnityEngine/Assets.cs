// Stand-in for Unity's asset side: Resources (Load/LoadAll/FindObjectsOfTypeAll from
// <root>/001_GameLogic/Resources), TextAsset, blank placeholders for art and sound (Texture, Texture2D,
// AudioClip, Material, Shader, Mesh, LightProbes...), light maps, and AssetBundle in a plain form of its own: a
// bundle file is a zip archive of the text assets it holds, one entry each, named by asset name (and any
// extension); its main asset is its first entry.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_bytes;
        public TextAsset(byte[] bytes) { m_bytes = bytes; }
        public byte[] bytes { get { return m_bytes; } }
        public string text
        {
            get { using (StreamReader r = new StreamReader(new MemoryStream(m_bytes), Encoding.UTF8, true)) return r.ReadToEnd(); }
        }
        public override string ToString() { return text; }
    }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D() { }
    }

    public class LightProbes : Object { }

    public sealed class LightmapData
    {
        public Texture2D lightmapFar { get; set; }
    }

    public static class LightmapSettings
    {
        // The game's scenes were baked with lightmaps; the game swaps their far maps (Textures/LightmapFar) into these.
        public static LightmapData[] lightmaps = { new LightmapData(), new LightmapData(), new LightmapData(), new LightmapData() };
        public static LightProbes lightProbes { get; set; }
    }

    public static class Resources
    {
        static readonly string[] s_textExts = { ".txt", ".xml", ".bytes" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string Folder { get { return Path.Combine(Application.RootPath, "001_GameLogic", "Resources"); } }

        internal static void ClearCache() { s_cache.Clear(); }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>TextAsset from .txt/.xml/.bytes, a view (asset GameObject) from .prefab, a blank placeholder
        /// of the asked type from any other file of that name. Null when nothing matches (as Unity).</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = path + "|" + systemTypeInstance.FullName;
            Object cached;
            if (s_cache.TryGetValue(key, out cached) && cached) return cached;
            Object o = LoadFile(path, systemTypeInstance);
            if (o != null) s_cache[key] = o;
            return o;
        }

        static Object LoadFile(string path, Type type)
        {
            string dir = Path.GetDirectoryName(path.Replace('\\', '/')) ?? "";
            string name = Path.GetFileName(path);
            string folder = FindDir(Path.Combine(Folder, dir));
            if (folder == null) return null;
            List<string> files = new List<string>();
            foreach (string f in Directory.GetFiles(folder))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) files.Add(f);
            files.Sort(StringComparer.Ordinal);
            if (type == typeof(Object) || type == typeof(TextAsset))
                foreach (string f in files)
                    if (Array.IndexOf(s_textExts, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                        return new TextAsset(File.ReadAllBytes(f)) { name = name };
            if (type == typeof(TextAsset)) return null;
            bool wantView = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            if (wantView)
                foreach (string f in files)
                    if (Path.GetExtension(f).ToLowerInvariant() == ".prefab")
                    {
                        GameObject go = Views.Parse(File.ReadAllText(f), path);
                        if (go == null || type == typeof(Object) || type == typeof(GameObject)) return go;
                        return go.GetComponent(type);
                    }
            if (files.Count == 0 || wantView && type != typeof(Object)) return null;
            return Placeholder(type, files[0], name);
        }

        /// <summary>A blank object standing for art or sound that is not here.</summary>
        static Object Placeholder(Type type, string file, string name)
        {
            if (type == typeof(Object))
            {
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".png": case ".jpg": case ".tga": case ".psd": case ".exr": type = typeof(Texture2D); break;
                    case ".wav": case ".mp3": case ".ogg": type = typeof(AudioClip); break;
                    case ".mat": type = typeof(Material); break;
                    case ".anim": type = typeof(AnimationClip); break;
                }
            }
            if (type == typeof(Texture)) type = typeof(Texture2D);
            if (type.IsAbstract || !typeof(Object).IsAssignableFrom(type)) return null;
            Object o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        /// <summary>A folder, matched without regard to case (Unity's resource paths are not case sensitive).</summary>
        static string FindDir(string path)
        {
            if (Directory.Exists(path)) return path;
            string parent = Path.GetDirectoryName(path);
            if (parent == null) return null;
            parent = FindDir(parent);
            if (parent == null) return null;
            foreach (string d in Directory.GetDirectories(parent))
                if (string.Equals(Path.GetFileName(d), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase)) return d;
            return null;
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> res = new List<Object>();
            string folder = FindDir(Path.Combine(Folder, path));
            if (folder == null) return res.ToArray();
            List<string> files = new List<string>(Directory.GetFiles(folder, "*", SearchOption.AllDirectories));
            files.Sort(StringComparer.Ordinal);
            HashSet<string> seen = new HashSet<string>();
            foreach (string f in files)
            {
                string rel = Path.GetRelativePath(Folder, f).Replace('\\', '/');
                rel = rel.Substring(0, rel.Length - Path.GetExtension(rel).Length);
                if (!seen.Add(rel)) continue;
                Object o = Load(rel, systemTypeInstance);
                if (o != null) res.Add(o);
            }
            return res.ToArray();
        }

        /// <summary>Every object of the type that is loaded: scene objects (inactive too) and loaded assets.</summary>
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            List<Object> res = new List<Object>();
            foreach (GameObject go in Runtime.AllSceneObjects(true))
            {
                if (type.IsInstanceOfType(go)) res.Add(go);
                foreach (Component c in go.m_components) if (type.IsInstanceOfType(c)) res.Add(c);
            }
            foreach (Object o in s_cache.Values)
                if (o && type.IsInstanceOfType(o) && !res.Contains(o)) res.Add(o);
            return res.ToArray();
        }

    }

    public sealed class AssetBundle : Object
    {
        readonly List<Object> m_assets = new List<Object>();

        /// <summary>Reads the bundle file (a zip of its assets); null when the file is missing (as Unity).</summary>
        public static AssetBundle CreateFromFile(string path)
        {
            if (!File.Exists(path)) return null;
            AssetBundle bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
            using (System.IO.Compression.ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(path))
                foreach (System.IO.Compression.ZipArchiveEntry e in zip.Entries)
                {
                    if (e.Name.Length == 0) continue;
                    MemoryStream m = new MemoryStream();
                    using (Stream s = e.Open()) s.CopyTo(m);
                    bundle.m_assets.Add(new TextAsset(m.ToArray()) { name = Path.GetFileNameWithoutExtension(e.Name) });
                }
            return bundle;
        }
        public Object mainAsset { get { return m_assets.Count > 0 ? m_assets[0] : null; } }
        public Object Load(string name, Type type)
        {
            foreach (Object o in m_assets)
                if (o.name == name && type.IsInstanceOfType(o)) return o;
            return null;
        }
        public Object[] LoadAll(Type type) { return m_assets.FindAll(type.IsInstanceOfType).ToArray(); }
        /// <summary>The bundle lets go of its assets; with true, the ones it gave out are destroyed too.</summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_assets) DestroyImmediate(o);
            m_assets.Clear();
        }
    }
}
