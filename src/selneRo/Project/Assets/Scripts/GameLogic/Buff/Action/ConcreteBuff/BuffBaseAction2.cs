/*
 * Deals periodic damage to the buffed character. Each time the cooldown counter reaches the
 * configured CD time, it builds a DamageInfo with the buff's creator as attacker and the buffed
 * character as defender and requests it through the combat strategy. This repeats until a positive
 * lasting time expires.
 */
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.SkillEffect;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    class BuffBaseAction2 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last tick; leftover time beyond the CD is dropped when it is reset.
        /// </summary>
        private float m_fCurCD;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_UNACTIVE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f
                && m_fCurLastTime >= m_param.fLastedTime)
            {
                // Expiry is checked before the tick, so a frame that reaches both fires no final
                // tick.
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;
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

            return true;
        }

        public override void Stop()
        {
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction2();
        }

        /// <summary>
        /// Marked as skill damage, with this buff's data ID as source and the creator's skill ID,
        /// so the hit is credited to the creator's team and ID.
        /// </summary>
        private void _OnCDTime()
        {
            var damage = TEventArgs<DamageInfo>.AutoCreate();
            damage.eAttackerType = (int)CreatorType;
            damage.iAttackID = CreatorID;
            damage.iAttackTeamID = CreatorTeam;
            damage.eDefencerType = (int)Context.staticData.RoleType;
            damage.eSourceType = EDamageSourceType.EDST_SKILL;
            damage.iSourceSkillID = m_param.CreatorSkillID;
            damage.iSourceID = Data.ID;
            damage.iDefencerTeamID = Context.TeamID;
            damage.iDefencerID = Context.InstanceID;
            damage.eSourceIDType = EDamageType.AP_DAMAGE;

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(damage);
        }

        private void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0f;
        }

        protected override void _Restart()
        {
            // Resets only the lasting time; cooldown progress carries over.
            m_fCurLastTime = 0f;
        }
    }
}
