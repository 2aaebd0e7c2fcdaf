using System;
using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Event arguments taken from a pool: AutoCreate reuses an argument object given back with
    /// Recycle (cleared first when it is IClear), or makes a new one.
    /// </summary>
    public class TEventArgs<T> : EventArgs where T : class, new()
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

        public static void Recycle(T args)
        {
            if (args == null)
            {
                return;
            }

            IClear clear = args as IClear;
            if (clear != null)
            {
                clear.Clear();
            }
            s_pool.Push(args);
        }
    }
}
