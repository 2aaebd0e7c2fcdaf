using System.Collections.Generic;

namespace AbMgr
{
    /// <summary>
    /// The resources of a load task, each once, in the order they were asked for.
    /// </summary>
    public class AbCacheInfoList
    {
        private readonly List<AbCacheInfo> m_list = new List<AbCacheInfo>();

        public int Count()
        {
            return m_list.Count;
        }

        public AbCacheInfo Get(int index)
        {
            return m_list[index];
        }

        public void Clear()
        {
            m_list.Clear();
        }

        internal void Add(string strResName)
        {
            for (int i = 0; i < m_list.Count; ++i)
            {
                if (m_list[i].resName == strResName)
                {
                    return;
                }
            }
            m_list.Add(new AbCacheInfo(strResName));
        }
    }
}
