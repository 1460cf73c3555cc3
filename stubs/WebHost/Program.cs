// Stand-in for the game's web host: HTTP on 127.0.0.1 (port 61001, as Resources/etc/AssetBundleURL and
// etc/UploadLogHost name it; the first argument overrides it), serving the files of a folder (second argument,
// default .player-data/web). At its start it builds the hot update from the game's own Resources into
// <folder>/Android: the bundles (in the Unity stand-in's bundle form, a zip of text assets) packed in one zip
// archive, whose name Android/UpZipName.txt gives; with "none" as third argument UpZipName.txt is empty (no update
// waiting). A POST (the error-log upload, multipart/form-data) is stored under <folder>/uploads and answered 200.
// Each request is logged on a line of standard output.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;

namespace WebHost
{
    public static class Program
    {
        static string s_folder;
        static TextWriter s_log;

        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 61001;
            string folder = args.Length > 1 ? args[1] : Path.Combine(".player-data", "web");
            HttpListener listener = Start(port, folder, args.Length > 2 && args[2] == "none", Console.Out);
            Console.WriteLine("web host stand-in listening on 127.0.0.1:" + port + ", serving " + s_folder);
            Serve(listener);
            return 0;
        }

        /// <summary>Builds the update into folder/Android and opens the listener; requests are logged to log.</summary>
        public static HttpListener Start(int port, string folder, bool noUpdate, TextWriter log)
        {
            s_folder = Path.GetFullPath(folder);
            s_log = TextWriter.Synchronized(log);
            BuildUpdate(Path.Combine(FindRoot(), "001_GameLogic", "Resources"), Path.Combine(s_folder, "Android"), noUpdate);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            return listener;
        }

