using System;
using System.IO;
using System.Xml;
using UnityEngine;
using AbMgr;

namespace xGameUtility
{
    /// <summary>
    /// The game's file access: views, textures, shaders and config files by their path in the
    /// Resources tree. With IS_AB set, config files come from the data bundle that
    /// AbResMgr.LoadDataResAb loaded (a bundle holds the same paths); otherwise from Resources.
    /// StreamingAssets files are read from Application.dataPath/StreamingAssets.
    /// </summary>
    public static class FS
    {
        /// <summary>
        /// Loads from asset bundles (set by GameHallScene).
        /// </summary>
        public static bool IS_AB = false;

        /// <summary>
        /// Tutorial resources are fetched when the tutorial starts rather than at login.
        /// </summary>
        public static bool IS_TEACHLOAD = false;

        /// <summary>
        /// Uses the light update (the "_lit" resource folder and scene bundles).
        /// </summary>
        public static bool IS_LitUpdate = false;

        /// <summary>
        /// The platform folder of update resources.
        /// </summary>
        public static string PLAT_DIR = _GetPlatDir();

        public static GameObject LoadUI(string strPath)
        {
            return Resources.Load(strPath, typeof(GameObject)) as GameObject;
        }

        public static UnityEngine.Object LoadUI(string strPath, Type type)
        {
            return Resources.Load(strPath, type);
        }

        public static GameObject LoadPrefabFromResources(string strPath)
        {
            return Resources.Load(strPath, typeof(GameObject)) as GameObject;
        }

        public static UnityEngine.Object Load(string strPath)
        {
            return Resources.Load(strPath);
        }

        public static UnityEngine.Object Load(string strPath, Type type)
        {
            return Resources.Load(strPath, type);
        }

        public static T Load<T>(string strPath) where T : UnityEngine.Object
        {
            return Resources.Load<T>(strPath);
        }

        /// <summary>
        /// The asset at strPath (its path in the Resources tree) from the bundle, or from Resources
        /// when no bundle is given.
        /// </summary>
        public static UnityEngine.Object LoadFromAssetBundle(AssetBundle ab, string strPath)
        {
            if (ab == null)
            {
                return Resources.Load(strPath);
            }
            return ab.LoadAsset(strPath);
        }

        public static UnityEngine.Object LoadShader(string strName, Type type)
        {
            return Shader.Find(strName);
        }

        /// <summary>
        /// A config object (a ScriptableObject asset) by path; null when there is none.
        /// </summary>
        public static object LoadConfigInstance(string strPath)
        {
            return _LoadData(strPath, typeof(ScriptableObject));
        }

        /// <summary>
        /// A behaviour tree asset (a ScriptableObject) by path; null when there is none.
        /// </summary>
        public static object LoadbehaviourInstance(string strPath)
        {
            return _LoadData(strPath, typeof(ScriptableObject));
        }

        /// <summary>
        /// The bytes of the config file at strPath (e.g. "configs/Weapons"); null when it is
        /// missing.
        /// </summary>
        public static MemoryStream Loadconfigs_MemoryStream(string strPath)
        {
            TextAsset asset = LoadTextAsset(strPath);
            if (asset == null)
            {
                DevDebug.LogError("FS: config not found: " + strPath);
                return null;
            }
            return new MemoryStream(asset.bytes);
        }

        /// <summary>
        /// A data file (config or script) at strPath as a TextAsset, from the data bundle when
        /// IS_AB, else from Resources; null when it is missing.
        /// </summary>
        internal static TextAsset LoadTextAsset(string strPath)
        {
            return _LoadData(strPath, typeof(TextAsset)) as TextAsset;
        }

        /// <summary>
        /// The top-level nodes of StreamingAssets/strFileName (its root element); null when the
        /// file is missing or not XML.
        /// </summary>
        public static XmlNodeList loadXmlNodeListFromStreamingAssetsPath(string strFileName)
        {
            string strPath = Path.Combine(Application.dataPath, "StreamingAssets", strFileName);
            if (!File.Exists(strPath))
            {
                DevDebug.LogError("FS: not found: " + strPath);
                return null;
            }
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(strPath);
                return doc.SelectNodes("*");
            }
            catch (XmlException e)
            {
                DevDebug.LogError("FS: " + strPath + ": " + e.Message);
                return null;
            }
        }

        /// <summary>
        /// Assets here are plain objects, so dropping the unused ones is a garbage collection.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
            GC.Collect();
        }

        /// <summary>
        /// Runs one collection and counts it.
        /// </summary>
        public static int GC_Collect()
        {
            GC.Collect();
            return 1;
        }

        private static UnityEngine.Object _LoadData(string strPath, Type type)
        {
            if (IS_AB)
            {
                AssetBundle dataAb = AbResMgr.Instance().DataAb;
                if (dataAb != null)
                {
                    return dataAb.LoadAsset(strPath, type);
                }
            }
            return Resources.Load(strPath, type);
        }

        private static string _GetPlatDir()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                default:
                    return "Windows";
            }
        }
    }
}
