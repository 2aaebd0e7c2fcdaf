/*
 * Routes UI events through one table on the manager that maps each event ID to a combined
 * Action<object>, so game code can raise an event without knowing which screens handle it. Screens
 * register with AddEventListener and unregister with RemoveEventListener. RaiseUIEvent then calls
 * every registered handler in registration order with the same payload object. The message helpers
 * build on RaiseUIEvent: they turn error codes into text through ErrorManager and send it as a
 * NotifyMessage event, and the listeners of that event decide how to show it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.GameLogic.UILogic
{
    public class StrengthenPropParam
    {
        public int mainItemInstID;
        public int[] consumeItemList;
    }

    public class MessageCallBackParam
    {
        public string message;
        public UnityEngine.Events.UnityAction callback;
    }

    public class stSelectServerParam
    {
        public int serverId;
    }

    public struct BattleTipsParam
    {
        public BattleTipsType type;
        public object content;

        public BattleTipsParam(BattleTipsType t, object c)
        {
            this.type = t;
            this.content = c;
        }
    }

    public class UILogicManager: TSingleton<UILogicManager>, IDisposable
    {
        /// <summary>
        /// Holds one combined delegate per event; a key can stay in the table with a null value
        /// after its last handler is removed, and RaiseUIEvent allows for that.
        /// </summary>
        private Dictionary<UILogicEventDefine.EUILogicEvent, Action<object>> m_dicEventListeners = new Dictionary<UILogicEventDefine.EUILogicEvent, Action<object>>();

        public void Dispose()
        {
            m_dicEventListeners.Clear();
        }

        #region 接口
        /// <summary>
        /// 添加界面事件监听，每个接口会对应一类界面需要处理的事件
        /// </summary>
        /// <param name="eventID"></param>
        /// <param name="listener"></param>
        public void AddEventListener(UILogicEventDefine.EUILogicEvent eventID, Action<object> listener)
        {
            // Adding the same handler twice puts it in the invocation list twice, so it runs twice
            // each time the event is raised.
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                m_dicEventListeners[eventID] += listener;
            }
            else
            {
                m_dicEventListeners.Add(eventID, listener);
            }
        }

        /// <summary>
        /// 移出某个事件的动作
        /// </summary>
        /// <param name="eventID"></param>
        /// <param name="listener"></param>
        public void RemoveEventListener(UILogicEventDefine.EUILogicEvent eventID, Action<object> listener)
        {
            if (m_dicEventListeners.ContainsKey(eventID))
            {
                // Delegate subtraction removes the last matching occurrence; removing the final
                // handler leaves the key mapped to null rather than deleting it.
                m_dicEventListeners[eventID] -= listener;
            }
        }
        #endregion

        #region 方法

        /// <summary>
        /// 触发游戏事件
        /// </summary>
        /// <param name="eventID"></param>
        public void RaiseUIEvent(UILogicEventDefine.EUILogicEvent eventID, object param = null)
        {
            if (m_dicEventListeners.ContainsKey(eventID) && m_dicEventListeners[eventID] != null)
            {
                // GetInvocationList returns a copy, so handlers that add or remove listeners for
                // this event during the raise do not change the current round; an exception from
                // one handler propagates and the handlers after it are not called.
                Delegate[] delList = m_dicEventListeners[eventID].GetInvocationList();
                for(int i = 0; i< delList.Length; ++i)
                {
                    ((Action<object>)delList[i])(param);
                }
                return;
            }
        }
        #endregion

        #region 以下开始为公共提示功能接口
        /// <summary>
        /// 刷出界面上的飘窗
        /// </summary>
        /// <param name="msg"></param>
        public void ShowUIMessage(string msg)
        {
            //播放飘窗提示
            RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, msg);
        }

        public void ShowErrorMessage(int errorCode)
        {
			// Zero is treated as no error and produces no message.
			if(errorCode==0)
			{
				return;
			}
            ErrorData data = null;
            ErrorManager.GetInstance().GetData(errorCode, out data);
            if (data != null)
            {
                ShowUIMessage(data.ErrorDesc);
            }
            else 
            {
                // Codes with no ErrorData entry still give feedback showing the raw code, e.g.
                // 1203 becomes 错误码:1203.
                ShowUIMessage( string.Format("错误码:{0}",errorCode) );
            }
        }

        /// <summary>
        /// 获得道具
        /// </summary>
        public void NotifyAcquireProp()
        {
            //播放飘窗提示
            RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyAcquireProp, null);
        }

        #endregion
    }
}
