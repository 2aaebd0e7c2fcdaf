// Stand-in for the Unity player: the host program that holds the first scene's objects, loads levels by name and runs the frames.
//
// usage: dotnet run --project stubs/Player [-- [--seconds N] [--script FILE] [--quiet-frames]]
//   Runs frames at 45 per second until stdin ends and nothing is left to do, --seconds have passed, or the game quits.
//   Each line typed on stdin (or read from --script) is one input, as Unity's input would give it:
//     click PATH            click the object (NGUI: OnPress, OnClick, UIEventListener.onClick)
//     press PATH 0|1        press or release the object
//     type PATH TEXT        type TEXT into the UIInput on the object (or a child)
//     submit PATH           submit that UIInput
//     key KEYCODE           a key press (Input.GetKeyDown on the next frame)
//     joy NAME X Y          move the EasyTouch joystick NAME; "joy NAME 0 0" releases it
//     wait SECONDS          run frames for that long before the next input
//     show                  print the screens that are shown: the active objects under the UI roots with their labels
//     tree [PATH]           print the active object tree (of PATH, or of every root object)
//     load LEVEL            load a level by name
//     quit                  stop
//   PATH is an object's name, or a slash path from a root object ("UI Root (2D)/Camera/Anchor/LoginPanel/BtnLogin");
//   a bare name is searched among all active objects; PATH#N picks the Nth active object of that path or name.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        const float FrameTime = 1f / 45f;
        const string UIRootName = "UI Root (2D)";

        // the behaviours that the first scene holds
        static readonly string[] StartClasses = { "ThirdPtfMgr", "GameHallScene" };

        // the levels in build order, and which start objects each creates
        static readonly string[] HallLevels = { "GameHallScene", "OffLineHallScene" };
        static readonly string[] BattleLevels = { "FIRE", "ICE", "3v3new_caodi", "3v3_ice", "3v3Pro", "5v5_01", "Despair_Canyon", "5v5_01_ice", "Tutorial", "3v3Teach", "TeachAdvance", "Teaching" };
        // the loading scenes LevelLoader shows before a level; those before the battle maps hold a UI root of their own
        // with the battle loading screen
        static readonly string[] LoadingLevels = { "LoadingScene", "LoadingScene2", "LoadingScene3" };
        static readonly string[] BattleLoadingLevels = { "LoadingScene2", "LoadingScene3" };
        const string LoadingView = "UIPrefab/LoadingScene/BattleLoading";

        static Assembly s_Game;
        static readonly ConcurrentQueue<string> s_Input = new ConcurrentQueue<string>();
        static bool s_InputEnded;

        public static int Main(string[] args)
        {
            float seconds = float.MaxValue;
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--seconds" && i + 1 < args.Length) seconds = float.Parse(args[++i], CultureInfo.InvariantCulture);
                else if (args[i] == "--script" && i + 1 < args.Length) script = args[++i];
            }

            s_Game = Assembly.Load("selneRo");
            List<string> absent = new List<string>();
            foreach (string name in StartClasses)
            {
                if (FindType(name) == null) absent.Add(name);
            }
            if (absent.Count > 0)
            {
                Console.WriteLine("Player: the first scene's start classes are not in the build yet: " + string.Join(", ", absent));
                return 0;
            }

            List<string> levels = new List<string>(HallLevels);
            levels.AddRange(BattleLevels);
            levels.AddRange(LoadingLevels);
            EngineLoop.LevelNames = levels.ToArray();
            EngineLoop.SetLevelLoader(CreateLevel);

            if (script != null)
            {
                foreach (string line in File.ReadAllLines(script)) s_Input.Enqueue(line);
                s_InputEnded = true;
            }
            else
            {
                Thread reader = new Thread(ReadStdin) { IsBackground = true };
                reader.Start();
            }

            CreateFirstScene();
            EngineLoop.LoadLevel("GameHallScene");
            Run(seconds);
            EngineLoop.Shutdown();
            return 0;
        }

        static void ReadStdin()
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) s_Input.Enqueue(line);
            s_InputEnded = true;
        }

        static void Run(float seconds)
        {
            float elapsed = 0f;
            float waitUntil = 0f;
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            while (elapsed < seconds && !EngineLoop.QuitRequested)
            {
                if (elapsed >= waitUntil)
                {
                    string line;
                    while (elapsed >= waitUntil && s_Input.TryDequeue(out line))
                    {
                        float wait;
                        if (!Execute(line.Trim(), out wait)) return;
                        waitUntil = elapsed + wait;
                    }
                    if (s_InputEnded && s_Input.IsEmpty && elapsed >= waitUntil && seconds == float.MaxValue) return;
                }
                EngineLoop.RunFrame(FrameTime);
                elapsed += FrameTime;
                int sleep = (int)(elapsed * 1000f - clock.ElapsedMilliseconds);
                if (sleep > 0) Thread.Sleep(sleep);
            }
        }

        // The objects that the first scene holds and that live across level loads.
        static void CreateFirstScene()
        {
            GameObject uiRoot = new GameObject(UIRootName);
            AddComponent(uiRoot, "UIRoot");
            GameObject uiCamera = new GameObject("Camera");
            uiCamera.transform.parent = uiRoot.transform;
            uiCamera.AddComponent<Camera>();
            AddComponent(uiCamera, "UICamera");
            GameObject anchor = new GameObject("Anchor");
            anchor.transform.parent = uiCamera.transform;
            // the login background that LoginProcessController shows and hides
            new GameObject("LoginBg").transform.parent = anchor.transform;
            UnityEngine.Object.DontDestroyOnLoad(uiRoot);

            GameObject sdk = new GameObject("ThirdPtfMgr");
            AddComponent(sdk, "ThirdPtfMgr");
            AddComponent(sdk, "ThirdPtfCallBack_Android");

            GameObject loader = new GameObject("LevelLoader");
            AddComponent(loader, "LevelLoaderDelegate");
            UnityEngine.Object.DontDestroyOnLoad(loader);
        }

        // A level's start objects, by level name.
        static void CreateLevel(string level)
        {
            Console.WriteLine("Player: level " + level);
            GameObject mainCamera = new GameObject("Main Camera");
            mainCamera.tag = "MainCamera";
            mainCamera.AddComponent<Camera>();
            GameObject sound = new GameObject("SoundController");
            sound.tag = "SoundController";

            if (Array.IndexOf(HallLevels, level) >= 0)
            {
                GameObject hall = new GameObject("GameHallScene");
                AddComponent(hall, "GameHallScene");
            }
            else if (Array.IndexOf(BattleLevels, level) >= 0)
            {
                // a battle level's camera carries its camera moves (CameraStrategyPVE plays them on focus and at the end)
                Animation cameraMoves = mainCamera.AddComponent<Animation>();
                foreach (string clip in new[] { "camera_up1", "camera_up2", "camera_ob", "camera_end" }) cameraMoves.AddClip(new AnimationClip { name = clip }, clip);
                GameObject ctrl = new GameObject("GameController");
                ctrl.tag = "GameController";
                foreach (string list in new[] { "herolist", "soliderlist", "buildlist", "otherlist" })
                {
                    new GameObject(list).transform.parent = ctrl.transform;
                }
                GameObject root = new GameObject("camera_root");
                root.tag = "CameraRoot";
                // the level's opening camera move, by the player's side (CameraStrategyPVE starts the battle after it)
                Animation openingMoves = root.AddComponent<Animation>();
                foreach (string clip in new[] { "cameraroot_0", "cameraroot_1" }) openingMoves.AddClip(new AnimationClip { name = clip }, clip);
                AddComponent(root, "GameLogicMain");
            }
            else if (Array.IndexOf(BattleLoadingLevels, level) >= 0)
            {
                GameObject loadingRoot = new GameObject("LoadingRoot");
                AddComponent(loadingRoot, "UIRoot");
                AddComponent(loadingRoot, "DontDestoryedOnLoad");
                GameObject loadingCamera = new GameObject("Camera");
                loadingCamera.transform.parent = loadingRoot.transform;
                loadingCamera.AddComponent<Camera>();
                AddComponent(loadingCamera, "UICamera");
                GameObject view = Resources.Load(LoadingView, typeof(GameObject)) as GameObject;
                if (view != null) ((GameObject)UnityEngine.Object.Instantiate(view)).transform.parent = loadingCamera.transform;
            }
            else if (Array.IndexOf(LoadingLevels, level) < 0)
            {
                Console.WriteLine("Player: no start objects are known for level " + level);
            }

            // the level's own scene objects (spawn points, way points ...), when its data ships them
            GameObject scene = Resources.Load("maps/" + level, typeof(GameObject)) as GameObject;
            if (scene != null) UnityEngine.Object.Instantiate(scene).name = level;
        }

        static bool Execute(string line, out float wait)
        {
            wait = 0f;
            if (line.Length == 0 || line.StartsWith("#")) return true;
            Console.WriteLine("> " + line);
            string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0];
            string arg = parts.Length > 1 ? parts[1] : null;
            string rest = parts.Length > 2 ? parts[2] : null;
            try
            {
                switch (cmd)
                {
                    case "quit":
                        return false;
                    case "wait":
                        wait = float.Parse(arg, CultureInfo.InvariantCulture);
                        break;
                    case "click":
                        Report(NGUIInput.Click(Find(JoinPath(arg, rest))), line);
                        break;
                    case "press":
                        Report(NGUIInput.Press(Find(arg), rest == "1"), line);
                        break;
                    case "type":
                        Report(NGUIInput.Type(Find(arg), rest ?? string.Empty), line);
                        break;
                    case "submit":
                        Report(NGUIInput.Submit(Find(JoinPath(arg, rest))), line);
                        break;
                    case "key":
                        EngineLoop.KeyDown((KeyCode)Enum.Parse(typeof(KeyCode), arg, true));
                        break;
                    case "joy":
                        string[] xy = (rest ?? "0 0").Split(' ');
                        Vector2 axis = new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                        if (axis == Vector2.zero) EasyTouchInput.JoystickRelease(arg);
                        else EasyTouchInput.Joystick(arg, axis);
                        break;
                    case "show":
                        Show();
                        break;
                    case "tree":
                        GameObject top = arg == null ? null : Find(JoinPath(arg, rest));
                        if (top != null) PrintTree(top.transform, "");
                        else foreach (GameObject go in EngineLoop.GetRootGameObjects()) PrintTree(go.transform, "");
                        break;
                    case "load":
                        EngineLoop.LoadLevel(arg);
                        break;
                    default:
                        Console.WriteLine("Player: unknown input " + cmd);
                        break;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("Player: " + line + ": " + e.Message);
            }
            return true;
        }

        static string JoinPath(string arg, string rest)
        {
            return rest == null ? arg : arg + " " + rest;
        }

        static void Report(bool done, string line)
        {
            if (!done) Console.WriteLine("Player: nothing took the input: " + line);
        }

        // An object by slash path from a root object, or by name among the active objects;
        // "PATH#N" is the Nth (from 1) active object of that path or name, as rows of a list share one name.
        static GameObject Find(string path)
        {
            if (path == null) return null;
            int nth = 1;
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out nth)) path = path.Substring(0, hash);
            else nth = 1;
            GameObject go = nth == 1 ? GameObject.Find(path) : null;
            if (go != null) return go;
            int slash = path.LastIndexOf('/');
            GameObject parent = slash > 0 ? GameObject.Find(path.Substring(0, slash)) : null;
            string name = parent != null ? path.Substring(slash + 1) : path;
            List<Transform> found = new List<Transform>();
            if (parent != null)
            {
                for (int i = 0; i < parent.transform.childCount; i++)
                {
                    Transform child = parent.transform.GetChild(i);
                    if (child.name == name && child.gameObject.activeInHierarchy) found.Add(child);
                }
            }
            else
            {
                foreach (GameObject root in EngineLoop.GetRootGameObjects()) FindByName(root.transform, name, found);
            }
            if (nth >= 1 && nth <= found.Count) return found[nth - 1].gameObject;
            Console.WriteLine("Player: no active object " + path + (nth != 1 ? "#" + nth : ""));
            return null;
        }

        static void FindByName(Transform t, string name, List<Transform> found)
        {
            if (!t.gameObject.activeInHierarchy) return;
            if (t.name == name) found.Add(t);
            for (int i = 0; i < t.childCount; i++) FindByName(t.GetChild(i), name, found);
        }

        // The screens that are shown: each active object under a UI root that has a label with text.
        static void Show()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in EngineLoop.GetRootGameObjects())
            {
                if (root.GetComponent<UIRoot>() != null) ShowLabels(root.transform, root.name, sb);
            }
            Console.Write(sb.Length > 0 ? sb.ToString() : "Player: no UI root\n");
        }

        static void ShowLabels(Transform t, string path, StringBuilder sb)
        {
            if (!t.gameObject.activeInHierarchy) return;
            UILabel label = t.GetComponent<UILabel>();
            if (label != null && !string.IsNullOrEmpty(label.text))
            {
                sb.Append("  ").Append(path).Append(": ").Append(label.text.Replace("\n", " ")).Append('\n');
            }
            for (int i = 0; i < t.childCount; i++)
            {
                Transform child = t.GetChild(i);
                ShowLabels(child, path + "/" + child.name, sb);
            }
        }

        static void PrintTree(Transform t, string indent)
        {
            if (!t.gameObject.activeInHierarchy) return;
            List<string> names = new List<string>();
            foreach (Component c in t.GetComponents<Component>())
            {
                if (!(c is Transform)) names.Add(c.GetType().Name);
            }
            Console.WriteLine(indent + t.name + (names.Count > 0 ? " [" + string.Join(", ", names) + "]" : ""));
            for (int i = 0; i < t.childCount; i++) PrintTree(t.GetChild(i), indent + "  ");
        }

        static Type FindType(string name)
        {
            foreach (Type t in s_Game.GetTypes())
            {
                if (t.Name == name) return t;
            }
            return null;
        }

        static void AddComponent(GameObject go, string typeName)
        {
            Type t = FindType(typeName) ?? typeof(UILabel).Assembly.GetType(typeName);
            if (t == null)
            {
                Console.WriteLine("Player: " + typeName + " is not in the build yet; " + go.name + " is created without it");
                return;
            }
            go.AddComponent(t);
        }
    }
}
