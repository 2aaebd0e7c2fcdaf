/*
 * Provides a list that calls its listeners after every change, plus helpers that attach a loosely
 * typed listener to a TSimpleNotifier. ListenerHelper casts the object to UnityAction<T,T> and
 * silently skips the call when that cast fails. NotifiableList keeps one List instance and edits
 * it in place, so references taken from Value keep seeing updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.Utility
{
    public static class ListenerHelper
    {
        public static void AddListener<T>( object listener, TSimpleNotifier<T> notifier)
            where T : IComparable
        {
            if(notifier == null)
            {
                return;
            }

            UnityAction<T, T> callback = ConvertToListener<T>(listener);
            if(callback == null)
            {
                return;
            }

            notifier.AddListener(callback);
        }

        public static void RemoveListener<T>(object listener, TSimpleNotifier<T> notifier)
            where T : IComparable
        {
            if (notifier == null)
            {
                return;
            }

            UnityAction<T, T> callback = ConvertToListener<T>(listener);
            if (callback == null)
            {
                return;
            }

            notifier.RemoveListener(callback);
        }

        public static UnityAction<T, T> ConvertToListener<T>(object listener) 
        {
            if(listener == null)
            {
                return null;
            }

            // The as cast yields null for any other delegate type, for example a UnityAction<int>
            // passed when T is int, and AddListener and RemoveListener then do nothing.
            UnityAction<T,T> callback = listener as UnityAction<T,T>;
            return callback;
        }
    }

    /// <summary>
    /// 可议被通知的值改变
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class NotifiableList<T>
    {
        UnityAction mOnListUpdated;
        List<T> mList = new List<T>();
        public NotifiableList()
        {
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made directly through it skip notification.
        /// </summary>
        public List<T> Value
        {
            get
            {
                if (mList == null)
                {
                    mList = new List<T>();
                }

                return mList;
            }
        }

        public void AddListener(UnityAction onListUpdated)
        {
            // Registering fires every current listener at once, not only the new one, so a caller
            // gets the current contents immediately.
            mOnListUpdated += onListUpdated;
            _NotifyListUpdate();
        }

        public void RemoveListener(UnityAction onListUpdated)
        {
            mOnListUpdated -= onListUpdated;
        }

        internal void Add(T item)
        {
            Value.Add(item);
            _NotifyListUpdate();
        }

        internal void UpdateList(List<T> list)
        {
            // A null list is ignored and no listener is notified.
            if(list == null)
            {
                return;
            }
            // This list itself is copied first, or clearing it would empty the argument too.
            if (ReferenceEquals(list, mList))
            {
                list = new List<T>(list);
            }
            mList.Clear();
            // ! mList = list;这样做的效果是连接到同一个东西了。
            for (int i = 0; i < list.Count; ++i)
            {
                mList.Add(list[i]);
            }
            _NotifyListUpdate();
        }

        /// <summary>
        /// Notifies even when the list was already empty.
        /// </summary>
        internal void Clear()
        {
            mList.Clear();
            _NotifyListUpdate();
        }

        void _NotifyListUpdate()
        {
            // Copied to a local so that the null check and the call use the same delegate.
            UnityAction action = mOnListUpdated;
            if (action != null)
            {
                action();
            }
        }
    }
}
