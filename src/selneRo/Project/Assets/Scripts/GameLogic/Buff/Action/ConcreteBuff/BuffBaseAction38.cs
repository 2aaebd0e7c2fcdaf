/*
 * Keeps actor state 3021 true while the buff runs. Start sets the state, and Update clears it when
 * the duration ends or whenever the buff's state reads EBS_NONE. Stop itself does not touch 3021.
 */
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction38 : DynamicActorBuff
    {
        public BuffBaseAction38()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            // Clears 3021 on every frame spent in EBS_NONE, however the buff ended.
            if (State == BuffState.EBS_NONE)
            {
                Context.SetState(3021, false);
                return;
            }


            m_fCurLastTime += fElpaseTime;

            // With fLastedTime 4, the state clears on the frame where the summed time reaches 4. A
            // zero or negative value keeps the state set until the buff reads EBS_NONE.
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;

                Context.SetState(3021, false);
                base.Update(fElpaseTime);
                return;
            }
        }

        public override void Stop()
        {

            _Reset();
            base.Stop();

        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction38();
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            _Reset();
            Context.SetState(3021, true);
               
            return true;
        }

        private void _Reset()
        {
            m_fCurLastTime = 0f;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }

  
    }
}
