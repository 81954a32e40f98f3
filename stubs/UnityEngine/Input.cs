// Stand-in for Unity's UnityEngine.Input (headless engine stand-in): one pointer and the keys, driven by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, A = 97, D = 100, S = 115, W = 119 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    /// <summary>
    /// The pointer is both touch 0 and mouse button 0. A press, move or release set between frames
    /// shows in the next frame; a key press lasts one frame.
    /// </summary>
    public static class Input
    {
        private static bool s_Down, s_PressedThisFrame, s_ReleasedThisFrame, s_PendingPress, s_PendingRelease;
        private static Vector2 s_Position, s_PendingPosition, s_Delta;
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>(), s_PendingKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get { return s_Position; } }
        public static int touchCount { get { return s_Down || s_ReleasedThisFrame ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            TouchPhase phase = s_PressedThisFrame ? TouchPhase.Began : s_ReleasedThisFrame ? TouchPhase.Ended : s_Delta != Vector2.zero ? TouchPhase.Moved : TouchPhase.Stationary;
            return new Touch { fingerId = 0, position = s_Position, deltaPosition = s_Delta, phase = phase, tapCount = 1 };
        }

        public static Touch[] touches { get { return touchCount == 0 ? new Touch[0] : new[] { GetTouch(0) }; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && s_PressedThisFrame; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && s_ReleasedThisFrame; }
        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool GetKey(KeyCode key) { return s_KeysDown.Contains(key); }

        /// <summary>Host side: press the pointer at a screen point.</summary>
        public static void SimulatePress(Vector2 screenPosition) { s_PendingPress = true; s_PendingPosition = screenPosition; }
        /// <summary>Host side: move the held pointer.</summary>
        public static void SimulateMove(Vector2 screenPosition) { s_PendingPosition = screenPosition; }
        /// <summary>Host side: release the pointer.</summary>
        public static void SimulateRelease() { s_PendingRelease = true; }
        /// <summary>Host side: a key goes down for the next frame.</summary>
        public static void SimulateKey(KeyCode key) { s_PendingKeys.Add(key); }

        internal static void Clear()
        {
            s_Down = s_PressedThisFrame = s_ReleasedThisFrame = s_PendingPress = s_PendingRelease = false;
            s_KeysDown.Clear(); s_PendingKeys.Clear();
        }

        internal static void BeginFrame()
        {
            s_Delta = s_PendingPosition - s_Position;
            if (s_PendingPress) { s_Down = true; s_PressedThisFrame = true; s_Delta = Vector2.zero; }
            s_Position = s_PendingPosition;
            if (s_PendingRelease && !s_PressedThisFrame) { s_Down = false; s_ReleasedThisFrame = true; s_PendingRelease = false; }
            s_PendingPress = false;
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
        }

        internal static void EndFrame()
        {
            s_PressedThisFrame = s_ReleasedThisFrame = false;
            s_Delta = Vector2.zero;
            s_KeysDown.Clear();
        }
    }
}
