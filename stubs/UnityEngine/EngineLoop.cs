// Stand-in for the Unity player's main loop (UnityEngine): the host-side API that the host runner (stubs/Player) calls.
//
// Host API (all static members of UnityEngine.EngineLoop):
//   LevelNames = new[] { "GameHallScene", ... }   the levels in build order: Application.LoadLevelAsync(int) and the
//                                                  index passed to OnLevelWasLoaded(int) come from it.
//   SetLevelLoader(Action<string> loader)          the handler that creates a level's start objects, given the level name.
//   LoadLevel(string name)                         destroys the scene's root objects that are not DontDestroyOnLoad, sets
//                                                  Application.loadedLevelName, calls the handler, then sends OnLevelWasLoaded.
//                                                  Between frames it happens at once; inside a frame, at the end of it.
//                                                  (Application.LoadLevelAsync does the same at the start of a later frame,
//                                                  once its allowSceneActivation is true; then its isDone turns true.)
//   RunFrame(float deltaTime)                      runs one frame of deltaTime real seconds:
//                                                  time advances (scaled by Time.timeScale, at most 1/3 s), the fed input
//                                                  becomes this frame's, queued async level loads finish, Start, FixedUpdate
//                                                  (fixed steps of Time.fixedDeltaTime), Start, Update, coroutines and Invoke
//                                                  calls that are due, LateUpdate, WaitForEndOfFrame coroutines, the
//                                                  destroys that are due, then a LoadLevel asked for during the frame.
//   KeyDown(KeyCode key)                           a key press: Input.GetKeyDown sees it during the next frame only, and
//                                                  Input.GetKeyUp during the frame after.
//   QuitRequested                                  true once the game called Application.Quit; the host then stops.
//   Shutdown()                                     sends OnApplicationQuit to the live scripts, destroys every object and
//                                                  saves PlayerPrefs.
//   GetRootGameObjects()                           the scene's root objects (templates loaded by Resources are not in it).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static string[] LevelNames = new string[0];

        static Action<string> s_LevelLoader;
        static bool s_InFrame;
        static string s_PendingLevel;
        internal static bool s_QuitRequested;

        class QueuedLoad
        {
            public string Level;
            public int Frame;
            public AsyncOperation Operation;
        }

        static readonly List<QueuedLoad> s_QueuedLoads = new List<QueuedLoad>();

        public static void SetLevelLoader(Action<string> loader) { s_LevelLoader = loader; }

        public static bool QuitRequested { get { return s_QuitRequested; } }

        public static GameObject[] GetRootGameObjects() { return Scene.Roots(); }

        public static void KeyDown(KeyCode key) { Input.FeedKey(key); }

        public static void LoadLevel(string name)
        {
            if (s_InFrame) s_PendingLevel = name;
            else PerformLoad(name);
        }

        internal static AsyncOperation QueueLevelLoad(string name)
        {
            QueuedLoad load = new QueuedLoad { Level = name, Frame = Time.s_FrameCount, Operation = new AsyncOperation() };
            s_QueuedLoads.Add(load);
            return load.Operation;
        }

        public static void RunFrame(float deltaTime)
        {
            s_InFrame = true;
            try
            {
                Time.s_FrameCount++;
                Time.s_DeltaTime = Math.Min(Math.Max(deltaTime, 0f), 1f / 3f) * Time.timeScale;
                Time.s_Time += Time.s_DeltaTime;
                Input.BeginFrame();
                FinishQueuedLoads();
                Lifecycle.RunStarts();
                Time.s_InFixedStep = true;
                while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
                {
                    Time.s_FixedTime += Time.fixedDeltaTime;
                    Lifecycle.RunAll("FixedUpdate");
                }
                Time.s_InFixedStep = false;
                Lifecycle.RunStarts();
                Lifecycle.RunAll("Update");
                Coroutine.Resume(false);
                Scene.RunInvokes();
                Lifecycle.RunAll("LateUpdate");
                Coroutine.Resume(true);
                Scene.ProcessDestroys();
                Scene.Compact();
            }
            finally
            {
                Time.s_InFixedStep = false;
                s_InFrame = false;
            }
            if (s_PendingLevel != null)
            {
                string level = s_PendingLevel;
                s_PendingLevel = null;
                PerformLoad(level);
            }
        }

        static void FinishQueuedLoads()
        {
            foreach (QueuedLoad load in s_QueuedLoads.ToArray())
            {
                if (load.Frame >= Time.s_FrameCount || !load.Operation.allowSceneActivation) continue;
                s_QueuedLoads.Remove(load);
                PerformLoad(load.Level);
                load.Operation.m_IsDone = true;
            }
        }

        static void PerformLoad(string name)
        {
            foreach (GameObject root in Scene.Roots())
            {
                if (!root.m_DontDestroyOnLoad) Scene.DestroyNow(root);
            }
            Scene.Compact();
            Application.s_LoadedLevelName = name;
            Time.s_LevelLoadTime = Time.s_Time;
            if (s_LevelLoader != null) s_LevelLoader(name);
            Lifecycle.Broadcast("OnLevelWasLoaded", Array.IndexOf(LevelNames, name));
        }

        public static void Shutdown()
        {
            Lifecycle.Broadcast("OnApplicationQuit", null);
            foreach (GameObject root in Scene.Roots()) Scene.DestroyNow(root);
            Scene.Compact();
            PlayerPrefs.Save();
        }
    }
}
