using UnityEngine;

namespace AbMgr
{
    /// <summary>
    /// A list of resources to load ahead of use (a battle's heroes, weapons, effects).
    /// beginPreLoad loads every listed resource that exists and then reports the main part
    /// finished; the list is emptied for the next use.
    /// </summary>
    public class AbResLoadTask
    {
        public AbCacheInfoList m_MainList = new AbCacheInfoList();
        public bool _mainFinished;

        public void SetPreLoadData(string strResName)
        {
            if (!string.IsNullOrEmpty(strResName))
            {
                m_MainList.Add(strResName);
            }
        }

        public void beginPreLoad()
        {
            _mainFinished = false;
            for (int i = 0; i < m_MainList.Count(); ++i)
            {
                Resources.Load(m_MainList.Get(i).resName);
            }
            m_MainList.Clear();
            _mainFinished = true;
        }

        internal void Stop()
        {
            m_MainList.Clear();
            _mainFinished = false;
        }
    }
}
