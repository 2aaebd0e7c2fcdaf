/*
 * Heals are driven by level events rather than by a direct call. SetContext subscribes this action
 * to the level-wide add and remove abnormal events, and _OnAddAbnormal reacts only to
 * INST_EFFECT_THINKINGHEAL for its own unit: it resets the timers, sets the duration and the tick
 * interval, may switch the duration to the clip length, and then enables the action. While
 * enabled, Update counts the duration down and sends a fixed heal request to CombatStrategy each
 * time the interval fills. Turning the action off, either on timeout or on a matching remove
 * event, asks AbnormalManager to delete it, and Dispose drops both listeners.
 */
using UnityEngine;
using System;
using selneRo;
using xGameData;
using xGameData.SkillEffect;
using static xGameData.SkillEffect.SkillEffectDataDefine;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using xGameEngine;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.Utility;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// Heals its own unit by a fixed amount every m_LoopCDTimer seconds until abm runs out.
    /// </summary>
    internal class ThinkingHealAction : AbnormalActionBase
    {
        protected Transform m_tran;

        private DynamicCharactor m_aCtor = null;

        protected string strAnimtionNanme = string.Empty;

        protected float m_curCDTimer = 0;
        protected float m_LoopCDTimer = 0;
        public ThinkingHealAction()
        {
        }

        public override void SetContext(DynamicCharactor context)
        {
            // The handlers are removed before the context changes, so calling SetContext again
            // does not leave the same handlers registered twice.
            if (null != Context)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
            }

            base.SetContext(context);

            if (null != Context)
            {
                // These are level-wide events, so each handler checks the sender itself and
                // ignores events for other units.
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
                m_tran = Context.transform;
            }
        }

        /// <summary>
        /// This runs only for removal events that target this unit and this effect type.
        /// </summary>
        private void _OnDelAbnormal(object sender, EventArgs e)
        {
            DynamicCharactor Actor = sender as DynamicCharactor;
            if (null == Context || null == Actor || Context != Actor)
                return;
            RemoveAbnormalArgs args = e as RemoveAbnormalArgs;
            if (null == args)
            {
                return;
            }

            if (args.instEffect != EInstEffectType.INST_EFFECT_THINKINGHEAL)
            {
                return;
            }

            // Without this check, a remove event for a heal that is already stopped would call the
            // setter again and send a second delete request.
            if (Enable)
            {
                Enable = false;
            }
        }

        public override void Dispose()
        {
            // Listeners are removed whether or not a context was ever set, which matches the
            // registration done in SetContext.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ADD_ABNORMAL, _OnAddAbnormal);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REMOVE_ABNORMAL, _OnDelAbnormal);
            m_aCtor = null;
            m_tran = null;
            base.Dispose();
        }

        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && null != Context)
            {
                // The countdown runs before the tick, so a tick due on the final frame is lost.
                // For example, abm 3 s, an interval of 1 s and 0.5 s frames give heals on frames 2
                // and 4, and frame 6 reaches 0 and finishes, so there are 2 heals, not 3.
                abm -= fElpaseTime;
                if (_CheckFinished())
                {
                    Enable = false;

                    return EBehaviourState.Finished;
                }
                m_curCDTimer += fElpaseTime;
                // Resetting to zero instead of subtracting drops the overflow, so ticks drift
                // later on long frames. An interval of 0 heals on every frame.
                if (m_curCDTimer >= m_LoopCDTimer)
                {
                    _OnCDtime();
                    m_curCDTimer = 0f;
                }
            }

            // Finished is returned only on the frame the timer runs out; in every other case,
            // including while disabled, the result is Running.
            return EBehaviourState.Running;
        }

        protected override bool Enable
        {
            get
            {
                return base.Enable;
            }
            set
            {
                base.Enable = value;
                // Only switching off has side effects here; setting true changes just the base
                // flag.
                if (!Enable)
                {
                    TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        private void _OnCDtime()
        {
            // The healer, the target, the amount, the cap and the effect ID are all fixed here, so
            // the heal does not scale with the caster.
            HealParam param = new HealParam();
            param.raiser = Context;
            param.healTarget = Context;
            param.healType = HealParam.HealType.HP;
            param.healMethod = HealParam.HealMethod.FIX_VALUE;
            param.healValue = 323;
            param.healMaxValue = 323;
            param.skillEffectId = 323;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);

        }
        private void _OnAddAbnormal(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (null == Context || null == actor || Context != actor)
                return;
            AddAbnormalArgs args = e as AddAbnormalArgs;
            if (null == args)
            {
                return;
            }

            if (args.instEffect != EInstEffectType.INST_EFFECT_THINKINGHEAL)
            {
                return;
            }

            // Clearing the leftover interval progress makes a repeated add start with a full
            // interval before its first heal.
            _ResetMove();
            m_aCtor = actor;
            abm = args.fMaxTime;
            strAnimtionNanme = args.animName;
            // Value1 is given in milliseconds. For example, 1500 gives a heal every 1.5 s.
            m_LoopCDTimer = args.Value1 / 1000f;  //回复时隔时间

            TCharactorFSMController<DynamicCharactor> controller = null;

            // MAIN units use CharactorFSMController and all others use LevelEventFSMController;
            // the controller only decides whether the clip length may replace the duration.
            if (Context.staticData.RoleType == EACTORROLETYPE.MAIN)
            {
                controller = Context.GetController<CharactorFSMController>();
            }
            else
            {
                controller = Context.GetController<LevelEventFSMController>();
            }

            // When the animation exists, its length replaces fMaxTime, so the heal lasts exactly
            // as long as the clip.
            if (null != controller && Context.animation != null && Context.animation.HasAnimation(strAnimtionNanme))
            {
                abm = Context.animation.GetAnimationLength(strAnimtionNanme);
                // The clip is played with false as its second argument, and the duration already
                // equals its length, so the heal and the clip end together.
                Context.animation.Play(strAnimtionNanme, false);
            }

            // Enable is set only after the timers are filled, because Update reads them as soon as
            // it is true.
            Enable = true;
        }

        private void _ResetMove()
        {
            // Enable is left untouched, so a reset in the middle of a run keeps Update active with
            // a duration of 0 until new values are set.
            abm = 0f;
            m_curCDTimer = 0f;
            m_LoopCDTimer = 0f;
        }

        private bool _CheckFinished()
        {
            // A duration of exactly 0 counts as finished, so an fMaxTime of 0 with no matching
            // clip ends on the first Update without any heal.
            if (abm > 0f)
            {
                return false;
            }

            return true;
        }
    }
}
