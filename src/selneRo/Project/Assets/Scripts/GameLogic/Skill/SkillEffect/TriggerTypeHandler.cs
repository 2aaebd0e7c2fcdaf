/*
 * Watches one character for a single kind of skill trigger and calls a callback when it fires. The
 * constructor stores a numeric trigger type and the owning character. RegisterProcessor stores the
 * callback and subscribes one handler, picked by trigger type, either to a LevelEventManager event
 * or to a notifier on the character. RemoveHandler runs the same switch to detach that handler.
 * Each handler filters the raw event down to cases that involve the owning character. It then
 * calls the callback with the actor the trigger concerns, or with null when no actor is relevant.
 */
using System;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;


namespace selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect
{
    class TriggerTypeHandler
    {
        
        /// <summary>
        /// Only stores state; nothing is subscribed until RegisterProcessor is called.
        /// </summary>
        public TriggerTypeHandler(int triggerType,DynamicCharactor context)
        {
            _triggerType = triggerType;
            _context = context;
        }
        
        public void RegisterProcessor(ProcessOnTrigger processor)
        {
            // A null callback is logged and nothing is subscribed, so the handler stays inert.
            if(processor==null)
            {
                DevDebug.LogError("RegisterProcessor : processor is null. ");
                return;
            }
            // Assigned before any subscription, so every handler below can call _processor without
            // a null check.
            _processor=processor;
            switch(_triggerType)
            {
                // Types 1 to 4 and the crit types go through the defence-side damage handler; the
                // crit types are decided inside _ProcessAttackOrDefenceEvent whatever the flag.
                case 1:
                case 2:
                case 3:
                case 4:
                case STriggerTypeDefine.ATK_AMY_CRIT:
                case STriggerTypeDefine.DEF_AMY_CRIT:
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE,_OnGotDamageEvent);
                    break;
                case STriggerTypeDefine.ATK_AMY_BUFF:
                case STriggerTypeDefine.DEF_AMY_BUFF:
                    
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF,_OnAddBuffEvent);
                    break;
                    
