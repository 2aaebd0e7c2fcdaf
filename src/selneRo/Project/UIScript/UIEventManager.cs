using System;
using System.Collections.Generic;
using System.IO;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Routes the events of UIEventDefine between screens; one multicast Action&lt;object&gt; is kept
    /// per event id. Events raised off the main thread are queued and delivered by Update.
    /// </summary>
    public class UIEventManager
    {
        private static UIEventManager _instance = new UIEventManager();

        public static UIEventManager Instance
        {
            get { return _instance; }
        }

        private Dictionary<Enum, Action<object>> m_dicEventListeners = new Dictionary<Enum, Action<object>>();

        /// <summary>
        /// Events waiting for the next Update, written from any thread.
        /// </summary>
        private Queue<KeyValuePair<Enum, object>> m_asyncEvents = new Queue<KeyValuePair<Enum, object>>();

        public void AddEventListener(Enum eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                m_dicEventListeners[eventID] += listener;
            }
            else
            {
                m_dicEventListeners.Add(eventID, listener);
            }
        }

        public void RemoveEventListener(Enum eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                m_dicEventListeners[eventID] -= listener;
            }
        }

        /// <summary>
        /// Calls the listeners of the event now, from a snapshot taken before the first call.
        /// </summary>
        public void RaiseEvent(Enum eventID, object param)
        {
            Action<object> listeners;
            if (!m_dicEventListeners.TryGetValue(eventID, out listeners) || listeners == null)
            {
                return;
            }
            Delegate[] delList = listeners.GetInvocationList();
            for (int i = 0; i < delList.Length; ++i)
            {
                ((Action<object>)delList[i])(param);
            }
        }

        /// <summary>
        /// Queues the event for the next Update on the main thread; safe from other threads.
        /// </summary>
        public void RaiseAsyncEvent(Enum eventID, object param)
        {
            lock (m_asyncEvents)
            {
                m_asyncEvents.Enqueue(new KeyValuePair<Enum, object>(eventID, param));
            }
        }

        /// <summary>
        /// The custom head photo copied to path is in place: those waiting for that icon file are
        /// told on the next Update, as for a downloaded icon.
        /// </summary>
        public void ProcessSummoneryIcon(string path)
        {
            RaiseAsyncEvent(UIEventDefine.NormalEvent.Http_Download_Success, Path.GetFileName(path));
        }

        /// <summary>
        /// Delivers the queued events; called every frame by the hall and battle views.
        /// </summary>
        public void Update(float time)
        {
            while (true)
            {
                KeyValuePair<Enum, object> evt;
                lock (m_asyncEvents)
                {
                    if (m_asyncEvents.Count == 0)
                    {
                        return;
                    }
                    evt = m_asyncEvents.Dequeue();
                }
                RaiseEvent(evt.Key, evt.Value);
            }
        }
    }
}
