// Stand-in for Unity's Input (UnityEngine): keys, mouse buttons and touches fed by the host through EngineLoop, valid for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // what the host fed since the last frame, and what this frame sees
        static readonly List<KeyCode> s_FedDown = new List<KeyCode>();
        static readonly List<KeyCode> s_FedUp = new List<KeyCode>();
        static readonly List<int> s_FedMouseDown = new List<int>();
        static readonly List<Touch> s_FedTouches = new List<Touch>();
        static readonly List<KeyCode> s_Down = new List<KeyCode>();
        static readonly List<KeyCode> s_Up = new List<KeyCode>();
        static readonly List<int> s_MouseDown = new List<int>();
        static readonly List<Touch> s_Touches = new List<Touch>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return s_MouseDown.Contains(button); }

        public static int touchCount { get { return s_Touches.Count; } }

        public static Touch GetTouch(int index) { return s_Touches[index]; }

        internal static void FeedKey(KeyCode key, bool down) { (down ? s_FedDown : s_FedUp).Add(key); }

        internal static void FeedMouseButtonDown(int button) { s_FedMouseDown.Add(button); }

        internal static void FeedTouch(TouchPhase phase) { s_FedTouches.Add(new Touch { m_Phase = phase }); }

        // at the start of a frame: the fed input becomes this frame's
        internal static void BeginFrame()
        {
            Move(s_FedDown, s_Down);
            Move(s_FedUp, s_Up);
            Move(s_FedMouseDown, s_MouseDown);
            Move(s_FedTouches, s_Touches);
        }

        static void Move<T>(List<T> from, List<T> to)
        {
            to.Clear();
            to.AddRange(from);
            from.Clear();
        }
    }
}
