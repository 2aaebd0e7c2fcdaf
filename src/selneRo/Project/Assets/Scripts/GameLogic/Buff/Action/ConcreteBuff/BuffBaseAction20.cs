/*
 * Buff that listens, through a TriggerTypeHandler, for the trigger type derived from
 * Data.BuffTriggerCheck, and answers each trigger by invoking up to five skill effects named in
 * its parameters. Start reads the effect IDs, a roll chance and a trigger count, then registers
 * _TriggerSkillEffects. Update advances the lasting time and a cooldown clock, which
 * _TriggerSkillEffects checks and zeroes after each invoke. Stop unregisters the handler before
 * _Reset clears all state, and _Restart only restarts the lasting time and the trigger counter.
 */
using System;
using System.Collections.Generic;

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
    //不同技能伤害

    public class BuffBaseAction20 : DynamicActorBuff
    {
        /// <summary>
        /// Effect IDs from params 0 to 4, kept in order; entries of 0 or less are skipped when
        /// triggering.
        /// </summary>
        private List<int> m_iSkillEffectIdList = new List<int>();
        /// <summary>
        /// Seconds since the last invoked effect; compared with m_param.fCDTime and set back to 0
        /// after each invoke.
        /// </summary>
        private float m_fCurCD = 0.0f;
        /// <summary>
        /// The 1-based position of the highest set bit of Data.BuffTriggerCheck, worked out in
        /// Start; it picks both the handler's trigger and which effect kinds unregister the
        /// handler.
        /// </summary>
        private int effectTriggerType = 0;
        private TriggerTypeHandler m_triggerHandler = null;
        private int m_iTriggerCount = 0;
        private int m_CurTriggerCount = 0;
        /// <summary>
        /// Chance out of 10000 taken from param 5; a value of 0 turns the roll off.
        /// </summary>
        private int m_Rate = 0;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            // A lasting time of 0 or less means the buff never expires by time.
            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                // This second base.Update runs with State already set to EBS_STOP, in the same
                // frame as the expiry.
                base.Update(fElpaseTime);
                return;
            }

            // The clock grows here without a cap, so any time at or past fCDTime passes the
            // cooldown check.
            m_fCurCD += fElpaseTime;
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                  return false;

            _Reset();
            int index = 0;
            // For example, BuffTriggerCheck 4 (binary 100) becomes 2, then 1, then 0 on the third
            // pass (index 2), giving type 3; a value of 1 gives type 1.
            for (int triggerBits = Data.BuffTriggerCheck; index < int.MaxValue; ++index)
            {
                triggerBits = triggerBits >> 1;
                if (triggerBits == 0)
                {
                    effectTriggerType = index + 1;
                    break;
                }
            }

            // All five slots are added, zeros included, so list indexes match param indexes.
            for (int i = 0; i < 5; ++i)
                m_iSkillEffectIdList.Add(Data.GetParam(i));

            m_Rate = Data.GetParam(5);
            m_iTriggerCount = Data.GetParam(6);


            // Starting the clock at fCDTime lets the first qualifying trigger pass the cooldown
            // check.
            m_fCurCD = param.fCDTime;

            // The handler is built after _Reset, which nulls m_triggerHandler, so the reference
            // set here survives until Stop.
            m_triggerHandler = new TriggerTypeHandler(effectTriggerType, Context);
            m_triggerHandler.RegisterProcessor(_TriggerSkillEffects);

            return true;
        }


        public override void Stop()
        {
            // Unregisters before _Reset drops the only reference this buff keeps to the handler.
            if (m_triggerHandler != null)
                m_triggerHandler.RemoveHandler();

            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction20();
        }

        void _TriggerSkillEffects(DynamicCharactor relevantActor)
        {
            // Every trigger is counted, including ones that end up invoking nothing.
            m_CurTriggerCount += 1;

            for (int i = 0; i < m_iSkillEffectIdList.Count; i++)
            {
                if (m_iSkillEffectIdList[i] > 0)
                {
                    SkillParam damageParam = SkillParam.AutoCreate();

                    damageParam.raiser = Context;
                    
                    xGameData.SkillEffect.SkillEffectData sData;
                    // A missing data row logs and returns from the whole method, so later slots
                    // are not tried on this trigger.
                    if (!TSingleton<selneRo.Project.Assets.Scripts.DataManager.SkillEffect.SkillEffectDataManager>.GetInstance().GetData(m_iSkillEffectIdList[i], out sData))
                    {
                        DevDebug.LogError(string.Format("BuffBaseAction20 : damage failed {0}, fail to find data", m_iSkillEffectIdList[i]));
                        return;
                    }
                    // Effects whose target mask includes ETTM_SELF go on the buff owner; all
                    // others need the actor passed in by the trigger, and a null one also ends the
                    // whole call.
                    if ((sData.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF) != 0 )
                    {
                        damageParam.listTarget.Add(Context);
                    }
                    else
                    {
                        if (relevantActor == null )
                        {
                            DevDebug.LogError("Relevant actor doesn't exist.");
                            return;
                        }
                        damageParam.listTarget.Add(relevantActor);
                    }
                    // For trigger types 1 to 3, a self-targeting effect of the matching instant
                    // type (attack, heal, buff) unregisters the handler; the current call still
                    // runs on to the checks below.
                    if(effectTriggerType == 1&&(sData.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF)!=0&&sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_ATTACK)
                     if (m_triggerHandler != null)
                       m_triggerHandler.RemoveHandler();
               
                    if (effectTriggerType == 2&&(sData.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF)!=0&&sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_HEAL)
                     if (m_triggerHandler != null)
                       m_triggerHandler.RemoveHandler();

                    if (effectTriggerType == 3 && (sData.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF)!=0 &&sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_BUFF)
                     if (m_triggerHandler != null)
                       m_triggerHandler.RemoveHandler();

                    // Type 4 does the same for a self-targeting effect of any of the four listed
                    // instant types.
                    if (effectTriggerType == 4 && (sData.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF)!=0 )
                    {
                        if (sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_ATTACK ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_HEAL ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_BUFF ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_SKILL)
                        {
                            if (m_triggerHandler != null)
                                m_triggerHandler.RemoveHandler();
                        }
                    }

                    // Types 6 to 8 unregister for attack, heal or buff effects whatever the target
                    // mask, and type 9 does so for any of the four listed types; type 5 never
                    // unregisters here.
                    if (effectTriggerType == 6 && sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_ATTACK)
                        if (m_triggerHandler != null)
                            m_triggerHandler.RemoveHandler();

                    if (effectTriggerType == 7 && sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_HEAL)
                        if (m_triggerHandler != null)
                            m_triggerHandler.RemoveHandler();

                    if (effectTriggerType == 8 && sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_BUFF)
                        if (m_triggerHandler != null)
                            m_triggerHandler.RemoveHandler();

                    if (effectTriggerType == 9)
                    {
                        if (sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_ATTACK ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_HEAL ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_BUFF ||
                        sData.InstantType == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_SKILL)
                        {
                            if (m_triggerHandler != null)
                                m_triggerHandler.RemoveHandler();
                        }
                    }

                    // The int overload of Random.Range leaves out its upper bound, so value is 1
                    // to 9999; with m_Rate 2500, values from 2501 up return, so about a quarter of
                    // rolls pass.
                    int value = UnityEngine.Random.Range(1,10000);
                    if (value > m_Rate&&m_Rate!=0)
                        return;

                    // With param 6 at 3, the first and second triggers return here, and the third,
                    // with m_CurTriggerCount at 3, goes on; a value of 0 never blocks.
                    if (m_iTriggerCount > m_CurTriggerCount)
                        return;

                    if (m_fCurCD < m_param.fCDTime)
                        return;

                    // In PVP, an owner whose RoleID is accepted by
                    // UseHeroSkillHelper.IsServerHeroTestID never invokes, and the counters stay
                    // as they are.
                    if ( TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && CharactorHelper.IsValid(Context) && UseHeroSkillHelper.IsServerHeroTestID(Context.staticData.RoleID))
                        return;

                    bool succeedToInvoke = TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_iSkillEffectIdList[i], damageParam);

                    // Because both counters go back to 0 here, a later slot in this same call gets
                    // past the checks only when param 6 is 0 and fCDTime is 0 or less; otherwise
                    // one of the returns above ends the loop.
                    m_CurTriggerCount = 0;
                    m_fCurCD = 0.0f;

                }
            }
        }

        /// <summary>
        /// Clears everything Start fills, including the handler reference; it does not unregister
        /// the handler, which Stop does first.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0.0f;
            m_iSkillEffectIdList.Clear();
            m_fCurLastTime = 0.0f;
            m_Rate = 0;
            m_iTriggerCount = 0;
            m_CurTriggerCount = 0;
            m_triggerHandler = null;
        }

        /// <summary>
        /// The effect list, handler and cooldown clock are kept, so a restart does not make the
        /// effects ready again.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
            m_CurTriggerCount = 0;
        }
    }
}
