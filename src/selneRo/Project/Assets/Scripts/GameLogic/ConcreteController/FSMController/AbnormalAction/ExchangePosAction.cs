/*
 * Swaps the character's position with its current enemy as soon as an ExchangePos effect enters,
 * then holds the action for a fixed time before releasing it. Enter refuses anything other than
 * that effect, an actor for which IsPhysics is false, or an actor without an enemy. Update counts
 * abm down, and once it reaches zero, disabling stops the actor's velocity and asks
 * AbnormalManager to remove the action.
 */
using xGameUtility;
using UnityEngine;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// 交换位置动作
    /// </summary>
    class ExchangePosAction : AbnormalActionBase
    {
        public ExchangePosAction() { }
        public override void SetContext(DynamicCharactor context)
        {
            if (Context != null)
            {
            }
            base.SetContext(context);
            if (Context != null)
            {
            }
        }

        public override void Dispose()
        {
			base.Dispose();
        }

        /// <summary>
        ///     更新
        /// </summary>
        public override EBehaviourState Update(float fElpaseTime)
        {
            // Update returns Running both while the timer runs and when the action is disabled or
            // has no context; only the frame that reaches zero reports Finished.
            if (Enable && Context!=null)
            {
                abm -= fElpaseTime;
                
                if (_CheckFinished())
                {
                    Enable = false;
                    return EBehaviourState.Finished;
                }
            }
            return EBehaviourState.Running;
        }

        protected override bool Enable
        {
            get { return base.Enable; }
            set
            {
                base.Enable = value;
                // Velocity is zeroed before removal so the actor does not keep drifting after the
                // swap.
                if (!Enable)
                {
                    Context.SetVelocity(UnityEngine.Vector3.zero);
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
            if (args.instEffect != xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.ExchangePos)
            {
                return false;
            }

            if (!Context.IsPhysics())
            {
                return false;
            }
            // Without a current enemy there is nothing to swap with, so the effect is refused
            // before any state is touched.
            if (Context.CurrentEnemy == null)
            {
                return false;
            }
            _ResetMove();

            Vector3 srcPos = Context.transform.position;
            // fMaxTime is used as it arrives, with no millisecond conversion, and Update subtracts
            // frame time from it directly.
            abm = args.fMaxTime;
            
            // Needs a non-null CurrentEnemy; Enter checks it above. Both transforms are set
            // directly, so the swap happens within a single frame.
            Context.transform.position = Context.CurrentEnemy.transform.position;
            Context.CurrentEnemy.transform.position = srcPos;

            if (args.animName != string.Empty)
            {
                if (Context.animation != null)
                {
                    Context.animation.CrossFade(args.animName);
                }
            }
           
            Enable = true;
            return true;
        }

        public override void Exit()
        {
            base.Exit();
            // The disable is skipped when Update already ended the action, so removal is not
            // requested twice.
            if (Enable)
            {
                Enable = false;
            }
        }

        #region Helper

        private void _ResetMove()
        {
            Context.SetVelocity(UnityEngine.Vector3.zero);
            abm = 0f;
        }


        private bool _CheckFinished()
        {
            // A zero or negative remainder counts as finished, so an fMaxTime of zero ends the
            // action on the first Update.
            if (abm > 0f)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