        /// <summary>Answers requests one after another until the listener is stopped.</summary>
        public static void Serve(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                try { Answer(ctx); }
                catch (Exception e) { s_log.WriteLine("error " + e.Message); }
                finally { ctx.Response.Close(); }
            }
        }

        static void Answer(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            if (req.HttpMethod == "POST")
            {
                byte[] body;
                using (MemoryStream m = new MemoryStream()) { req.InputStream.CopyTo(m); body = m.ToArray(); }
                string name;
                byte[] data = FilePart(body, req.ContentType, out name);
                string dir = Path.Combine(s_folder, "uploads");
                Directory.CreateDirectory(dir);
                name = Path.GetFileName(name ?? "upload-" + DateTime.Now.Ticks);
                File.WriteAllBytes(Path.Combine(dir, name), data);
                s_log.WriteLine("POST " + req.Url.AbsolutePath + " stored uploads/" + name + " (" + data.Length + " bytes)");
                return;
            }
            string path = Path.GetFullPath(Path.Combine(s_folder, Uri.UnescapeDataString(req.Url.AbsolutePath).TrimStart('/')));
            if (!path.StartsWith(s_folder + Path.DirectorySeparatorChar) || !File.Exists(path))
            {
                ctx.Response.StatusCode = 404;
                s_log.WriteLine("GET " + req.Url.AbsolutePath + " 404");
                return;
            }
            byte[] file = File.ReadAllBytes(path);
            ctx.Response.ContentLength64 = file.Length;
            ctx.Response.OutputStream.Write(file, 0, file.Length);
            s_log.WriteLine("GET " + req.Url.AbsolutePath + " 200 (" + file.Length + " bytes)");
        }

        /// <summary>The first file of a multipart/form-data body (and its file name); any other body as it is.</summary>
        static byte[] FilePart(byte[] body, string contentType, out string fileName)
        {
            fileName = null;
            int b = contentType == null ? -1 : contentType.IndexOf("boundary=");
            if (b < 0) return body;
            Encoding latin = Encoding.Latin1;
            string text = latin.GetString(body);
            string boundary = "--" + contentType.Substring(b + 9).Trim('"');
            int start = text.IndexOf(boundary), head = text.IndexOf("\r\n\r\n", Math.Max(start, 0));
            if (start < 0 || head < 0) return body;
            string headers = text.Substring(start, head - start);
            int f = headers.IndexOf("filename=\"");
            if (f >= 0) fileName = headers.Substring(f + 10, headers.IndexOf('"', f + 10) - f - 10);
            int end = text.IndexOf("\r\n" + boundary, head + 4);
            return latin.GetBytes(text.Substring(head + 4, (end < 0 ? text.Length : end) - head - 4));
        }

        /// <summary>The update from the game's Resources: each bundle a zip of text assets, all in one zip archive
        /// (named by its content) that UpZipName.txt names. AssetBundleList and FilePathList list etc/Version as a
        /// path loaded from its own bundle.</summary>
        static void BuildUpdate(string resources, string android, bool noUpdate)
        {
            Directory.CreateDirectory(android);
            string name = "";
            if (!noUpdate)
            {
                SortedDictionary<string, SortedDictionary<string, byte[]>> bundles = new SortedDictionary<string, SortedDictionary<string, byte[]>>(StringComparer.Ordinal);
                bundles["AssetBundleList.unity3d"] = Texts("AssetBundleList.txt", "AssetBundle/Assets/Resources/etc/Version\t1\r\n");
                bundles["FilePathList.unity3d"] = Texts("FilePathList.txt", "Assets/Resources/etc/Version|etc/Version.unity3d\r\n");
                bundles["etc/Version.unity3d"] = Files(resources, "etc", "Version.txt");
                bundles["GacServerList.unity3d"] = Files(resources, "etc", "GacServerList.txt");
                bundles["Cfg.unity3d"] = Files(resources, "Cfg/Tgt", "*");
                bundles["Rpc.unity3d"] = Files(resources, "Rpc", "*");
                bundles["AStarPath.unity3d"] = Files(resources, "AStarPath", "*");
                using (IncrementalHash sha = IncrementalHash.CreateHash(HashAlgorithmName.SHA1))
                {
                    foreach (var bundle in bundles)
                        foreach (var asset in bundle.Value)
                        {
                            sha.AppendData(Encoding.UTF8.GetBytes(bundle.Key + "/" + asset.Key));
                            sha.AppendData(asset.Value);
                        }
                    name = "update_" + Convert.ToHexString(sha.GetHashAndReset()).Substring(0, 10).ToLowerInvariant() + ".zip";
                }
                Dictionary<string, byte[]> archive = new Dictionary<string, byte[]>();
                foreach (var bundle in bundles) archive[bundle.Key] = Zip(bundle.Value);
                File.WriteAllBytes(Path.Combine(android, name), Zip(archive));
            }
            File.WriteAllText(Path.Combine(android, "UpZipName.txt"), name);
        }

        static SortedDictionary<string, byte[]> Texts(string name, string text)
        {
            return new SortedDictionary<string, byte[]>(StringComparer.Ordinal) { { name, Encoding.UTF8.GetBytes(text) } };
        }

        static SortedDictionary<string, byte[]> Files(string resources, string dir, string pattern)
        {
            SortedDictionary<string, byte[]> res = new SortedDictionary<string, byte[]>(StringComparer.Ordinal);
            foreach (string f in Directory.GetFiles(Path.Combine(resources, dir), pattern, SearchOption.AllDirectories))
                res[Path.GetFileName(f)] = File.ReadAllBytes(f);
            return res;
        }

        static byte[] Zip(IEnumerable<KeyValuePair<string, byte[]>> entries)
        {
            MemoryStream m = new MemoryStream();
            using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
                foreach (var e in entries)
                    using (Stream s = zip.CreateEntry(e.Key).Open()) s.Write(e.Value, 0, e.Value.Length);
            return m.ToArray();
        }

        /// <summary>The repo root: the first folder holding 001_GameLogic above the current directory, else above the program.</summary>
        static string FindRoot()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (Directory.Exists(Path.Combine(d.FullName, "001_GameLogic"))) return d.FullName;
            throw new DirectoryNotFoundException("no folder holding 001_GameLogic above " + Directory.GetCurrentDirectory());
        }
    }
}
