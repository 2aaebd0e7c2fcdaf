using UnityEngine;

namespace xGameUtility
{
    /// <summary>
    /// A bundle CAssetManager opened.
    /// </summary>
    public class CAssetBundleInfo
    {
        public AssetBundle m_bundle;
    }
}
