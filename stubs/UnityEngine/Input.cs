// Plain stand-in for Unity's Input, KeyCode, Touch and Event: holds what the host sets for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
        public static bool[] buttonsDown = new bool[3], buttonsUp = new bool[3];
        // Unity's bottom-left origin, like the device reports it.
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static bool GetKeyDown(KeyCode k) { return keysDown.Contains(k); }
        public static bool GetKeyUp(KeyCode k) { return keysUp.Contains(k); }
        public static bool GetMouseButtonDown(int b) { return buttonsDown[b]; }
        public static bool GetMouseButtonUp(int b) { return buttonsUp[b]; }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int i) { return touches[i]; }
    }

    public enum EventType { MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, Repaint = 7, Layout = 8, Used = 12 }

    public class Event
    {
        public EventType type;
        // GUI space: top-left origin.
        public Vector2 mousePosition;
        public int button;
        public KeyCode keyCode;
        public char character;

        static Event cur = new Event { type = EventType.Layout };
        // Setting it starts a new OnGUI pass, as Unity does before each call.
        public static Event current { get { return cur; } set { cur = value; GUI.BeginPass(); } }

        public void Use() { type = EventType.Used; }
    }
}
