/*
 * Pooled state a character holds while abnormal effects are on it. Entering clears the BeAttacked
 * state flag and raises an event that disables input; exiting sets the flag again. It tracks
 * active effect sources through add and remove events. When no abnormal remains or the character
 * has died, it permits interruption and requests a change to IDLE or DIE. Until then only states
 * with a higher index can interrupt it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorAbnormalStatePool : TPoolClass<CharactorAbnormalState>
    {
        public static CharactorAbnormalState AutoCreate(String strAnimName)
        {

            CharactorAbnormalState res = CharactorAbnormalStatePool.AutoCreate();
            res.SetParam(strAnimName);
            return res;
        }
    }
    public class CharactorAbnormalState : CharactorIdleState
    {
        /// <summary>
        /// Stays false from entry until _OnRemoveAbnormal finds no abnormals left or the character
        /// dead.
        /// </summary>
        protected bool m_bCanInterrupt = false;

        /// <summary>
        /// Active effect sources, each a pair of inst and buff effect; cleared in Dispose.
        /// </summary>
        protected List<AbnormalSource> m_ArgEvents = new List<AbnormalSource>();

        /// <summary>
        /// State to request on leaving: IDLE from OnEnter, switched to DIE when the character is
        /// found dead.
        /// </summary>
        protected ChangeActionArgs curAction = new ChangeActionArgs();

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            m_bCanInterrupt = false;
            m_ArgEvents.Clear();

            if (bShouldRecycle)
            {
                TPoolClass<CharactorAbnormalState>.Recycle(this);
            }
        }

        public void SetParam(String strAnimName)
        {
            // Only forwards to Init; the pool calls this in place of Init.
            base.Init(strAnimName);
         
        }

        /// <summary>
        /// Example: with Index 3, a target of 5 may always interrupt, while a target of 2 or 3 may
        /// interrupt only once m_bCanInterrupt is set.
        /// </summary>
        public override bool CanInterrupt(int iTargetIndex)
        {
            if (iTargetIndex > Index)
            {
                return true;
            }
            return m_bCanInterrupt;
        }
        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            base.OnRemoveContextCallback(context);
        }

        /// <summary>
        /// Skips base.OnEnter and always returns true; the input-disable event is raised even
        /// without a context.
        /// </summary>
        public override bool OnEnter()
        {
            m_bCanInterrupt = false;
            if (m_context != null)
            {
                curAction.actionStatus = (int)CharactorFSMDeclaration.stateDefine.IDLE;
                m_context.SetState((int)CharactorAttributes.EStateType.BeAttacked, false);    
            }
            InputControllEvent inputEvent = TEventArgs<InputControllEvent>.AutoCreate();
            inputEvent.Enable = false;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_context, inputEvent);
            return true;
        }

        public override bool OnExit()
        {

            if (m_context != null)
            {
                m_context.SetState((int)CharactorAttributes.EStateType.BeAttacked, true);
            }
            // Skips base.OnExit and clears m_bRunning here instead.
            m_bRunning = false;
    
            return true;
        }
        private void _OnRemoveAbnormal(System.Object sender, EventArgs e)
        {
            if (m_context == null)
            {
                return;
            }
            DynamicCharactor context = sender as DynamicCharactor;

            if (context == null)
            {
                return;
            }
            if (m_context != context)
            {
                return;
            }
            // Death is checked first, so a dead character requests DIE even while abnormals
            // remain.
            if (!m_context.Alive.Value)
            {
                curAction.actionStatus = (int)CharactorFSMDeclaration.stateDefine.DIE;
            }
            // Either AbnormalManager holds no abnormal for this instance, or the character is
            // dead.
            if (!TSingleton<AbnormalManager>.GetInstance().HaveAbnormal(m_context.InstanceID) ||
                !m_context.Alive.Value)
            {
                m_bCanInterrupt = true;
                //移除之后 马上切换状态
                ChangeActionArgs eventArg = TEventArgs<ChangeActionArgs>.AutoCreate();
                eventArg.actionStatus = curAction.actionStatus;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, eventArg);
            }
        }
        private void _OnAddAbnormal(System.Object sender, EventArgs e)
        {
            if (m_context == null)
            {
                return;
            }

            DynamicCharactor context = sender as DynamicCharactor;

            if(context==null)
            {
                return;
            }
            if(m_context!=context)
            {
                return;
            }

          _AddAbnormal(e);
        }

        private void _AddAbnormal(System.EventArgs e)
        {
            if (m_context == null)
            {
                return;
            }
            AddAbnormalArgs args = e as AddAbnormalArgs;
         
            AbnormalSource source = new AbnormalSource();
            source.instEffect = args.instEffect;
            source.buffEffect = args.buffEffect;
            // Adds the pair only when Contains does not already report it in the list.
            if (!m_ArgEvents.Contains(source))
            {
                m_ArgEvents.Add(source);
            }
        }
        private void _DelAbnormal(EventArgs e)
        {
            if (m_context == null
                || e == null
                || m_ArgEvents == null)
            {
                return;
            }
            RemoveAbnormalArgs arg = e as RemoveAbnormalArgs;

            // Removes only the first source whose inst and buff effects both match; with no match
            // the list is unchanged.
            AbnormalSource found = m_ArgEvents.Find(delegate(AbnormalSource source)
            {
                if (source.instEffect == arg.instEffect
                    && source.buffEffect == arg.buffEffect)
                {
                    return true;
                }
                return false;
            });
            if (found != null)
            {
                m_ArgEvents.Remove(found);
            }
        }

        private bool _CheckAbnormal()
        {
            return true;
        }



    }
}
