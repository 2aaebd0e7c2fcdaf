/*
 * Taunts the buffed actor toward the buff's creator. Start refuses when Context's state 3029 reads
 * false or the creator is not a valid actor. Otherwise it raises ELE_EVENT_TAUNT_BUFF with the
 * creator and duration, locks movement, clears several actor states, and subscribes to changes of
 * state 3029 and to death notices. While the buff runs, Update makes the actor pick a target and
 * attack every 0.2 s. Stop restores the states, raises the taunt event again with m_Mode false,
 * and drops both subscriptions.
 */
using System;

using UnityEngine;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using selneRo.Project.Assets.Scripts.LevelScript.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor;

using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.RemoteScript.DataMgr;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    /// <summary>
    /// Payload of ELE_EVENT_TAUNT_BUFF. Start sends it with m_Mode true, the taunting actor and the
    /// duration; Stop sends it with m_Mode false and the other fields at their defaults.
    /// </summary>
    public class TauntEvents : EventArgs
    {
        public float m_FlastTime = 0f;
        public bool m_Mode = true;
        public DynamicCharactor m_actor = null;

        public TauntEvents()
        {
            
        }

        /// <summary>
        /// Puts every field back to its constructor default.
        /// </summary>
        public void Clear()
        {
            m_FlastTime = 0f;
            m_Mode = true;
            m_actor = null;
          
        }
    }

    public class BuffBaseAction37 : DynamicActorBuff
    {
        /// <summary>
        /// Seconds since the last forced attack request. Neither _Reset nor _Restart clears it.
        /// </summary>
        private float fAttackCDTime = 0f;

        public BuffBaseAction37()
        { 
        
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);

            if (State == BuffState.EBS_NONE)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            fAttackCDTime += fElpaseTime;

            // With 0.1 s frames, the counter reaches 0.2 on every second frame, so the actor is
            // pushed to attack five times per second.
            if (fAttackCDTime >= 0.2f)
            {
                _OnCDTime();

                fAttackCDTime = 0f;
            }
        }

        public override void Stop()
        {
            // Actor states and the 3029 listener are touched only while Context is set; the death
            // listener is removed either way.
            if (Context != null)
            {
                Context.MoveControl.Value = true;

                TauntEvents info = new TauntEvents();
                info.m_Mode = false;

                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_EVENT_TAUNT_BUFF, Context, info);

                Context.SetState(3008, true);

                // In PVE, enemy-team actors get state 3027 back, and monsters also get 3020. This
                // happens whatever skill created the buff, unlike the check in Start.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    if (Context.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID)
                    {
                        if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)
                        {
                            Context.SetState(3020, true);
                        }

                        Context.SetState(3027, true);
                    }
                }

                Context.SetState(3024, true);
                Context.SetState(3028, true);

                // remove listen
                Context.RemoveStateChangeListener(3029, _OnControllerChanged);
            }

            
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnActorDead);
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction37();
        }

        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            bool flags = true;
            // If state 3029 reads false, the taunt is refused before any state changes or
            // listeners are added.
            Context.GetState(3029, out flags);
            if (flags == false)
            {
                return false;
            }

            _Reset();

            // fire event hate
             TauntEvents info = new TauntEvents();
             info.m_FlastTime = m_param.fLastedTime;
             info.m_Mode = true;

             if (CreatorID == 0)
             {
                 info.m_actor = null;
             }

             // The taunting actor must be a valid actor found under CreatorID; otherwise Start
             // returns false even though base.Start succeeded.
             DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(CreatorID);
             if (CharactorHelper.IsValid(actor) == false)
             {
                 return false;
             }

             info.m_actor = actor;

            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_EVENT_TAUNT_BUFF, Context, info);
            // Movement is locked and states 3008, 3024 and 3028 are cleared. Stop sets each of
            // them back to true.
            Context.MoveControl.Value = false;
            Context.SetState(3008, false);

            /// Not Move or can move freely
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                if (Context.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID )
                {
                    // Buffs created by skill 21102 leave states 3020 and 3027 unchanged.
                    if (param.CreatorSkillID != 21102)
                    {
                        if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MONSTER)
                        {
                            Context.SetState(3020, false);
                        }

                        Context.SetState(3027, false);
                    }
                }
            }




            Context.SetState(3024, false);
            Context.SetState(3028, false);
                
            /// Add listen
            Context.AddStateChangeListener(3029, _OnControllerChanged);
            // Both listeners are added only after every check has passed, so a refused Start
            // leaves nothing to remove.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_NOTIFYDEAD, _OnActorDead);

            return true;
        }

        /// <summary>
        /// Listener on state 3029. A change to false ends the buff by setting EBS_STOP; a change to
        /// true is ignored.
        /// </summary>
        protected void _OnControllerChanged(bool bCur, bool bLast)
        { 
            if (!bCur)
            {
                State = BuffState.EBS_STOP;
            }  
        }

        private void _Reset()
        {
            m_fCurLastTime = 0f;
        }

        /// <summary>
        /// Only the duration clock restarts, so a restarted taunt runs for its full length from
        /// that moment.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }

        /// <summary>
        /// Reacts only to the death notice of Context itself, compared by reference, and stops the
        /// buff at once.
        /// </summary>
        protected void _OnActorDead(object sender, EventArgs arg)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            if (actor == null || Context == null)
            {
                return;
            }

            if (actor != Context)
                return;

            Stop();
        }

        /// <summary>
        /// Raises an automatic target request first and then an attack action marked as an
        /// attack-button press, so the attack goes to the newly chosen target.
        /// </summary>
        protected void _OnCDTime()
        {
            if (!CharactorHelper.IsValid(Context))
                return;

            CharactorTargetArg targetarg = TEventArgs<CharactorTargetArg>.AutoCreate();
            targetarg.targetType = TargetType.TT_AUTO;

            ChangeActionArgs eventarg = TEventArgs<ChangeActionArgs>.AutoCreate();
            eventarg.actionStatus = (int)STATE_TYPEDEF.ATTACK;
            eventarg.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, Context, targetarg);
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, eventarg); 
        }

        

    }
}
