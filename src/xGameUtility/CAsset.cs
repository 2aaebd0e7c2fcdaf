namespace xGameUtility
{
    /// <summary>
    /// An asset CAssetManager loaded.
    /// </summary>
    public class CAsset
    {
        public UnityEngine.Object m_content;
    }
}
