/*
 * Buff that, whenever its trigger fires and its cooldown has run out, asks UseHeroSkillHelper to
 * cast each of up to ten skills listed in its parameters. Start works out the trigger type from
 * the highest set bit of Data.BuffTriggerCheck, loads the skill IDs and registers _TriggerSkills
 * with a TriggerTypeHandler. Update advances the lasting time and the capped cooldown clock that
 * _TriggerSkills reads and zeroes. Stop unregisters the handler, and then _Reset clears the list
 * and the clock.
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
    // CD释放技能

    public class BuffBaseAction21 : DynamicActorBuff
    {
        /// <summary>
        /// Skill IDs from params 0 to 9, kept in order; a value of 0 or less marks an empty slot.
        /// </summary>
        private List<int> m_skillIdList = new List<int>();
        private float m_fCurCD = 0.0f;
        private int skillTriggerType = 0;
        private TriggerTypeHandler m_triggerHandler = null;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_INVALID)
                return;

            m_fCurLastTime += fElpaseTime;

            // A lasting time of 0 or less disables expiry by time.
            if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            // The cooldown counts up to fCDTime and is set back to 0 when skills are cast.
            if (m_fCurCD < m_param.fCDTime)
            {
                m_fCurCD += fElpaseTime;
            }
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();
            int index = 0;
            // For example, BuffTriggerCheck 8 (binary 1000) reaches 0 on the fourth pass (index
            // 3), so the trigger type is 4.
            for (int triggerBits = Data.BuffTriggerCheck; index < int.MaxValue; ++index)
            {
                triggerBits = triggerBits >> 1;
                if (triggerBits == 0)
                {
                    skillTriggerType = index + 1;
                    break;
                }
            }
            for (int i = 0; i < 10; ++i)
                m_skillIdList.Add(Data.GetParam(i));


            // Starts the cooldown as already elapsed, so the first trigger casts at once.
            m_fCurCD = param.fCDTime;

            m_triggerHandler = new TriggerTypeHandler(skillTriggerType, Context);
            m_triggerHandler.RegisterProcessor(_TriggerSkills);

            return true;
        }

        public override void Stop()
        {
            // This must come before _Reset, which nulls m_triggerHandler.
            m_triggerHandler.RemoveHandler();

            _Reset();

            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction21();
        }

        void _TriggerSkills(DynamicCharactor relevantActor)
        {
                // The skills are cast once per cooldown; a trigger before it has run out does nothing.
                if (m_fCurCD < m_param.fCDTime)
                    return;
                // The clock is zeroed before the loop, so a trigger that returns early below still
                // uses up the cooldown.
                m_fCurCD = 0.0f;

            for(int i = 0;i<m_skillIdList.Count;i++)
            {
                if (m_skillIdList[i] > 0)
                {
                    // Each skill gets its own SkillParam, so targets added for one skill stay out
                    // of the others.
                    SkillParam damageParam = SkillParam.AutoCreate();
                    damageParam.raiser = Context;
                    xGameData.Skill.SkillModel skillModel = xGameUtility.TSingleton<SkillDataManager>.GetInstance().GetSkillModel(m_skillIdList[i], -1);

                    // Self-targeting skills go on the owner, and the rest go on the triggering
                    // actor; a null actor logs and returns, skipping every remaining slot.
                    if ((skillModel.TeamTargetMask & (int)xGameData.SkillEffect.SkillEffectDataDefine.ETeamTargetMask.ETTM_SELF) != 0)
                    {
                        damageParam.listTarget.Add(Context);
                    }
                    else
                    {
                        if (relevantActor == null)
                        {
                            DevDebug.LogError("Relevant actor doesn't exist. ");
                            return;
                        }
                        damageParam.listTarget.Add(relevantActor);
                    }

                    // Each request carries the owner's TeamID together with the per-skill
                    // SkillParam built above.
                    UseHeroSkillHelper.RequestUseSkill(Context.TeamID, m_skillIdList[i], damageParam);
                }
            }
        }


        /// <summary>
        /// skillTriggerType is left as it is, because Start works it out again each time.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0.0f;
            m_fCurLastTime = 0.0f;
            m_skillIdList.Clear();
            m_triggerHandler = null;
        }

        /// <summary>
        /// The cooldown clock is kept, so a restart does not make the skills ready again.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0.0f;
        }
    }
}
