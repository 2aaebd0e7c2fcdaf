/*
 * Keeps one combined listener per notice key and invokes it with the raised argument object;
 * BattleNoticeManager and BattleNoticeSystem raise through its singleton. Dispose drops every
 * listener at once.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeEventManager : TSingleton<BattleNoticeEventManager>, System.IDisposable
    {
        private Dictionary<BattleNoticeEventDefine.BNoticeEvent, UnityAction<object>> m_dicEventListeners = new Dictionary<BattleNoticeEventDefine.BNoticeEvent, UnityAction<object>>();

        public BattleNoticeEventManager()
        {
        }

        public void Dispose()
        {
            m_dicEventListeners.Clear();
        }

        public void AddEventListener(BattleNoticeEventDefine.BNoticeEvent eventID, UnityAction<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Adding the same listener twice makes it run twice per raise.
                m_dicEventListeners[eventID] += listener;
            }
            else
            {
                m_dicEventListeners.Add(eventID, listener);
            }
        }

        public void RemoveEventListener(BattleNoticeEventDefine.BNoticeEvent eventID, UnityAction<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Removing the last listener leaves the key mapped to null, which RaiseEvent
                // checks for.
                m_dicEventListeners[eventID] -= listener;
            }
        }

        public void RaiseEvent(BattleNoticeEventDefine.BNoticeEvent eventID, object param)
        {
            if (m_dicEventListeners.ContainsKey(eventID) && m_dicEventListeners[eventID] != null)
            {
                // The invocation list is copied up front, so listeners that add or remove during
                // dispatch don't change this raise; an exception from one listener stops the rest.
                System.Delegate[] delegates = m_dicEventListeners[eventID].GetInvocationList();
                for (int i = 0; i < delegates.Length; i++)
                {
                    ((UnityAction<object>)delegates[i])(param);
                }
            }
        }
    }
}
