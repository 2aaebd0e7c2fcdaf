using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// A buff type this client has no effect of its own for: the buff lasts for its duration, or
    /// until it is stopped when the duration is 0 or less, or until one of the interrupts its data
    /// selects; meanwhile it shows the looping effects of its data if the duration is not 0, and it
    /// plays its end effects when it stops.
    /// </summary>
    public abstract class DurationActorBuff : DynamicActorBuff
    {
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            m_fCurLastTime = 0f;
            return true;
        }
    }
}
