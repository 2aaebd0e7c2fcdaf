namespace xGameUtility
{
    /// <summary>
    /// The TSingleton of T under the name some callers use, with instance as they spell it.
    /// </summary>
    public class Singleton<T> : TSingleton<T> where T : class, new()
    {
        public static T instance
        {
            get { return GetInstance(); }
        }
    }
}
