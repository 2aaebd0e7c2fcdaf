/*
 * Chooses and drops the current enemy of an NPC character, driven by level events and a per-frame
 * check. Init subscribes three handlers on the level event manager, and Reset removes the same
 * three and clears the enemy, so the two calls bracket the controller's active life. Target-change
 * requests pass through several checks: the controller must not be taunted, the character must be
 * alive and be the event sender, and its can-change-target state must be set. A request is then
 * resolved by instance ID, by a nearest-of-role search, or by an automatic nearest-in-attack-range
 * search. A taunt sets m_bAbnoramlInterrupt, which blocks those requests and makes Update push an
 * attack action until the taunt ends. Both search helpers share the targeList buffer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

using EventCenter=xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.LevelScript.LevelUtility.LevelEventManager>;
using EACTORROLETYPE=xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using xGameEngine.Charactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
   /// <summary>
   /// Instances come from the TPoolClass pool through AutoCreate, and Dispose with true hands them
   /// back to it.
   /// </summary>
   public class NPCTargetController:TPoolClass<NPCTargetController>,IClear,IDisposable2,IController<DynamicCharactor>
   {
       /// <summary>
       /// Scratch buffer reused by both search helpers; each search clears it first, and a
       /// successful search clears it again, so it holds candidates only during a call.
       /// </summary>
       private  List<DynamicCharactor> targeList = new  List<DynamicCharactor>();
       /// <summary>
       /// Set only when a taunt starts; cleared when the taunt stops or by Reset. While true, every
       /// target-change request is ignored.
       /// </summary>
       protected bool m_bAbnoramlInterrupt = false; //是否异常打断AI


       public NPCTargetController()
       {
       }

       /// <summary>
       /// With bInit false no listeners are registered, and the controller reacts to no events
       /// until Init is called.
       /// </summary>
       static public NPCTargetController AutoCreate(bool bInit)
       {
            NPCTargetController comp = TPoolClass<NPCTargetController>.AutoCreate();

            if (bInit)
                comp.Init();

            return comp;
       }
       
       #region 消息管理
       /// <summary>
       /// Writes nothing, and Load reads nothing yet reports success, so no targeting state
       /// survives a save.
       /// </summary>
       public void Save(BinaryWriter bw)
       {
       }
       public bool Load(BinaryReader br)
       {
           return true;
       }
        public void Init()
        {
            // Reset removes exactly these three handlers, so any handler added here needs a
            // matching removal there.
            EventCenter.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, _OnReqChangeState);
            EventCenter.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            EventCenter.GetInstance().AddEventListener(LevelEventDefine.ELE_EVENT_TAUNT_BUFF,_OnTauntEffect);       
        }

        public DynamicCharactor Context { get; set; }
      
        public int Update(float fElpaseTime)
        {
            // Everything below, including the taunt attack push, runs only while an enemy with a
            // transform exists; with no enemy Update does nothing.
            if (Context != null && null != Context.transform && Context.CurrentEnemy != null && Context.CurrentEnemy.transform != null)
            {
                //目标隐身
                if (Context.CurrentEnemy.VisibleMask!=0|| Context.MoveControl.Value)
                {
                    // A nonzero VisibleMask counts as hidden, and the enemy is also dropped
                    // whenever this character's own MoveControl flag is set.
                    Context.ChangeCurrentEnemy(null, true);
                }
                else if (Vector3.Distance(Context.transform.position, Context.CurrentEnemy.transform.position) > ((CharactorData)Context.staticData).SightRange)
                {    //距离过远，脱战
                    // Example: with SightRange 10, an enemy 12 units away is dropped here.
                    Context.ChangeCurrentEnemy(null, true);
                }

                //Taunt Effect动作打断
                if (m_bAbnoramlInterrupt)
                {
                    // Relies on ActionState ordering: only states numbered below AS_ATTACK trigger
                    // the push, so no event is raised while already attacking or in a higher
                    // state.
                    if (Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < (int)ActionState.AS_ATTACK)
                    {
                       ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();    //抛攻击事件
                       args.actionStatus = (int)ActionState.AS_ATTACK;
                       args.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
                       // Context is the sender, so handlers can tell which actor the request is
                       // for.
                       EventCenter.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, args);
                    }
                }
            }

            return 0;
        }

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        public bool Enable { get; set; }
        public void onCVisible(bool bCVisible)
        {
        }
        public void Reset()
       {
            // Uses Context without a null check, so Reset must run before Dispose sets Context to
            // null.
            Context.ChangeCurrentEnemy(null, true);
            m_bAbnoramlInterrupt = false;

			EventCenter.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, _OnReqChangeState);
			EventCenter.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, _OnActorDead);
            EventCenter.GetInstance().RemoveEventListener(LevelEventDefine.ELE_EVENT_TAUNT_BUFF,_OnTauntEffect);       
       }

       public void Dispose(bool bShouldRecycle)
       {
           // Dispose removes no listeners; only Reset does, so Reset should come first.
           Context = null;

           if (bShouldRecycle)
               Recycle(this);
       }
       public void Clear()
       {
       }
        #endregion

        #region helper func
       protected void _OnActorDead(object sender,System.EventArgs e)
        {
            // For this event the sender is the actor that died.
            DynamicCharactor Dead = sender as DynamicCharactor;
            if (null==Dead || null==Context)
                return;
            if (Dead.InstanceID == Context.InstanceID)
            {
                // This character died: its enemy is cleared, then Reset unsubscribes all three
                // handlers and clears the taunt flag.
                Context.ChangeCurrentEnemy(null,true);
                Reset();
            }
            else if(null!=Context.CurrentEnemy && Dead.InstanceID==Context.CurrentEnemy.InstanceID)
            {//切换目标
                // Only the enemy died, so the target is cleared and the controller stays
                // subscribed.
                Context.ChangeCurrentEnemy(null, true);
            }
        }

        //注意事件发送对象区分清楚
        protected void _OnReqChangeState(object sender, System.EventArgs e)
        {
            // While taunted, the taunt source stays the enemy regardless of requests.
            if (m_bAbnoramlInterrupt)//ai中断 
                return;
            if (null == Context)
                return;
            if(!Context.Alive.Value)
                return;//只有本身存活时才响应

            DynamicCharactor TargetActor=sender as DynamicCharactor;
            // The event is global, so every controller receives every request; only the one whose
            // character is the sender acts on it.
            if (null == TargetActor || null == Context || Context.InstanceID!=TargetActor.InstanceID)
                return;

            bool bState = false;
            // bState starts false, so if GetState leaves it unset the request is dropped.
            Context.GetState(TCharactorData.CharactorDefaultState.CDS_CANCHANGE_TARGET, out bState);
            if (!bState)
                return;

            if (TargetActor.MoveControl.Value)
            {//移动条件下，无法切换目标
                // TargetActor is Context here, because the instance IDs matched above.
                TargetActor.ChangeCurrentEnemy(null, false);
                return;
            }

            CharactorTargetArg targetarg = e as CharactorTargetArg;

            if (null == targetarg)
                return;

            // A nonzero instance ID overrides targetType; if that actor is missing or hidden, the
            // current enemy is kept and targetType is never looked at.
            if (targetarg.TargetInstanceID != 0)
            {
                DynamicCharactor TargetChar = DynamicCharactorMgr.GetInstance().FindCharactor(targetarg.TargetInstanceID);
                if (null != TargetChar && TargetChar.VisibleMask == 0)
                {
                    Context.ChangeCurrentEnemy(TargetChar, false);
                    
                }
                return;
            }


            if (targetarg.targetType == TargetType.TT_CANCEL)
            {//取消目标
                Context.ChangeCurrentEnemy(null,false);
            }
            else if (targetarg.targetType == TargetType.TT_HERO)
            {//查找主角
                // When no hero qualifies, the current enemy is left unchanged.
                DynamicCharactor NewChar = _FindTargetByType(EACTORROLETYPE.AT_HERO);
                if (null != NewChar)
                {
                    Context.ChangeCurrentEnemy(NewChar, false);
                    return;
                }

            }
            else if (targetarg.targetType == TargetType.TT_SODILER)
            {//查找小兵
                DynamicCharactor NewChar = _FindTargetByType(EACTORROLETYPE.AT_SOLDIER);
                if (null != NewChar)
                {
                    Context.ChangeCurrentEnemy(NewChar, false);
                    return;
                }
            }
            else if (targetarg.targetType == TargetType.TT_BUILDING)
            {//查找建筑
                // A defend tower anywhere within sight range wins over a closer generic building.
                DynamicCharactor NewChar = _FindTargetByType(EACTORROLETYPE.AT_DEFEND_TOWER);
                if (null != NewChar)
                {
                    Context.ChangeCurrentEnemy(NewChar, false);
                    return;
                }
                NewChar = _FindTargetByType(EACTORROLETYPE.AT_BUILD);
                if (null != NewChar)
                {
                    Context.ChangeCurrentEnemy(NewChar, false);
                    return;
                }
            }
            else if (targetarg.targetType == TargetType.TT_AUTO)//自动
            {

                // Auto mode never replaces an existing enemy; it only fills an empty slot.
                if (Context.CurrentEnemy != null)//有敌人在身边，则保持不变
                {
                    return;
                }

                // Null when nothing is within attack range, in which case the enemy stays null.
                DynamicCharactor result=_AutoFindTarget();
                if (null != result)
                {
                    Context.ChangeCurrentEnemy(result, false);  
                }
            }


        }
        //嘲讽效果
        private void _OnTauntEffect(object sender, System.EventArgs e)
        {
            TauntEvents teArgs = e as TauntEvents;
            // Reacts only to taunts whose sender is this controller's own character.
            if (null == teArgs || null == sender || null == Context || sender != Context)
                return;
            if (teArgs.m_Mode)
            {
                m_bAbnoramlInterrupt = true;
                // If m_actor is null, the enemy is cleared and no attack is pushed, but the flag
                // stays set until the taunt-stop event.
                Context.ChangeCurrentEnemy(teArgs.m_actor, true);
                // Same below-AS_ATTACK rule as in Update; from here on Update keeps repeating the
                // push each frame while the enemy remains.
                if (null!=teArgs.m_actor && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < (int)ActionState.AS_ATTACK)
                {   //开始强制攻击
                     ChangeActionArgs action = TEventArgs<ChangeActionArgs>.AutoCreate();    //抛攻击事件
                     action.actionStatus = (int)ActionState.AS_ATTACK;
                     action.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
                     EventCenter.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, action);
                }
            }
            else
            {//停止强制攻击
                m_bAbnoramlInterrupt = false;
            }
        }

         /// <summary>
         /// Tries roles in a fixed priority: defend tower, NRT_GUARD, crystal, then generic
         /// building. It returns the nearest actor of the first role that has any candidate.
         /// </summary>
         protected DynamicCharactor _FindBuildingTarget()
        {
            DynamicCharactor ac = _FindTargetByType(EACTORROLETYPE.AT_DEFEND_TOWER);
            if (null != ac)
                return ac;
            ac = _FindTargetByType(EACTORROLETYPE.NRT_GUARD);
            if (null != ac)
                return ac;
            ac = _FindTargetByType(EACTORROLETYPE.AT_CRYSTAL);
            if (null != ac)
                return ac;
            ac = _FindTargetByType(EACTORROLETYPE.AT_BUILD);
            if (null != ac)
                return ac;
            return null;
        }

        /// <summary>
        /// Candidates must be targetable, on another team, of the given role, alive, visible and
        /// within sight range. The nearest by center distance is returned, or null when there are
        /// none.
        /// </summary>
        protected DynamicCharactor _FindTargetByType(EACTORROLETYPE type)
        {
           bool bCanChange = false;
            targeList.Clear();

            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
            delegate(DynamicCharactor actor)
            {
                // One captured variable is shared across every filter call, so it is reset before
                // each GetState.
                bCanChange = false;
                actor.GetState(TCharactorData.CharactorDefaultState.CDS_CANBE_TARGET, out bCanChange);
                if (!bCanChange)
                    return false;
                // Neutral-team actors are not excluded here, unlike in _AutoFindTarget.
                if (actor.TeamID == Context.TeamID)
                    return false;
                if (actor.staticData.RoleType != type)
                    return false;
                if (!actor.Alive.Value)
                    return false;
                if (actor.VisibleMask != 0)
                    return false;
                if (Vector3.Distance(actor.transform.position, Context.transform.position) > ((CharactorData)Context.staticData).SightRange)//查看距离
                    return false;

                return true;
            }, targeList);

            // Distances are recomputed on every comparison rather than cached.
            targeList.Sort(
            delegate(DynamicCharactor actor1, DynamicCharactor actor2)
            {
                float fDist1 = Vector3.Distance(actor1.transform.position, Context.transform.position);
                float fDist2 = Vector3.Distance(actor2.transform.position, Context.transform.position);
                return fDist1.CompareTo(fDist2);
            });

            // Example: candidates at 3, 7 and 5 units sort to 3, 5, 7, and the one at 3 is
            // returned.
            if (targeList.Count > 0)
            {
                DynamicCharactor result = targeList[0];
                targeList.Clear();
                return result;
            }
            return null;
        }
         
         /// <summary>
         /// 自动获取一个目标来修改当前的目标
         
         /// </summary>
        protected DynamicCharactor _AutoFindTarget()
        {
            // Unlike _FindTargetByType, any role qualifies, neutral-team actors are skipped, and a
            // candidate must be inside both sight range and attack range.
            bool bCanChange = false;
            targeList.Clear();

            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
            delegate(DynamicCharactor actor)
            {
                bCanChange = false;
                actor.GetState(TCharactorData.CharactorDefaultState.CDS_CANBE_TARGET, out bCanChange);
                if (!bCanChange)
                    return false;
                if (actor.TeamID == Context.TeamID)
                    return false;
                if (actor.TeamID == (int)TeamID.NEUTRAL_FALG)//中来队伍的中立怪物不能攻击
                    return false;
                if (!actor.Alive.Value)
                    return false;
                if (actor.VisibleMask != 0)
                    return false;
                if (Vector3.Distance(actor.transform.position, Context.transform.position) > ((CharactorData)Context.staticData).SightRange)//查看距离
                    return false;
                // The attack-range test passes both collider radii, so a large body can qualify
                // even when its center lies beyond the plain attack range.
                if (!xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus,Context.GetCharactorAttackRange()))
                    return false;

                return true;
            }, targeList);

            targeList.Sort(
            delegate(DynamicCharactor src, DynamicCharactor dest)
            {
                // Sorting uses the same radius-aware distance as the range test, so the chosen
                // target is the one whose bounds are closest, not its center.
                float fDist1 = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, src.transform.position, src.colliderRaidus);
                float fDist2 = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, dest.transform.position, dest.colliderRaidus);
                return fDist1.CompareTo(fDist2);
            });

            // The buffer is cleared after picking, so no actor references stay held between calls.
            if (targeList.Count > 0)
            {
                DynamicCharactor result = targeList[0];
                targeList.Clear();
                return result;
            }
            return null;
        }

       
        #endregion

   }
}
