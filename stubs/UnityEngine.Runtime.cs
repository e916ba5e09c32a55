// Stand-in for the Unity engine (UnityEngine): the engine services Debug (writes to the console),
// Time, Input (keys the host sets for a frame), Gizmos (records the lines drawn), QualitySettings,
// SystemInfo and SystemLanguage.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void Log(object message, Object context)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Frame time, advanced by PlayerLoop.RunFrame at the start of each frame.
    /// </summary>
    public static class Time
    {
        // Frames begun so far: 1 during the first frame.
        public static int frameCount { get; private set; }

        // Seconds the current frame stands for.
        public static float deltaTime { get; private set; }

        // Seconds of all frames so far, the current one included.
        public static float time { get; private set; }

        internal static void BeginFrame(float frameDeltaTime)
        {
            frameCount++;
            deltaTime = frameDeltaTime;
            time += frameDeltaTime;
        }

        internal static void Reset()
        {
            frameCount = 0;
            deltaTime = 0.0f;
            time = 0.0f;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    /// <summary>
    /// The languages the strings can be shown in. Only English strings are shipped.
    /// </summary>
    public enum SystemLanguage
    {
        English,
    }

    /// <summary>
    /// The host presses keys for a frame: SetKeysForFrame(keys) holds them during the next frame
    /// only, going down as it starts and up as it ends, so on that frame GetKey and GetKeyDown are
    /// both true for each of them (a second call for the following frame is a second press).
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> s_next = new HashSet<KeyCode>();
        private static HashSet<KeyCode> s_held = new HashSet<KeyCode>();

        /// <summary>
        /// Presses these keys (and no others) during the next frame PlayerLoop runs.
        /// </summary>
        public static void SetKeysForFrame(params KeyCode[] keys)
        {
            s_next = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey(KeyCode key)
        {
            return s_held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_held.Contains(key);
        }

        internal static void BeginFrame()
        {
            s_held = s_next;
            s_next = new HashSet<KeyCode>();
        }

        internal static void Reset()
        {
            s_next = new HashSet<KeyCode>();
            s_held = new HashSet<KeyCode>();
        }
    }

    /// <summary>
    /// One line drawn through Gizmos.DrawLine, in the colour Gizmos had then.
    /// </summary>
    public struct GizmoLine
    {
        public Vector3 from;
        public Vector3 to;
        public Color color;

        public GizmoLine(Vector3 from, Vector3 to, Color color)
        {
            this.from = from;
            this.to = to;
            this.color = color;
        }

        public override string ToString()
        {
            return from + " - " + to + " " + color;
        }
    }

    public static class Gizmos
    {
        /// <summary>
        /// The lines drawn by the last PlayerLoop.DrawGizmos (it clears them first).
        /// </summary>
        public static readonly List<GizmoLine> Lines = new List<GizmoLine>();

        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Lines.Add(new GizmoLine(from, to, color));
        }

        internal static void Reset()
        {
            Lines.Clear();
            color = Color.white;
        }
    }

    public static class QualitySettings
    {
        private static readonly string[] s_names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        private const int DefaultLevel = 5;
        private static int s_level = DefaultLevel;

        public static string[] names
        {
            get { return (string[])s_names.Clone(); }
        }

        public static int GetQualityLevel()
        {
            return s_level;
        }

        // A level outside names is ignored.
        public static void SetQualityLevel(int index)
        {
            if (index >= 0 && index < s_names.Length)
            {
                s_level = index;
            }
        }

        internal static void Reset()
        {
            s_level = DefaultLevel;
        }
    }

    /// <summary>
    /// The stand-in renders nothing, so it reports no graphics device, as Unity does when it runs
    /// without graphics ("Null Device").
    /// </summary>
    public static class SystemInfo
    {
        public static string graphicsDeviceName
        {
            get { return "Null Device"; }
        }

        public static int graphicsDeviceID
        {
            get { return 0; }
        }

        public static int graphicsMemorySize
        {
            get { return 0; }
        }

        public static int graphicsShaderLevel
        {
            get { return 0; }
        }
    }
}
