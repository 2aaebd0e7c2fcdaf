using UnityEngine;

/// <summary>
/// A bundle asked for from AssetBundleManager: its key, the bundle once loaded, and the handlers
/// told when it is there.
/// </summary>
public class AssetBundlePkg
{
    public delegate void AssetBundleRespond(AssetBundlePkg pkg);

    public string Key;
    public AssetBundle Bundle;
    public AssetBundleRespond assetBundleResponds;

    public AssetBundlePkg(string strKey)
    {
        Key = strKey;
    }
}
