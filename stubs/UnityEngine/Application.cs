// Stand-in for Unity's Application (UnityEngine): platform, data folders, level loading and quitting, as the desktop player.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        internal static LogCallback s_LogCallback;
        internal static string s_LoadedLevelName = "";
        static string s_Root;

        // the desktop player: the code then uses TCP sockets and no native Android/iOS library
        public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }

        public static bool isPlaying { get { return true; } }

        public static int targetFrameRate { get; set; }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        // <root>/Assets, the root being the folder that holds selneRo.csproj (env SELNERO_ROOT overrides)
        public static string dataPath { get { return Path.Combine(Root, "Assets").Replace('\\', '/'); } }

        // <working folder>/PersistentData, created on first use
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path.Replace('\\', '/');
            }
        }

        internal static string Root
        {
            get
            {
                if (s_Root == null)
                {
                    string env = Environment.GetEnvironmentVariable("SELNERO_ROOT");
                    s_Root = !string.IsNullOrEmpty(env) ? env
                        : FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
                }
                return s_Root;
            }
        }

        static string FindRoot(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (File.Exists(Path.Combine(d.FullName, "selneRo.csproj"))) return d.FullName;
            }
            return null;
        }

        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }

        // loads the level on a later frame; the operation is done once it has loaded
        public static AsyncOperation LoadLevelAsync(string levelName) { return EngineLoop.QueueLevelLoad(levelName); }

        public static AsyncOperation LoadLevelAsync(int index)
        {
            if (index < 0 || index >= EngineLoop.LevelNames.Length)
            {
                Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return EngineLoop.QueueLevelLoad(EngineLoop.LevelNames[index]);
        }

        // tells the host to stop
        public static void Quit() { EngineLoop.s_QuitRequested = true; }

        // no browser here: the URL is only logged
        public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
    }
}
