using UnityEngine;

namespace xGameUtility
{
    /// <summary>
    /// Single behaviour of type T. The first use puts it on its own game object, which survives
    /// level loads.
    /// </summary>
    public class SingletonMonoBehavior<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T s_instance;

        public static T Instance
        {
            get
            {
                if (s_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    Object.DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<T>();
                }
                return s_instance;
            }
        }
    }
}
