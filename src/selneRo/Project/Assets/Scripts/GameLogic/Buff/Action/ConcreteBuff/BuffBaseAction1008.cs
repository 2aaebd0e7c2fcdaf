#region Class Comment
/********************************************************************
**	Desc： BuffBaseAction1008	淡出目标并关闭其若干状态（3001等），结束时恢复
*********************************************************************/
#endregion

using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// While running, sets the owner's ShaderColorMask to 2, stops its animation and switches off
    /// seven numbered states. Stop switches the same states back on and sets the mask to 0. Update
    /// keeps state 3001 off for the whole duration and ends the buff once fLastedTime, if positive,
    /// has passed.
    /// </summary>
    public class BuffBaseAction1008 : DynamicActorBuff
    {
        //	参数：无
        private UnityEngine.Renderer[]	m_renders;	
	    private UnityEngine.Material[]	m_ghostMats;	
	    private UnityEngine.Material[]	m_orgMats;	

        public BuffBaseAction1008()
        {
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            //延续时间
            m_fCurLastTime += fElpaseTime;
            // The reported value is used only when GetState returns true. If state 3001 reads as
            // on, it is forced off again on every update while the buff lasts.
            bool isOpen = true;
            if (Context.GetState(3001, out isOpen))
            {
                if (isOpen) {

                    Context.SetState(3001, false);
                }

            }

            // Zero or negative fLastedTime means the buff lasts until it is stopped from outside.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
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
            // Stop sets this mask back to 0.
            Context.ShaderColorMask = 2;

            _Reset();
            if (null != Context.animation)
            {
                Context.animation.Stop();
            }

            // These are the same seven states that Stop sets back to true. A state added here
            // needs the matching call there.
            Context.SetState(3019, false);
            Context.SetState(3008, false);
            Context.SetState(3001, false);
            Context.SetState(3011, false);
            Context.SetState(3025, false);
            Context.SetState(3022, false);
            Context.SetState(3026, false);
            return true;
        }

        public override void Stop()
        {
            if (Context != null)
            {
                // The states are set to true whatever their values were before Start.
                Context.ShaderColorMask = 0;
                Context.SetState(3019, true);
                Context.SetState(3008, true);
                Context.SetState(3001, true);
                Context.SetState(3011, true);
                Context.SetState(3022, true);
                Context.SetState(3025, true);
                Context.SetState(3026, true);
                Context.ShaderColorMask = 0;
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1008();
        }

        void _Reset()
        {
            m_fCurLastTime = 0;
        }    

        /// <summary>
        /// Restart only resets the elapsed time. A restarted buff runs its full duration again
        /// without repeating Start's state changes.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;
        }
    }
}
