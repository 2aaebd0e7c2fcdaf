/*
 * Swaps the skill in one of the owner's slots for another skill while the buff lasts. Start reads
 * the slot index (param 0) and the replacement skill ID (param 1). It saves the slot's current
 * skill ID and cooldown, asks the owner to stand, writes the new ID into ExtraData at index + 1,
 * and subscribes to hit and skill-request events. A hit by the owner while the slot holds the
 * replacement sets a flag, and the next Update zeroes that slot's cooldown. Casting the
 * replacement cuts the remaining duration to half a second. On expiry or invalidation Update
 * restores the cooldown and unsubscribes; Stop writes the original skill ID back.
 */
using System;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction21603 : DynamicActorBuff
    {

        private int m_fCurSkillId;
        /// <summary>
        /// The slot's original skill ID; 0 means there is nothing to restore in Stop.
        /// </summary>
        private int m_fLastSkillId;
        /// <summary>
        /// Milliseconds, restored as seconds, so 8000 becomes 8.
        /// </summary>
        private int m_fckillcdTime;
        private bool m_IsHit = false;
        /// <summary>
        /// ExtraData keys are offset by one from this slot index.
        /// </summary>
        private int m_SkillIndex = -1;
        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            HeroSkillModel skillmodel = Context.GetSkillModelByIndex(m_SkillIndex);
            // The flag set by the hit handler is consumed here, so each hit frees the cooldown
            // once.
            if (m_IsHit)
            {
                skillmodel.cdTime = 0;
                m_IsHit = false;
            }
            if (State == BuffState.EBS_INVALID)
            {
                //把cd时间恢复
                if (skillmodel.cdTime < 0.1f)
                {
                    skillmodel.cdTime = m_fckillcdTime / 1000f;
                    skillmodel.CurReleaseTime.Value = 0;
                }

                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEvent);                
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);

                return;
            }

            m_fCurLastTime += fElpaseTime;

            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEvent);                
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);

                //把cd时间恢复
                if (skillmodel.cdTime < 0.1f)
                {
                    skillmodel.cdTime = m_fckillcdTime / 1000f;
                    skillmodel.CurReleaseTime.Value = 0;
                }
                State = BuffState.EBS_STOP;
                
                // Runs the base update a second time, now with the STOP state set.
                base.Update(fElpaseTime);
                return;
            }
        }
        public override void Stop()
        {
            if(Context != null)
            {
                // Restores the original skill only when Start captured one, forcing stand first,
                // as Start did before the swap.
                if (m_fLastSkillId != 0)
                {
                    _ChangeIdleState();
                    _ChangeSkillId(m_SkillIndex + 1, m_fLastSkillId);
                }
            }
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction21603();
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }



            _Reset();
            m_fCurSkillId = this.Data.GetParam(1);            
            m_SkillIndex = this.Data.GetParam(0);
            HeroSkillModel model = Context.GetSkillModelByIndex(m_SkillIndex);
            // An empty slot makes the start fail before anything is swapped or subscribed.
            if (model == null)
            {
                return false;
            }
            m_fLastSkillId = model.ID;   
            
            //当前技能cd时间
            m_fckillcdTime = model.LevelModel.CDTime;    
            
            _ChangeIdleState();
            _ChangeSkillId(m_SkillIndex + 1, m_fCurSkillId);

            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnHitEvent);
            return true;
        }

        /// <summary>
        /// Asks the owner, through a level event, to change to the stand state.
        /// </summary>
        void _ChangeIdleState()
        {
            if (Context == null)
            {
                return;
            }

            ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
            args.actionStatus = xGameEngine.Charactor.ControllerActionDefines.ControllerStates.eStateStand;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, args);
        }

        /// <summary>
        /// Overwrites the ExtraData value at index with value, ignoring the old one.
        /// </summary>
        void _ChangeSkillId(int index, int value)
        {
            Context.ExtraData.ModifyBaseValue(index, delegate(int skillid)
                {
                    return value;
                });

        }

        void _OnHitEvent(object sender, EventArgs e)
        {
            HitTargetArgs args = e as HitTargetArgs;
            if (args == null)
            {
                return;
            }
            if (Context == null)
            {
                return;
            }
            HeroSkillModel model = Context.GetSkillModelByIndex(m_SkillIndex);
            // Checks the skill the slot holds now, not the skill that produced the hit.
            if (args.AttackerID == Context.InstanceID && model.ID == m_fCurSkillId)
            {
                m_IsHit = true;              
                return;
            }
        }

        void _OnReqUseSkillEvent(object sender, EventArgs param)
        {
            UseSkillArgs args = param as UseSkillArgs;
            if (args == null)
            {
                return;
            }
            DynamicCharactor target = sender as DynamicCharactor;
            if (target == null)
            {
                return;
            }
            if (target.InstanceID == Context.InstanceID
                 && args.SkilID == m_fCurSkillId)
            {
                // Leaves half a second of duration. With a duration of 10 s the timer jumps to
                // 9.5, so the buff expires 0.5 s later.
                m_fCurLastTime = m_param.fLastedTime - 0.5f;
            }
        }
        void _Reset()
        {
            m_fCurLastTime = 0f;
            m_fCurSkillId = 0;
            m_fLastSkillId = 0;
            m_IsHit = false;
        }
        /// <summary>
        /// Clears the original skill ID too, so a Stop after a restart writes nothing back to the
        /// slot.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            m_fCurSkillId = 0;
            m_fLastSkillId = 0;
            m_IsHit = false;
        }
    }
}
