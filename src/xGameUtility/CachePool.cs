using System;
using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Pool of objects made from one kind of data. The first object pushed is the pattern: when
    /// the pool is empty, Pop clones it. Dispose disposes every (disposable) object still in the
    /// pool.
    /// </summary>
    public class CachePool<T> : IDisposable where T : class, IClone<T>
    {
        private readonly Stack<T> m_stack = new Stack<T>();
        private T m_pattern;

        public void Push(T obj)
        {
            if (obj == null)
            {
                return;
            }
            if (m_pattern == null)
            {
                m_pattern = obj;
            }
            m_stack.Push(obj);
        }

        public T Pop()
        {
            if (m_stack.Count > 0)
            {
                return m_stack.Pop();
            }
            if (m_pattern == null)
            {
                return null;
            }
            return m_pattern.Clone();
        }

        public void Dispose()
        {
            while (m_stack.Count > 0)
            {
                IDisposable obj = m_stack.Pop() as IDisposable;
                if (obj != null)
                {
                    obj.Dispose();
                }
            }
            m_pattern = null;
        }
    }
}
