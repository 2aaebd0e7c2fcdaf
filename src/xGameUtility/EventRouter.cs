using System;
using System.Collections.Generic;

namespace xGameUtility
{
    /// <summary>
    /// Routes events by name: raising a name calls the handler kept under it with the event's
    /// arguments, as an Action of the argument types it is raised with. Dispose drops every
    /// handler.
    /// </summary>
    public class EventRouter : IDisposable
    {
        private Dictionary<string, Delegate> m_dicHandlers = new Dictionary<string, Delegate>();

        public void RaiseEvent<T1, T2>(string eventName, T1 arg1, T2 arg2)
        {
            Delegate handler;
            if (m_dicHandlers.TryGetValue(eventName, out handler))
            {
                Action<T1, T2> action = handler as Action<T1, T2>;
                if (action != null)
                {
                    action(arg1, arg2);
                }
            }
        }

        public void Dispose()
        {
            m_dicHandlers.Clear();
        }
    }
}
