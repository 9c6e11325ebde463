// Stand-in for the engine (UnityEngine): time, application, screen, logging and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        private static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float smoothDeltaTime => deltaTime;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedTime { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get; private set; }
        public static int captureFramerate { get; set; }
        private static float levelLoadTime;

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = Math.Min(dt, maximumDeltaTime) * scale;
            time += deltaTime;
            fixedTime = time;
            unscaledTime += dt;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void MarkLevelLoad() { levelLoadTime = time; }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = fixedTime = levelLoadTime = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        LinuxEditor = 16,
        WebGLPlayer = 17
    }

    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaCarrierDataNetwork = 1,
        ReachableViaLocalAreaNetwork = 2
    }

    public enum SystemLanguage
    {
        Chinese = 6,
        English = 10,
        ChineseSimplified = 40,
        Unknown = 42
    }

    public static class Application
    {
        private static string persistentPath;

        public static bool isPlaying => true;
        public static bool isEditor => StandIn.Platform == RuntimePlatform.WindowsEditor || StandIn.Platform == RuntimePlatform.OSXEditor || StandIn.Platform == RuntimePlatform.LinuxEditor;
        public static bool isMobilePlatform => StandIn.Platform == RuntimePlatform.Android || StandIn.Platform == RuntimePlatform.IPhonePlayer;
        public static bool isFocused => true;
        public static RuntimePlatform platform => StandIn.Platform;
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }
        public static string version => "1.0";
        public static string productName => "Game";
        public static string companyName => "";
        public static string identifier => "com.game";
        public static string unityVersion => "5.6.0f3";
        public static SystemLanguage systemLanguage => SystemLanguage.ChineseSimplified;
        public static NetworkReachability internetReachability => NetworkReachability.NotReachable;
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string temporaryCachePath => Path.GetTempPath();

        /// <summary>Where saved data lives; the start points it at a folder of its own.</summary>
        public static string persistentDataPath
        {
            get { return persistentPath ?? Path.Combine(AppContext.BaseDirectory, "persistent"); }
            set { persistentPath = value; PlayerPrefs.Reload(); }
        }

        public static bool QuitRequested { get; private set; }

        public static void Quit() { QuitRequested = true; }

        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
    }

    public enum ScreenOrientation
    {
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi => 320f;
        public static bool fullScreen { get; set; } = true;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static bool autorotateToPortrait { get; set; }
        public static bool autorotateToPortraitUpsideDown { get; set; }
        public static bool autorotateToLandscapeLeft { get; set; } = true;
        public static bool autorotateToLandscapeRight { get; set; } = true;

        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SystemInfo
    {
        public static int systemMemorySize => 4096;
        public static int graphicsMemorySize => 1024;
        public static int processorCount => Environment.ProcessorCount;
        public static string deviceModel => "stand-in";
        public static string deviceName => "stand-in";
        public static string deviceUniqueIdentifier => "00000000";
        public static string operatingSystem => Environment.OSVersion.ToString();
    }

    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        public static bool isDebugBuild => true;

        public static void Log(object message) { WriteLog(LogType.Log, message); }
        public static void Log(object message, Object context) { WriteLog(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { WriteLog(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { WriteLog(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { WriteLog(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { WriteLog(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { StandIn.ErrorCount++; WriteLog(LogType.Error, message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        public static void LogException(Exception exception) { StandIn.LogException(exception); }
        public static void LogException(Exception exception, Object context) { StandIn.LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }

        internal static void WriteLog(LogType type, object message)
        {
            if (Rank(type) > Rank(StandIn.PrintLevel)) return;
            StandIn.LogOutput?.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + message);
        }

        private static int Rank(LogType t) => t == LogType.Exception ? 0 : t == LogType.Error || t == LogType.Assert ? 1 : t == LogType.Warning ? 2 : 3;
    }

    /// <summary>Saved preferences, kept in a file under Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static bool dirty;

        private static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null) Load();
                return values;
            }
        }

        internal static void Reload() { values = null; dirty = false; }

        // One line a key: the type letter, a tab, the key escaped, a tab, the value escaped.
        private static void Load()
        {
            values = new Dictionary<string, object>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath, Encoding.UTF8))
            {
                string[] parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), raw = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": values[key] = int.Parse(raw, System.Globalization.CultureInfo.InvariantCulture); break;
                    case "f": values[key] = float.Parse(raw, System.Globalization.CultureInfo.InvariantCulture); break;
                    default: values[key] = raw; break;
                }
            }
        }

        internal static void Flush()
        {
            if (!dirty || values == null) return;
            dirty = false;
            Directory.CreateDirectory(Application.persistentDataPath);
            StringBuilder sb = new StringBuilder();
            foreach (KeyValuePair<string, object> kv in values)
            {
                string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
                string raw = kv.Value is float f ? f.ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, System.Globalization.CultureInfo.InvariantCulture);
                sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(raw)).Append('\n');
            }
            File.WriteAllText(FilePath, sb.ToString(), Encoding.UTF8);
        }

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        private static void Set(string key, object value) { Values[key] = value; dirty = true; }

        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) { if (Values.Remove(key)) dirty = true; }
        public static void DeleteAll() { Values.Clear(); dirty = true; }
        public static void Save() { dirty = true; Flush(); }
    }
}
