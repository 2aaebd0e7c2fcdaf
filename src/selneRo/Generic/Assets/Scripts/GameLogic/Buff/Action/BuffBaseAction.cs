/*
 * Serves as the generic base for buff behaviours, where T is the context the buff acts on and
 * BaseBuffParam carries its ids and effect data. SetContext supplies the context and param, then
 * Start sets the running state. Start fails while the context is unset, so SetContext must come
 * first. Stop runs one last BuffUpdate(0) while a context is still held, then resets the stack
 * count to 1 and clears the context. Dispose also disposes and drops the param, and subclasses
 * supply Update and _Restart, which AddOverLay calls after each stack increase.
 */
using System;

using xGameData.SkillEffect;
using xGameData.Charactor;

namespace selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action
{
    public abstract class BuffBaseAction<T>:IDisposable
    {
        public enum BuffState
        {
            /// <summary>
            /// EBS_STOP and EBS_RUNNING are the only distinct values; every other name equals
            /// EBS_STOP.
            /// </summary>
            EBS_STOP,
            EBS_RUNNING,
            /// <summary>
            /// The spellings the buffs use for a buff that is not running.
            /// </summary>
            EBS_NONE = EBS_STOP,
            EBS_NULL = EBS_STOP,
            EBS_INVALID = EBS_STOP,
            EBS_IDLE = EBS_STOP,
            EBS_UNACTIVE = EBS_STOP,
        };
        #region 属性
        public BuffState State
        {
            get{ return m_state;}
            set { m_state = value; }
        }

        /// <summary>
        /// The id properties read through the param and return 0 while none is set; InstanceID is
        /// the buff's target, not the buff itself.
        /// </summary>
        public int InstanceID
        {
            get { return null == m_param ? 0 : m_param.TargetID; }
        }

        public int EffectInstanceID
        {
            get { return null == m_param ? 0 : m_param.BuffIntanceID; }
        }

        public int CreatorID
        {
            get { return null == m_param ? 0 :m_param.CreatorID; }
        }

        public int CreatorSkillID
        {
            get { return null == m_param ? 0 : m_param.CreatorSkillID; }
        }

        public int Overlay
        {

            get{ return m_iOverLay; }
            // Stacks are capped at the effect's MaxOverly, e.g. with MaxOverly 3 a fourth
            // AddOverLay leaves Overlay at 3 but still restarts the buff; Data must be non-null
            // when this is set.
            protected set { m_iOverLay = Math.Min(value,Data.MaxOverly); }
        }

        public CharactorDataDefine.EACTORROLETYPE CreatorType
        { get; set; }

        public int CreatorTeam
        { get; set; }

        public SkillEffectData Data
        { get { return null == m_param ? null : m_param.Data; } }

        #endregion

        #region 抽象方法
        public abstract void Update(float fElpaseTime);
        protected abstract void _Restart();
        #endregion

        protected BaseBuffParam m_param;
        private BuffState m_state;
        private T m_context = default(T);
        private int m_iOverLay = 1;

        protected BuffBaseAction() { }

        #region 公共方法
        /// <summary>
        /// Stores the context and param without changing the state; Start must still be called to
        /// run the buff.
        /// </summary>
        public virtual void SetContext(T context, BaseBuffParam param)
        {
            m_context = context;
            m_param = param;
        }
        
        public virtual bool Start(BaseBuffParam param)
        {
            // The param passed to Start replaces any param given to SetContext.
            if (null == param || null == Context)
                return false;

            if (m_context == null)
            {
                DevDebug.LogError("null context");
                return false;
            }

            m_state = BuffState.EBS_RUNNING;
            m_param = param;
            return true;
        }

        public virtual void BuffUpdate(float pastTime)
        {

        }

        public virtual void UpdatePVP(float pastTime)
        {
           
        }

        public void AddOverLay()
        {
            Overlay += 1;
            _Restart();
        }

        public virtual void Stop()
        {
            //先强制更新为0
            m_state = BuffState.EBS_STOP;
            // The last zero-time update runs with the state already set to STOP, so subclasses see
            // a stopped buff during that call; it is skipped when no context is held.
            if (null != m_context)
            {
                BuffUpdate(0);
            }
            //回归默认值
            m_iOverLay = 1;
            m_context = default(T);
        }

        public virtual void Dispose()
        {
            // Stops first so the last update can still use the param's data, and only then
            // disposes and drops the param.
            Stop();
            if (null != m_param)
            {
                m_param.Dispose();
                m_param = null;
            }
        }
        
        public BaseBuffParam Param()
        {
            return m_param;
        }

        public T Context
        {
            get{ return m_context;}
        }
        #endregion
    }

}
