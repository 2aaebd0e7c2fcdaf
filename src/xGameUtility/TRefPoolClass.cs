namespace xGameUtility
{
    /// <summary>
    /// Pool of reference-counted objects. AutoCreate hands out an object holding one reference;
    /// the object's own ReleaseRef puts it back into the TPoolClass pool of T at zero.
    /// </summary>
    public class TRefPoolClass<T> : TPoolClass<T> where T : class, IRefCount, new()
    {
        public static new T AutoCreate()
        {
            T obj = TPoolClass<T>.AutoCreate();
            obj.AddRef();
            return obj;
        }
    }
}
