/*
 * Puts an actor into the lethargy buff state for fMaxTime seconds. Enter checks the args, plays
 * the buff's animation and clears the AbnormalSuper, AbnormalStop and AbnormalMove state flags,
 * after which Update counts abm down to zero. Any damage event whose defender is this actor ends
 * the state early, through the listener that SetContext registers. Leaving the state, by timeout,
 * damage or Exit, sets those three flags back, cross-fades to "walk" if the actor is alive and
 * asks AbnormalManager to remove the action. SetParam can shorten the duration using the actor's
 * defuplevel value.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    using System;
    using ConcreteCharactor;
    using DataManager;
    using GameLogic.Helper;
    using xGameUtility;
    using LevelScript;
    using LevelScript.LevelUtility;
    using UnityEngine;
    using xGameData.SkillEffect;

    internal class LethargyAction : AbnormalActionBase
    {
        protected Transform m_tran;
        /// <summary>
        /// Context captured in Enter; its Alive value decides whether leaving the state plays
        /// "walk".
        /// </summary>
        DynamicCharactor m_aCtor;

        /// <summary>
        /// Moves the damage listener from the old context to the new one, so the subscription
        /// follows the current context.
        /// </summary>
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);
            }
            base.SetContext(context);

            if (Context != null)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);

                m_tran = Context.transform;
            }
        }

        public override void Exit()
        {
            base.Exit();

            if (Enable)
            {
                Enable = false;
            }
        }

        public override void Dispose()
        {
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE,  _OnDamageEvent);
            m_aCtor = null;
            m_tran = null;
            base.Dispose();
        }

        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context != null)
            {
                abm -= fElpaseTime;

                // Finishes as soon as abm is zero or below.
                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                else
                {
                    return EBehaviourState.Running;
                }
            }

            return EBehaviourState.Break;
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
                // Undoes the three flags that Enter cleared, in the same order.
                if (!Enable)
                {
                    //恢复普通状态
                    if (m_aCtor.Alive.Value && Context.animation != null)
                    {
                        Context.animation.CrossFade("walk");
                    }
                    Context.SetState((int)_EActorState.AbnormalSuper, true);
                    Context.SetState((int)_EActorState.AbnormalStop, true);
                    Context.SetState((int)_EActorState.AbnormalMove, true);
                    xGameUtility.TSingleton<AbnormalManager>.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        private void _OnDamageEvent(object sender, EventArgs e)
        {
            DynamicCharactor charactor = sender as DynamicCharactor;

            if (charactor == null || charactor != Context || Context == null)
            {
                return;
            }

            if (!Enable)
            {
                return;
            }

            DamageInfo damageInfo = e as DamageInfo;
            if (damageInfo == null)
            {
                return;
            }

            // Any damage aimed at this actor wakes it, whatever the amount or the attacker.
            if (damageInfo.iDefencerID == Context.InstanceID)
            {
                Enable = false;
            }
        }

        public override bool Enter(AddAbnormalArgs e)
        {
            if (!base.Enter(e))
            {
                return false;
            }
            bool b = true;
            // Enter is refused when the Invincible state flag reads false.
            Context.GetState((int)_EActorState.Invincible, out b);
            if (!b)
            {
                return false;
            }
            AddAbnormalArgs buffEffectArgs = e;
            if (buffEffectArgs == null)
            {
                return false;
            }

            if (buffEffectArgs.buffEffect != SkillEffectDataDefine.EBuffEffectType.BuffEffect_Lethargy)
            {
                return false;
            }

            _ResetMove();

            m_aCtor = Context;

            // Countdown starts from the buff's fMaxTime and may then be rescaled by SetParam.
            abm = buffEffectArgs.fMaxTime;

            if (buffEffectArgs.animName != string.Empty && Context.animation != null)
            {
                Context.animation.CrossFade(buffEffectArgs.animName);
            }
    
            //增加无敌状态屏蔽状态位
            Context.SetState((int)_EActorState.AbnormalSuper,false);
            Context.SetState((int)_EActorState.AbnormalStop, false);
            Context.SetState((int)_EActorState.AbnormalMove, false);

            // Set last, after the flags are cleared, so the action is live only when fully set up.
            Enable = true;

            return true;
        }

        public override void SetParam()
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            int n;
            Context.DynamicData.GetValue((int)EDynamicPropertyID.defuplevel, out n);
            // Scales whatever abm holds, so it only matters after Enter has set it; e.g. abm 3 and
            // n 40 gives 0.6 * 3 = 1.8 s, while n of 100 or more gives the 0.1 s floor.
            abm = Mathf.Max((100 - n) / 100.0f * abm, 0.1f);
        }

        private void _ResetMove()
        {
            abm = 0.0f;
        }

        private bool _CheckFinished()
        {
            if (abm > 0)
            {
                return false;
            }
            return true;
        }
    }
}
