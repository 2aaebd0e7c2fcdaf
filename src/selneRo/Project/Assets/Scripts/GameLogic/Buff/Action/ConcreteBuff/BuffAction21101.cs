/*
 * Provides a command that turns a skill effect into one buff per target through
 * CharactorBuffActionMgr, plus a periodic self-heal buff. The heal is checked each time its CD
 * timer reaches fCDTime. It fires only if the owner has neither dealt nor taken damage involving a
 * role allowed by m_fRoleMask for m_fNoneHitTime seconds. The heal is a fixed value equal to a
 * per-mille share of a stat. When param 4 is non-zero, the buff also watches dynamic data key 2301
 * and adds or removes a further effect as that value crosses a threshold.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using xGameData.Skill;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    class BuffAction21101Cmd : AutoSkillEffectInvokerCmd<BuffAction21101Cmd>
    {
        /// <summary>
        /// The raiser is required because its instance ID, role type and team go onto every buff.
        /// One BaseBuffParam is built per target, and the base completion runs after all the adds.
        /// </summary>
        protected override bool _CmplEffect(xGameData.SkillEffect.SkillEffectData data, SkillParam param)
        {
            if (param.raiser == null)
            {
                throw new ArgumentNullException("Need raise DynamicActor got null");
            }
            for (int i = 0; i < param.listTarget.Count; ++i)
            {
                BaseBuffParam buffParam = new BaseBuffParam(data, param.EffectIntanceID, param.raiser.InstanceID, param.listTarget[i].InstanceID, param.SkillSourceType, param.SkillIntanceID);
                TSingleton<CharactorBuffActionMgr>.GetInstance().AddBuff(data.ID, param.raiser.staticData.RoleType, param.raiser.TeamID, buffParam);
            }
            return base._CmplEffect(data, param);
        }
    }

    public class BuffAction21101 : DynamicActorBuff
    {
        protected float m_fCurCDTime = 0;
        /// <summary>
        /// Seconds since the owner last dealt or took qualifying damage, reset by _OnHitEventStop.
        /// </summary>
        protected float m_fCurNoneHitTime = 0;
        protected float m_fNoneHitTime = 0;
        protected int m_skilleffect;
        protected int m_Attributevalue;
        private HealParam m_healParam;
        /// <summary>
        /// Heal share read from param 1 in thousandths.
        /// </summary>
        protected float m_fPercent = 1f;
        /// <summary>
        /// Role mask from param 3, passed to CheckAffectRoleType to filter attackers. It is -1
        /// until Start.
        /// </summary>
        protected int m_fRoleMask = -1;

        /// <summary>
        /// The reused HealParam defaults to a fixed HP value; Start may switch its type to XP.
        /// </summary>
        public BuffAction21101()
        {
            m_healParam = new HealParam();
            m_healParam.healType = HealParam.HealType.HP;
            m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
        }

        /// <summary>
        /// The data listener is removed on EBS_NONE and on expiry, only when param 4 registered it.
        /// </summary>
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_NONE)
            {
                if (m_skilleffect != 0)
                {
                    Context.DynamicData.RemoveDataChangeListener(2301, _OnMasterXPChanged);
                }
                return;
            }
            m_fCurLastTime += fElpaseTime;
            m_fCurCDTime += fElpaseTime;
            m_fCurNoneHitTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                if (m_skilleffect != 0)
                {
                    Context.DynamicData.RemoveDataChangeListener(2301, _OnMasterXPChanged);
                }
                return;
            }

            // The CD timer resets every period whether or not the heal fires, so a blocked period
            // is skipped rather than retried early. Example: with fCDTime 1 and m_fNoneHitTime 3,
            // after a hit at t=0 the checks at 1 and 2 fail and the heal fires at t=3.
            if (m_fCurCDTime >= m_param.fCDTime)
            {
                if (m_fCurNoneHitTime >= m_fNoneHitTime)
                {
                    _OnCDTime();
                }
                m_fCurCDTime = 0;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            m_fCurLastTime = 0;
            m_fCurCDTime = 0;
            m_fCurNoneHitTime = 0;

            m_fNoneHitTime = Data.GetParam(0);
            // Example: a param 1 of 50 gives 0.05, which heals 100 when the stat is 2000. A param
            // 2 other than 1 or 2 keeps the current heal type.
            m_fPercent = Data.GetParam(1) / 1000f;
            if (Data.GetParam(2) == 1)
            {
                m_healParam.healType = HealParam.HealType.HP;
            }
            else if (Data.GetParam(2) == 2)
            {
                m_healParam.healType = HealParam.HealType.XP;
            }
            m_fRoleMask = Data.GetParam(3);
            m_skilleffect = Data.GetParam(4);
            m_Attributevalue = Data.GetParam(5);

            if (m_skilleffect != 0)
            {
                Context.DynamicData.AddDataChangeListener(2301, _OnMasterXPChanged);
            }
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEventStop);
            return true;
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction21101();
        }

        public override void Stop()
        {
            m_fCurLastTime = 0;
            m_fCurCDTime = 0;
            m_fCurNoneHitTime = 0;
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEventStop);
            base.Stop();
        }

        /// <summary>
        /// Builds a self-targeted SkillParam on every change. Above m_Attributevalue, the effect is
        /// invoked unless the owner already has it. At or below the value, the effect is removed
        /// with the owner as both target and creator.
        /// </summary>
        protected void _OnMasterXPChanged(int cur, int last)
        {
            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.loc = Context.transform.position;
            param.Targetloc = param.loc;
            param.listTarget.Add(Context);

            if (cur > m_Attributevalue)
            {
                if (!TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_skilleffect))
                {
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffect, param);
                }
            }
            else if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_skilleffect))
            {
                TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skilleffect, Context.InstanceID);
            }
        }

        /// <summary>
        /// The base handler runs first. Damage is ignored unless its attacker exists and passes the
        /// role mask. Either direction of qualifying damage involving the owner restarts the quiet
        /// timer.
        /// </summary>
        protected override void _OnHitEventStop(object sender, EventArgs e)
        {
            base._OnHitEventStop(sender, e);
            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            DamageInfo damage = e as DamageInfo;
            if (damage == null)
            {
                return;
            }

            if (Context == null)
            {
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(damage.iAttackID);
            if (attacker == null)
            {
                return;
            }

            if (!UseHeroSkillHelper.CheckAffectRoleType(attacker.staticData.RoleType, m_fRoleMask))
            {
                return;
            }

            if (damage.iDefencerID == Context.InstanceID || damage.iAttackID == Context.InstanceID)
            {
                m_fCurNoneHitTime = 0;
            }
        }

        /// <summary>
        /// The heal equals the stat read under 2105 for HP or 2303 for XP, times m_fPercent,
        /// truncated toward zero. If that read fails, healValue keeps its previous value, since
        /// m_healParam is reused.
        /// </summary>
        protected void _OnCDTime()
        {
            if (m_healParam == null || !CharactorHelper.IsValid(Context))
            {
                return;
            }

            m_healParam.raiser = Context;
            m_healParam.healTarget = Context;
            m_healParam.skillEffectId = Data.ID;
            if (m_healParam.healType == HealParam.HealType.HP)
            {
                int maxHp = 0;
                if (Context.DynamicData.GetValue(2105, out maxHp))
                {
                    m_healParam.healValue = (int)(maxHp * m_fPercent);
                    m_healParam.healMaxValue = m_healParam.healValue;
                }
            }
            else if (m_healParam.healType == HealParam.HealType.XP)
            {
                int maxXp = 0;
                if (Context.DynamicData.GetValue(2303, out maxXp))
                {
                    m_healParam.healValue = (int)(maxXp * m_fPercent);
                    m_healParam.healMaxValue = m_healParam.healValue;
                }
            }
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }
    }
}
