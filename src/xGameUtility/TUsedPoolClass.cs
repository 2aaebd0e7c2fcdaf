namespace xGameUtility
{
    /// <summary>
    /// Pool of T for objects that are handed out and put back many times per frame (search
    /// nodes); it shares the TPoolClass pool of T.
    /// </summary>
    public class TUsedPoolClass<T> : TPoolClass<T> where T : class, new()
    {
    }
}
