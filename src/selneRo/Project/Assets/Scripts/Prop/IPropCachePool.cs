/*
 * Keeps reusable props in one pool per integer data ID, so a prop handed back through RecycleProp
 * can be given out again by GetNewProp. A request pops from that ID's pool, and only on a miss
 * builds a new prop. That new prop gets a fresh pool, is pushed into it and is popped straight
 * back out. Dispose disposes every pool and empties the map.
 */
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.Prop;
using xGameUtility;



namespace selneRo.Project.Assets.Scripts.Prop
{
    public class IPropCachePool : System.IDisposable
    {
        /// <summary>
        /// Keyed by data ID; a pool is added only when a prop for that ID is first built.
        /// </summary>
        Dictionary<int, CachePool<IProp>> m_cachePool = null;


        public IPropCachePool()
        {
            m_cachePool = new Dictionary<int, CachePool<IProp>>();
        }

        public void Dispose()
        {
            foreach (KeyValuePair<int, CachePool<IProp>> it in m_cachePool)
            {
                it.Value.Dispose();
            }
            m_cachePool.Clear();
        }

        public IProp GetNewProp(int iObjectDataID, object param)
        {

            return _FindObject(iObjectDataID);

        }

        /// <summary>
        /// Looks the pool up by obj.ID; a prop whose ID has no pool is not kept.
        /// </summary>
        public void RecycleProp(IProp obj)
        {
            CachePool<IProp> pool = null ;
            if (m_cachePool.TryGetValue(obj.ID, out pool))
            {
                pool.Push(obj);
            }
        }

        IProp _FindObjectWithoutCreate(int iDataID)
        {
            CachePool<IProp> pool = null;
            if (m_cachePool.TryGetValue(iDataID, out pool) == false)
            {
                return null;
            }

            return pool.Pop();
        }

        IProp _FindObject(int iDataID)
        {
            IProp newObejct = _FindObjectWithoutCreate(iDataID);
            if (newObejct != null) return newObejct;

            newObejct = _CreateProp(iDataID);
            if (newObejct == null)
            {
                DevDebug.LogError(string.Format("Create {0} prop failed", iDataID));
                return null;
            }

            CachePool<IProp> pool = new CachePool<IProp>();
            pool.Push(newObejct);
            m_cachePool.Add(iDataID, pool);
            return pool.Pop();
        }

        IProp _CreateProp(int iDataID)
        {
            IProp ret = null;
            return ret;
        }

    }

}
