/*
 * Heals a target periodically on behalf of the buff's creator. Start builds one HealParam from
 * params 0 to 3, reads a stack-scaling flag from param 4, and then heals once right away. Update
 * advances the duration and the cooldown and calls _OnCDTime each time the cooldown fills. Each
 * heal looks up the creator and the target again, stops the buff if either is gone, skips a dead
 * target, and sends the shared HealParam to CombatStrategy with the current raiser, target and
 * stack multiplier.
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

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //huixue

    public class BuffBaseAction27 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last periodic heal, set back to 0 after each heal, by _Reset and by
        /// _Restart.
        /// </summary>
        private float m_fCurCD = 0.0f;
        /// <summary>
        /// Built by Start and reused for every heal. Only raiser, target and BuffLayerAdd are
        /// rewritten between heals.
        /// </summary>
        private selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.HealParam m_healParam;
        private bool m_BuffLayerAdd = false;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;
            // With fCDTime 2 and a 5 second duration, heals land at start and then about 2 and 4
            // seconds in, three in all. An fCDTime of 0 or less heals on every frame.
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

            m_healParam = new selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.HealParam();

            m_healParam.healType = (selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.HealParam.HealType)Data.GetParam(0);
            m_healParam.healMethod = (selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers.HealParam.HealMethod)Data.GetParam(1);
            m_healParam.healValue = Data.GetParam(2);
            m_healParam.healMaxValue = Data.GetParam(3);
            // Stack scaling is on only when param 4 equals exactly 1.
            m_BuffLayerAdd = Data.GetParam(4) == 1 ? true : false;
            m_healParam.skillEffectId = Data.ID;
            // Heals once at start, then every fCDTime afterwards.
            _OnCDTime();

            return true;
        }

        public override void Stop()
        {
            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction27();
        }

      

        private void _OnCDTime()
        {
            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);

            if (attacker == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }
            // m_healParam is null only before Start has built it.
            if (m_healParam == null)
                return;

            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.TargetID);

            if (defencer == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            if (!defencer.Alive.Value)
                return;

            // Raiser and target come from this call's lookups, so each request uses the objects
            // found just now.
            m_healParam.raiser = attacker;
            m_healParam.healTarget = defencer;

            // With stacking on and Overlay at 3, BuffLayerAdd is 3. With stacking off it is 1,
            // whatever the stack count.
            if (m_BuffLayerAdd)
                m_healParam.BuffLayerAdd = Overlay;
            else
                m_healParam.BuffLayerAdd = 1;
            TSingleton<CombatStrategy>.GetInstance().RequestHeal(m_healParam);
        }

        private void _Reset()
        {
            m_fCurCD = 0.0f;
            m_fCurLastTime = 0.0f;
        }

        protected override void _Restart()
        {
            // Restart also zeroes the cooldown, so the next heal comes a full fCDTime later, and
            // no immediate heal is sent here.
            m_fCurCD = 0.0f;
            m_fCurLastTime = 0.0f;
        }
    }
}
