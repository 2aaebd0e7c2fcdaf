/*
 * Applies a list of skill effects to a target and to the holder whenever the trigger chosen by
 * RESERVED3 occurs. With source type 0 it listens for the holder's basic attacks and targets the
 * holder's current enemy, stripping the effects from the previous enemy when the target changes.
 * With source type 1 it listens for AD damage dealt by the holder and targets the damaged actor.
 * Any other source type subscribes to nothing, so the effects never fire. Stop removes both
 * listeners, whichever one was added.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.Charactor;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    internal class BuffAction30401 : DynamicActorBuff
    {
        private float m_fCurCD;

        /// <summary>
        /// Instance ID of the enemy that last received the effects under source type 0, where 0
        /// means none yet. Neither _Reset nor _Restart clears it.
        /// </summary>
        private int m_LastTargetID;

        /// <summary>
        /// Non-zero effect IDs from RESERVED4 to RESERVED9, in slot order.
        /// </summary>
        private List<int> m_skilleffectlist = new List<int>();

        /// <summary>
        /// Trigger selector: 0 for basic attacks, 1 for AD damage, and -1 after _Reset.
        /// </summary>
        private int m_SouceType = -1;

        public BuffAction30401()
        {

        }



        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff.DynamicActorBuff.BuffState.EBS_STOP)
                return;

            m_fCurLastTime += fElpaseTime;
            // A non-positive fLastedTime means the buff never expires on its own.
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
                return false;

            // _Reset must run first so the list is emptied before IDs are appended; otherwise a
            // second Start would duplicate them.
            _Reset();
            m_SouceType = Data.GetParam((int)ActionParamIndex.EBPI_RESERVED3);
            for (int i = (int)ActionParamIndex.EBPI_RESERVED4; i <= (int)ActionParamIndex.EBPI_RESERVED9; ++i)
            {
                if (Data.GetParam(i) != 0)
                {
                    m_skilleffectlist.Add(Data.GetParam(i));
                }
            }

            if (m_SouceType == 0)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            }
            else if (m_SouceType == 1)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            }
            return true;
        }

        public override void Stop()
        {
            _Reset();
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction30401();
        }

        void _OnDamage(object actor, EventArgs e)
        {
            DamageInfo args = e as DamageInfo;
            if (args == null)
                return;
            if (args.iAttackID != Context.InstanceID)
                return;
            // Only AD damage dealt by the holder counts, and the defender becomes the effect
            // target.
            if (args.eSourceIDType != EDamageType.AD_DAMAGE)
                return;

            InvokeSkillEffect(args.iDefencerID);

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
            // Attacks that carry a source ID are skipped, so only the holder's own basic attacks
            // trigger. The target comes from CurrentEnemy, so 0 is passed as the ID.
            if (args.iSourceID != 0)
                return;

            InvokeSkillEffect(0);
        }

        private void InvokeSkillEffect(int intanceid)
        {
            SkillParam param1 = SkillParam.AutoCreate();
            param1.raiser = Context;

            if (m_SouceType == 0)
            {
                if (Context == null || Context.CurrentEnemy == null || !Context.CurrentEnemy.Alive.Value)
                    return;
                // When the enemy changes, the effects are first stripped from the previous one, so
                // only the latest enemy carries them. An ID of 0 means there is nothing to strip.
                if (m_LastTargetID != Context.CurrentEnemy.InstanceID && m_LastTargetID != 0)
                {
                    _removeSkilleffect(m_LastTargetID);
                }
                // The target goes first in listTarget and the holder second, and both branches
                // keep this order.
                param1.listTarget.Add(Context.CurrentEnemy);
                param1.listTarget.Add(Context);
                param1.loc = Context.transform.position;
                param1.Targetloc = Context.CurrentEnemy.transform.position;
                m_LastTargetID = Context.CurrentEnemy.InstanceID;
            }
            else
            {
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(intanceid);
                if (Context == null || target == null || !target.Alive.Value)
                    return;
                param1.listTarget.Add(target);
                param1.listTarget.Add(Context);
                param1.loc = Context.transform.position;
                param1.Targetloc = target.transform.position;
            }

            // Every effect in the list is invoked with this same SkillParam.
            for (int i = 0; i < m_skilleffectlist.Count; i++)
            {
                TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffectlist[i], param1);
            }

        }

        private void _removeSkilleffect(int intanceID)
        {
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(intanceID);
            if (target == null)
                return;
            if (!target.Alive.Value)
                return;

            for (int i = 0; i < m_skilleffectlist.Count; i++)
            {
                // The former target's ID is passed both as the owner and as the third argument;
                // targets that are missing or dead are skipped above.
                TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(intanceID, m_skilleffectlist[i], intanceID);

            }
        }

        void _Reset()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
            m_SouceType = -1;
            m_skilleffectlist.Clear();
        }

        /// <summary>
        /// A restart resets the timers and keeps the source type and effect list that Start loaded,
        /// so triggers go on applying the effects.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurCD = 0;
            m_fCurLastTime = 0;
        
        }
    }
}
