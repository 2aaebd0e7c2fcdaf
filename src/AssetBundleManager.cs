using System.Collections.Generic;
using System.IO;
using UnityEngine;
using xGameUtility;

/// <summary>
/// Loads bundles by key ("hero/hero_aixi.unity3d" is the folder Assets/Resources/hero/hero_aixi).
/// LoadHashtable lists the bundles there are; Load gives one package per key, and each frame the
/// handlers of loaded packages are told.
/// </summary>
public class AssetBundleManager : SingletonMonoBehavior<AssetBundleManager>
{
    private readonly Dictionary<string, string> m_dicBundleFolders = new Dictionary<string, string>();
    private readonly Dictionary<string, AssetBundlePkg> m_dicPkgs = new Dictionary<string, AssetBundlePkg>();

    /// <summary>
    /// Lists every bundle key: each folder of the Resources tree, named by its path plus
    /// ".unity3d".
    /// </summary>
    public void LoadHashtable()
    {
        m_dicBundleFolders.Clear();
        string strRoot = Path.Combine(Application.dataPath, "Resources");
        if (!Directory.Exists(strRoot))
        {
            return;
        }
        foreach (string strFolder in Directory.GetDirectories(strRoot, "*", SearchOption.AllDirectories))
        {
            string strKey = Path.GetRelativePath(strRoot, strFolder).Replace('\\', '/').ToLowerInvariant() + ".unity3d";
            m_dicBundleFolders[strKey] = strFolder;
        }
    }

    public AssetBundlePkg Load(string strKey)
    {
        AssetBundlePkg pkg;
        if (m_dicPkgs.TryGetValue(strKey, out pkg))
        {
            return pkg;
        }
        pkg = new AssetBundlePkg(strKey);
        string strFolder;
        if (m_dicBundleFolders.TryGetValue(strKey.ToLowerInvariant(), out strFolder))
        {
            pkg.Bundle = AssetBundle.LoadFromFile(strFolder);
        }
        else
        {
            DevDebug.LogError("AssetBundleManager: no bundle " + strKey);
        }
        m_dicPkgs.Add(strKey, pkg);
        return pkg;
    }

    void Update()
    {
        foreach (AssetBundlePkg pkg in new List<AssetBundlePkg>(m_dicPkgs.Values))
        {
            if (pkg.Bundle != null && pkg.assetBundleResponds != null)
            {
                pkg.assetBundleResponds(pkg);
            }
        }
    }
}