                // Types 6 to 9 share the same damage event as 1 to 4 but enter the shared routine
                // with isDefenceEvent false.
                case 6:
                case 7:
                case 8:
                case 9:
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE,_OnAttackOthersEvent);
                    break;
                case STriggerTypeDefine.ACTOR_LEVEL_UP:
                    // Subscribes to the character's own data notifier for key 2004 instead of a
                    // global level event.
                    _context.DynamicData.AddDataChangeListener(2004, _OnLevelChange);
                    break;
                // The three kill triggers share one death handler, which tells them apart by
                // _triggerType.
                case STriggerTypeDefine.ON_KILL:
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD,_OnActorDeadEvent);
                    break;
                case STriggerTypeDefine.FM_HALO:
                case STriggerTypeDefine.FM_HALO_END:
                    _context.VisibleGrassMask.AddListener(this._OnVisbileChange);
                    break;
                case STriggerTypeDefine.ON_SLEEP:
                    
                    _context.Alive.AddListener(this._OnAliveStateChangeEvent);
                    break;
                case STriggerTypeDefine.ON_KILL_TOWER:
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, this._OnActorDeadEvent);
                    break;
                
                case STriggerTypeDefine.ON_KILL_HERO:
                    
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, this._OnActorDeadEvent);
                    break;
                case STriggerTypeDefine.ON_ATTACK:
                    
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, this._OnActorChangeStateEvent);
                    break;
                case STriggerTypeDefine.ON_START_ATTACK:
                    LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, this._OnActorUseSkill);
                    break;
            }
        }

        
        public void RemoveHandler()
        {
            // Must mirror the switch in RegisterProcessor case for case, or a handler stays
            // subscribed to the global event after this object is dropped.
            switch(_triggerType)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                case STriggerTypeDefine.ATK_AMY_CRIT:
                case STriggerTypeDefine.DEF_AMY_CRIT:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE,_OnGotDamageEvent);
                    break;
                case STriggerTypeDefine.ATK_AMY_BUFF:
                case STriggerTypeDefine.DEF_AMY_BUFF:
                    
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_ADD_BUFF,_OnAddBuffEvent);
                    break;
                    
                case 6:
                case 7:
                case 8:
                case 9:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE,_OnAttackOthersEvent);
                    break;
                case STriggerTypeDefine.ACTOR_LEVEL_UP:
                    _context.DynamicData.RemoveDataChangeListener(2004, _OnLevelChange);
                    break;
                case STriggerTypeDefine.ON_KILL:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD,_OnActorDeadEvent);
                    break;
                case STriggerTypeDefine.FM_HALO:
                case STriggerTypeDefine.FM_HALO_END:
                    // Detaches through the character's RemoveVisibleListener, while registration
                    // adds directly to VisibleGrassMask.
                    _context.RemoveVisibleListener(this._OnVisbileChange);
                    break;
                case STriggerTypeDefine.ON_SLEEP:
                    
                    _context.Alive.RemoveListener(this._OnAliveStateChangeEvent);
                    break;
                case STriggerTypeDefine.ON_KILL_TOWER:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, this._OnActorDeadEvent);
                    break;
                
                case STriggerTypeDefine.ON_KILL_HERO:
                    
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, this._OnActorDeadEvent);
                    break;
                case STriggerTypeDefine.ON_ATTACK:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION, this._OnActorChangeStateEvent);
                    break;

                case STriggerTypeDefine.ON_START_ATTACK:
                    LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_USE_SKILL_SUCCESS, this._OnActorUseSkill);
                    break;
            }
        }

        /// <summary>
        /// Fires only for the owning character, and only when the skill reported as used is one
        /// that character owns (GetSkillModelBySkillID returns non-null).
        /// </summary>
        private void _OnActorUseSkill(object eventHolder, EventArgs e)
        {
            DynamicCharactor actor = eventHolder as DynamicCharactor;
            if (actor == null)
            {
                return;
            }
            if (actor != this._context)
            {
                return;
            }
            UseSkillSuccessArgs args = e as UseSkillSuccessArgs;
            if (args == null)
            {
                return;
            }
            if (this._context.GetSkillModelBySkillID(args.SkillID) == null)
            {
                return;
            }
            this._processor(null);
        }
        private void _OnActorCollsion(object eventHolder, EventArgs e)
        {
            DynamicCharactor actor=eventHolder as DynamicCharactor;
            if(actor==null)
            {
                return;
            }
            if(actor!=_context)
            {
                return;
            }
            if(actor.Alive.Value == true)
            {
                return;
            }

            _processor(null);
        }

        private void _OnGotDamageEvent(object eventHolder, EventArgs e)
        {
            _ProcessAttackOrDefenceEvent(eventHolder,e, true);
        }

        /// <summary>
        /// The sender is used as the buff's target and the args carry the creator.
        /// </summary>
        private void _OnAddBuffEvent(object sender, EventArgs e)
        {
            DynamicCharactor actor = sender as DynamicCharactor;
            //获得buff触发的英雄技能
            if (_triggerType == STriggerTypeDefine.ATK_AMY_BUFF)
            {
                //增加buff时，如果所属英雄
                if (actor.InstanceID == this._context.InstanceID)
                {
                    _processor(null);
                }
            }
            //给敌人的buff
            else if (_triggerType == STriggerTypeDefine.DEF_AMY_BUFF)
            {
                AddBuffArgs args = e as AddBuffArgs;
                if (args != null && args.iCreatorID == this._context.InstanceID)
                {
                    _processor(null);
                }
            }
        }

        private void _OnAttackOthersEvent(object eventHolder, EventArgs e)
        {
            _ProcessAttackOrDefenceEvent(eventHolder, e, false);
        }

        /// <summary>
        /// Looks only at bit 0 of the mask. FM_HALO fires when the bit turns on and FM_HALO_END
        /// fires when it turns off, so repeated notifications with the bit unchanged do nothing.
        /// For example, last 3 and cur 2 clears the bit and fires FM_HALO_END.
        /// </summary>
        private void _OnVisbileChange(int cur, int last)
        {
            if ((last & 1) == 1)
            {
                if ((cur & 1) != 1)
                {
                    if (this._triggerType == STriggerTypeDefine.FM_HALO_END)
                    {
                        this._processor(null);
                    }
                }
            }
            else
            {
                if ((cur & 1) == 1)
                {
                    if (this._triggerType == STriggerTypeDefine.FM_HALO)
                    {
                        this._processor(null);
                    }
                }
            }
        }

        /// <summary>
        /// The sender is the dead actor. Deaths of buildings are ignored for every kill trigger.
        /// </summary>
        private void _OnActorDeadEvent(object eventHolder, EventArgs e)
        {
            DynamicCharactor actor = eventHolder as DynamicCharactor;
            if(actor == null)
            {
                return;
            }

            if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.Building)
            {
                return;
            }

            DeadEventArgs theArgs = e as DeadEventArgs;
            if (theArgs == null)
            {
                return;
            }

            // The killer is resolved from the args by ID, and the trigger fires only if that
            // killer is the owning character. A killer ID that no longer resolves is logged and
            // dropped.
            DynamicCharactor theKiller = DynamicCharactorMgr.GetInstance().FindCharactor(theArgs.iAttackActorID);
            if (theKiller == null)
            {
                DevDebug.LogError("Fail to find killer " + theArgs.iAttackActorID);
                return;
            }

            if (theKiller != this._context)
            {
                return;
            }

            // ON_KILL accepts any non-building death, ON_KILL_HERO only heroes, ON_KILL_TOWER only
            // towers, all judged by the sender's role type.
            bool bTriggerNotice = false;
            if (_triggerType == STriggerTypeDefine.ON_KILL)
            {
                bTriggerNotice = true;
            }
            else if (_triggerType == STriggerTypeDefine.ON_KILL_HERO)
            {
                if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.Hero)
                {
                    bTriggerNotice = true;
                }
            }
            else if (_triggerType == STriggerTypeDefine.ON_KILL_TOWER)
            {
                if (actor.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.Tower)
                {
                    bTriggerNotice = true;
                }
            }

            if (bTriggerNotice)
            {
                // The callback receives the actor looked up by the args' dead ID, not the sender
                // itself.
                DynamicCharactor theDeadActor = DynamicCharactorMgr.GetInstance().FindCharactor(theArgs.iDeadActorID);
                if (theDeadActor == null)
                {
                    DevDebug.LogError(string.Format("Fail to find actor, id : {0}", theArgs.iDeadActorID));
                    return;
                }

                _processor(theDeadActor);
            }
        }

        /// <summary>
        /// Fires on the transition into the attack action, not on every attack notification.
        /// </summary>
        private void _OnActorChangeStateEvent(object eventHolder, EventArgs e)
        {
            DynamicCharactor actor = eventHolder as DynamicCharactor;
            if (actor == null)
            {
                return;
            }
            if (actor != this._context)
            {
                return;
            }
            ChangeActionArgs args = e as ChangeActionArgs;
            if (args == null)
            {
                return;
            }

            // When the new status is attack and the previous one was also attack, nothing fires;
            // for example, statuses idle, attack, attack call the callback once.
            if (args.actionStatus == (int)ActorActionStatus.ACTION_ATTACK)
            {
                if (this._lLastState != (ActorActionStatus)args.actionStatus)
                {
                    this._processor(null);
                }
            }
            // Updated on every event for this character, including non-attack ones, so leaving
            // attack and returning fires again.
            this._lLastState = (ActorActionStatus)args.actionStatus;
        }
        //主动攻击、被动防御事件共用处理
        private void _ProcessAttackOrDefenceEvent(object eventHolder, EventArgs e,bool isDefenceEvent)
        {            
            DamageInfo damageInfo = e as DamageInfo;
            if(damageInfo==null)
            {
                return;
            }
            
            // The attacker must still resolve. The event is dropped unless the owning character is
            // the attacker or the defender.
            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iAttackID);
            if(actor==null || (actor!=_context && _context.InstanceID != damageInfo.iDefencerID))
            {
                return;
            }
            
            bool needProcess=false;
            // Types 1 and 6 count only damage whose iSourceID is 0. Type 1 requires the owning
            // character to be the defender, and type 6 requires it to be the attacker.
            if((_triggerType==1 && isDefenceEvent)
                ||(_triggerType==6 && !isDefenceEvent) )
            {
                //物理伤害
                if(damageInfo.iSourceID==0)
                {
                    needProcess=(_triggerType==1 && _context.InstanceID==damageInfo.iDefencerID)
                            || (_triggerType==6 && _context.InstanceID==damageInfo.iAttackID);
                }
                
            }
            //主动或者被动技能造成的伤害
               else if((_triggerType==2 && isDefenceEvent)
                    ||(_triggerType==7 && !isDefenceEvent) )
                {
                    //技能伤害
                    if(damageInfo.iSourceID!=0)
                    {
                        needProcess=(_triggerType==2 && _context.InstanceID==damageInfo.iDefencerID)
                                 || (_triggerType==7 && _context.InstanceID==damageInfo.iAttackID);
                    }
                }
                else if((_triggerType==3 && isDefenceEvent)
                    ||(_triggerType==8 && !isDefenceEvent) )
                {
                    if(damageInfo.eSourceIDType==EDamageType.REAL_DAMAGE)
                    {
                        needProcess=(_triggerType==3 && _context.InstanceID==damageInfo.iDefencerID)
                             || (_triggerType==8 && _context.InstanceID==damageInfo.iAttackID);
                    }
                }
                else if((_triggerType == 4 && isDefenceEvent)
                    || (_triggerType == 9 && !isDefenceEvent))
                {
                    needProcess = (_triggerType == 4 && _context.InstanceID == damageInfo.iDefencerID)
                         || (_triggerType == 9 && _context.InstanceID == damageInfo.iAttackID);
                }
                //暴击
                else if (_triggerType == STriggerTypeDefine.ATK_AMY_CRIT
                    || _triggerType == STriggerTypeDefine.DEF_AMY_CRIT)
                {
                    if (damageInfo.bCritical == true)
                    {
                        needProcess = (_triggerType == STriggerTypeDefine.ATK_AMY_CRIT && _context.InstanceID == damageInfo.iAttackID)
                         || (_triggerType == STriggerTypeDefine.DEF_AMY_CRIT && _context.InstanceID == damageInfo.iDefencerID);
                    }
                }
                
            // For every damage trigger the callback receives the defender, even when the owning
            // character was the attacker. A defender that cannot be found is logged and the
            // callback is skipped.
            if(needProcess)
            {
                DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iDefencerID);
                if(defencer == null)
                {
                    DevDebug.LogError(string.Format("Fail to find actor, id : {0}",damageInfo.iDefencerID));
                    return;
                }
                
                _processor(defencer);
            }
        }
        
        /// <summary>
        /// Fires on any change of the watched value, without comparing the old and new values.
        /// </summary>
        private void _OnLevelChange(int curValue,int lastValue)
        {
            _processor(null);
        }

        private void _OnActiveActorChangeEvent(object raiser, EventArgs e)
        {
            ActiveActorChangeArgs theArgs = e as ActiveActorChangeArgs;
            if(theArgs == null)
            {
                return;
            }

            if(theArgs.TeamID != _context.TeamID)
            {
                return;
            }

            if(_triggerType == STriggerTypeDefine.FM_HALO)
            {
                _processor(null);
                return;
            }

            if(_triggerType == 16)
            {
                if(theArgs.LastInstID == _context.InstanceID)
                {
                    _processor(null);
                }
                return;
            }
        }
        
        private void _OnAwakeStateChangeEvent(bool cur,bool last)
        {
            _processor(null);
        }

        /// <summary>
        /// Used for ON_SLEEP. It fires only when the alive flag becomes true, not when it becomes
        /// false.
        /// </summary>
        private void _OnAliveStateChangeEvent(bool cur, bool last)
        {
            if (cur == true)
            {
                _processor(null);
            }
        }
        
        /// <summary>
        /// The argument is the dead actor for kill triggers and the defender for damage triggers.
        /// All other triggers pass null.
        /// </summary>
        public delegate void ProcessOnTrigger( DynamicCharactor relevantActor );
        
        /// <summary>
        /// Selects both the subscription made in RegisterProcessor and the filtering done inside
        /// the shared handlers.
        /// </summary>
        private int _triggerType;

        /// <summary>
        /// The character whose events this handler listens for, compared by reference or by
        /// InstanceID depending on the handler.
        /// </summary>
        private DynamicCharactor _context;
        private ProcessOnTrigger _processor;

        /// <summary>
        /// Holds the last action status seen for the owning character, so _OnActorChangeStateEvent
        /// can detect entry into attack.
        /// </summary>
        private ActorActionStatus _lLastState;
    }
}
