using System.Collections.Generic;
using UnityEngine;

namespace xGameEngine.MemCache.GameObjectCachePool
{
    /// <summary>
    /// The cached copies of one view: a template loaded once, and the copies given back, kept
    /// inactive until they are taken again.
    /// </summary>
    public class GameObjectCachPool
    {
        private Object m_template = null;
        private Stack<GameObject> m_idle = new Stack<GameObject>();

        public GameObjectCachPool(string path, Object template)
        {
            Path = path;
            m_template = template;
        }

        public string Path { get; private set; }

        public Object Template
        {
            get { return m_template; }
        }

        /// <summary>
        /// A given-back copy when there is one and bReuse allows it, else a new copy of the
        /// template, active at pos; null when the view could not be loaded.
        /// </summary>
        public GameObject GetObject(Vector3 pos, bool bReuse)
        {
            GameObject obj = null;
            while (bReuse && obj == null && m_idle.Count > 0)
            {
                obj = m_idle.Pop();
            }
            if (obj == null)
            {
                if (m_template == null)
                {
                    return null;
                }
                obj = Object.Instantiate(m_template) as GameObject;
                if (obj == null)
                {
                    return null;
                }
            }
            obj.transform.parent = null;
            obj.transform.position = pos;
            obj.SetActive(true);
            return obj;
        }

        public void RecycleObject(GameObject obj)
        {
            if (obj == null || m_idle.Contains(obj))
            {
                return;
            }
            obj.SetActive(false);
            obj.transform.parent = null;
            m_idle.Push(obj);
        }

        /// <summary>
        /// Destroys the copies waiting to be taken.
        /// </summary>
        public void Wash()
        {
            while (m_idle.Count > 0)
            {
                GameObject obj = m_idle.Pop();
                if (obj != null)
                {
                    Object.Destroy(obj);
                }
            }
        }
    }
}
