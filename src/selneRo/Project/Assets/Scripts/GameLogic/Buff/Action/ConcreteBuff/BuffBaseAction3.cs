/*
 * Deals periodic real damage to the buffed actor. Each time the tick counter reaches fCDTime,
 * _OnCDTime sends a damage request to CombatStrategy with the buff's creator as attacker and
 * Context as defender. Timers are cleared in Start and Stop. Expiry is checked before the tick on
 * each frame.
 */
using UnityEngine;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction3 : DynamicActorBuff
    {
        private float m_fCurCD = 0f;

        public BuffBaseAction3()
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
            // Expiry comes before the tick. With fLastedTime 3, fCDTime 1 and one-second frames,
            // ticks land at 1 s and 2 s, and the frame that reaches 3 s stops the buff instead of
            // dealing damage.
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;

            if (m_fCurCD >= m_param.fCDTime)
            {
                _OnCDTime();
                // The counter is set to 0 rather than reduced by fCDTime, so overshoot is dropped
                // and ticks slip later on uneven frames.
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

            return true;
        }

        public override void Stop()
        {
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction3();
        }


        private void _OnCDTime()
        {
            // The request names the buff data id and the creator's skill as its source, and
            // identifies the defender by Context's team and instance id.
            DamageInfo info = TEventArgs<DamageInfo>.AutoCreate();
            info.eAttackerType = (int)CreatorType;
            info.iAttackID = CreatorID;
            info.iAttackTeamID = CreatorTeam;
            info.eDefencerType = (int)Context.staticData.RoleType;
            info.eSourceType = EDamageSourceType.EDST_SKILL;
            info.iSourceSkillID = m_param.CreatorSkillID;
            info.iSourceID = Data.ID;
            info.iDefencerTeamID = Context.TeamID;
            info.iDefencerID = Context.InstanceID;
            info.eSourceIDType = EDamageType.REAL_DAMAGE;
            TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
        }
        private void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0f;
        }
        protected override void _Restart()
        {
            // Only the duration clock restarts, so the tick counter carries on across a restart.
            m_fCurLastTime = 0;
        }
    }
}
