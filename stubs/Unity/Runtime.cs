// Stand-in for the Unity engine: time, input, logging, scene loading, Resources and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
        public static float timeScale = 1f;

        internal static void Reset()
        {
            deltaTime = unscaledDeltaTime = time = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum KeyCode
    {
        /// <summary>
        /// These members number from zero in declaration order, unlike Unity, where KeyCode values
        /// are fixed codes such as Space being 32, so casts to or from int give different numbers.
        /// </summary>
        None, Space, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static Vector3 acceleration { get; internal set; } = new Vector3(0f, 0f, -1f);
        /// <summary>
        /// Always LandscapeLeft in this stub, unlike Unity, which reports the device's actual
        /// orientation.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get { return DeviceOrientation.LandscapeLeft; } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }

        /// <summary>
        /// Returns exactly -1, 0 or 1 at once, with no smoothing over time, and 0 for any other
        /// axis name, unlike Unity, which smooths axis values and throws for an axis that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            if (axisName == "Horizontal") return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
            if (axisName == "Vertical") return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
            return 0f;
        }

        static float Axis(KeyCode key, KeyCode arrow) { return GetKey(key) || GetKey(arrow) ? 1f : 0f; }

        internal static void Reset()
        {
            held.Clear();
            acceleration = new Vector3(0f, 0f, -1f);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine("[log] " + message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("[warning] " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("[error] " + message); }

        public static void LogException(Exception exception)
        {
            Engine.errors.Add(exception);
            Console.Error.WriteLine("[exception] " + exception);
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";

        public static void LoadLevel(string name) { LoadLevelAsync(name); }
        public static void LoadLevel(int index) { LoadLevel(Engine.sceneOrder[index]); }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            if (!Engine.scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded: it is not in the build.");
            Engine.pendingScene = name;
            Engine.pendingOperation = new AsyncOperation();
            return Engine.pendingOperation;
        }

        /// <summary>
        /// Only prints the address to standard output, unlike Unity, which opens it in the system
        /// browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object asset) ? asset : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
        /// <summary>
        /// Unloads nothing and hands back an operation already done, unlike Unity, whose operation
        /// finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
    }

    // Kept in a plain text file, one "key<TAB>value" a line: $UNITY_PLAYERPREFS, else PlayerPrefs.txt here.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1);
                    }
                return values;
            }
        }

        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return int.TryParse(GetString(key, null), out int v) ? v : defaultValue; }
        /// <summary>
        /// Tabs and line breaks become spaces here so the file stays one entry a line, unlike
        /// Unity, which stores the string unchanged.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value.Replace('\n', ' ').Replace('\t', ' '); }
        public static void SetInt(string key, int value) { SetString(key, value.ToString()); }
        public static void DeleteAll() { Values.Clear(); }

        public static void Save()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values) lines.Add(pair.Key + "\t" + pair.Value);
            File.WriteAllLines(FilePath, lines);
        }

        // The host restarting: what was not saved is lost, the file is read again.
        internal static void Forget() { values = null; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;

        /// <summary>
        /// Only the one- and two-type constructors exist here, unlike Unity, which also accepts
        /// three types.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
    }
}
