/*
 * Defines the base type for store tab states and the context object they share. StoreBaseStateView
 * implements xGameUtility's TFSM.TState over StoreStateContext. A state machine passes the context
 * in through SetContext, and states read it back through Contex. Every hook defaults to permissive
 * results, and subclasses supply FixedUpdate, Update and a fixed Index.
 */
using System;
using UnityEngine;

using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStrategy;
using selneRo.GameLogic.GameHallLogic;

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript;

namespace selneRo.Project.Assets.Scripts.GameStates.StoreState
{
    /// <summary>
    /// Declares no members; states receive it only through SetContext.
    /// </summary>
    public class StoreStateContext
    {
         
    }

    public abstract class StoreBaseStateView : xGameUtility.IClear, xGameUtility.IDisposable2, xGameUtility.TFSM.TState<StoreStateContext>
    {
        private StoreStateContext m_context;

        public StoreStateContext Contex
        {
           // Returns null until SetContext has been called.
           get { return m_context; }
        }

        public abstract void FixedUpdate(float fElapseTime);

        /// <summary>
        /// By default a state allows both normal and forced interruption for any target index, and
        /// TryChange also returns true.
        /// </summary>
        public virtual bool CanInterrupt(int iTargetIndex)
        {
            return true;
        }

        public virtual bool CanForceInterrupt(int iTargetIndex)
        {
            return true;
        }

        public virtual bool OnEnter()
        {
            return true;
        }

        public virtual bool OnExit()
        {
            return true;
        }

        public virtual void Reset()
        {
            
        }

        public virtual void Dispose(bool bShouldRecycle)
        {
            
        }

        public void Clear()
        {
            
        }

        public void SetContext(StoreStateContext context)
        {
            m_context = context;
        }

        public virtual bool TryChange()
        {
            return true;
        }

        /// <summary>
        /// Each tab subclass returns a constant from this getter and ignores its setter.
        /// </summary>
        public abstract int Index { get; set; }

        public abstract int Update(float fElapseTime);
    }
}
