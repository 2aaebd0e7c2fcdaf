using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Pool of T shared by every caller. AutoCreate hands out a recycled object when there is one
    /// and a new one otherwise; Recycle clears an IClear object and keeps it for the next
    /// AutoCreate.
    /// </summary>
    public class TPoolClass<T> where T : class, new()
    {
        private static readonly Stack<T> s_pool = new Stack<T>();

        public static T AutoCreate()
        {
            if (s_pool.Count > 0)
            {
                return s_pool.Pop();
            }
            return new T();
        }

        public static void Recycle(T obj)
        {
            if (obj == null)
            {
                return;
            }

            IClear clear = obj as IClear;
            if (clear != null)
            {
                clear.Clear();
            }
            s_pool.Push(obj);
        }

        /// <summary>
        /// Puts the object back only when bShouldRecycle is set.
        /// </summary>
        protected static void CheckRecycle(T obj, bool bShouldRecycle)
        {
            if (bShouldRecycle)
            {
                Recycle(obj);
            }
        }
    }
}
