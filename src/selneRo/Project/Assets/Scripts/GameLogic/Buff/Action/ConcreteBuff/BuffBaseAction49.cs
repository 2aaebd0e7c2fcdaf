/*
 * Watches damage-processing events that involve the owner as attacker or defender. When the damage
 * kind passes and a state condition holds on the owner or the defender, it queues a character to
 * receive up to five skill effects. Start reads five settings, plus params 5 to 9 into
 * m_effectlist, and subscribes _OnRequestDamage. The handler only queues into m_shouldinvokelist;
 * Update casts every queued entry at the start of the next tick and then clears the queue, so
 * effects land outside the damage event. m_curCD, advanced in Update, limits queuing to once per
 * fCDTime.
 */
using System;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using xGameData.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction49 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last queuing. Start sets it to fCDTime so the first match queues at
        /// once, while _Restart zeroes it.
        /// </summary>
        private float m_curCD    = 0;

        //Data
        private int   m_damagetype; // 伤害类型
        private int   m_bufftarget; // 判定对象
        private int   m_state; // buff状态
        private int   m_statevalue; // 状态值
        private int   m_effecttarget; // 技能效果施加目标
        /// <summary>
        /// Filled by the handler and drained by Update. An entry is null when FindCharactor finds
        /// no defender, and _invokeeffect skips such entries.
        /// </summary>
        private List<DynamicCharactor>  m_shouldinvokelist= new List<DynamicCharactor>();
        /// <summary>
        /// Effect IDs from params 5 to 9. Start appends to this list, so _Reset must clear it first
        /// or a second Start would add five more.
        /// </summary>
        private List<int>  m_effectlist = new List<int>();

        public BuffBaseAction49()
        {
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_NONE)
                return;

            // Queued effects are cast before the lifetime check, so hits queued before the tick on
            // which the buff expires still fire.
            for (int i = 0; i < m_shouldinvokelist.Count; i++)
            {
                _invokeeffect(m_shouldinvokelist[i]);
            }
            m_shouldinvokelist.Clear();

            m_fCurLastTime += fElpaseTime;

            if (m_param.fLastedTime > 0 
                && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }
            // Cooldown does not advance on the tick that stops the buff.
            m_curCD += fElpaseTime;
        }

        public override bool Start(BaseBuffParam param)
        {
            if (false == base.Start(param))
                return false;

            _Reset();

            //解析数据
            m_damagetype       = Data.GetParam(0);
            m_bufftarget       = Data.GetParam(1);
            m_state            = Data.GetParam(2);
            m_statevalue       = Data.GetParam(3);
            m_effecttarget     = Data.GetParam(4);
            // Always appends five IDs, zero entries included, and each is passed to InvokeEffect
            // as it is.
            for (int i = 5; i < 10; i++)
            {
                m_effectlist.Add(Data.GetParam(i));
            }
            
            // With CD ready from the start, the first qualifying hit queues immediately.
            m_curCD = m_param.fCDTime;

            //添加伤害监听
            LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_PROCESSDAMAGE, _OnRequestDamage);

            return true;
        }

        public override void Stop()
        {

            // The listener is removed only when Context is set; the lists and fields are cleared
            // either way.
            if (null != Context)
            {
                //删除监听
                LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_PROCESSDAMAGE, _OnRequestDamage);
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction49();
        }

        /// <summary>
        /// Each ID in m_effectlist gets its own SkillParam, with the queued character first and the
        /// owner second, centred on the owner; results are ignored. The PVP guard and the null
        /// check stop every cast for this entry.
        /// </summary>
        void _invokeeffect(DynamicCharactor target)
        {
            if (CombatDataRemoteManager.GetInstance().comBatModel == CombatModel.PVP
                && CharactorHelper.IsValid(Context)
                && UseHeroSkillHelper.IsServerHeroTestID(Context.staticData.RoleID))
            {
                return;
            }

            if (null == target)
                return;

            //施放技能
            if (m_effectlist.Count <= 0)
                return;

            for (int i = 0; i < m_effectlist.Count;i++ )
            {
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = Context;
                param.loc = Context.transform.position;
                param.Targetloc = param.loc;
                param.listTarget.Add(target);
                param.listTarget.Add(Context);
                if (SkillEffectInvoker.GetInstance().InvokeEffect(m_effectlist[i], param))
                {

                }
            }
        }

        //开始处理
        void _OnRequestDamage(object actor, EventArgs e)
        {
            DamageInfo info = e as DamageInfo;
            if (null == info)
                return;

            // Hits between two other characters are dropped before any other test.
            if (info.iAttackID != Context.InstanceID && info.iDefencerID != Context.InstanceID)
                return;

            if (!_CheckDamageType(info))
                return;

            //开始判定
            if (m_bufftarget == 0)
            {
                // Mode 0 tests the owner's state whether it attacked or was hit.
                if (false == _CheckRoleState(Context))
                    return;
            }
            else if (m_bufftarget == 1)
            {
                // Mode 1 reads the defender, who may be the owner itself when the owner was hit.
                // FindCharactor can return null; such a hit is skipped.
                DynamicCharactor defender = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
                if (null == defender || false == _CheckRoleState(defender))
                    return;
            }
            else
            {
                // Any m_bufftarget other than 0 or 1 rejects every hit.
                return;
            }
            //处理伤害
            if (m_curCD >= m_param.fCDTime)
            {
                // m_effecttarget 0 queues the owner. Any other value queues the defender, looked
                // up again, which may be null or the owner itself.
                if (m_effecttarget == 0)
                    m_shouldinvokelist.Add(Context);
                else
                    m_shouldinvokelist.Add(DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID));
                // The cooldown restarts when the entry is queued, not when it is cast.
                m_curCD = 0;
            }
        }

        /// <summary>
        /// Filters by m_damagetype: 0 needs iSourceID 0, 1 needs a nonzero iSourceSkillID, 2 takes
        /// AD only, 3 takes AP only, 4 takes anything but REAL_DAMAGE, and 5 takes all. Other
        /// values reject.
        /// </summary>
        bool _CheckDamageType(DamageInfo info)
        {
            if (m_damagetype == 0)
            {
                if (info.iSourceID != 0)
                    return false;
            }
            else if (m_damagetype == 1)
            {
                if (info.iSourceSkillID == 0)
                    return false;
            }
            else if (m_damagetype == 2)
            {
                if (info.eSourceIDType != EDamageType.AD_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 3)
            {
                if (info.eSourceIDType != EDamageType.AP_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 4)
            {
                if (info.eSourceIDType == EDamageType.REAL_DAMAGE)
                    return false;
            }
            else if (m_damagetype == 5)
            {
                //do nothing 
            }
            else
            {
                return false;
            }
            return true;
        }
       
        /// <summary>
        /// m_state selects the test: 0 checks a bitmask on VisibleMask, 1 checks the FSM
        /// controller's current state, and 2 checks for a set of speed buffs, dispel types or
        /// abnormal states. Any other value fails.
        /// </summary>
        bool _CheckRoleState(DynamicCharactor actor)
        {
            if (m_state == 0)
            {
                // All bits of m_statevalue must be set: with m_statevalue 6, a mask of 7 passes
                // and a mask of 4 fails.
                if ((actor.VisibleMask & m_statevalue) != m_statevalue)
                    return false;
            }
            else if (m_state == 1)
            {
                // Without an FSM controller the state cannot match.
                if (actor.GetController<TCharactorFSMController<DynamicCharactor>>() == null)
                    return false;

                if (((TCharactorFSMController<DynamicCharactor>)actor.GetController<TCharactorFSMController<DynamicCharactor>>()).CurrentState != m_statevalue)
                    return false;
            }
            else if (m_state == 2)
            {
                ///处理眩晕 减速 减疾 吸血等  负面buff效果
                System.Collections.IEnumerator enumerator = CharactorBuffActionMgr.GetInstance().GetHeroListBuff(actor.InstanceID);
                // m_statevalue is ignored in mode 2. The first buff whose BuffType is SPEEDDOWN or
                // SPEEDUP, or whose dispel-type list holds 11 or 12, passes. Entries that are not
                // DynamicActorBuff are skipped, and a null enumerator skips the loop.
                while (null != enumerator && enumerator.MoveNext())
                {
                    DynamicActorBuff buffer = enumerator.Current as DynamicActorBuff;
                    if (null == buffer)
                    {
                        continue;
                    }

                    if (buffer.Data.BuffType == SkillEffectDataDefine.EBuffEffectType.EBET_SPEEDDOWN
                        || buffer.Data.BuffType == SkillEffectDataDefine.EBuffEffectType.EBET_SPEEDUP)
                    {
                        return true;
                    }

                    for (int i = 0; i < buffer.Data.BuffDispelTypeList.Count; i++)
                    {
                        if (buffer.Data.BuffDispelTypeList[i] == 11
                            || buffer.Data.BuffDispelTypeList[i] == 12 )
                        {
                            return true;
                        }
                    }
                }

                // With no such buff, any one of these six abnormal types still passes.
                if (AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY)
                    || AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITFLY)
                    || AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITDOWN)
                    || AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITBACK)
                    || AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_LETHARGY)
                    || AbnormalManager.GetInstance().HaveAbnormalWithEffectID(actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_TERRIFY))
                {
                    return true;
                }

                return false;
            }
            else
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Drops pending casts and restarts the cooldown and lifetime; the params and m_effectlist
        /// stay as loaded.
        /// </summary>
        protected override void _Restart()
        {
            m_curCD = 0;
            m_shouldinvokelist.Clear();
            m_fCurLastTime = 0;
        }

        /// <summary>
        /// Clears params, timers and both lists, so neither queued casts nor effect IDs carry into
        /// the next Start.
        /// </summary>
        void _Reset()
        {
            m_curCD = 0;
            m_damagetype = 0; // 伤害类型
            m_bufftarget = 0; // 判定对象
            m_state = 0; // buff状态
            m_statevalue = 0; // 状态值
            m_effecttarget = 0; // 技能效果施加目标
            m_effectlist.Clear();
            m_shouldinvokelist.Clear();
            m_fCurLastTime = 0;
        }
    }
}
