/*
 * Turns off the buffed character's airborne state flag when started and sets it back to true when
 * the buff stops, expires, or is found inactive in Update. Update counts elapsed time, and a
 * positive lasting time ends the buff.
 */
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.SkillEffect;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction17 : DynamicActorBuff
    {
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
                // Sets the flag back on every frame the buff is inactive, not just once.
                Context.SetState((int)CharactorState.CS_AIRBORNE, true);
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f
                && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                // Restored before the base update handles the stop state.
                Context.SetState((int)CharactorState.CS_AIRBORNE, true);
                base.Update(fElpaseTime);
                return;
            }
        }

        public override void Stop()
        {
            // The null check lets Stop run when no character is attached.
            if (Context != null)
            {
                Context.SetState((int)CharactorState.CS_AIRBORNE, true);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction17();
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
        
            _Reset();
            // Applied after _Reset, so a reused instance starts again with zero elapsed time.
            Context.SetState((int)CharactorState.CS_AIRBORNE, false);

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
