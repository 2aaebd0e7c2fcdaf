using System;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Adds a shield carrying the value of param 0 as its third argument. The shield is removed by
    /// buff id when the duration expires or the buff is stopped.
    /// </summary>
    public class BuffBaseAction33 : DynamicActorBuff
    {
        private int m_fMinHp = 0;

        public BuffBaseAction33()
        { 
        
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                // Stop also calls RemoveShieldByID, so the shield is removed on every stop path.
                Context.RemoveShieldByID(Data.ID);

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
            m_fMinHp = Data.GetParam(0);

            // The shield is tagged with Data.ID, and RemoveShieldByID uses that tag to find it
            // again.
            Context.ShielD.Value.AddData(new Shield(0, 0, m_fMinHp,
                EDamageType.ALL_DAMAGE, EDamageSourceType.EDST_MAX, Data.ID));

            return true;
        }

        public override void Stop()
        {
            // Stop runs again after base.Stop has cleared Context (the pool stops a buff it takes
            // back), so the shield is only removed while Context is set.
            if (Context != null)
            {
                Context.RemoveShieldByID(Data.ID);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction33();
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fMinHp = 0;
        }

        private void _Reset()
        {
            m_fCurLastTime = 0f;
            m_fMinHp = 0;
        }
    }
}
