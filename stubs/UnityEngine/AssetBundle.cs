// Stand-in for Unity's AssetBundle (UnityEngine): a bundle is a folder holding the same kinds of files as Assets/Resources
// (see AssetLoader); an asset is named by its path in the folder, or by its file name anywhere below it.
using System;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        string m_Folder;

        AssetBundle() { }

        // null when there is no such folder
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle bundle = new AssetBundle { m_Folder = path };
            bundle.m_Name = Path.GetFileName(path.TrimEnd('/', '\\'));
            return bundle;
        }

        public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }

        // the older name of LoadAsset
        public Object Load(string name) { return LoadAsset(name); }

        public Object LoadAsset(string name, Type type)
        {
            string path = Locate(name);
            return path != null ? AssetLoader.Load(m_Folder, path, type) : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { m_Folder = null; }

        // the asset's path in the folder
        string Locate(string name)
        {
            if (m_Folder == null) return null;
            if (AssetLoader.Exists(m_Folder, name)) return name;
            string shortName = Path.GetFileNameWithoutExtension(name);
            foreach (string file in Directory.GetFiles(m_Folder, "*", SearchOption.AllDirectories))
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), shortName, StringComparison.OrdinalIgnoreCase))
                {
                    return Path.GetRelativePath(m_Folder, file);
                }
            }
            return null;
        }
    }
}
