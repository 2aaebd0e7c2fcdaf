/*
 * Plays a knockdown on a character for a BottomDead instant effect and ends it after a fixed time.
 * Enter sets abm from fMaxTime and starts the supplied hit animation. If the hit clip and the
 * "knockdown_3" clip together would outlast that time, both are sped up to fit. Update counts abm
 * down and switches to "knockdown_3" for the final stretch. Disabling asks AbnormalManager to
 * remove the action.
 */
using xGameUtility;
using UnityEngine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 被击倒动作
    /// </summary>
    class HitDownAction : AbnormalActionBase
    {
        protected Transform m_tran;

        public HitDownAction() { }
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
            }
            base.SetContext(context);
            if (Context != null)
            {
                // Caches the transform whenever a context is set; Dispose drops it.
                m_tran = Context.transform;
            }
        }

        public override void Exit()
        {
            base.Exit();
            // The disable is skipped when Update already finished the action, so removal is not
            // requested twice.
            if (Enable)
            {
                Enable = false;
            }
        }

        public override void Dispose()
        {
            m_tran = null;
			base.Dispose();
        }
        public override EBehaviourState Update(float fElpaseTime)
        {
            if (Enable && Context!=null)
            {
                abm -= fElpaseTime;
                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
                
                // Only actors that have a "knockdown_3" clip of positive length get the switch.
                if (Context.animation != null && Context.animation.GetAnimationLength("knockdown_3") > 0.0f)
                {
                    // The clip starts once the remaining time is no longer than its length: with a
                    // 0.8 s clip, it begins when abm drops to 0.8. The IsPlaying check keeps it
                    // from restarting every frame.
                    if (abm <= Context.animation.GetAnimationLength("knockdown_3"))
                    {
                        if (Context.animation.IsPlaying("knockdown_3") == false)
                        {
                            Context.animation.CrossFade("knockdown_3");
                        }
                    }
                }
                return EBehaviourState.Running;
            }
            // Break is returned when disabled or without context.
            return EBehaviourState.Break;
        }

        protected override bool Enable
        {
            get { return base.Enable; }
            set
            {
                base.Enable = value;
                if (!Enable)
                {
                    AbnormalManager.GetInstance().RequestDelAbnormal(Context, this);
                }
            }
        }

        public override bool Enter(LevelUtility.AddAbnormalArgs e)
        {
            if (!base.Enter(e))
            {
                return false;
            }
            var args = e;
            if (args == null)
            {
                return false;
            }
            if (args.instEffect != SkillEffectDataDefine.EInstEffectType.BottomDead)
            {
                return false;
            }
            _ResetMove();
            abm = args.fMaxTime;


            if (args.animName != string.Empty && Context.animation != null)
            {
                // Both the speed adjustment and the hit animation need the supplied clip and
                // "knockdown_3" to exist with positive length; otherwise no animation is started
                // here.
                if (Context.animation.GetAnimationLength("knockdown_3") > 0.0f && Context.animation.GetAnimationLength(args.animName) > 0.0f)
                {
                    float fLen = Context.animation.GetAnimationLength(args.animName) + Context.animation.GetAnimationLength("knockdown_3");
                    if (fLen > args.fMaxTime)
                    {
                        // For example, a 1.2 s hit clip plus a 0.8 s knockdown gives 2.0 s; with
                        // fMaxTime 1.6 both play at speed 1.25. When they already fit, their
                        // speeds are left unchanged.
                        float speed = fLen / args.fMaxTime;
                        Context.animation.SetAnimationSpeed(args.animName, speed);
                        Context.animation.SetAnimationSpeed("knockdown_3", speed);
                    }
                    Context.animation.CrossFade(args.animName);
                }
            }
            Enable = true;
            // Returns true once enabled, so the caller sees a successful Enter.
            return true;
        }



        private void _ResetMove()
        {
            abm = 0f;
        }
        private bool _CheckFinished()
        {
            // Zero or less counts as finished, so an fMaxTime of 0 ends the action on the first
            // Update.
            if (abm > 0f)
            {
                return false;
            }
            return true;
        }
    }
}
