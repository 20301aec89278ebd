// Stand-in for Unity's UnityEngine.Input, Touch, TouchPhase and KeyCode (engine not available here). The host
// feeds events with the Feed* methods; they become visible during the next frame (Engine.Step), and the
// per-frame ones (button down/up, touches, keys pressed) are cleared at that frame's end.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only the Input members that read the mouse, touches and key presses exist here, and each
    /// reads state that BeginFrame copies in from the Feed queues.
    /// </summary>
    public enum TouchPhase
    {
        Began, Moved, Stationary, Ended, Canceled
    }

    /// <summary>
    /// Only position and phase exist here, while Unity's Touch also carries fingerId,
    /// deltaPosition, tapCount and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// The values match Unity's, but only some of its keys are defined.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Mouse0 = 323, Mouse1, Mouse2
    }

    public static class Input
    {
        static Vector3 mouse, nextMouse;
        static bool mouseFed;
        static readonly bool[] down = new bool[3], up = new bool[3];
        static readonly List<(int button, bool down)> buttonQueue = new List<(int, bool)>();
        static readonly List<Touch> touches = new List<Touch>(), nextTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), nextKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition => mouse;
        public static int touchCount => touches.Count;

        public static bool GetMouseButtonDown(int button) => button >= 0 && button < 3 && down[button];

        public static bool GetMouseButtonUp(int button) => button >= 0 && button < 3 && up[button];

        public static Touch GetTouch(int index) => touches[index];

        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);

        public static void FeedMousePosition(Vector3 p)
        {
            nextMouse = p;
            mouseFed = true;
        }

        public static void FeedMouseButton(int button, bool down) => buttonQueue.Add((button, down));

        public static void FeedTouch(Vector2 position, TouchPhase phase) => nextTouches.Add(new Touch { position = position, phase = phase });

        public static void FeedKey(KeyCode k) => nextKeys.Add(k);

        internal static void BeginFrame()
        {
            if (mouseFed)
            {
                mouse = nextMouse;
                mouseFed = false;
            }
            foreach ((int button, bool isDown) in buttonQueue)
            {
                if (button >= 0 && button < 3)
                    (isDown ? down : up)[button] = true;
            }
            buttonQueue.Clear();
            touches.AddRange(nextTouches);
            nextTouches.Clear();
            keys.UnionWith(nextKeys);
            nextKeys.Clear();
        }

        internal static void EndFrame()
        {
            Array.Clear(down);
            Array.Clear(up);
            touches.Clear();
            keys.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            mouse = nextMouse = Vector3.zero;
            mouseFed = false;
            buttonQueue.Clear();
            nextTouches.Clear();
            nextKeys.Clear();
        }
    }
}
