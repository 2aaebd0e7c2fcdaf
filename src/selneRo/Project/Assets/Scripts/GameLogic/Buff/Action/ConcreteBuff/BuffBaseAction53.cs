/*
 * Hides the carrier's model for the buff's duration by clearing the BE_MODEL_ACTIVE state. Start
 * clears it at once. Update clears it again on any frame where it has been turned back on. Expiry
 * and Stop both set it back to true.
 */
#region Using Directives

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using xGameEngine.FX;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// BUFF动作-解除怪物模型
    /// </summary>
    public class BuffBaseAction53 : DynamicActorBuff
    {
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            // If GetState cannot read the state, Update returns early, and the expiry check is
            // skipped for this frame.
            bool bActive = true;
            if (Context == null)
            {
                return;
            }
            if (!Context.GetState((int)EActorStateAttr.BE_MODEL_ACTIVE, out bActive))
            {
                return;
            }
            // Re-hides the model whenever something else has turned it back on during the buff.
            if (bActive)
            {
                Context.SetState((int)EActorStateAttr.BE_MODEL_ACTIVE, false);
            }

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                // The model is shown again before base.Update handles the stop.
                Context.SetState((int)EActorStateAttr.BE_MODEL_ACTIVE, true);
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
            //是否现在角色
            Context.SetState((int)EActorStateAttr.BE_MODEL_ACTIVE, false);
            return true;
        }


        public override void Stop()
        {
            _Reset();
            // Unlike Start, Stop checks Context for null before restoring the model.
            if (Context != null)
            {
                Context.SetState((int)EActorStateAttr.BE_MODEL_ACTIVE, true);
            }
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction53();
        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
        }

        /// <summary>
        /// Only the timer restarts; the model stays hidden.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;
        }
    }
}
