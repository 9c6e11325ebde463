// Stand-in for the engine (UnityEngine): time, application, screen, logging and saved preferences.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The longest frame time counts for, as the engine's default.</summary>
        private const float MaximumDeltaTime = 0.3333333f;

        private static float scale = 1f;

        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get { return scale; }
            set { scale = Math.Max(0f, value); }
        }

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = Math.Min(dt, MaximumDeltaTime) * scale;
            time += deltaTime;
            realtimeSinceStartup += dt;
            frameCount++;
        }

        internal static void ResetClock()
        {
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
            scale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        WindowsEditor = 7,
        Android = 11
    }

    public static class Application
    {
        private static string persistentPath;

        /// <summary>
        /// These values are fixed in this stub: it always reports a playing build outside the
        /// editor, on Android, at version 1.0. Unity reports the real player, platform and build
        /// version.
        /// </summary>
        public static bool isPlaying => true;
        public static bool isEditor => false;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static int targetFrameRate { get; set; } = -1;
        public static string version => "1.0";
        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "Assets");

        /// <summary>Where saved data lives; the start points it at a folder of its own.</summary>
        public static string persistentDataPath
        {
            get { return persistentPath ?? Path.Combine(AppContext.BaseDirectory, "persistent"); }
            // Unlike Unity, where persistentDataPath is read-only, this stub lets you set it.
            // Setting it also drops the loaded preferences, so the next read loads them from the
            // new folder.
            set { persistentPath = value; PlayerPrefs.Reload(); }
        }

        /// <summary>
        /// Quit does nothing in this stub; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity, where width and height are read-only and give the real screen size in
        /// pixels, this stub lets you set them, starting from fixed sizes.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class SystemInfo
    {
        /// <summary>
        /// This is always 4096 here, whereas Unity reports the device's memory in megabytes.
        /// </summary>
        public static int systemMemorySize => 4096;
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
        public static void Log(object message) { WriteLog(LogType.Log, message); }
        public static void Log(object message, Object context) { WriteLog(LogType.Log, message); }
        public static void LogWarning(object message) { WriteLog(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { WriteLog(LogType.Warning, message); }
        public static void LogError(object message) { WriteLog(LogType.Error, message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { StandIn.LogException(exception); }
        public static void LogException(Exception exception, Object context) { StandIn.LogException(exception); }
        public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) LogError(message); }
        /// <summary>
        /// These DrawLine overloads do nothing here, whereas Unity draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }

        internal static void WriteLog(LogType type, object message)
        {
            if (Rank(type) > Rank(StandIn.PrintLevel)) return;
            Console.Error.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + message);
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
