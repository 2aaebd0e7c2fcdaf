// Part of the Unity engine stand-in (UnityEngine): finds and loads the asset files of Resources and AssetBundle folders.
// <path>.prefab is a view (see PrefabLoader) loaded as a template GameObject; <path>.xml/.txt/.bytes/.json/.lua is a
// TextAsset; <path>.png/.jpg is a Texture2D of the image's size. Asked by type, textures, materials, shaders and
// animation clips are blank placeholders named after the path, made without a file. <path>.asset is a data asset
// (a ScriptableObject, see ScriptableLoader). An animation clip takes its length from <path>.anim when there is one
// (<AnimationClip length="0.8" />). Otherwise: null.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        static readonly string[] s_PrefabExt = { ".prefab" };
        static readonly string[] s_TextExt = { ".xml", ".txt", ".bytes", ".json", ".lua" };
        static readonly string[] s_ImageExt = { ".png", ".jpg", ".jpeg" };
        static readonly string[] s_AssetExt = { ".asset" };
        static readonly string[] s_ClipExt = { ".anim" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        internal static Object Load(string folder, string path, Type type)
        {
            Type want = type ?? typeof(Object);
            string basePath = Path.Combine(folder, path);
            string file;
            if (want.IsAssignableFrom(typeof(GameObject)) || typeof(Component).IsAssignableFrom(want))
            {
                file = Find(basePath, s_PrefabExt);
                if (file != null)
                {
                    GameObject template = (GameObject)Cached(file, () => PrefabLoader.Load(file));
                    if ((object)template == null || !typeof(Component).IsAssignableFrom(want)) return template;
                    return template.GetComponent(want);
                }
            }
            if ((want == typeof(Object) || typeof(ScriptableObject).IsAssignableFrom(want)) && (file = Find(basePath, s_AssetExt)) != null)
            {
                Object asset = Cached(file, () => ScriptableLoader.Load(file));
                return want.IsInstanceOfType(asset) ? asset : null;
            }
            if (want.IsAssignableFrom(typeof(TextAsset)) && (file = Find(basePath, s_TextExt)) != null)
            {
                return Cached(file, () => new TextAsset { m_Name = Path.GetFileNameWithoutExtension(file), m_Bytes = File.ReadAllBytes(file) });
            }
            if (want.IsAssignableFrom(typeof(Texture2D)) && (file = Find(basePath, s_ImageExt)) != null)
            {
                return Cached(file, () =>
                {
                    Texture2D t = new Texture2D(2, 2);
                    t.m_Name = Path.GetFileNameWithoutExtension(file);
                    t.LoadImage(File.ReadAllBytes(file));
                    return t;
                });
            }
            if (want == typeof(Object)) return null;
            string name = Path.GetFileName(path);
            string key = "placeholder:" + want.FullName + ":" + basePath;
            if (typeof(Texture).IsAssignableFrom(want) && want.IsAssignableFrom(typeof(Texture2D)))
                return Cached(key, () => new Texture2D(2, 2) { m_Name = name });
            if (want == typeof(Material)) return Cached(key, () => new Material(Shader.Find("Diffuse")) { m_Name = name });
            if (want == typeof(Shader)) return Shader.Find(path);
            if (want == typeof(AnimationClip))
            {
                file = Find(basePath, s_ClipExt);
                return Cached(key, () => new AnimationClip { m_Name = name, m_Length = file != null ? ClipLength(file) : 0f });
            }
            return null;
        }

        // the length of a clip file: <AnimationClip length="seconds" />
        static float ClipLength(string file)
        {
            System.Xml.Linq.XAttribute a = System.Xml.Linq.XDocument.Load(file).Root.Attribute("length");
            return a != null ? (float)TextValue.Parse(a.Value, typeof(float), null) : 0f;
        }

        // the file itself when it has one of the extensions, else the path with one of them added
        internal static string Find(string basePath, string[] extensions)
        {
            string ext = Path.GetExtension(basePath).ToLowerInvariant();
            if (Array.IndexOf(extensions, ext) >= 0 && File.Exists(basePath)) return basePath;
            foreach (string e in extensions)
            {
                if (File.Exists(basePath + e)) return basePath + e;
            }
            return null;
        }

        internal static bool Exists(string folder, string path)
        {
            string basePath = Path.Combine(folder, path);
            return Find(basePath, s_PrefabExt) != null || Find(basePath, s_TextExt) != null || Find(basePath, s_ImageExt) != null || Find(basePath, s_AssetExt) != null;
        }

        static Object Cached(string key, Func<Object> make)
        {
            Object o;
            if (s_Cache.TryGetValue(key, out o) && o != null) return o;
            o = make();
            s_Cache[key] = o;
            return o;
        }

        // forgets a loaded asset; the next load reads it again
        internal static void Forget(Object asset)
        {
            foreach (KeyValuePair<string, Object> e in new List<KeyValuePair<string, Object>>(s_Cache))
            {
                if (ReferenceEquals(e.Value, asset)) s_Cache.Remove(e.Key);
            }
        }
    }
}
