/*
 * Switches the character-info screen among its view states. SetState looks up the state object for
 * a CharInfoStateType, creating it on first use and caching it in m_dicState. It then calls OnExit
 * on the current state and OnEnter on the new one, and only after that makes the new one current.
 * Dispose drops both the current state and the cache.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.GameLogic.GameStates;
using selneRo.GameLogic.UILogic;

namespace selneRo.GameLogic.GameStates.CharInfoStates
{
    public class CharInfoStateManager : TSingleton<CharInfoStateManager>, IDisposable
    {
        /// <summary>
        /// 主界面的状态列表
        /// </summary>
        private Dictionary<CharInfoStateType, CharInfoBaseState> m_dicState = new Dictionary<CharInfoStateType, CharInfoBaseState>();

        /// <summary>
        /// 当前状态
        /// </summary>
        private CharInfoBaseState m_curState = null;

        /// <summary>
        /// 获取当前状态的类型
        /// </summary>
        /// <returns></returns>
        public CharInfoStateType GetCurrentStateType()
        {
            // m_curState is null until the first successful SetState and again after Dispose, so
            // calling this at those times throws NullReferenceException.
            return m_curState.GetStateType();
        }

        /// <summary>
        /// 析构方法
        /// </summary>
        public void Dispose()
        {
            // OnExit is not called on the dropped state, so no exit event is raised here. The next
            // SetState builds new state objects.
            m_curState = null;
            m_dicState.Clear();
        }

        /// <summary>
        /// 设置信息界面的当前状态
        /// </summary>
        /// <param name="type"></param>
        public void SetState(CharInfoStateType type)
        {
            // Asking for the type that is already current does nothing, so enter and exit events
            // never fire twice for the same view.
            if (m_curState != null && m_curState.GetStateType() == type)
            {
                return;
            }

            CharInfoBaseState newState = this._GetState(type);
            if (newState == null)
            {
                // An unknown type leaves the current state as it was.
                return;
            }

            //当前状态退出
            if (m_curState != null)
            {
                // The old state's exit event is raised before the new state's enter event.
                m_curState.OnExit();
            }

            //新状态进入
            newState.OnEnter();

            //更新当前状态
            m_curState = newState;
        }

        /// <summary>
        /// 获取信息界面的某个状态
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private CharInfoBaseState _GetState(CharInfoStateType type)
        {
            // Each type is built once and then reused. For example, the sequence Default, then
            // Hero, then Default again returns the same CharInfoDefaultView instance on the first
            // and third calls.
            if (this.m_dicState.ContainsKey(type))
            {
                return this.m_dicState[type];
            }

            switch (type)
            {
                case CharInfoStateType.Default:
                    {
                        CharInfoDefaultView state = new CharInfoDefaultView();
                        this.m_dicState[type] = state;
                        return state;
                    }
                case CharInfoStateType.Data:
                    {
                        CharInfoDataView state = new CharInfoDataView();
                        this.m_dicState[type] = state;
                        return state;
                    }
                case CharInfoStateType.Decoration:
                    {
                        CharInfoDecorationView state = new CharInfoDecorationView();
                        this.m_dicState[type] = state;
                        return state;
                    }
                case CharInfoStateType.Hero:
                    {
                        CharInfoHeroView state = new CharInfoHeroView();
                        this.m_dicState[type] = state;
                        return state;
                    }
                case CharInfoStateType.Message:
                    {
                        CHarInfoMessageView state = new CHarInfoMessageView();
                        this.m_dicState[type] = state;
                        return state;
                    }
                // Types without a case here are never cached, and they return null, which SetState
                // ignores.
                default:
                    {
                        return null;
                    }
            }
        }
    }
}
