// Stand-in for the engine (UnityEngine): input state. Nothing reads a device: the start puts a finger
// on the screen, moves or lifts it, and each frame works out the touch's phase since the last.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        A = 97, B = 98, C = 99, S = 115, T = 116, Z = 122
    }

    public static class Input
    {
        private static Touch[] touchList = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touchList.Length;

        public static Touch GetTouch(int index) => touchList[index];

        // No keyboard or mouse: only the finger that SetFinger puts down touches the screen.
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButton(int button) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static bool GetMouseButtonUp(int button) => false;

        private static Vector2? finger;
        private static Vector2? fingerLastFrame;

        /// <summary>Puts one finger on the screen at a point, in pixels, or moves it there; the next frames see it begin, move or rest.</summary>
        public static void SetFinger(Vector2 position) { finger = position; }

        /// <summary>Lifts the finger that SetFinger put down; the next frame sees it end.</summary>
        public static void LiftFinger() { finger = null; }

        internal static void BeginFrame()
        {
            if (finger.HasValue || fingerLastFrame.HasValue)
            {
                Vector2 from = fingerLastFrame ?? finger.Value;
                Vector2 at = finger ?? from;
                TouchPhase phase = !fingerLastFrame.HasValue ? TouchPhase.Began : !finger.HasValue ? TouchPhase.Ended : at != from ? TouchPhase.Moved : TouchPhase.Stationary;
                touchList = new[] { new Touch { position = at, phase = phase } };
            }
            else if (touchList.Length == 1 && touchList[0].phase == TouchPhase.Ended) touchList = new Touch[0];
            fingerLastFrame = finger;
        }

        internal static void ResetState()
        {
            touchList = new Touch[0];
            finger = null;
            fingerLastFrame = null;
            mousePosition = Vector3.zero;
        }
    }
}
