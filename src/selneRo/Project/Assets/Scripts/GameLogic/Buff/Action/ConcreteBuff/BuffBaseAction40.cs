/*
 * Swaps the skill ID stored in one of the owner's ExtraData slots for a replacement, and puts the
 * old ID back when the buff ends. Start works out which ID to restore, writes the replacement
 * through _ChangeSkillId and subscribes to a level event; for slot 0, the handler counts down uses
 * of the replacement skill. Update ends the buff when the use counter reaches 0 or when the lasted
 * time, plus a PVP delay, runs out. Stop unsubscribes and restores the old ID through _Reset. In
 * PVE with state judging on, Stop can defer itself while the slot's skill state is active, and
 * Update then retries it.
 */
using System;
using System.Linq;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// 40号BUFF 替换技能，使用指定次数后还原
    /// </summary>
    public class BuffBaseAction40 : DynamicActorBuff
    {

        /// <summary>
        /// FSM controller of the owner, fetched in Start only when state judging is on; otherwise
        /// it stays null.
        /// </summary>
        TCharactorFSMController<DynamicCharactor> m_controller;
        /// <summary>
        /// ExtraData slot whose skill ID is replaced. 0 is the normal attack, and a value n above 0
        /// maps to skill model index n - 1.
        /// </summary>
        int m_SkillIndex = -1;
        /// <summary>
        /// Skill ID that _Reset writes back into the slot when the buff ends.
        /// </summary>
        int m_LastSkillID;
        int m_CurSkillID;
        /// <summary>
        /// Remaining uses of the replacement skill; the buff stops at 0. A starting value below 0
        /// is never decremented, so then only the lasted time ends the buff.
        /// </summary>
        int m_Counter;

        /// <summary>
        /// True when param 3 equals 1; it turns on the controller state checks and the PVP delay.
        /// </summary>
        bool m_JudgeState;

        /// <summary>
        /// Set by Stop when it must be retried on a later frame; Update calls Stop while it is
        /// true.
        /// </summary>
        bool m_bstop=false;

        /// <summary>
        /// Extra seconds added to the lasted time: 0.6 in PVP with state judging, else 0. With
        /// fLastedTime 5, the PVP buff stops at 5.6 s.
        /// </summary>
        float delayTime;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            // Retries a deferred Stop; it may defer again and leave m_bstop set.
            if (m_bstop) Stop();
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;

            // A lasted time of 0 or less means there is no time limit.
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime + delayTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }
     
            // This is checked every frame, so a param 2 of 0 ends the buff on its first update
            // after Start.
            if (m_Counter == 0)
            {

              
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
                
            }
           
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
          
            // Param 4, when above 0, is taken directly as the ID to restore; otherwise the ID is
            // derived from the slot.
            m_SkillIndex = Data.GetParam(0);
            m_LastSkillID = Data.GetParam(4);
            if (m_LastSkillID <= 0)
            {
                if (m_SkillIndex == 0)
                {
                    // Slot 0 restores the base value of ExtraData slot 0, or the static attack
                    // skill ID when that read fails.
                    if (!Context.ExtraData.GetBaseValue(0, ref m_LastSkillID))
                    {
                        m_LastSkillID = Context.staticData.AttackSkillID;
                    }
                }
                else
                {
                    
                    // For other slots, the restore ID is the StartSkillid of model index - 1. With
                    // no model, m_LastSkillID keeps the non-positive param 4 value.
                    if (Context.GetSkillModelByIndex(m_SkillIndex - 1) != null)
                    {
                        HeroSkillModel skillMode = Context.GetSkillModelByIndex(m_SkillIndex - 1);
                        if (skillMode == null)
                        {
                            return false;
                        }
                        else
                        {
                            m_LastSkillID = skillMode.StartSkillid;
                        }
                    }
                }
            }
            // Params 1 to 3 are the replacement skill ID, the use count and the state judging
            // flag.
            m_CurSkillID = Data.GetParam(1);
            m_Counter = Data.GetParam(2);
            m_JudgeState = (Data.GetParam(3) == 1);

            if (m_JudgeState)
            {
                m_controller = Context.GetController<TCharactorFSMController<DynamicCharactor>>();
                if (TSingleton<selneRo.Project.Assets.Scripts.DataManager.Combat.CombatDataRemoteManager>.GetInstance().comBatModel == DataManager.Combat.CombatModel.PVP)
                    delayTime = 0.6f;
                else
                    delayTime = 0f;
            }
            else
            {
                delayTime = 0f;
                m_bstop = false;
            }
            
          
            // This runs after the restore ID is known, since _Reset later writes m_LastSkillID
            // back into the same slot.
            _ChangeSkillId(m_SkillIndex, m_CurSkillID);
        
            // Only slot 0 listens for skill key events, which _OnAttackEvent counts; other slots
            // listen for skill end events.
            if (m_SkillIndex == 0)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnAttackEvent);
            }
            else
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnUseSkillSucess);
            }


          return true;
        }

        /// <summary>
        /// Returns false when state judging is on and the controller is in state Max +
        /// m_SkillIndex. Every other case returns true, including a null controller.
        /// </summary>
        bool _CheckState()
        {
            if (m_JudgeState && Context != null && m_controller != null)
            {
                if (m_controller.CurrentState > (int)TFSMControlState.Max && (m_controller.CurrentState - (int)TFSMControlState.Max) == m_SkillIndex)
                {
                    return false;
                }
            }
            return true;
        }
        public override void Stop()
        {
            // In PVE with state judging, Stop returns early while the controller state is Max +
            // m_SkillIndex and sets m_bstop so Update calls it again next frame. Until then the
            // listener and the slot's skill ID stay in place.
            if (TSingleton<DataManager.Combat.CombatDataRemoteManager>.GetInstance().comBatModel==DataManager.Combat.CombatModel.PVE&&m_JudgeState)
            {
                if (Context != null && m_controller != null)
                {
                    if (m_controller.CurrentState - (int)TFSMControlState.Max == m_SkillIndex)
                    {
                        m_bstop = true;
                        return;
                    }
                }
            }

            // Removes the same listener that Start added for this slot.
            if (m_SkillIndex == 0)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_KEY, _OnAttackEvent);
            }
            else
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_END, _OnUseSkillSucess);
            }
            // Restores m_LastSkillID into the slot before the base stop runs.
            _Reset();
            base.Stop();
        }
        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction40();
        }
        /// <summary>
        /// Clears only the elapsed time; the counter and the slot's skill ID are left as they are.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
            base._Restart();
        }
        void _Reset()
        {
            // Overwrites the slot's current value with m_LastSkillID; with a null Context this
            // does nothing.
            _ChangeSkillId(m_SkillIndex, m_LastSkillID);
          
            m_fCurLastTime = 0f;

            m_bstop = false;

        }
        void _ChangeSkillId(int index, int value)
        {
            if (Context == null)
            {
                return;
            }
            // The delegate ignores the old value and returns the given one, so the slot's current
            // value is simply replaced.
            Context.ExtraData.ModifyCurrentValue(index,
                delegate(int skillid)
                {
                    return value;
                });
        }

        /// <summary>
        /// Filters skill end events down to the owner's use of the skill model at index
        /// m_SkillIndex - 1.
        /// </summary>
        void _OnUseSkillSucess(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null || Context == null)
            {
                return;
            }
            if (actor.InstanceID != Context.InstanceID)
            {
                return;
            }

            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            if (args == null || args.SkillID == 0)
            {
                return;
            }
            HeroSkillModel mode = actor.GetSkillModelByIndex(m_SkillIndex - 1);
            if (mode == null)
            {
                return;
            }
            if (args.SkillID != mode.ID)
            {
                return;
            }
        }


        /// <summary>
        /// Counts the owner's key presses of the replacement skill. The sender must be Context by
        /// reference, the skill ID must equal m_CurSkillID, and the counter never goes below 0.
        /// </summary>
        void _OnAttackEvent(object actor, EventArgs e)
        {
            DynamicCharactor dynamic = actor as DynamicCharactor;
            if (dynamic == null)
            {
                return;
            }
            if (dynamic != Context)
            {
                return;
            }
            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            if (args == null)
            {
                return;
            }
            if (args.SkillID != m_CurSkillID)
            {
                return;
            }
            if (m_Counter > 0)
            {
                m_Counter--;
            }
        }
    }
}
