namespace xGameUtility
{
    /// <summary>
    /// Reference count kept by the object itself; ReleaseRef gives it back when the count reaches
    /// zero.
    /// </summary>
    public interface IRefCount
    {
        int CountRef();
        void AddRef();
        void ReleaseRef();
    }
}
