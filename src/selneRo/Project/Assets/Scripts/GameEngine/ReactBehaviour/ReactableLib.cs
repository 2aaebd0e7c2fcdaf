/*
 * Loads behaviour assets by name and pools the Root trees decoded from their JSON, so trees can be
 * reused instead of decoded each time. ReactableLib is a singleton that caches each Reactable
 * under its name and falls back to the asset named sample when a name does not load. It keeps one
 * ReactRootCachPool per Reactable. GetRoot takes a tree from that pool, and RecycleRoot aborts a
 * tree and pushes it back.
 */
using React;
using System;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    /// <summary>
    /// Pool of Root trees for one Reactable. Pop hands out the oldest entry only while more than
    /// one is held, so one entry always stays pooled; with one left it decodes a fresh tree.
    /// Holding the constructor's tree plus two recycled ones, two Pops return the constructor's
    /// tree and then the first recycled one, and the third Pop decodes a new tree.
    /// </summary>
    class ReactRootCachPool : IDisposable
    {
        private List<Root> m_listPool;
        private Reactable m_reactable;

        protected ReactRootCachPool()
        {
            m_listPool = new List<Root>();
        }
        public ReactRootCachPool(Reactable reactable):
            this()
        {
            m_reactable = reactable;
            if (null != m_reactable)
            {
                // Decodes one tree up front; a null reactable leaves the pool empty, and Pop then
                // returns null.
                m_listPool.Add(React.JsonSerializer.Decode(m_reactable.json) as Root);
            }
        }

        public int Count
        {
            get { return m_listPool.Count; }
        }
        public void Push(Root content)
        {
            m_listPool.Add( content);
        }

        public Root Pop()
        {
            if (m_listPool.Count < 1)
            {
                return null;
            }
            if (m_listPool.Count > 1)
            {
                Root retValue = m_listPool[0];
                m_listPool.RemoveAt(0);
                return retValue;
            }
            else
            {
                if (null == m_reactable)
                {
                    return null;
                }
                else
                {
                    // Decoding here instead of removing keeps the last pooled tree in the list.
                    return React.JsonSerializer.Decode(m_reactable.json) as Root;
                }
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < m_listPool.Count; i++)
            {
                m_listPool[i] = null;
            }
            m_listPool.Clear();
        }
    }
    public class ReactableLib : TSingleton<ReactableLib>, IDisposable
    {
        /// <summary>
        /// Asset name loaded when the requested behaviour asset fails to load.
        /// </summary>
        private const string DEFAULT_NAME = "sample";
        /// <summary>
        /// Loaded Reactables keyed by the requested name; a name that fell back to the default is
        /// stored under its own name.
        /// </summary>
        private Dictionary<string, Reactable> m_dicObjects;
        private Dictionary<Reactable, ReactRootCachPool> m_dicRootPool;
        public ReactableLib():
            base()
        {
            m_dicObjects = new Dictionary<string, Reactable>();
            m_dicRootPool = new Dictionary<Reactable, ReactRootCachPool>();
        }
        public void Dispose()
        {
            m_dicObjects.Clear();
            m_dicRootPool.Clear();
        }

        /// <summary>
        /// The first request for a name loads the asset, caches it and creates its pool, which
        /// decodes one tree straight away. Later requests return the cached Reactable without
        /// loading.
        /// </summary>
        public Reactable GetObject(string strName)
        {
            Reactable retValue;
            if (m_dicObjects.ContainsKey(strName))
            {
                retValue = m_dicObjects[strName];
                return retValue;
            }

            retValue = _CreateObject(strName);
            m_dicObjects.Add(strName, retValue);

            // Covers a Reactable that GetRoot or RecycleRoot has already pooled, or one reached
            // through another name.
            if (!m_dicRootPool.ContainsKey(retValue))
            {
                ReactRootCachPool cachPool = new ReactRootCachPool(retValue);
                m_dicRootPool.Add(retValue, cachPool);
            }

            return retValue;
        }

        /// <summary>
        /// 获取动作节点对象
        /// </summary>
        /// <param name="reactable"></param>
        /// <returns></returns>
        public Root GetRoot(Reactable reactable)
        {
            // A Reactable seen for the first time gets a pool here whose constructor decodes one
            // tree. Pop then decodes a second tree, because only one is held.
            ReactRootCachPool retValue = null;
            if (!m_dicRootPool.TryGetValue(reactable, out retValue))
            {
                retValue = new ReactRootCachPool(reactable);
                m_dicRootPool.Add(reactable, retValue);
            }
            return retValue.Pop();
        }
        /// <summary>
        /// 回收动作节点对象
        /// </summary>
        /// <param name="root"></param>
        public void RecycleRoot(Reactable reactable,Root root)
        {
            // Null arguments are ignored and nothing is pooled.
            if (null == reactable || null == root)
            {
                return;
            }
            ReactRootCachPool recyclePool = null;

            if (!m_dicRootPool.TryGetValue(reactable, out recyclePool))
            {
                recyclePool = new ReactRootCachPool(reactable);
                m_dicRootPool.Add(reactable, recyclePool);
            }
            // Abort runs before Push, so a pooled tree has already been aborted when GetRoot next
            // returns it.
            root.Abort();
            recyclePool.Push(root);
        }
        /// <summary>
        /// Loads behaviour/ plus the name; on a null result it loads the default asset instead and
        /// returns whatever that gives, which may also be null.
        /// </summary>
        private Reactable _CreateObject(string strName)
        {
            Reactable addReactable = (Reactable)(xGameUtility.FS.LoadbehaviourInstance("behaviour/" + strName));
            if (null != addReactable)
            {
                return addReactable;
            }
            addReactable = (Reactable)(xGameUtility.FS.LoadbehaviourInstance("behaviour/" + DEFAULT_NAME));
            return addReactable;
        }
    }
}
