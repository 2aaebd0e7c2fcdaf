using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Shared scratch containers for code that fills and reads them at once.
    /// </summary>
    public static class GlobalPool
    {
        private static readonly List<int> s_listInt = new List<int>();

        /// <summary>
        /// The one shared int list, emptied; the next call empties it again.
        /// </summary>
        public static List<int> getListInt_Clear()
        {
            s_listInt.Clear();
            return s_listInt;
        }
    }
}
