// Stand-in for the engine (UnityEngine): input state. Nothing reads a device: the start sets the
// mouse, touches and keys, and each frame works out what went down and up since the last.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1 = 49, Alpha2 = 50, Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57,
        A = 97, B = 98, C = 99, D = 100, E = 101, F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109,
        N = 110, O = 111, P = 112, Q = 113, R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2 = 283, F3 = 284, F4 = 285, F5 = 286,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> heldLastFrame = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => true;
        public static Vector3 acceleration { get; private set; }
        public static int touchCount => touchList.Length;
        public static Touch[] touches => (Touch[])touchList.Clone();
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;

        public static Touch GetTouch(int index) => touchList[index];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKey(k);
        public static bool GetKeyDown(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyDown(k);
        public static bool GetKeyUp(string name) => Enum.TryParse(name, true, out KeyCode k) && GetKeyUp(k);

        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static bool GetButton(string buttonName) => GetAxis(buttonName) != 0f;
        public static bool GetButtonDown(string buttonName) => false;
        public static bool GetButtonUp(string buttonName) => false;
        public static void ResetInputAxes() { axes.Clear(); }

        /// <summary>Sets where the mouse is, in screen pixels.</summary>
        public static void SetMousePosition(Vector3 position) { mousePosition = position; }

        /// <summary>Holds a key or mouse button down, or lets it go; the next frame sees the change.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed) held.Add(key); else held.Remove(key);
        }

        public static void SetMouseButton(int button, bool pressed) { SetKey(KeyCode.Mouse0 + button, pressed); }

        public static void SetTouches(params Touch[] current) { touchList = current ?? new Touch[0]; }

        private static Vector2? finger;
        private static Vector2? fingerLastFrame;

        /// <summary>Puts one finger on the screen at a point, in pixels, or moves it there; the next frames see it begin, move or rest.</summary>
        public static void SetFinger(Vector2 position) { finger = position; }

        /// <summary>Lifts the finger that SetFinger put down; the next frame sees it end.</summary>
        public static void LiftFinger() { finger = null; }

        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (KeyCode k in held) if (!heldLastFrame.Contains(k)) down.Add(k);
            foreach (KeyCode k in heldLastFrame) if (!held.Contains(k)) up.Add(k);
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
            if (finger.HasValue || fingerLastFrame.HasValue)
            {
                Vector2 from = fingerLastFrame ?? finger.Value;
                Vector2 at = finger ?? from;
                TouchPhase phase = !fingerLastFrame.HasValue ? TouchPhase.Began : !finger.HasValue ? TouchPhase.Ended : at != from ? TouchPhase.Moved : TouchPhase.Stationary;
                touchList = new[] { new Touch { position = at, rawPosition = at, deltaPosition = at - from, deltaTime = Time.deltaTime, tapCount = 1, phase = phase } };
            }
            else if (touchList.Length == 1 && touchList[0].phase == TouchPhase.Ended) touchList = new Touch[0];
            fingerLastFrame = finger;
        }

        internal static void ResetState()
        {
            held.Clear();
            heldLastFrame.Clear();
            down.Clear();
            up.Clear();
            axes.Clear();
            touchList = new Touch[0];
            finger = null;
            fingerLastFrame = null;
            mousePosition = Vector3.zero;
        }
    }
}
