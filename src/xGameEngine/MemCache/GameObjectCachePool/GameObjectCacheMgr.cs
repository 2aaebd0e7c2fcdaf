using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace xGameEngine.MemCache.GameObjectCachePool
{
    /// <summary>
    /// Caches the views the game creates over and over (characters, effects, head bars): one pool
    /// per resource path, so a given-back copy is reused instead of instantiated again.
    /// </summary>
    public class GameObjectCacheMgr : TSingleton<GameObjectCacheMgr>
    {
        private Dictionary<string, GameObjectCachPool> m_dicPools = new Dictionary<string, GameObjectCachPool>();
        private Dictionary<GameObject, GameObjectCachPool> m_dicOwners = new Dictionary<GameObject, GameObjectCachPool>();

        /// <summary>
        /// Starts empty: every cached copy is destroyed and the pools forgotten.
        /// </summary>
        public void Init()
        {
            foreach (KeyValuePair<string, GameObjectCachPool> pair in m_dicPools)
            {
                pair.Value.Wash();
            }
            m_dicPools.Clear();
            m_dicOwners.Clear();
        }

        public Object GetObject(string path, Vector3 pos, bool bReuse = true)
        {
            GameObjectCachPool pool;
            return GetPoolObject(path, pos, out pool, bReuse);
        }

        public Object GetObjectUI(string path, Vector3 pos, bool bReuse = true)
        {
            return GetObject(path, pos, bReuse);
        }

        public Object GetPoolAIObject(string path, Vector3 pos, out GameObjectCachPool pool)
        {
            return GetPoolObject(path, pos, out pool, true);
        }

        /// <summary>
        /// A copy of the view at path, with the pool it belongs to; null (and a null pool) when
        /// the view cannot be loaded. Without bReuse a new copy is made even when a given-back one
        /// waits (a hero starts from a fresh model).
        /// </summary>
        public Object GetPoolObject(string path, Vector3 pos, out GameObjectCachPool pool, bool bReuse = true)
        {
            pool = _GetPool(path);
            if (pool == null)
            {
                return null;
            }
            GameObject obj = pool.GetObject(pos, bReuse);
            if (obj == null)
            {
                pool = null;
                return null;
            }
            m_dicOwners[obj] = pool;
            return obj;
        }

        public Object GetPoolTemplate(string path)
        {
            GameObjectCachPool pool = _GetPool(path);
            return pool != null ? pool.Template : null;
        }

        /// <summary>
        /// Loads the view ahead of use; false when it does not exist.
        /// </summary>
        public bool PreCacheObject(string path)
        {
            return _GetPool(path) != null;
        }

        /// <summary>
        /// Gives a copy back to its pool; an object that did not come from the cache is destroyed.
        /// </summary>
        public void RecycleObject(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            GameObjectCachPool pool;
            if (m_dicOwners.TryGetValue(obj, out pool))
            {
                pool.RecycleObject(obj);
            }
            else
            {
                Object.Destroy(obj);
            }
        }

        /// <summary>
        /// Frees the memory of the copies nobody is using.
        /// </summary>
        public void WashSome()
        {
            foreach (KeyValuePair<string, GameObjectCachPool> pair in m_dicPools)
            {
                pair.Value.Wash();
            }
            List<GameObject> dead = new List<GameObject>();
            foreach (KeyValuePair<GameObject, GameObjectCachPool> pair in m_dicOwners)
            {
                if (pair.Key == null)
                {
                    dead.Add(pair.Key);
                }
            }
            for (int i = 0; i < dead.Count; i++)
            {
                m_dicOwners.Remove(dead[i]);
            }
        }

        private GameObjectCachPool _GetPool(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            GameObjectCachPool pool;
            if (m_dicPools.TryGetValue(path, out pool))
            {
                return pool;
            }
            Object template = Resources.Load(path, typeof(GameObject));
            if (template == null)
            {
                return null;
            }
            pool = new GameObjectCachPool(path, template);
            m_dicPools.Add(path, pool);
            return pool;
        }
    }
}
