// Stand-in for Unity's host services: Application, Time (driven by Runtime.Step), Debug (to
// Application.RegisterLogCallback and stderr), Screen, Input (keys pressed by the Player), SystemInfo,
// QualitySettings, Network.player, Profiler, Gizmos, and the Unity side of the Android plugin.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { Chinese = 6, English = 10, ChineseSimplified = 40, ChineseTraditional = 41, Unknown = 42 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }
    public enum DeviceType { Unknown = 0, Handheld = 1, Console = 2, Desktop = 3 }
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback s_logCallback;
        internal static string s_loadedLevelName = "";
        internal static int s_loadedLevel;
        static string s_root, s_persistent, s_data;

        /// <summary>The repo root: the first folder holding 001_GameLogic above the current directory, else above the program.</summary>
        public static string RootPath
        {
            get
            {
                if (s_root != null) return s_root;
                foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                    for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (Directory.Exists(Path.Combine(d.FullName, "001_GameLogic"))) return s_root = d.FullName;
                return s_root = Directory.GetCurrentDirectory();
            }
        }
        /// <summary>The editor's project folder (001_GameLogic, as Assets) unless the Player has set its own.</summary>
        public static string dataPath { get { return s_data ?? Path.Combine(RootPath, "001_GameLogic").Replace('\\', '/'); } }
        /// <summary>Not Unity: the Player sets the data folder of a built player, which holds no loose Resources files.</summary>
        public static void SetDataPath(string path)
        {
            Directory.CreateDirectory(path);
            s_data = Path.GetFullPath(path).Replace('\\', '/');
        }
        public static string persistentDataPath
        {
            get
            {
                if (s_persistent == null)
                    SetPersistentDataPath(Environment.GetEnvironmentVariable("PLAYER_DATA") ?? Path.Combine(RootPath, ".player-data"));
                return s_persistent;
            }
        }
        /// <summary>Not Unity: the Player (or a test) chooses the writable folder.</summary>
        public static void SetPersistentDataPath(string path)
        {
            Directory.CreateDirectory(path);
            s_persistent = Path.GetFullPath(path).Replace('\\', '/');
        }

        /// <summary>
        /// A writable field fixed to WindowsPlayer in this stub, whatever machine it runs on; Unity
        /// reports the platform actually running.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        /// <summary>A device that talks to the game server over the local network (here: loopback).</summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
                return lang == "zh" ? SystemLanguage.ChineseSimplified : (lang == "en" ? SystemLanguage.English : SystemLanguage.Unknown);
            }
        }
        public static int targetFrameRate { get; set; }
        /// <summary>
        /// Always true in this stub; Unity gives false in the editor outside play mode.
        /// </summary>
        public static bool isPlaying { get { return true; } }

        public static void RegisterLogCallback(LogCallback handler) { s_logCallback = handler; }
        /// <summary>Loads the scene at the end of the frame (Runtime.LoadLevelNow).</summary>
        public static void LoadLevel(string name) { Runtime.LoadLevelAtEndOfFrame(name); }
        public static string loadedLevelName { get { return s_loadedLevelName; } }
        public static void Quit() { Runtime.QuitRequested = true; }
    }

    public static class Time
    {
        internal static float s_time, s_deltaTime, s_realtime, s_fixedTime;
        internal static bool s_inFixed;
        static float s_timeScale = 1f;

        internal static void Reset() { s_time = s_deltaTime = s_realtime = s_fixedTime = 0; s_timeScale = 1f; fixedDeltaTime = 0.02f; }
        internal static void Advance(float dt)
        {
            s_realtime += dt;
            s_deltaTime = dt * s_timeScale;
            s_time += s_deltaTime;
        }
        public static float time { get { return s_inFixed ? s_fixedTime : s_time; } }
        public static float deltaTime { get { return s_inFixed ? fixedDeltaTime : s_deltaTime; } }
        public static float unscaledDeltaTime { get { return s_timeScale > 0 ? s_deltaTime / s_timeScale : Runtime.FrameStep; } }
        /// <summary>Unscaled game time of the frames run so far (the Player runs them at wall-clock pace in `wait`).</summary>
        public static float realtimeSinceStartup { get { return s_realtime; } }
        public static float timeScale { get { return s_timeScale; } set { s_timeScale = value; } }
        public static float fixedDeltaTime = 0.02f;
        public static float fixedTime { get { return s_fixedTime; } }
    }

    public static class Debug
    {
        /// <summary>Not Unity: also write Debug.Log lines (not only warnings/errors) to stderr (env PLAYER_LOG=1).</summary>
        public static bool Verbose = Environment.GetEnvironmentVariable("PLAYER_LOG") == "1";

        static void Write(object message, string stack, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            if (Verbose || type != LogType.Log)
                Console.Error.WriteLine("[" + type + "] " + text + (type == LogType.Exception ? "\n" + stack : ""));
            Application.LogCallback cb = Application.s_logCallback;
            if (cb != null)
            {
                try { cb(text, stack, type); }
                catch (Exception ex) { Console.Error.WriteLine("[Exception] in log callback: " + ex); }
            }
        }
        public static void Log(object message) { Write(message, Environment.StackTrace, LogType.Log); }
        public static void LogWarning(object message) { Write(message, Environment.StackTrace, LogType.Warning); }
        public static void LogError(object message) { Write(message, Environment.StackTrace, LogType.Error); }
        public static void LogException(Exception exception)
        {
            Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "", LogType.Exception);
        }
        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the editor's scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        /// <summary>
        /// The refresh rate is fixed at 60 here, and width and height come from the writable fields
        /// above rather than from a real display.
        /// </summary>
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static ScreenOrientation orientation { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; }
        public static bool autorotateToLandscapeRight { get; set; }
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static int sleepTimeout { get; set; }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>Input: what the Player typed with `key name` is held down for the next frame.</summary>
    public static class Input
    {
        static readonly HashSet<string> s_down = new HashSet<string>();
        static readonly HashSet<string> s_pressedNow = new HashSet<string>();
        static readonly List<Touch> s_touches = new List<Touch>();

        public static Vector3 mousePosition { get; set; }
        public static bool multiTouchEnabled { get; set; }

        /// <summary>Not Unity: the Player presses a key ("space", "escape", "mouse0"...) for the next frame.</summary>
        public static void PressKey(string name)
        {
            s_down.Add(name.ToLowerInvariant());
            s_pressedNow.Add(name.ToLowerInvariant());
        }
        /// <summary>Not Unity: a touch that begins in the next frame.</summary>
        public static void AddTouch(Vector2 position)
        {
            s_touches.Add(new Touch { fingerId = s_touches.Count, position = position, phase = TouchPhase.Began });
        }
        internal static void EndFrame() { s_down.Clear(); s_pressedNow.Clear(); s_touches.Clear(); }
        internal static void Reset() { EndFrame(); mousePosition = Vector3.zero; }

        public static bool anyKey { get { return s_down.Count > 0; } }
        public static bool GetMouseButtonDown(int button) { return s_pressedNow.Contains("mouse" + button); }
        /// <summary>
        /// In this stub this is true in the same frame as the press, unlike Unity, which reports
        /// the release in the frame the button is let go.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return s_pressedNow.Contains("mouse" + button); }
        public static int touchCount { get { return s_touches.Count; } }
        public static Touch GetTouch(int index) { return s_touches[index]; }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                // stable per machine and data folder, as a device id is
                string seed = Environment.MachineName + "|" + Application.persistentDataPath;
                using (System.Security.Cryptography.SHA1 sha = System.Security.Cryptography.SHA1.Create())
                    return BitConverter.ToString(sha.ComputeHash(System.Text.Encoding.UTF8.GetBytes(seed))).Replace("-", "").ToLowerInvariant();
            }
        }
        public static string deviceModel { get { return "Headless Player"; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }
        public static string graphicsDeviceName { get { return "None (headless)"; } }
        public static string graphicsDeviceVendor { get { return "None"; } }
    }

    public static class QualitySettings
    {
        static int s_level = 2;
        public static int GetQualityLevel() { return s_level; }
        public static void SetQualityLevel(int index) { s_level = index; }
        /// <summary>
        /// The second argument is ignored here; in Unity it decides whether costly changes such as
        /// anti-aliasing are applied.
        /// </summary>
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { s_level = index; }
        public static int antiAliasing { get; set; }
    }

    public struct NetworkPlayer
    {
        /// <summary>
        /// Always the loopback address in this stub; Unity gives the machine's own network address.
        /// </summary>
        public string ipAddress { get { return "127.0.0.1"; } }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public static class Profiler
    {
        /// <summary>No engine memory here: the size of what the stand-in holds for the object (bytes).</summary>
        public static int GetRuntimeMemorySize(Object o)
        {
            TextAsset t = o as TextAsset;
            return t != null ? t.bytes.Length : 0;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        /// <summary>
        /// Both draw nothing in this stub; Unity draws them in the scene view when gizmos are
        /// drawn.
        /// </summary>
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Unity side of the Android plugin. The Java side here is a plain stand-in: the activity's
    /// UnityLogin answers, as the SDK would through UnitySendMessage, with OnUnityLoginSuc("uid|token") sent to
    /// the GameObject that carries the game's Java bridge (the boot scene's InitGame).</summary>
    public class AndroidJavaObject : IDisposable
    {
        public const string ReceiverObject = "InitGame";
        internal readonly string m_className;
        public AndroidJavaObject(string className) { m_className = className; }
        public void Call(string methodName, params object[] args)
        {
            if (m_className == "android.app.Activity" && methodName == "UnityLogin")
            {
                GameObject receiver = GameObject.Find(ReceiverObject);
                string uid = "sdk" + Math.Abs(SystemInfo.deviceUniqueIdentifier.GetHashCode() % 1000000);
                string token = Guid.NewGuid().ToString("N");
                if (receiver != null) receiver.SendMessage("OnUnityLoginSuc", uid + "|" + token);
                return;
            }
            Debug.LogWarning("AndroidJavaObject " + m_className + "." + methodName + ": no Java side here");
        }
        /// <summary>
        /// Releases nothing in this stub; Unity's Dispose frees the Java object reference it holds.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
        public T GetStatic<T>(string fieldName)
        {
            if (m_className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject("android.app.Activity");
            return default(T);
        }
    }
}
