/*
 * Repeatedly applies a configured list of skill effects to the buff's own holder, paced by a
 * cooldown counter. Start loads the effect IDs and three time reductions from the buff data, then
 * subscribes to actor-death and skill-success events. Those handlers add seconds to the same
 * counter that Update advances, so kills and casts by the holder bring the next round forward.
 * Update advances the counter only while the holder lacks the first listed effect. It fires
 * _OnCDTime when the counter reaches fCDTime and stops the buff once fLastedTime runs out. Stop
 * removes the applied effects and unsubscribes.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;


using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;


using xGameData.Charactor;
using xGameData.SkillEffect;

using xGameUtility;

namespace selneRo.GameLogic.Buff.Action.ConcreteBuff
{
    // 中毒
    public class BuffAction30101 : selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff.DynamicActorBuff
    {
        /// <summary>
        /// Seconds added to m_fCurCDTime when the holder kills a hero, read in milliseconds from
        /// RESERVED10 (for example 2500 becomes 2.5).
        /// </summary>
        private float m_fHeroSubTime;
        /// <summary>
        /// Seconds added to m_fCurCDTime when the holder kills any non-hero actor, read in
        /// milliseconds from RESERVED9.
        /// </summary>
        private float m_fSoliderSubTime;
        /// <summary>
        /// Seconds added to m_fCurCDTime on each successful skill cast by the holder, read in
        /// milliseconds from RESERVED8.
        /// </summary>
        private float m_fSkillSubTime;

        /// <summary>
        /// Cooldown counter in seconds; it returns to 0 after _OnCDTime fires.
        /// </summary>
        private float m_fCurCDTime;

        /// <summary>
        /// Non-zero skill effect IDs from RESERVED1 to RESERVED7, in slot order; the entry at index
        /// 0 also gates the cooldown in Update.
        /// </summary>
        private List<int> m_skilleffectidList = new List<int>();
        public BuffAction30101()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff.DynamicActorBuff.BuffState.EBS_STOP)
                return;

            m_fCurLastTime += fElpaseTime;

            // The counter moves with time only while the holder does not carry the first effect,
            // so a new round waits until the previous one has worn off. With an empty list it
            // never moves by time.
            if (Context != null && (m_skilleffectidList.Count) > 0 && !TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(Context.InstanceID, m_skilleffectidList[0]))
            {
                m_fCurCDTime += fElpaseTime;
            }

            // A non-positive fLastedTime means no time limit. The duration check comes before the
            // trigger, so no round fires on the frame the buff ends.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            // Kill and cast reductions can push the counter past fCDTime; any surplus is discarded
            // when it is set back to 0.
            if (m_fCurCDTime >= m_param.fCDTime)
            {
                _OnCDTime();
                m_fCurCDTime = 0;
            }
        }

        public override bool Start(Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            // _Reset empties the effect list first; without it, a repeated Start would append the
            // same IDs again.
            _Reset();

            // Starting the counter at the full cooldown makes the first Update fire a round at
            // once, as long as the buff is still running.
            m_fCurCDTime = m_param.fCDTime;

            for (int i = (int)ActionParamIndex.EBPI_RESERVED1; i <= (int)ActionParamIndex.EBPI_RESERVED7; ++i)
            {
                if (Data.GetParam(i) != 0)
                {
                    m_skilleffectidList.Add(Data.GetParam(i));
                }
            }

            m_fSkillSubTime = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED8) / 1000.0f;
            m_fSoliderSubTime = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED9) / 1000.0f;
            m_fHeroSubTime = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED10) / 1000.0f;

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);

            return true;
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction30101();
        }


        public override void Stop()
        {
            if (Context != null)
            {
                for (int i = 0; i < m_skilleffectidList.Count; i++)
                {
                    SkillEffectData data = null;
                    // Only effects whose data names a buff type are removed from the holder; IDs
                    // with no data or with EBE_NONE are left alone.
                    if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_skilleffectidList[i], out data)
                        && data != null
                        && data.BuffType != SkillEffectDataDefine.EBuffEffectType.EBE_NONE)
                    {
                        TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_skilleffectidList[i], Context.InstanceID);
                    }
                }
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            }
            m_fCurCDTime = 0;

            base.Stop();
        }


        void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor Actor = sender as DynamicCharactor;
            if (Actor == null || Context == null)
                return;
            if (Actor.InstanceID != Context.InstanceID)
                return;

            m_fCurCDTime += m_fSkillSubTime;
        }

        void _OnActorDead(object sender, EventArgs e)
        {
            DeadEventArgs args = e as DeadEventArgs;
            if (args == null)
            {
                return;
            }
            DynamicCharactor dead = DynamicCharactorMgr.GetInstance().FindCharactor(args.iDeadActorID);
            if (!CharactorHelper.IsValid(dead) || !CharactorHelper.IsValid(Context))
                return;
            // Only kills where the holder is the attacker count. A hero victim adds
            // m_fHeroSubTime, and every other role adds m_fSoliderSubTime.
            if (Context.InstanceID != args.iAttackActorID)
                return;
            if (dead.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EART_HERO)
            {
                m_fCurCDTime += m_fHeroSubTime;
            }
            else
            {
                m_fCurCDTime += m_fSoliderSubTime;
            }
        }

        protected void _OnCDTime()
        {
            if (!CharactorHelper.IsValid(Context))
                return;
            // Each effect gets its own SkillParam, with the holder as raiser, sole target and both
            // locations.
            for (int i = 0; i < m_skilleffectidList.Count; i++)
            {
                SkillParam param1 = SkillParam.AutoCreate();
                param1.raiser = Context;
                param1.loc = Context.transform.position;
                param1.Targetloc = Context.transform.position;
                param1.listTarget.Add(Context);
                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffectidList[i], param1);
            }
        }

        void _Reset()
        {
            m_fCurCDTime = 0f;
            m_fCurLastTime = 0f;
            m_fSoliderSubTime = 0;
            m_fSkillSubTime = 0;
            m_fHeroSubTime = 0;

            m_skilleffectidList.Clear();
        }

        /// <summary>
        /// Zeroes the timers and also the three reductions, so after a restart kills and casts add
        /// nothing to the cooldown while the effect list is kept. The counter restarts at 0 rather
        /// than at fCDTime, so no round fires at once.
        /// </summary>
        protected override void _Restart()
        {
            m_fSkillSubTime = 0;
            m_fCurCDTime = 0f;
            m_fCurLastTime = 0f;
            m_fSoliderSubTime = 0;
            m_fHeroSubTime = 0;
        }
    }
}
