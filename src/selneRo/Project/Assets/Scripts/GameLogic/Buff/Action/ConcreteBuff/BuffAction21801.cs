/*
 * Stacking buff that sets the holder's critical rate base value after it casts skills and clears
 * it as basic attacks use the stacks up. Each matching skill success adds a stack, up to
 * m_MaxTimes, and restarts a decay timer. Each of the holder's basic attacks spends one stack.
 * When the stacks reach 0 or the timer reaches m_Cdtime, _ChangeCounter sets the base to 0. While
 * stacks remain the base is m_AddDamagePercent, which follows the holder's level through a
 * data-change listener that Start registers and Stop removes.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    // 怒气
    internal class BuffAction21801 : DynamicActorBuff
    {
        private float m_fCurCD;
        /// <summary>
        /// Current stack count, kept between 0 and m_MaxTimes by the skill and attack handlers.
        /// </summary>
        private int m_fCounter;
        /// <summary>
        /// Value written to the EAP_CRITICALRATE base while stacks remain, recomputed from the
        /// holder's level.
        /// </summary>
        private int m_AddDamagePercent;
        /// <summary>
        /// Seconds without a stack change after which all stacks drop, read in milliseconds from
        /// RESERVED2.
        /// </summary>
        private float m_Cdtime;
        /// <summary>
        /// Time since the last stack change; it accrues only while stacks remain.
        /// </summary>
        private float m_CurCdTime;

        /// <summary>
        /// Stack cap, read from RESERVED1.
        /// </summary>
        private int m_MaxTimes;

        public BuffAction21801()
        {

        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_STOP)
                return;

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;
            if (m_fCurCD >= m_param.fCDTime)
            {
                m_fCurCD = 0;
            }

            if (m_fCounter > 0)
            {
                m_CurCdTime += fElpaseTime;
            }

            // Once the timer reaches m_Cdtime, all stacks drop and the bonus is cleared. The timer
            // is not reset here, so this branch runs on every Update and keeps writing 0 until the
            // next skill success. With m_Cdtime at 0, stacks never outlast the next Update.
            if (m_CurCdTime >= m_Cdtime)
            {
                m_fCounter = 0;

                _ChangeCounter();
            }
        }

        public override bool Start(Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (!base.Start(param))
                return false;

            _Reset();

            m_MaxTimes = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED1);
            m_Cdtime = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED2) / 1000f;

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            // m_AddDamagePercent is set from the holder's level now and again by the level-change
            // callback.
            Context.DynamicData.AddDataChangeListener((int)EActorDynamicDataIndex.ESDI_LEVEL, _OnLevelChanged);
            int level = 0;
            Context.DynamicData.GetValue((int)EActorDynamicDataIndex.ESDI_LEVEL, out level);
            _OnLevelChanged(level, level);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            return true;
        }

        public override void Stop()
        {
            // The event listeners are removed before the validity check, so they are detached even
            // when the holder is gone.
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            if (CharactorHelper.IsValid(Context))
            {
                _Reset();
                Context.DynamicData.RemoveDataChangeListener((int)EActorDynamicDataIndex.ESDI_LEVEL, _OnLevelChanged);
            }
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction21801();
        }

        void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor Actor = sender as DynamicCharactor;
            if (Actor == null)
                return;
            if (Actor.InstanceID != Context.InstanceID)
                return;
            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            // SkillID 0 is ignored, and only casts whose SkillID matches the skill model at the
            // reported SkillIndex count.
            if (args == null || args.SkillID == 0)
                return;
            if (args.SkillID != Actor.GetSkillModelByIndex(args.SkillIndex).ID)
            {
                return;
            }

            // At the cap, a cast still restarts the decay timer and reapplies the bonus without
            // adding a stack.
            if (m_fCounter < m_MaxTimes)
            {
                m_fCounter++;
            }
            m_CurCdTime = 0;
            _ChangeCounter();
        }

        void _OnLevelChanged(int iCur, int iLast)
        {
            if (!Context.Alive.Value)
                return;
            // Integer division adds RESERVED4 once per two levels: with RESERVED3 = 10, RESERVED4
            // = 3 and level 5, the result is 10 + 3 × 2 = 16. A change while the holder is dead is
            // ignored, and the previous value stays.
            m_AddDamagePercent = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED3) + Data.GetParam((int)ActionParamIndex.EBPI_RESERVED4) * (iCur / 2);
        }

        void _OnAttackEvent(object actor, EventArgs e)
        {
            DynamicCharactor Actor = actor as DynamicCharactor;
            if (Actor == null)
                return;
            if (Actor != Context)
                return;
            DamageInfo args = e as DamageInfo;
            if (args == null)
                return;
            if (args.iAttackID != Context.InstanceID)
                return;
            // Only the holder's own basic attacks spend stacks: the attack must be raised by the
            // holder and carry no source ID.
            if (args.iSourceID != 0)
                return;

            if (m_fCounter > 0)
            {
                m_CurCdTime = 0;
                m_fCounter--;
            }

            // The bonus is cleared only when the last stack is spent; spending one of several
            // stacks leaves the base value unchanged.
            if (m_fCounter <= 0)
            {
                _ChangeCounter();
            }
        }

        void _ChangeCounter()
        {
            if (m_fCounter <= 0)
            {
                // The base value is replaced rather than adjusted, so whatever base the holder had
                // becomes 0.
                Context.DynamicData.ModifyBaseValue((int)EACTORPROPERTY.EAP_CRITICALRATE, (iCurrentBase) =>
                {
                    return 0;
                });
                return;
            }
            else if (m_fCounter <= m_MaxTimes)
            {
                // The bonus is the same at every stack count from 1 to m_MaxTimes.
                Context.DynamicData.ModifyBaseValue((int)EACTORPROPERTY.EAP_CRITICALRATE, (iCurrentBase) =>
                {
                    return m_AddDamagePercent;
                });
            }
        }

        void _Reset()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
            m_fCounter = 0;
            // m_Cdtime is zeroed here too, so Start reads it again after calling _Reset.
            m_Cdtime = 0;
            m_CurCdTime = 0;
        }

        /// <summary>
        /// A restart keeps m_MaxTimes and m_AddDamagePercent and reloads m_Cdtime.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fCounter = 0;

            m_Cdtime = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED2) / 1000f;
            m_CurCdTime = 0;
        }
    }
}
