/*
 * Ties a timed, animation-driven abnormal state to one actor. SetContext subscribes to the level's
 * add- and remove-abnormal events, and the base Enter raises the add event for Context with the
 * cloned args. _OnAddAbnormal reacts only to that actor and the ESKILL_USEDIASKILL effect: it sets
 * the duration, plays the named animation if present, and enables the action. Update counts the
 * duration down while enabled and reports Finished when it reaches zero, and a matching remove
 * event disables it early.
 */
using System;
using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;
using xGameData.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 附身
    /// </summary>
    class AbnormalSkillAction : AbnormalActionBase
    {
        //被攻击的角色
        protected Transform m_tran;
        //特效时间
        protected float m_time;
        protected string strAnimtionNanme = string.Empty;
        private DynamicCharactor m_aCtor;

        public AbnormalSkillAction()
        {
       
        }

        /// <summary>
        /// The old handlers are removed first, so calling SetContext again does not register them a
        /// second time.
        /// </summary>
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
            }
            base.SetContext(context);
            if (Context != null)
            { 
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
                LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
                // The transform is cached only when the base class accepted the context, that is
                // when the actor is alive.
                m_tran = Context.transform;
            }    
        }

        /// <summary>
        /// The handler hears every actor's events, so it returns unless the sender is this action's
        /// own Context and the args are RemoveAbnormalArgs for ESKILL_USEDIASKILL.
        /// </summary>
        private void _OnDelAbnormal(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (Context == null || actor == null || Context != actor)
            {
                return;
            }
            RemoveAbnormalArgs attr = e as RemoveAbnormalArgs;
            if (attr == null)
            {
                return;
            }
            if (attr.instEffect != SkillEffectDataDefine.EInstEffectType.ESKILL_USEDIASKILL)
            {
                return;
            }

            // Setting Enable to false runs the setter's clean-up, so it is only done when the
            // action is still enabled.
            if (Enable)
            {
                Enable = false;
            }
        }

        /// <summary>
        /// Both handlers are removed even if SetContext never added them.
        /// </summary>
        public override void Dispose()
        {
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
            LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
            m_aCtor = null;
            m_tran = null;
            base.Dispose();
        }

       
        /// <summary>
        /// The action keeps returning Running while it is disabled, so the manager never removes it
        /// until it is enabled and its time runs out.
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context != null)
            {
                // m_time counts down to zero or below. For example 1.0 minus 0.4 at each of 3
                // frames gives -0.2, which finishes on the third frame.
                m_time -= fElpaseTime;
                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                
            }
            return EBehaviourState.Running;
        }

        /// <summary>
        /// The setter always stores the value first; the clean-up below runs only when the new
        /// value is false.
        /// </summary>
        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                if (!Enable)
                {
                    // m_aCtor is only set in _OnAddAbnormal; turning Enable off before that, or
                    // after Dispose, dereferences null.
                    if (m_aCtor.Alive.Value)
                    {
                     
                    }
                    // This passes Context and the action itself to the manager's delete request.
                    AbnormalManager.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        /// <summary>
        /// The add event raised by the base Enter arrives here, and SetContext has already
        /// subscribed by the time the manager calls Enter.
        /// </summary>
        private void _OnAddAbnormal(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (Context == null || actor == null || Context != actor)
            {
                return;
            }
            AddAbnormalArgs attr = e as AddAbnormalArgs;
            if (attr == null)
            {
                return;
            }
            if (attr.instEffect != SkillEffectDataDefine.EInstEffectType.ESKILL_USEDIASKILL)
            {
                return;
            }
            // The old countdown is cleared before the new duration is read, so a repeated add
            // event starts the timer over.
            _ResetMove();
            m_aCtor = actor;
            m_time = attr.fMaxTime;
            strAnimtionNanme = attr.animName;

            TCharactorFSMController<DynamicCharactor> con = null;
            // Players are driven by CharactorFSMController and all other role types by
            // LevelEventFSMController; with neither controller the animation is skipped and
            // fMaxTime stays.
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EACTORROLETYPE_PLAYER)
            {
                con = Context.GetController<CharactorFSMController>();
            }
            else
            {
                con = Context.GetController<LevelEventFSMController>();
            }

            // When the animation exists, its length replaces fMaxTime as the duration.
            if (con != null && Context.animation != null && Context.animation.HasAnimation(strAnimtionNanme))
            {
                m_time = Context.animation.GetAnimationLength(strAnimtionNanme);
                Context.animation.Play(strAnimtionNanme, false);
            }
            // Update only counts down from here on, so until this event arrives the action stays
            // Running.
            Enable = true;
        }

        private void _ResetMove()
        {
            m_time = 0;
        }

        /// <summary>
        /// Zero counts as finished, so an fMaxTime of 0 ends the action on its first enabled
        /// Update.
        /// </summary>
        private bool _CheckFinished()
        {
            if (m_time > 0)
            {
                return false;
            }
            return true;
        }
    }
}
