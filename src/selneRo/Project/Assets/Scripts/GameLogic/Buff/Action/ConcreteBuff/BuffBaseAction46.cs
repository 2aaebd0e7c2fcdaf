/*
 * Gives the owner a shield for as long as the buff runs, and fires a skill effect on the owner
 * when it ends. Start builds a SkillShield tagged with the buff's data ID and a damage source type
 * from param 0, then adds it to the owner. Update ends the buff a second after the shield's
 * TargetSourceID becomes non-zero. Stop, while the owner is valid, invokes the param 1 effect with
 * the owner as raiser, location and only target, then removes the shield.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// 46号BUFF 添加护盾，结束时触发技能效果
    /// </summary>
    public class BuffBaseAction46 : DynamicActorBuff
    {
        /// <summary>
        /// Effect ID from param 1, invoked in Stop.
        /// </summary>
        int m_skilleffect;
        EDamageSourceType m_sheildtype = EDamageSourceType.EDST_MAX;
        SkillShield m_shield;

        /// <summary>
        /// Seconds since the shield's TargetSourceID became non-zero.
        /// </summary>
        float m_disappeartime = 0f;

        /// <summary>
        /// Delay in seconds before the buff stops once that happens.
        /// </summary>
        float DISAPPEARTIME = 1f;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            // Once TargetSourceID is set, the timer keeps running, and more than 1 s ends the
            // buff. There is no lasted-time check in this Update.
            if (m_shield.TargetSourceID!=0)
            {
                m_disappeartime += fElpaseTime;
                if (m_disappeartime > DISAPPEARTIME)
                {
                    State = BuffState.EBS_STOP;

                }
            }
            m_fCurLastTime += fElpaseTime;
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
            m_shield = new SkillShield();
            m_sheildtype = (EDamageSourceType)Data.GetParam(0);
            m_skilleffect = Data.GetParam(1);

            // The shield is tagged with the buff's data ID as its source.
            m_shield.SourceID = Data.ID;
            m_shield.SourceType = m_sheildtype;

            Context.AddSheilds(m_shield);

            return true;
        }

        public override void Stop()
        {

            // With an invalid owner, the effect does not fire and the shield is not removed.
            if (CharactorHelper.IsValid(Context))
            {
                SkillParam prarm = SkillParam.AutoCreate();
                prarm.raiser = Context;
                prarm.loc = Context.transform.position;
                prarm.Targetloc = prarm.loc;
                prarm.listTarget.Add(Context);

                // The effect's result is not used; the shield is removed either way.
                if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffect, prarm))
                {
                }
                Context.RemoveSheilds(m_shield);
            }


            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction46();
        }

        /// <summary>
        /// Resets the timers and type but keeps the existing shield on the owner.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_sheildtype = EDamageSourceType.EDST_MAX;
            m_disappeartime = 0f; ;
        }

        void _Reset()
        {
            m_fCurLastTime = 0f;
            m_sheildtype = EDamageSourceType.EDST_MAX;
            m_disappeartime = 0f;
        }
    }
}
