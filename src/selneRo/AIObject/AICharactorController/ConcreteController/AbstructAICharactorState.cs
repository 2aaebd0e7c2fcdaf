/*
 * Base class for AI character FSM states. It holds the AICharactor context, firing overridable
 * hooks when that context is attached or detached. It also holds a reference-counted scene-add
 * parameter. A running/finished flag is set by OnEnter and cleared by OnExit. Subclasses supply
 * Update and FixedUpdate, and Dispose detaches the context and releases the parameter reference.
 */
using System;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using xGameUtility.TFSM;

namespace selneRo.AIObject.AICharactorController.ConcreteController
{
    internal abstract class AbstructAICharactorState : TState<AICharactor>, IClear, IDisposable2
    {
        /// <summary>
        /// Changed only through SetContext, so the attach and detach hooks always pair with the
        /// stored value.
        /// </summary>
        private AICharactor m_context = null;
    
        /// <summary>
        /// Starts as Update_Finished and becomes Running only after OnEnter succeeds with a context
        /// present.
        /// </summary>
        protected AICharactorControllerDefine.UpdateState m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
        protected SummonInstAIAddToSceneParam m_AIParam = null;

        protected AbstructAICharactorState()
        {

        }

        /// <summary>
        /// Releases the reference on any previously held parameter before storing the new one and
        /// adding a reference to it; passing null just drops the old reference.
        /// </summary>
        protected void InitAIParam(SummonInstAIAddToSceneParam _param)
        {
            if (this.m_AIParam != null)
            {
                this.m_AIParam.ReleaseRef();
            }

            this.m_AIParam = _param;

            if (this.m_AIParam != null)
            {
                this.m_AIParam.AddRef();
            }
        }

        /// <summary>
        /// By default every state may be interrupted, including by force; subclasses override these
        /// to refuse a given target index.
        /// </summary>
        public virtual bool CanInterrupt(int iTargetIndex)
        {
            return true;
        }

        public virtual bool CanForceInterrupt(int iTargetIndex)
        {
            return true;
        }

        public int Index { get; set; }

        /// <summary>
        /// Returns false and leaves m_state untouched when no context is attached.
        /// </summary>
        public virtual bool OnEnter()
        {
            if (Context == null)
            {
                return false;
            }

            m_state = AICharactorControllerDefine.UpdateState.Update_Running;

            return true;
        }

        public virtual bool OnExit()
        {
            m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            return true;
        }

        public virtual void Reset()
        {

        }

        public void Clear()
        {
          
        }

        /// <summary>
        /// The old context gets _OnRemoveContext before it is replaced, and a non-null new context
        /// then gets _OnSetContext. Setting the same object again therefore runs remove and then
        /// set, and passing null only detaches.
        /// </summary>
        public void SetContext(AICharactor context)
        {
            if(null != m_context)
            {
                _OnRemoveContext(m_context);
                m_context = null;
            }
            m_context = context;
            if(null != m_context)
            {
                _OnSetContext(m_context);
            }
        }

        public virtual bool TryChange()
        {
            return true;
        }

        /// <summary>
        /// Detaches the context first, so the remove hook runs, and then releases and clears the
        /// parameter reference; calling it twice finds both already null.
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {         
            SetContext(null);

            if (this.m_AIParam != null)
            {
                this.m_AIParam.ReleaseRef();
                this.m_AIParam = null;
            }         
        }

        protected AICharactor Context
        {
            get
            {
                return m_context;
            }
        }

        protected virtual void _OnSetContext(AICharactor context)
        {

        }

        protected virtual void _OnRemoveContext(AICharactor context)
        {

        }

        public abstract int Update(float fElapseTime);
        
        public abstract void FixedUpdate(float fElapseTime);

    }
}
