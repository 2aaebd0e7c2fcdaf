using System;

namespace xGameUtility
{
    /// <summary>
    /// Event arguments taken from the TPoolClass pool of T: AutoCreate reuses an argument object
    /// given back with Recycle (cleared first when it is IClear), or makes a new one.
    /// </summary>
    public class TEventArgs<T> : EventArgs where T : class, new()
    {
        public static T AutoCreate()
        {
            return TPoolClass<T>.AutoCreate();
        }

        public static void Recycle(T args)
        {
            TPoolClass<T>.Recycle(args);
        }
    }
}
