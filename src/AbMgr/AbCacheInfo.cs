namespace AbMgr
{
    /// <summary>
    /// One resource a load task preloads, by its path in the Resources tree.
    /// </summary>
    public class AbCacheInfo
    {
        public string resName;

        public AbCacheInfo(string strResName)
        {
            resName = strResName;
        }
    }
}
