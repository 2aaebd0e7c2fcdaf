/*
 * Wraps a TFStateMachine over a context of type T. _ChangeState is the transition entry point, and
 * it invokes a multicast listener chain after every accepted transition. Assigning Context unhooks
 * the old actor through _OnRemoveContext, hooks the new one through _OnSetContext, and then hands
 * it to the FSM, so subclasses attach and detach per-actor listeners in those hooks. Save and Load
 * persist only the current state index, and the FSM ticks only while Enable is true.
 */
using System;
using System.Collections.Generic;
using System.IO;

using UnityEngine.Events;

using xGameUtility;
using xGameUtility.TFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController
{
    public class TCharactorFSMController<T> : IClear, IDisposable2, IController<T> where T : class      // T: DynamicCharactor;
    {
        #region
        public T Context
        {
            // Assigning null only unhooks the old actor and clears the FSM context. Assigning the
            // same actor again removes and then re-adds its listeners.
            set
            {
                if (m_context != null)
                    _OnRemoveContext(m_context);
                m_context = value;
                if (m_context != null)
                    _OnSetContext(m_context);

                m_fsm.SetContext(m_context);
            }

            get
            {
                return m_context;
            }
        }

        public virtual int Update(float fElpaseTime)
        {
            if (!this.Enable)
                return 0;

            m_fsm.Update(fElpaseTime);
            return 0;
        }

        public virtual int FixedUpdate(float fElpaseTime)
        {
            if (!this.Enable)
                return 0;

            m_fsm.FixedUpdate(fElpaseTime);

            return 0;
        }

        public virtual bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        { }

        public virtual void Reset()
        { }

        /// <summary>
        /// Clears the listener chain and disposes the FSM. Context is not reset here, so
        /// _OnRemoveContext does not run from this path.
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {
            m_actionChagngFuns = null;
            m_fsm.Dispose();
        }
        #endregion

        public void Clear()
        { }

        /// <summary>
        /// Writes -1 when there is no current state.
        /// </summary>
        public virtual void Save(BinaryWriter bw)
        {
            if (m_fsm.CurrentState != null)
            {
                bw.Write(m_fsm.CurrentState.Index);
            }
            else
            {
                bw.Write(-1);
            }
        }

        /// <summary>
        /// An index of -1 leaves the state as it is. Any non-negative index first forces START,
        /// then also forces the saved index unless it is 0, so listeners fire for both changes. A
        /// read failure is logged and returns false.
        /// </summary>
        public virtual bool Load(BinaryReader br)
        {
            //读取/回存状态
            try
            {
                int index = br.ReadInt32();
                if (index >= 0)
                {
                    _ChangeState(GAMESTATE_NEARACTORFSM.START, true);
                    if (index != 0)
                    {
                        _ChangeState(index, true);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                DevDebug.LogError(string.Format("TCharactorFSMController Load Error {0}", ex.ToString()));
                return false;
            }
        }

        #region 状态 function

        public bool AddState(int index, TState<T> state)
        {
            return m_fsm.AddState(index, state);
        }

        public TState<T> Getstate(int index)
        {
            return m_fsm.GetState(index);
        }

        /// <summary>
        /// Adding the same function twice creates two entries in the chain. Delegate.Remove then
        /// removes only the last occurrence.
        /// </summary>
        public void AddStateChangeListener(UnityAction<int> fun)
        {
            if (m_actionChagngFuns == null)
                m_actionChagngFuns = fun;
            else
                m_actionChagngFuns = (UnityAction<int>)Delegate.Combine(m_actionChagngFuns, fun);
        }

        public void RemoveStateChangeListener(UnityAction<int> fun)
        {
            if (m_actionChagngFuns != null)
                m_actionChagngFuns = (UnityAction<int>)Delegate.Remove(m_actionChagngFuns, fun);
        }

        /// <summary>
        /// Returns false when there is no current state; otherwise the current state decides, given
        /// its own index.
        /// </summary>
        public bool CheckForceInterrupt()
        {
            if (CurState == null)
                return false;
            return CurState.CanForceInterrupt(CurrentState);
        }

        public int StateCount
        {
            get { return m_fsm.StateCount; }
        }

        /// <summary>
        /// Returns -1 when there is no state; LastState follows the same rule for the previous
        /// state.
        /// </summary>
        public int CurrentState
        {
            get { return m_fsm.CurrentState!=null?m_fsm.CurrentState.Index:-1; }
        }

        public int LastState
        {
            get { return m_fsm.PrevState != null ? m_fsm.PrevState.Index : -1; }

        }
        #endregion


        protected TState<T> CurState
        {
            get { return m_fsm.CurrentState; }
        }


        protected virtual void _OnSetContext(T context) { }
        protected virtual void _OnRemoveContext(T context) { }


        /// <summary>
        /// Listeners receive the requested index, and only after the FSM accepts the change. The
        /// force and same-state flags are passed to the FSM unchanged.
        /// </summary>
        protected bool _ChangeState(int iTargetIndex, bool bForce = false, bool samestatecanchange = false)
        {
            if (m_fsm.ChangeState(iTargetIndex, bForce, samestatecanchange))
            {
                if (m_actionChagngFuns != null)
                {
                    m_actionChagngFuns(iTargetIndex);
                }

                return true;
            }

            return false;
        }

        private T m_context;
        private UnityAction<int> m_actionChagngFuns;
        private TFStateMachine<T> m_fsm = new TFStateMachine<T>();
    }
}
