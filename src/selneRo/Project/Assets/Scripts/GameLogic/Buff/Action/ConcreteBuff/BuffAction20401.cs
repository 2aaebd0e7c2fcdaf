/*
 * Implements a buff that, while active, listens for three level events from its owner and fires
 * skill effects in response. Normal attacks and successful casts of skill slot 1 fire effect
 * m_skillid on the current enemy and the owner. That firing is gated by a cooldown that Update
 * advances and each firing resets. Casting skill slot 3 counts the monster targets selected for
 * that skill and fires two level-scaled effects once per counted target. Start reads the data
 * params and registers the listeners, and Stop unregisters them, so every Start needs a matching
 * Stop.
 */
using System;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using xGameUtility;


namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    class BuffAction20401 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last cooldown-gated firing. It starts at 0, so after Start a full
        /// fCDTime must pass before the skill-success path can fire.
        /// </summary>
        private float m_fCurCD = 0;
        private int m_skillid;
        private int m_effect1;
        private int m_addvalue1;
        private int m_effect2;
        private int m_addvalue2;
        /// <summary>
        /// Number of monster targets still owed the per-target effects. The loop in
        /// InvokeSkillEffectcount drains it to zero.
        /// </summary>
        private int m_targetcount = 0;
        /// <summary>
        /// Level of skill slot 3, captured when targets are counted. It scales both per-target
        /// effect IDs.
        /// </summary>
        private int m_level = 0;

        /// <summary>
        /// base.Update may change State itself. Once State is EBS_NONE, no timer here advances.
        /// </summary>
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_NONE)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;
            // A non-positive fLastedTime means no time limit. Otherwise State becomes EBS_STOP,
            // and base.Update runs again so the base class sees the new state in this same frame.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            m_fCurCD += fElpaseTime;
        }

        public override bool Start(Generic.Assets.Scripts.GameLogic.Buff.Action.BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            // Timers are cleared before params are read, so a reused instance starts fresh.
            _Reset();

            // Param layout: 0 is the effect fired on an attack or a slot-1 cast. Params 1 and 2
            // are the base ID and per-level step of the first per-target effect, and 3 and 4 are
            // the same for the second.
            m_skillid = Data.GetParam(0);
            m_effect1 = Data.GetParam(1);
            m_addvalue1 = Data.GetParam(2);
            m_effect2 = Data.GetParam(3);
            m_addvalue2 = Data.GetParam(4);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            return true;
        }

        /// <summary>
        /// Removes exactly the three listeners that Start registered; base.Stop runs last.
        /// </summary>
        public override void Stop()
        {
            _Reset();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, _OnUseSkillSucess);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USESKILL, _OnUseSkillEvent);
            base.Stop();
        }

        /// <summary>
        /// Returns a fresh instance with default fields; its params are loaded later by Start.
        /// </summary>
        public override DynamicActorBuff Clone()
        {
            return new BuffAction20401();
        }

        /// <summary>
        /// Proceeds only when the sender is this buff's owner and the event names a non-zero skill
        /// matching the model in the reported slot. That slot must also be ECSI_Skill1. The
        /// cooldown must strictly exceed fCDTime here.
        /// </summary>
        void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;

            if (actor == null || Context == null) { return; }
            if (actor.InstanceID != Context.InstanceID) { return; };
            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            if (args == null || args.SkillID == 0 || actor.GetSkillModelByIndex(args.SkillIndex) == null)
            {
                return;
            }
            if (args.SkillID != actor.GetSkillModelByIndex(args.SkillIndex).ID)
            {
                return;
            }
            if (args.SkillIndex != (int)ECreatureSkillIndex.ECSI_Skill1)
            {
                return;
            }
            if (m_fCurCD > m_param.fCDTime)
            {
                InvokeSkillEffect();
            }
        }

        /// <summary>
        /// The event must come from the owner and name the skill in slot 3. Target selection runs
        /// on the event's own SkillParam, and each selected monster other than the owner adds one
        /// to m_targetcount.
        /// </summary>
        protected void _OnUseSkillEvent(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null || Context == null || Context.InstanceID != actor.InstanceID) { return; }
            UseSkillArgs args = e as UseSkillArgs;
            if (args.SkilID != actor.GetSkillModelByIndex((int)ECreatureSkillIndex.ECSI_Skill3).ID)
            {
                return;
            }
            SkillParam skillParam = args.param;
            if (UseHeroSkillHelper.SelectSkillTarget(Context,
                       actor.GetSkillModelByIndex((int)ECreatureSkillIndex.ECSI_Skill3).Model,
                       skillParam))
            {
                for (int i = 0; i < skillParam.listTarget.Count; i++)
                {
                    if (skillParam.listTarget[i].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER && skillParam.listTarget[i].InstanceID != Context.InstanceID)
                    {
                        m_targetcount++;
                    }
                }
            }
            if (m_targetcount > 0)
            {
                m_level = actor.GetSkillModelByIndex((int)ECreatureSkillIndex.ECSI_Skill3).level.Value;
                InvokeSkillEffectcount();
            }

        }

        /// <summary>
        /// Fires only for damage dealt by the owner that has a zero iSourceID.
        /// </summary>
        private void _OnAttackEvent(object actor, EventArgs e)
        {
            DynamicCharactor attacker = actor as DynamicCharactor;
            if (attacker == null)
            {
                return;
            }

            if (attacker != Context)
            {
                return;
            }

            DamageInfo damage = e as DamageInfo;
            if (damage == null)
            {
                return;
            }

            if (damage.iAttackID != Context.InstanceID)
            {
                return;
            }

            if (damage.iSourceID != 0)//buff带来的伤害不算
            {
                return;
            }

            // Unlike the skill-success path, this accepts equality, so with fCDTime 0 every
            // qualifying attack fires.
            if (m_fCurCD >= m_param.fCDTime)
            {
                InvokeSkillEffect();
            }
        }

        /// <summary>
        /// Requires a living current enemy. Both the enemy and the owner are targets, located from
        /// the owner toward the enemy. The cooldown restarts only when the effect actually fires.
        /// </summary>
        private void InvokeSkillEffect()
        {
            if (Context.CurrentEnemy == null || !Context.CurrentEnemy.Alive.Value)
            {
                return;
            }

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = Context;
            param.listTarget.Add(Context.CurrentEnemy);
            param.listTarget.Add(Context);
            param.loc = Context.transform.position;
            param.Targetloc = Context.CurrentEnemy.transform.position;
            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skillid, param);

            m_fCurCD = 0;
        }

        /// <summary>
        /// Example: with m_effect1 1000, m_addvalue1 10, level 3 and m_targetcount 2, effect 1030
        /// and the second scaled effect each fire twice on the owner. If the owner is dead, the
        /// count is kept and added to by the next slot-3 cast.
        /// </summary>
        private void InvokeSkillEffectcount()
        {

            if (Context == null || !Context.Alive.Value)
            {
                return;
            }
            while (m_targetcount > 0)
            {
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = Context;
                param.listTarget.Add(Context);
                param.loc = Context.transform.position;
                param.Targetloc = Context.transform.position;
                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effect1 + m_addvalue1 * m_level, param);
                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_effect2 + m_addvalue2 * m_level, param);
                m_targetcount--;
            }

        }

        /// <summary>
        /// Called by Start and Stop. It clears the cooldown, the lasting time and the captured
        /// level.
        /// </summary>
        private void _Reset()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
            m_level = 0;
        }
        /// <summary>
        /// Clears the same three fields when the base class calls _Restart.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
            m_level = 0;
        }
    }
}
