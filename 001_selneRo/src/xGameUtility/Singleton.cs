namespace xGameUtility
{
    /// <summary>
    /// Single instance of T reached through instance or GetInstance; both give the same object.
    /// </summary>
    public class Singleton<T> where T : class, new()
    {
        private static T s_instance;

        public static T instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = new T();
                }
                return s_instance;
            }
        }

        public static T GetInstance()
        {
            return instance;
        }
    }
}
