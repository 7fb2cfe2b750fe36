// Stand-in for UnityEngine.Input: reads what UnityEngine.Host has set for the frame (touches and keys).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps this frame's touches and pressed keys in static fields; EndFrame clears only the keys,
    /// while Reset also empties the touches.
    /// </summary>
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        internal static Touch[] s_Touches = new Touch[0];
        internal static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetKeyDown(KeyCode key) { return s_KeysDown.Contains(key); }
        public static bool anyKeyDown { get { return s_KeysDown.Count > 0; } }

        internal static void Reset()
        {
            s_Touches = new Touch[0];
            s_KeysDown.Clear();
        }

        internal static void EndFrame()
        {
            s_KeysDown.Clear();
        }
    }
}
