using System;
using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Listeners kept per event id (an int or a string). RaiseEvent calls the listeners of that id
    /// in the order they were added, with the sender of type T and the arguments.
    /// </summary>
    public class TEventDispatcher<T> : IDisposable
    {
        private readonly Dictionary<object, EventHandler<EventArgs>> m_dicListeners = new Dictionary<object, EventHandler<EventArgs>>();

        public void AddListener(object eventID, EventHandler<EventArgs> function)
        {
            EventHandler<EventArgs> handlers;
            m_dicListeners.TryGetValue(eventID, out handlers);
            m_dicListeners[eventID] = handlers + function;
        }

        public void RemoveListener(object eventID, EventHandler<EventArgs> function)
        {
            EventHandler<EventArgs> handlers;
            if (m_dicListeners.TryGetValue(eventID, out handlers))
            {
                handlers -= function;
                if (handlers == null)
                {
                    m_dicListeners.Remove(eventID);
                }
                else
                {
                    m_dicListeners[eventID] = handlers;
                }
            }
        }

        public void RaiseEvent(object eventID, T sender, EventArgs param)
        {
            EventHandler<EventArgs> handlers;
            if (m_dicListeners.TryGetValue(eventID, out handlers) && handlers != null)
            {
                handlers(sender, param);
            }
        }

        public void Dispose()
        {
            m_dicListeners.Clear();
        }
    }
}
