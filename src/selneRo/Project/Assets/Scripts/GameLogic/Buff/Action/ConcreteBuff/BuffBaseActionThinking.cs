/*
 * On Start, the actor plays its "attack3" animation if it has one, then heals itself once through
 * AbsorbTargetValue. That method builds a base amount from the params and the actor's AD or AP,
 * scales it up by the share of health missing, and sends a fixed-value HP heal to
 * CombatStrategy.RequestHeal. After that, Update only counts lifetime until fLastedTime is
 * reached. Stop and _Restart just zero that timer, since nothing else was registered.
 * AbsorbTargetValue is public static, so it can be called with any actor and effect data without a
 * buff instance.
 */
using System;

using UnityEngine;

using xGameEngine;
using xGameData.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// A one-shot self-heal on Start, scaled up by the share of health the actor is missing.
    /// </summary>
    public class BuffBaseActionThinking : DynamicActorBuff
    {
        public BuffBaseActionThinking()
            : base()
        {
            
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (this.State == BuffState.EBS_STOP)
                return;
          
            this.m_fCurLastTime += fElpaseTime;
            if (this.m_param.fLastedTime > 0 && this.m_fCurLastTime >= this.m_param.fLastedTime)
            {
                this.State = BuffState.EBS_STOP;
                // base.Update runs a second time right after State becomes EBS_STOP, so the base
                // class sees the stop state in the same frame.
                base.Update(fElpaseTime);
                return;
            }
        }

        public override bool Start(selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (base.Start(param) == false)
                return false;
            // The animation is optional: a missing animation component or clip skips it, and the
            // heal still goes ahead.
            if (Context.animation != null && Context.animation.HasAnimation("attack3"))
            {
                Context.animation.Play("attack3", false);
            }
            // A false result makes Start report failure, although base.Start has already run.
            bool ret = AbsorbTargetValue(Context, Data);
            if (ret==false)
            {
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Params: 0 = flat amount, 1 = stat to scale by (1 = AD, 2 = AP, anything else adds
        /// nothing), 2 = stat percentage, 3 = multiplier on the missing health fraction.
        /// </summary>
        public static bool AbsorbTargetValue(DynamicCharactor attacker,SkillEffectData data)
        {
            int modcoe = data.GetParam(0);
            int attributeType = data.GetParam(1);
            int attributecoe = data.GetParam(2);
            int attributecoefficient = data.GetParam(3);


            // If attributeType is neither 1 nor 2, recoverValue stays 0. The flat amount from
            // param 0 is then not added either, so the heal comes out as 0.
            int recoverValue = 0;
            HealParam.HealType HPType = HealParam.HealType.HP;


            //恢复值 = 模型自定义系数 + 属性类型 * 属性类型系数 / 100
            int attackValue = 0;
            int mpValue = 0;
            
            if (attributeType == 1)
            {
                if (attacker.DynamicData.GetValue((int)EActorCalData.EACD_AD, out attackValue) == false)
                {
                    return false;
                }
                // The int product is divided as a float and truncated. Example: modcoe 50, AD 305,
                // coe 40 gives 50 + 12200 / 100 = 172.
                recoverValue = modcoe + (int)(attackValue * attributecoe / 100.0f);
            }
            else if (attributeType == 2)
            {
                if (attacker.DynamicData.GetValue((int)EActorCalData.EACD_AP, out mpValue) == false)
                {
                    return false;
                }
                recoverValue = modcoe + (int)(mpValue * attributecoe / 100.0f);

            }
            // If current or max health cannot be read, the method returns false and no heal is
            // requested, whatever the stat type.
            int blood = 0;
            if (attacker.DynamicData.GetValue((int)EActorMatchData.EAMP_HP, out blood) == false)
            {
                return false;
            }
            int maxblood = 0;
            if (attacker.DynamicData.GetValue((int)EActorCalData.EACD_MAX_HP, out maxblood) == false)
            {
                return false;
            }

            // Example: recoverValue 200, coefficient 2, health 250/1000, gives 200 x (2 x 0.75 +
            // 1) = 500; at full health it stays 200. A maxblood of 0 is not guarded.
            int actValue = (int)(recoverValue * (attributecoefficient*(1.0f - (blood / (float)maxblood)) + 1));

            HealParam param = new HealParam();
            // The raiser and the heal target are the same actor, so the heal always lands on the
            // caster.
            param.raiser = attacker;
            param.healTarget = attacker;
            param.healType = HPType;
            param.healMethod = HealParam.HealMethod.FIX_VALUE;
            param.healValue = actValue;
            // The heal has no cap of its own, apart from what RequestHeal applies.
            param.healMaxValue = int.MaxValue;
            // The heal is tagged with this effect data's ID.
            param.skillEffectId = data.ID;

            TSingleton<CombatStrategy>.GetInstance().RequestHeal(param);

            return true;
        }

        public override void Stop()
        {
            // Start adds no listeners or decorators, so Stop only has the timer to clear.
            _Reset();
            
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            // Clone gives a fresh instance with no state copied; Start fills in the rest.
            return new BuffBaseActionThinking();
        }

        private void _Reset()
        {
            m_fCurLastTime = 0;
        }

        protected override void _Restart()
        {
            m_fCurLastTime = 0;
        }
    }
}
