// Stand-in for the Unity engine (no engine here): time, application, input, log, player prefs and device facts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        static float scale = 1f;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// This advances only as frames are stepped, where Unity measures real time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); } }

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * scale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = 0f;
            scale = 1f;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
        WP8Player = 20, MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 21, BlackBerryPlayer = 22, SamsungTVPlayer = 29
    }

    public static class Application
    {
        /// <summary>
        /// This is always Android here, and isEditor is always false, where Unity reports the
        /// platform that is actually running.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get { return Player.SceneName; } }
        public static int loadedLevel { get { return Player.SceneIndex; } }

        /// <summary>The data folder: BINGO_DATA_PATH, else ~/.local/share/bingo.</summary>
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("BINGO_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "bingo");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void LoadLevel(string name) { Player.RequestScene(name, null); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            if (Player.HasScene(name))
                Player.RequestScene(name, op);
            else
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return op;
        }

        /// <summary>
        /// This only prints the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        public static void Quit() { Player.Quit(); }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Menu = 319, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position, deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>The keys and the finger that the typed commands put down, for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static bool touching;
        static Vector2 point;

        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        /// <summary>
        /// Only button 0 is reported, and only on a frame with a typed touch; every other button is
        /// always false.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return touching && button == 0; }
        public static Vector3 mousePosition { get { return point; } }
        public static int touchCount { get { return touching ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (!touching || index != 0)
                throw new ArgumentException("Index out of bounds.");
            // The phase is always Began and deltaPosition stays zero, where Unity follows a finger
            // through Moved, Stationary and Ended.
            return new Touch { position = point, phase = TouchPhase.Began };
        }

        internal static void Press(KeyCode key) { down.Add(key); }

        internal static void Touch(Vector2 at)
        {
            touching = true;
            point = at;
        }

        internal static void Clear()
        {
            down.Clear();
            touching = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { LogWarning(string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
        /// <summary>
        /// The three DrawRay overloads do nothing, where Unity draws the ray in the editor's Scene
        /// view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public sealed class PlayerPrefsException : Exception
    {
        public PlayerPrefsException(string message) : base(message) { }
    }

    /// <summary>Kept in prefs.json in the data folder; written by Save() and on quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, object>()
                        : new Dictionary<string, object>();
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values, Formatting.Indented)); }

        public static void SetInt(string key, int value) { Values[key] = (long)value; }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; }
        public static void SetString(string key, string value) { Values[key] = value; }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }
    }

    /// <summary>The device's on-screen keyboard: there is none here.</summary>
    public static class TouchScreenKeyboard
    {
        public static bool isSupported { get { return false; } }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>A per-machine id kept in the data folder.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var file = Path.Combine(Application.persistentDataPath, "device-id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Guid.NewGuid().ToString("N"));
                return File.ReadAllText(file).Trim();
            }
        }

        /// <summary>
        /// This is always Desktop, even though platform reports Android; Unity on an Android phone
        /// reports Handheld.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceModel { get { return Environment.MachineName; } }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }
}
