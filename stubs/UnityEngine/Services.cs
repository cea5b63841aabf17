// Stand-in for Unity's services (UnityEngine: Time, Input, Touch, Screen, Debug, PlayerPrefs kept in
// a file, Application with scene loading, the inspector attributes): what the game calls, plainly done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Holds time, input, screen, logging, saved values and scene loading as static state that
    /// Engine and the test driver set. Input is given as held fingers, keys and buttons, and each
    /// frame turns those into phases and down or up edges. PlayerPrefs keeps its values in an
    /// escaped text file rather than the platform store Unity uses.
    /// </summary>
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad => time - levelLoadTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; internal set; }
        internal static float levelLoadTime;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; internal set; }
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public float deltaTime { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    public enum KeyCode
    {
        None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, Space, Escape, Return
    }

    /// <summary>
    /// A touch screen whose first finger also drives mouse button 0, plus keys and a mouse.
    /// The start says where fingers, keys and mouse buttons are; each frame turns that into phases.
    /// </summary>
    public static class Input
    {
        static readonly SortedDictionary<int, Vector2> fingers = new SortedDictionary<int, Vector2>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static readonly bool[] buttonsHeld = new bool[3];
        static Vector2 mouseTarget;
        static Touch[] current = new Touch[0];
        static HashSet<KeyCode> keysNow = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
        static bool[] mouseNow = new bool[3], mouseBefore = new bool[3];
        static Vector2 mouseNowPos, mouseBeforePos;

        /// <summary>Puts a finger down at a screen point (or moves it there); null lifts it.</summary>
        public static void SetFinger(int id, Vector2? position)
        {
            if (position.HasValue) fingers[id] = position.Value; else fingers.Remove(id);
        }
        public static void SetKey(KeyCode key, bool held) { if (held) keysHeld.Add(key); else keysHeld.Remove(key); }
        public static void SetMouseButton(int button, bool held) => buttonsHeld[button] = held;
        public static void SetMousePosition(Vector2 position) => mouseTarget = position;
        public static void Clear()
        {
            fingers.Clear(); keysHeld.Clear(); Array.Clear(buttonsHeld, 0, 3);
            current = new Touch[0]; keysNow.Clear(); keysBefore.Clear();
            mouseNow = new bool[3]; mouseBefore = new bool[3];
        }

        internal static void BeginFrame()
        {
            var next = new List<Touch>();
            foreach (var t in current.Where(t => t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled))
            {
                var n = t;
                n.deltaTime = Time.deltaTime;
                if (fingers.TryGetValue(t.fingerId, out Vector2 p))
                {
                    n.deltaPosition = p - t.position;
                    n.position = p;
                    n.phase = n.deltaPosition.sqrMagnitude > 0 ? TouchPhase.Moved : TouchPhase.Stationary;
                }
                else { n.deltaPosition = Vector2.zero; n.phase = TouchPhase.Ended; }
                next.Add(n);
            }
            foreach (var f in fingers.Where(f => !next.Any(t => t.fingerId == f.Key)))
                next.Add(new Touch { fingerId = f.Key, position = f.Value, phase = TouchPhase.Began });
            current = next.OrderBy(t => t.fingerId).ToArray();

            keysBefore = keysNow;
            keysNow = new HashSet<KeyCode>(keysHeld);
            mouseBefore = mouseNow;
            mouseNow = (bool[])buttonsHeld.Clone();
            mouseBeforePos = mouseNowPos;
            if (current.Length > 0)
            {
                mouseNow[0] |= current[0].phase != TouchPhase.Ended;
                mouseTarget = current[0].position;
            }
            mouseNowPos = mouseTarget;
        }

        public static int touchCount => current.Length;
        public static Touch[] touches => (Touch[])current.Clone();
        public static Touch GetTouch(int index) => current[index];
        public static Vector3 mousePosition => mouseNowPos;
        public static bool GetMouseButton(int b) => mouseNow[b];
        public static bool GetMouseButtonDown(int b) => mouseNow[b] && !mouseBefore[b];
        public static bool GetMouseButtonUp(int b) => !mouseNow[b] && mouseBefore[b];
        public static bool GetKey(KeyCode k) => keysNow.Contains(k);
        public static bool GetKeyDown(KeyCode k) => keysNow.Contains(k) && !keysBefore.Contains(k);
        /// <summary>
        /// Any name other than "Fire1" gives false here, unlike Unity, which reads the buttons set
        /// in the project's input settings.
        /// </summary>
        public static bool GetButton(string name) => name == "Fire1" ? GetMouseButton(0) : false;
        /// <summary>Mouse X/Y: the pointer's movement this frame (a tenth of its pixels); the others from keys.</summary>
        public static float GetAxis(string name)
        {
            switch (name)
            {
                case "Mouse X": return (mouseNowPos.x - mouseBeforePos.x) * 0.1f;
                case "Mouse Y": return (mouseNowPos.y - mouseBeforePos.y) * 0.1f;
                // The key axes jump straight to -1, 0 or 1, whereas Unity eases its default
                // Horizontal and Vertical axes toward those values.
                case "Horizontal": return Key(KeyCode.RightArrow, KeyCode.D) - Key(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Key(KeyCode.UpArrow, KeyCode.W) - Key(KeyCode.DownArrow, KeyCode.S);
                default: Debug.LogError("Input Axis " + name + " is not setup."); return 0;
            }
        }
        static float Key(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1 : 0;
    }

    public static class Screen
    {
        /// <summary>
        /// Screen starts at 960 by 640 and can be set here, while Unity's width and height are
        /// read-only and report the real window.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("log", message?.ToString() ?? "Null");
        public static void LogError(object message) => Engine.Print("error", message?.ToString() ?? "Null");
    }

    /// <summary>Saved values, kept in one file (prefs.txt) in the folder that UNITY_PREFS_DIR names.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string folder;
        static string FilePath => Path.Combine(Environment.GetEnvironmentVariable("UNITY_PREFS_DIR") ?? ".", "prefs.txt");

        static Dictionary<string, string> Values
        {
            get
            {
                string now = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR") ?? ".";
                if (values != null && folder == now) return values;
                folder = now;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) values[Uri.UnescapeDataString(line.Substring(0, eq))] = Uri.UnescapeDataString(line.Substring(eq + 1));
                    }
                return values;
            }
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        public static void SetInt(string key, int value) => Values[key] = value.ToString();
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetString(string key, string value) => Values[key] = value;
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, Values.OrderBy(p => p.Key, StringComparer.Ordinal)
                .Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
            Engine.Print("prefs", "saved");
        }
        /// <summary>Every key and value, sorted, for the start's "prefs" command.</summary>
        public static IEnumerable<KeyValuePair<string, string>> All() => Values.OrderBy(p => p.Key, StringComparer.Ordinal);
        /// <summary>Forgets what was read, so the file is read again (a new run of the game).</summary>
        public static void Reload() => values = null;
    }

    public class AsyncOperation { public bool isDone { get; internal set; } }

    public static class Application
    {
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; }
        public static void LoadLevel(string name) => Engine.RequestLoad(name);
        public static void LoadLevel(int index) => Engine.RequestLoad(Engine.SceneName(index));
        /// <summary>
        /// The returned operation is kept nowhere, so its isDone stays false here, unlike Unity's,
        /// which turns true once the load finishes.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) { Engine.RequestLoad(name); return new AsyncOperation(); }
        public static AsyncOperation LoadLevelAsync(int index) => LoadLevelAsync(Engine.SceneName(index));
        public static void Quit() => Engine.Quit();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)]
    public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
