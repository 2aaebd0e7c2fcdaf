using System;
using UnityEngine.Events;

namespace xGameUtility
{
    /// <summary>
    /// A value that tells its listeners (current, last) each time it is set to a different value;
    /// setting an equal value (CompareTo gives 0) tells nobody. A listener is only called on later
    /// changes, not when it is added. Clear drops the listeners and puts the default value back
    /// without telling anyone.
    /// </summary>
    public class TSimpleNotifier<T> where T : IComparable
    {
        private T m_value;
        private T m_default;
        private UnityAction<T, T> m_listeners;

        public TSimpleNotifier()
        {
        }

        public TSimpleNotifier(T value)
        {
            m_value = value;
            m_default = value;
        }

        public T Value
        {
            get { return m_value; }
            set
            {
                if (m_value == null ? value == null : m_value.CompareTo(value) == 0)
                {
                    return;
                }

                T last = m_value;
                m_value = value;
                UnityAction<T, T> listeners = m_listeners;
                if (listeners != null)
                {
                    listeners(value, last);
                }
            }
        }

        /// <summary>
        /// The value Clear goes back to.
        /// </summary>
        public void setDefault(T value)
        {
            m_default = value;
        }

        public void AddListener(UnityAction<T, T> listener)
        {
            m_listeners += listener;
        }

        public void RemoveListener(UnityAction<T, T> listener)
        {
            m_listeners -= listener;
        }

        public void RemoveAllListener()
        {
            m_listeners = null;
        }

        public void Clear()
        {
            m_listeners = null;
            m_value = m_default;
        }
    }
}
