namespace xGameUtility
{
    /// <summary>
    /// Dispose that also says whether the object should go back to its pool.
    /// </summary>
    public interface IDisposable2
    {
        void Dispose(bool bShouldRecycle);
    }
}
