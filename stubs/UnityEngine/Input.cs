// Stand-in for Unity's Input (UnityEngine): the key presses fed by the host through EngineLoop (a key goes down on the next frame and comes up on the frame after); the host feeds no mouse buttons and no touches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // the keys the host pressed since the last frame, those that went down this frame and those that came up
        static readonly List<KeyCode> s_Fed = new List<KeyCode>();
        static readonly List<KeyCode> s_Down = new List<KeyCode>();
        static readonly List<KeyCode> s_Up = new List<KeyCode>();

        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }

        public static bool GetMouseButtonDown(int button) { return false; }

        public static int touchCount { get { return 0; } }

        public static Touch GetTouch(int index) { throw new ArgumentOutOfRangeException("index", "no touch is on the screen"); }

        internal static void FeedKey(KeyCode key) { s_Fed.Add(key); }

        // at the start of a frame: last frame's keys come up, the fed ones go down
        internal static void BeginFrame()
        {
            s_Up.Clear();
            s_Up.AddRange(s_Down);
            s_Down.Clear();
            s_Down.AddRange(s_Fed);
            s_Fed.Clear();
        }
    }
}
