namespace xGameUtility
{
    /// <summary>
    /// Reference count kept by the object itself (TRefPoolClass hands it out holding one
    /// reference; the object's own ReleaseRef gives it back when the count reaches zero).
    /// </summary>
    public interface IRefCount
    {
        void AddRef();
    }
}
