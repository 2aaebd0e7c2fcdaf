/*
 * Extends its own duration based on the stack count of another buff on the carrier. Start reads
 * the watched buff ID from parameter 1 and takes the Overlay of the first matching instance. It
 * then adds that count times parameter 2, in milliseconds, to m_param.fLastedTime. After that the
 * buff expires like any other timed buff.
 */
#region Using Directives

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// 根据其他Buff层数，改变自己持续时间(满足条件x叠罗刹)
    /// </summary>
    public class BuffBaseAction7 : DynamicActorBuff
    {
        private float m_fCurCD;
        private int m_buffid;
        private int m_BufforTaglayer;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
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
            _Reset();
            m_buffid = Data.GetParam(1);
            _GetBuffLayer(m_buffid);
            // Example: 3 stacks and parameter 2 of 500 add 1.5 seconds. A lasted time of 0, which
            // normally means no expiry, becomes finite whenever the added amount is positive.
            m_param.fLastedTime += m_BufforTaglayer * Data.GetParam(2) / 1000f;

            return true;
        }
        public override void Stop()
        {

            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction7();
        }

        /// <summary>
        /// Stores the stack count in m_BufforTaglayer and returns it. Only the first matching
        /// instance is read; if the carrier is invalid or no enumerator comes back, it returns 0
        /// and the field stays 0.
        /// </summary>
        private int _GetBuffLayer(int id)
        {

            if (!Context.IsValid())
            {
                return 0;
            }
            var enumerator = Generic.Assets.Scripts.GameLogic.Buff.Action.CharactorBuffActionMgr.GetInstance().GetCharactorEffectByID(Context.InstanceID, m_buffid);
            if (enumerator == null)
            {

                return 0;
            }
            if (enumerator.MoveNext())
            {
                m_BufforTaglayer = (enumerator.Current as DynamicActorBuff).Overlay;
            }
            return m_BufforTaglayer;
        }

        private void _Reset()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
            m_BufforTaglayer = 0;
            m_buffid = 0;
        }

        /// <summary>
        /// Clears the stack count and watched ID without recomputing them, so a restart does not
        /// extend the duration again.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0;
            m_BufforTaglayer = 0;
            m_buffid = 0;
        }
    }
}
