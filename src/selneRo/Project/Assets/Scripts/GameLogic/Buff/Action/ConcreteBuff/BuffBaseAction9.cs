/*
 * Roots the carrier in place. Start sets the rigidbody constraints to FreezeAll and BE_INST_BUSY
 * to false, then listens for changes to BE_ACTOR_CONTROLLER. When that state turns false, the buff
 * marks itself stopped. On expiry or stop, Update restores FreezeRotation and sets busy back to
 * true. _SetState does nothing while the carrier is dead.
 */
#region Using Directives

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// BUFF动作-限制控制
    /// </summary>
    public class BuffBaseAction9 : DynamicActorBuff
    {
        private float m_fCurCD;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            // With no carrier the buff only marks itself stopped; there is nothing to restore.
            if (Context == null)
            {
                State = BuffState.EBS_STOP; ;
                return;
            }
            if (State == BuffState.EBS_STOP)
            {
                // A stop set elsewhere, such as by the controller listener, is turned into the
                // constraint and busy restore here on the next Update.
                _SetState(false);
                return;
            }
            m_fCurLastTime += fElpaseTime;

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                _SetState(false);
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }


            m_fCurCD += fElpaseTime;
            if (m_fCurCD >= m_param.fCDTime)
            {
                m_fCurCD = 0;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            bool active = true;
            // Refuses to start when the controller state already reads false.
            Context.GetState((int)EActorStateAttr.BE_ACTOR_CONTROLLER, out active);
            if (active == false)
            {
                return false;//已控制状态不释放
            }
            _Reset();
            _SetState(true);
            // Removed again in Stop, which also runs when Context is null.
            Context.AddStateChangeListener((int)EActorStateAttr.BE_ACTOR_CONTROLLER, _OnControllerChanged);
            return true;
        }

        public override void Stop()
        {
            if (Context != null)
            {
                Context.RemoveStateChangeListener((int)EActorStateAttr.BE_ACTOR_CONTROLLER, _OnControllerChanged);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction9();
        }

        protected void _OnControllerChanged(bool bCur, bool bLast)
        {
            // Only marks the buff stopped; the restore happens in the next Update.
            if (!bCur)
            {
                State = BuffState.EBS_STOP;
            }
        }

        /// <summary>
        /// True applies FreezeAll with busy false; false applies FreezeRotation with busy true.
        /// </summary>
        private void _SetState(bool start)
        {

            if (!Context.Alive.Value)
            {
                return;
            }


            if (!start)
            {
                Context.SetConstraint(RigidbodyConstraints.FreezeRotation);
                Context.SetState((int)EActorStateAttr.BE_INST_BUSY, true);
            }
            else
            {
                Context.SetConstraint(RigidbodyConstraints.FreezeAll);
                if (Context.Alive.Value)
                {
                    Context.SetState((int)EActorStateAttr.BE_INST_BUSY, false);
                }

            }
        }

        private void _Reset()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
        }
    }
}
