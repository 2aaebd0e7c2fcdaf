/*
 * Base class for controllers that drive an AICharactor. It holds the controlled character as
 * Context and a reference-counted add-to-scene parameter object. Assigning Context hands the old
 * character to _OnRemoveContext before passing the new one to _OnSetContext, so subclasses can
 * attach and detach per-character state. Update and FixedUpdate return 1 once the character is
 * finished and 0 otherwise, and each one marks the character finished when it is no longer usable.
 * Dispose clears Context, which runs the remove hook, and then drops the parameter reference.
 */
using System.IO;
using System;

using UnityEngine;


using xGameUtility.Helper;

using xGameData.Charactor.ConcreteCharactor.AICharactor;

using xGameEngine.FX;

using Delegate = System.Delegate;



using xGameUtility;

using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
namespace selneRo.AIObject.AICharactorController
{
    abstract class AbstructAICharactorController: IClear, IDisposable2, IController<AICharactor>
    {
        private AICharactor m_context = null;
        protected SummonInstAIAddToSceneParam m_param = null;
        protected AbstructAICharactorController()
        {
        }

        public void Save(BinaryWriter bw)
        {
        }

        public bool Load(BinaryReader br)
        {
            return true;
        }

        public AICharactor Context 
        {
            get { return m_context; }
            // Reassigning the same non-null character still runs the remove hook and then the set
            // hook. Assigning null runs only the remove hook.
            set
            {
                if(null != m_context)
                {
                    _OnRemoveContext(m_context);
                    m_context = null;
                }
                m_context = value;
                if(null != m_context)
                {
                    _OnSetContext(m_context);
                }
            }
        }

        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {
        }

        /// <summary>
        /// Context is read without a null check, so it must be set before the controller is ticked.
        /// A missing transform marks the character finished, but this call still returns 0; the
        /// next call returns 1.
        /// </summary>
        public virtual int FixedUpdate(float fElpaseTime)
        {
            if (Context.State == EAIObjectState.EAIOS_FINISHED)
            {
                return 1;
            }
            if (null == Context.transform)
            {
                Context.State = EAIObjectState.EAIOS_FINISHED;
            }
            return 0;
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// Unlike FixedUpdate, a failed validity check returns 1 in the same call that marks the
        /// character finished.
        /// </summary>
        public virtual int Update(float fElpaseTime)
        {
            if (Context.State == EAIObjectState.EAIOS_FINISHED)
            {
                return 1;
            }

            if (false == selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context))
            {
                Context.State = EAIObjectState.EAIOS_FINISHED;
                return 1;
            }

            return 0;
        }

        public abstract void OnAddToSecne(selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.SummonInstAIAddToSceneParam paramters);
        
        /// <summary>
        /// Swaps the held parameter and keeps its reference count balanced. The old parameter is
        /// released before the new one gains a reference, and passing null just drops the old one.
        /// </summary>
        protected void InitAIParam(selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.SummonInstAIAddToSceneParam _param)
        {
            if (m_param != null)
            {
                m_param.ReleaseRef();
            }
            m_param = _param;
            if (m_param != null)
            {
                m_param.AddRef();
            }
        }
        
        /// <summary>
        /// Clearing Context goes through its setter, so _OnRemoveContext runs before the parameter
        /// reference is released.
        /// </summary>
        virtual public void Dispose(bool bShouldRecycle)
        {
            Context = null;
            if (m_param != null)
            {
                m_param.ReleaseRef();
                m_param = null;
            }
        }
        
        public void Clear()
        {
        }


        virtual protected void _OnSetContext(AICharactor context)
        {
        }

        virtual protected void _OnRemoveContext(AICharactor context)
        {
        }
    }
}
