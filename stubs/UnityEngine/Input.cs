// Stand-in for Unity's Input (UnityEngine): keys, mouse buttons and position, scroll, touches, axes
// and buttons, fed by the host (Press, Hold, Release, SetMouse, Scroll, SetAxis) and read by the scripts, headless.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, float> releaseAt = new Dictionary<KeyCode, float>();
        static readonly List<KeyCode> toPress = new List<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static int frame = -1;
        static Vector2 scrollDelta, scrollToGive;

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get { Sync(); return scrollDelta; } set { scrollDelta = value; } }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// These are fixed: no touch support and a mouse always present, whatever machine runs it.
        /// </summary>
        public static bool touchSupported { get { return false; } }
        public static bool mousePresent { get { return true; } }
        public static bool anyKey { get { Sync(); return held.Count > 0; } }
        public static bool anyKeyDown { get { Sync(); return down.Count > 0; } }
        public static string inputString { get; set; } = "";

        /// <summary>Presses a key for one frame (down in the next frame, up in the one after).</summary>
        public static void Press(KeyCode key) { Hold(key, 0f); }

        /// <summary>Presses a key from the next frame and lets it go after that many seconds.</summary>
        public static void Hold(KeyCode key, float seconds)
        {
            toPress.Add(key);
            releaseAt[key] = seconds;
        }

        public static void SetMouse(float x, float y) { mousePosition = new Vector3(x, y, 0f); }

        /// <summary>Lets a held key go in the next frame.</summary>
        public static void Release(KeyCode key) { releaseAt[key] = 0f; }

        /// <summary>Turns the wheel by y for the next frame.</summary>
        public static void Scroll(float y) { scrollToGive = new Vector2(0f, y); }
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        /// <summary>Brings key states up to this frame: pressed keys go down, expired ones up.</summary>
        static void Sync()
        {
            if (frame == Time.frameCount)
                return;
            frame = Time.frameCount;
            down.Clear();
            up.Clear();
            scrollDelta = scrollToGive;
            scrollToGive = Vector2.zero;
            foreach (var key in held.ToArray())
                if (releaseAt.TryGetValue(key, out var t) && Time.unscaledTime >= t)
                {
                    held.Remove(key);
                    releaseAt.Remove(key);
                    up.Add(key);
                }
            foreach (var key in toPress)
            {
                held.Add(key);
                down.Add(key);
                releaseAt[key] = Time.unscaledTime + Math.Max(releaseAt[key], 1e-4f);
            }
            toPress.Clear();
        }

        public static bool GetKey(KeyCode key) { Sync(); return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { Sync(); return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { Sync(); return up.Contains(key); }
        public static bool GetKey(string name) { return GetKey(Parse(name)); }
        public static bool GetKeyDown(string name) { return GetKeyDown(Parse(name)); }
        public static bool GetKeyUp(string name) { return GetKeyUp(Parse(name)); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Touch GetTouch(int index) { return touches[index]; }

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out var v) ? v : 0f; }
        /// <summary>
        /// The raw value is only the set value rounded, so 0.6 gives 1 and 0.4 gives 0.
        /// </summary>
        public static float GetAxisRaw(string axisName) { return Mathf.Round(GetAxis(axisName)); }
        /// <summary>
        /// Unity throws for a button or axis that is not set up; here an unknown name reads as 0
        /// and false.
        /// </summary>
        public static bool GetButton(string buttonName) { return GetAxis(buttonName) != 0f; }
        /// <summary>
        /// Unlike Unity, this stays true on every frame while the axis is not 0, not only on the
        /// first one, and GetButtonUp is always false.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return GetButton(buttonName) || (Enum.TryParse(buttonName, out KeyCode key) && GetKeyDown(key)); }
        public static bool GetButtonUp(string buttonName) { return false; }

        static KeyCode Parse(string name)
        {
            if (name.Length == 1 && char.IsLetter(name[0]))
                return (KeyCode)char.ToLowerInvariant(name[0]);
            // An unknown key name gives KeyCode.None, so the key reads as never pressed, where
            // Unity throws an ArgumentException.
            return Enum.TryParse(name.Replace(" ", ""), true, out KeyCode k) ? k : KeyCode.None;
        }

        internal static void Reset()
        {
            held.Clear();
            down.Clear();
            up.Clear();
            releaseAt.Clear();
            toPress.Clear();
            axes.Clear();
            frame = -1;
            mousePosition = Vector3.zero;
            mouseScrollDelta = scrollToGive = Vector2.zero;
            touches = new Touch[0];
        }
    }
}
