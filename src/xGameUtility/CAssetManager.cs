using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace xGameUtility
{
    /// <summary>
    /// Loads assets by path from the Resources tree and bundles by name (a bundle "a/b.unity3d"
    /// is the folder Assets/Resources/a/b), keeping both until they are let go. All loads finish
    /// before the call returns.
    /// </summary>
    public class CAssetManager : Singleton<CAssetManager>
    {
        private readonly Dictionary<string, CAsset> m_dicAssets = new Dictionary<string, CAsset>();
        private readonly Dictionary<string, CAssetBundleInfo> m_dicBundles = new Dictionary<string, CAssetBundleInfo>();

        /// <summary>
        /// The asset at strPath as type, kept until RemoveAllCachedAssets (the only kind of asset,
        /// NEED_UNLOAD); null when it is missing. Loads finish at once, whether or not asked to
        /// run in the background or from a bundle.
        /// </summary>
        public CAsset GetResource(string strPath, Type type, AssetType_e assetType, bool bAsync, bool bFromBundle)
        {
            CAsset asset;
            if (m_dicAssets.TryGetValue(strPath, out asset) && asset.m_content != null && type.IsInstanceOfType(asset.m_content))
            {
                return asset;
            }

            UnityEngine.Object content = Resources.Load(strPath, type);
            if (content == null)
            {
                return null;
            }
            asset = new CAsset();
            asset.m_content = content;
            m_dicAssets[strPath] = asset;
            return asset;
        }

        /// <summary>
        /// The bundle of that name, opened once; null when there is none.
        /// </summary>
        public CAssetBundleInfo LoadAssetBundle(string strName)
        {
            CAssetBundleInfo info;
            if (m_dicBundles.TryGetValue(strName, out info))
            {
                return info;
            }

            string strFolder = Path.Combine(Application.dataPath, "Resources", Path.ChangeExtension(strName, null));
            if (!Directory.Exists(strFolder))
            {
                return null;
            }
            AssetBundle bundle = AssetBundle.LoadFromFile(strFolder);
            if (bundle == null)
            {
                return null;
            }
            info = new CAssetBundleInfo();
            info.m_bundle = bundle;
            m_dicBundles.Add(strName, info);
            return info;
        }

        /// <summary>
        /// Per-frame work of pending loads; every load here finishes at once, so none is pending.
        /// </summary>
        public void CustomUpdate()
        {
        }

        public void RemoveAllCachedAssets()
        {
            m_dicAssets.Clear();
        }

        public void UnloadAssetBundles(bool bUnloadAllLoadedObjects)
        {
            foreach (CAssetBundleInfo info in m_dicBundles.Values)
            {
                info.m_bundle.Unload(bUnloadAllLoadedObjects);
            }
            m_dicBundles.Clear();
        }
    }
}
