// Stand-in for Unity's Time (UnityEngine): game time, advanced by the engine loop frame by frame.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_TimeScale = 1f;
        static float s_FixedDeltaTime = 0.02f;
        internal static float s_Time;
        internal static float s_DeltaTime;
        internal static float s_FixedTime;
        internal static bool s_InFixedStep;
        internal static float s_LevelLoadTime;
        internal static int s_FrameCount;

        // seconds of scaled game time at the start of this frame (the fixed step's time inside FixedUpdate)
        public static float time { get { return s_InFixedStep ? s_FixedTime : s_Time; } }

        // seconds of scaled game time since the last frame (the fixed step inside FixedUpdate)
        public static float deltaTime { get { return s_InFixedStep ? s_FixedDeltaTime : s_DeltaTime; } }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            internal set { s_FixedDeltaTime = value > 0.0001f ? value : 0.0001f; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        // real seconds since the program started
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        public static float timeSinceLevelLoad { get { return s_Time - s_LevelLoadTime; } }

        internal static int frameCount { get { return s_FrameCount; } }
    }
}
