using System.Collections.Generic;
using UnityEngine.Events;

namespace xGameUtility.TFSM
{
    /// <summary>
    /// States kept by index, one of them current. ChangeState leaves the current state for the
    /// target when the target accepts (TryChange) and the current one lets it go (CanInterrupt,
    /// or CanForceInterrupt when forced); listeners then get (new index, old index or -1).
    /// </summary>
    public class TFStateMachine<T>
    {
        private readonly Dictionary<int, TState<T>> m_dicStates = new Dictionary<int, TState<T>>();
        private T m_context;
        private TState<T> m_curState;
        private TState<T> m_prevState;
        private UnityAction<int, int> m_stateChangeListeners;

        public TState<T> CurrentState
        {
            get { return m_curState; }
        }

        public TState<T> PrevState
        {
            get { return m_prevState; }
        }

        public int StateCount
        {
            get { return m_dicStates.Count; }
        }

        public void SetContext(T context)
        {
            m_context = context;
            foreach (TState<T> state in m_dicStates.Values)
            {
                state.SetContext(m_context);
            }
        }

        /// <summary>
        /// False when the index is already taken; the state gets the index and the context.
        /// </summary>
        public bool AddState(int index, TState<T> state)
        {
            if (state == null || m_dicStates.ContainsKey(index))
            {
                return false;
            }

            state.Index = index;
            state.SetContext(m_context);
            m_dicStates.Add(index, state);
            return true;
        }

        public TState<T> GetState(int index)
        {
            TState<T> state;
            m_dicStates.TryGetValue(index, out state);
            return state;
        }

        /// <summary>
        /// Takes the state out and disposes it (back to its pool); a current or previous state
        /// removed here is no longer current or previous.
        /// </summary>
        public void RemoveState(int index)
        {
            TState<T> state;
            if (!m_dicStates.TryGetValue(index, out state))
            {
                return;
            }

            m_dicStates.Remove(index);
            if (m_curState == state)
            {
                m_curState = null;
            }
            if (m_prevState == state)
            {
                m_prevState = null;
            }
            state.Dispose(true);
        }

        public bool ChangeState(int index, bool bForce, bool samestatecanchange = false)
        {
            TState<T> target = GetState(index);
            if (target == null)
            {
                return false;
            }

            if (target == m_curState && !samestatecanchange)
            {
                return false;
            }

            if (!target.TryChange())
            {
                return false;
            }

            if (m_curState != null)
            {
                bool bCanLeave = bForce ? m_curState.CanForceInterrupt(index) : m_curState.CanInterrupt(index);
                if (!bCanLeave)
                {
                    return false;
                }
                m_curState.OnExit();
            }

            m_prevState = m_curState;
            m_curState = target;
            m_curState.OnEnter();

            UnityAction<int, int> listeners = m_stateChangeListeners;
            if (listeners != null)
            {
                listeners(index, m_prevState != null ? m_prevState.Index : -1);
            }
            return true;
        }

        /// <summary>
        /// The current state's Update result, or Continue when there is no current state.
        /// </summary>
        public int Update(float fElapseTime)
        {
            if (m_curState == null)
            {
                return (int)FsmReturn.Continue;
            }
            return m_curState.Update(fElapseTime);
        }

        public void FixedUpdate(float fElapseTime)
        {
            if (m_curState != null)
            {
                m_curState.FixedUpdate(fElapseTime);
            }
        }

        public void AddStateChangeListener(UnityAction<int, int> listener)
        {
            m_stateChangeListeners += listener;
        }

        public void RemoveStateChangeListener(UnityAction<int, int> listener)
        {
            m_stateChangeListeners -= listener;
        }

        /// <summary>
        /// Disposes every state (back to its pool) and forgets the states and the listeners.
        /// </summary>
        public void Dispose()
        {
            foreach (TState<T> state in m_dicStates.Values)
            {
                state.Dispose(true);
            }
            m_dicStates.Clear();
            m_curState = null;
            m_prevState = null;
            m_stateChangeListeners = null;
        }
    }
}
