/*
 * Deals periodic magic damage to the owner on behalf of the buff's creator. Start looks up the
 * creator and fills one DamageInfo with the attacker, defender, source and damage types. Update
 * advances the duration and the cooldown, and each time the cooldown fills, _OnCDTime checks that
 * the creator and the target still exist and sends that same DamageInfo to CombatStrategy. The
 * buff stops when its duration ends or when either party can no longer be found.
 */
using System;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //普通魔法伤害持续时间跳血

    public class BuffBaseAction26 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last tick, set back to 0 by each tick and by _Reset.
        /// </summary>
        private float m_fCurCD = 0.0f;
        /// <summary>
        /// Allocated once per instance. Each Start overwrites its fields, and every tick passes
        /// this same object.
        /// </summary>
        private selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DamageInfo m_DamageParam = new selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.DamageInfo();

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            // With fLastedTime 0 or less the buff never expires by time.
            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            // With fCDTime 1 and frames of 0.4 seconds, the counter reads 0.4, 0.8, 1.2, so the
            // tick fires on the third frame and the extra 0.2 is dropped by the reset to 0. An
            // fCDTime of 0 or less ticks on every frame.
            m_fCurCD += fElpaseTime;
            // The first tick lands only after one full fCDTime, because the cooldown starts at 0.
            if (m_fCurCD >= m_param.fCDTime)
            {
                _OnCDTime();
                m_fCurCD = 0.0f;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();

            // Start fails if the creator no longer exists, so the buff is not applied.
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);

            if (attacker == null)
                return false;

            // The damage request is built once here and reused for every tick. Ids and teams are
            // fixed at start.
            m_DamageParam.eDefencerType = (int)Context.staticData.RoleType;
            m_DamageParam.eAttackerType = (int)attacker.staticData.RoleType;
            m_DamageParam.iSourceSkillID = m_param.CreatorSkillID;
            m_DamageParam.iSourceID = Data.ID;

            m_DamageParam.iAttackID = attacker.InstanceID;
            m_DamageParam.iAttackTeamID = attacker.TeamID;

            m_DamageParam.iDefencerID = Context.InstanceID;
            m_DamageParam.iDefencerTeamID = Context.TeamID;

            m_DamageParam.eSourceType = LevelUtility.EDamageSourceType.EDST_SKILL;
            // Damage is sent as AP damage from a skill, tagged with this buff's data id and the
            // creator's skill id.
            m_DamageParam.eSourceIDType = LevelUtility.EDamageType.AP_DAMAGE;


            return true;
        }


        public override void Stop()
        {
            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
             return new BuffBaseAction26();
        }

       

        private void _OnCDTime()
        {
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);

            if (attacker == null)
            {
                // A vanished creator or target ends the buff.
                State = BuffState.EBS_STOP;
                return;
            }

            // The target is looked up by m_param.TargetID rather than taken from Context, and this
            // happens again on every tick.
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.TargetID);

            if (defencer == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            // A dead target only skips the tick. The buff keeps running until its duration ends.
            if (!defencer.Alive.Value)
                return;

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(m_DamageParam);
        }

        /// <summary>
        /// Called by both Start and Stop. It zeroes both timers, so a fresh start waits a full
        /// fCDTime before its first tick.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0.0f;
            m_fCurLastTime = 0.0f;
        }

        /// <summary>
        /// Restart rewinds only the duration. The cooldown keeps its progress, so the timing of the
        /// next tick does not change.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }
    }
}
