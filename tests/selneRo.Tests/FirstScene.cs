using System.Runtime.CompilerServices;
using UnityEngine;

namespace selneRo.Tests
{
    // The first scene's UI root, as the player runner makes it, for the whole test run: UIManager's
    // listeners live as long as the process, so the screens they open need the root in every test.
    static class FirstScene
    {
        internal static GameObject UIRoot;

        [ModuleInitializer]
        internal static void Create()
        {
            UIRoot = new GameObject("UI Root (2D)");
            GameObject camera = new GameObject("Camera");
            camera.transform.parent = UIRoot.transform;
            new GameObject("Anchor").transform.parent = camera.transform;
            Object.DontDestroyOnLoad(UIRoot);
        }
    }
}
