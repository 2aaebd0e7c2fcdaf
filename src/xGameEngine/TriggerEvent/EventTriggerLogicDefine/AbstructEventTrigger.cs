using System;
using selneRo.GameLogic.CharactorEventTrigger;
using xGameData.TriggerEvent;

namespace xGameEngine.TriggerEvent.EventTriggerLogicDefine
{
    /// <summary>
    /// A trigger bound to one context (a character): when its event arrives and every condition
    /// of its data passes, it runs the actions of its data. Subclasses subscribe to the event
    /// when the context is set, unsubscribe when it is removed, and supply the processers that
    /// check conditions and run actions.
    /// </summary>
    public abstract class AbstructEventTrigger<T> : IDisposable where T : class
    {
        private T m_context;

        protected AbstructEventTrigger()
        {
            State = EventTriggerState.ETS_IDLE;
        }

        public AbstructEventTrigger(TriggerData data)
            : this()
        {
            Data = data;
        }

        public TriggerData Data { get; private set; }

        public int TriggerDataID
        {
            get { return Data != null ? Data.ID : 0; }
        }

        public EventTriggerState State { get; protected set; }

        /// <summary>
        /// Setting a new context first removes the old one, so a trigger is subscribed for one
        /// context at a time.
        /// </summary>
        public T Context
        {
            get { return m_context; }
            set
            {
                if (m_context == value)
                    return;
                if (m_context != null)
                    _OnRemoveContext(m_context);
                m_context = value;
                if (m_context != null)
                    _OnSetContext(m_context);
            }
        }

        /// <summary>
        /// A trigger needs its data and a context to run.
        /// </summary>
        public virtual bool Start()
        {
            if (Data == null || Context == null)
                return false;
            State = EventTriggerState.ETS_RUNNING;
            return true;
        }

        public virtual void Stop()
        {
            State = EventTriggerState.ETS_FINISHED;
            _Reset();
        }

        public virtual void Update(float fElapseTime)
        {
        }

        public void Dispose()
        {
            Stop();
            Context = null;
        }

        /// <summary>
        /// The event handler. Events arrive for every character, so the condition processers
        /// decide whether this one concerns the context; with no condition the actions always
        /// run.
        /// </summary>
        protected void _OnEvent(object sender, EventArgs arg)
        {
            if (State != EventTriggerState.ETS_RUNNING || Context == null)
                return;

            if (Data.Conditions != null && Data.Conditions.Count > 0)
            {
                IEventTriggerConditionProcesser<T> condition = _GetConditionProcesser(Data.TriggerEvent);
                if (condition == null)
                    return;
                for (int i = 0; i < Data.Conditions.Count; i++)
                {
                    if (!condition.Process(Context, Data.Conditions[i], sender, arg))
                        return;
                }
            }

            if (Data.Actions == null)
                return;
            for (int i = 0; i < Data.Actions.Count; i++)
            {
                IEventTriggerActionProcesser<T> action = _GetActionProcesser(Data.Actions[i].ActionType);
                if (action != null)
                    action.Process(Context, Data.TriggerEvent, Data.Actions[i], sender, arg);
            }
        }

        protected abstract IEventTriggerActionProcesser<T> _GetActionProcesser(TriggerDefine.TriggerActionType actionType);

        protected abstract IEventTriggerConditionProcesser<T> _GetConditionProcesser(TriggerDefine.TriggerEvent eventType);

        protected virtual void _OnSetContext(T context)
        {
        }

        protected virtual void _OnRemoveContext(T context)
        {
        }

        protected virtual void _Reset()
        {
        }
    }
}
