// Stand-in for Unity's Application, Debug, PlayerPrefs, Screen, Cursor and QualitySettings
// (UnityEngine), headless: files go under GAME_DATA_PATH, the log to stderr.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// Only some of Unity's members exist in these enums, but the values given are Unity's; for
    /// example, LinuxPlayer is 13.
    /// </summary>
    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum CursorLockMode { None = 0, Locked = 1, Confined = 2 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string dataPath;

        /// <summary>The folder the host sets: GAME_DATA_PATH, else ./save.</summary>
        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity, which picks a fixed folder for each platform, the path comes from
                // GAME_DATA_PATH or ./save, and the folder is created on every read.
                if (dataPath == null)
                    dataPath = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_PATH") ?? "save");
                Directory.CreateDirectory(dataPath);
                return dataPath;
            }
            // Unity's persistentDataPath is read-only; here it can be set, and null brings back
            // the GAME_DATA_PATH default.
            set { dataPath = value == null ? null : Path.GetFullPath(value); }
        }

        public static string temporaryCachePath { get { return Path.Combine(persistentDataPath, "cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
        /// <summary>
        /// These values are fixed: always playing, never the editor, never mobile, a Linux player
        /// on a local network, whatever machine runs it.
        /// </summary>
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        public static bool isMobilePlatform { get { return false; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        public static string version { get; set; } = "1.0";
        public static string productName { get; set; } = "Game";
        public static int targetFrameRate { get; set; } = -1;
        public static bool runInBackground { get; set; }

        /// <summary>Set by Quit: the host stops when it sees it.</summary>
        public static bool quitRequested { get; set; }

        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Unity's Quit ends the player; here it only sets quitRequested and raises quitting at
        /// once, and the scripts keep running until the host stops.
        /// </summary>
        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        /// <summary>
        /// The URL is only printed to standard output; nothing opens it.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }

        internal static void Log(LogType type, string message, string stackTrace)
        {
            logMessageReceived?.Invoke(message, stackTrace, type);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return true; } }

        /// <summary>Where the log goes; the host and tests may send it elsewhere.</summary>
        public static TextWriter output = Console.Error;

        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            output.WriteLine((type == LogType.Log ? "" : type + ": ") + text);
            // The stack trace given to logMessageReceived is always empty here, where Unity passes
            // the real one.
            Application.Log(type, text, "");
        }

        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
        public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
        /// <summary>
        /// DrawRay, DrawLine and Break do nothing here; in Unity they draw lines in the Scene view
        /// or pause the editor.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration = 0f, bool depthTest = true) { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f, bool depthTest = true) { }
        public static void Break() { }

        public static void Assert(bool condition)
        {
            if (!condition)
                Write(LogType.Assert, "Assertion failed");
        }

        public static void Assert(bool condition, object message)
        {
            if (!condition)
                Write(LogType.Assert, message);
        }
    }

    /// <summary>Kept in a JSON file in persistentDataPath, written on every change.</summary>
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";
        static Dictionary<string, object> values;
        static string loadedFrom;

        static Dictionary<string, object> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, FileName);
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, FileName), JsonConvert.SerializeObject(Values)); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0f) { return Values.TryGetValue(key, out var v) && (v is double || v is long) ? Convert.ToSingle(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        /// <summary>
        /// Unlike Unity's read-only screen size, width and height can be set, and SetResolution
        /// changes them at once with no display behind them.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; }
        public static int sleepTimeout { get; set; }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }

    public static class QualitySettings
    {
        /// <summary>
        /// The six names and the starting level 3 are fixed here, where Unity reads both from the
        /// project's quality settings.
        /// </summary>
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        static int level = 3;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { SetQualityLevel(index, true); }
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = Mathf.Clamp(index, 0, names.Length - 1); }
    }
}
