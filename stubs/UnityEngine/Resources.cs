// Stand-in for Unity's Resources (UnityEngine): loads assets from the folder Assets/Resources (see AssetLoader for the
// file kinds and PrefabLoader for the view format); null when absent.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Resources
    {
        static string Folder { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path) { return AssetLoader.Load(Folder, path, null); }

        public static Object Load(string path, Type systemTypeInstance) { return AssetLoader.Load(Folder, path, systemTypeInstance); }

        public static T Load<T>(string path) where T : Object { return AssetLoader.Load(Folder, path, typeof(T)) as T; }

        public static void UnloadAsset(Object assetToUnload) { AssetLoader.Forget(assetToUnload); }
    }
}
