namespace xGameUtility
{
    /// <summary>
    /// An object that can be set back to its empty state, e.g. before it goes back to a pool.
    /// </summary>
    public interface IClear
    {
        void Clear();
    }
}
