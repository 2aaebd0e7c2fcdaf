/*
 * Periodically applies an absorb effect from the buff's creator to the buffed character. Start
 * looks up the creator by ID and fails if it is not found. Update then calls
 * AbsorbInstEffectCmd.AbsorbTargetValue each time the cooldown counter reaches the configured CD
 * time, until a positive lasting time runs out.
 */
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction19 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last tick; it is set to zero after each tick, so any leftover time is
        /// dropped.
        /// </summary>
        private float m_fCurCD;

        /// <summary>
        /// Looked up once in Start and cleared by _Reset.
        /// </summary>
        private DynamicCharactor m_attacker;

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
                return;
            }

            m_fCurCD += fElpaseTime;
            // Expiry is checked first, so a frame that reaches both fires no tick. With a CD of 1
            // and 0.4-second frames, ticks land at 1.2 and 2.4 seconds, because the overflow is
            // discarded.
            if (m_fCurCD >= m_param.fCDTime)
            {
                _OnCDTime();

                m_fCurCD = 0f;
             }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            _Reset();

            m_attacker = DynamicCharactorMgr.GetInstance().FindCharactor(CreatorID);
            if (m_attacker == null)
            {
                return false;
            }


            return true;
        }

        public override void Stop()
        {
            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction19();
        }

        private void _OnCDTime()
        {
            if (m_attacker != null)
            {
                AbsorbInstEffectCmd.AbsorbTargetValue(m_attacker, Context, Data);
            }
        }

        private void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0f;
            m_attacker = null;
        }

        protected override void _Restart()
        {
            // Resets only the lasting time; cooldown progress and the creator are kept.
            m_fCurLastTime = 0f;
        }
    }
}
