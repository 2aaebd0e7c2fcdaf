namespace xGameUtility
{
    /// <summary>
    /// How long CAssetManager keeps a loaded asset.
    /// </summary>
    public enum AssetType_e
    {
        /// <summary>
        /// Kept until RemoveAllCachedAssets.
        /// </summary>
        NEED_UNLOAD,
    }
}
