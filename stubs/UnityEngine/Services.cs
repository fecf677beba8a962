// Stand-in for Unity's engine: Input, KeyCode, Event, Time, Screen, Cursor, Application, Debug, Random, PlayerPrefs, Resources and attributes, plain and written from the game's calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Quote = 39,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        Semicolon = 59,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        BackQuote = 96,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    // The state of the frame being run; Host sets it at the start of each frame.
    public static class Input
    {
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static float scroll;

        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>
        {
            { "space", KeyCode.Space }, { "escape", KeyCode.Escape }, { "return", KeyCode.Return }, { "enter", KeyCode.KeypadEnter },
            { "tab", KeyCode.Tab }, { "backspace", KeyCode.Backspace }, { "delete", KeyCode.Delete }, { "`", KeyCode.BackQuote },
            { "up", KeyCode.UpArrow }, { "down", KeyCode.DownArrow }, { "left", KeyCode.LeftArrow }, { "right", KeyCode.RightArrow },
            { "left shift", KeyCode.LeftShift }, { "right shift", KeyCode.RightShift }, { "left ctrl", KeyCode.LeftControl },
            { "right ctrl", KeyCode.RightControl }, { "left alt", KeyCode.LeftAlt }, { "right alt", KeyCode.RightAlt }
        };

        public static Vector3 mousePosition { get { return Host.MousePosition; } }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKeyDown(string name)
        {
            return GetKeyDown(KeyFromName(name));
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        // Only the scroll wheel is set up; other axes read 0.
        public static float GetAxis(string axisName)
        {
            return axisName == "Mouse ScrollWheel" ? scroll : 0f;
        }

        // Unity's key names: "a", "1", "space", "escape", "f1", "mouse 0", "left shift"...
        static KeyCode KeyFromName(string name)
        {
            string n = name.ToLowerInvariant();
            if (names.TryGetValue(n, out KeyCode key))
            {
                return key;
            }
            if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z')
            {
                return KeyCode.A + (n[0] - 'a');
            }
            if (n.Length == 1 && n[0] >= '0' && n[0] <= '9')
            {
                return KeyCode.Alpha0 + (n[0] - '0');
            }
            if (n.StartsWith("mouse ") && int.TryParse(n.Substring(6), out int button) && button >= 0 && button <= 6)
            {
                return KeyCode.Mouse0 + button;
            }
            if (n.Length >= 2 && n[0] == 'f' && int.TryParse(n.Substring(1), out int f) && f >= 1 && f <= 12)
            {
                return KeyCode.F1 + (f - 1);
            }
            throw new ArgumentException("Input Key named: " + name + " is unknown");
        }
    }

    public enum EventType
    {
        KeyDown = 4,
        Repaint = 7
    }

    // The GUI event that OnGUI is being called for: one per key pressed in the frame, then a Repaint.
    public sealed class Event
    {
        internal Event(EventType type, KeyCode keyCode)
        {
            this.type = type;
            this.keyCode = keyCode;
        }

        public static Event current { get; internal set; }
        public EventType type { get; }
        public KeyCode keyCode { get; }
        public bool isKey { get { return type == EventType.KeyDown; } }
    }

    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1920 by 1080 in this stub, while Unity reports the current screen or window
        /// size.
        /// </summary>
        public static int width { get; } = 1920;
        public static int height { get; } = 1080;
    }

    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 2
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;

        /// <summary>
        /// Does nothing in this stub; Unity replaces the cursor image.
        /// </summary>
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets a flag for Host in this stub; Unity closes the running player.
        /// </summary>
        public static void Quit()
        {
            Host.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0 in this stub, so each run gives the same numbers until InitState, while
        /// Unity seeds its generator anew at each start.
        /// </summary>
        internal static System.Random generator = new System.Random(0);

        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        // max is excluded
        public static int Range(int min, int max)
        {
            return max <= min ? min : generator.Next(min, max);
        }

        /// <summary>
        /// max is never returned in this stub, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max)
        {
            return min + (float)generator.NextDouble() * (max - min);
        }
    }

    // Kept in memory for the process; Host.Reset empties them.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static int GetInt(string key)
        {
            return values.TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static float GetFloat(string key)
        {
            return values.TryGetValue(key, out object v) && v is float f ? f : 0f;
        }

        public static string GetString(string key)
        {
            return values.TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        /// <summary>
        /// Writes nothing in this stub; Unity stores the values on disk.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        // Text files from the Resources folder beside the running program; art is not there and loads as null.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!typeof(T).IsAssignableFrom(typeof(TextAsset)) || !File.Exists(file))
            {
                return null;
            }
            return (T)(Object)new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // Host.Boot runs the static methods carrying it, once.
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
