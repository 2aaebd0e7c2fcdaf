namespace xGameUtility
{
    /// <summary>
    /// Lazily created single instance of T, shared by every caller of GetInstance. Destory drops
    /// the instance without disposing it, so the next GetInstance builds a fresh one.
    /// </summary>
    public class TSingleton<T> where T : class, new()
    {
        private static T s_instance;

        public static T GetInstance()
        {
            if (s_instance == null)
            {
                s_instance = new T();
            }
            return s_instance;
        }

        /// <summary>
        /// The same instance as GetInstance, for callers that name it as a property.
        /// </summary>
        public static T Instance
        {
            get { return GetInstance(); }
        }

        public static void Destory()
        {
            s_instance = null;
        }
    }
}
