/*
 * Chooses and keeps the current enemy of one controlled character (the Context) and reacts to
 * level-wide events for target-change requests, deaths and taunts. Setting Context to a character
 * subscribes three LevelEventManager listeners, and setting it to null removes them, so Dispose
 * must run before a pooled instance is reused. Update drops an enemy that has become hidden,
 * untargetable, disabled or out of range, re-checks passive skill effects every three seconds, and
 * keeps pushing an attack while taunted. Target searches go through SceneMgr.ProcessNearObj with
 * cached filter delegates, or through DynamicCharactorMgr filtering. Their results pass through
 * shared scratch lists that are cleared before each query.
 */
using System;
using System.Collections.Generic;
using System.IO;
using xGameData;
using xGameData.SkillEffect;
using xGameData.Charactor;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.GameLogic.CharactorEventTrigger;
using selneRo.GameLogic.Others.SceneMgr;
using xGameUtility;
using xGameUtility.Helper;
using UnityEngine;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.SelectTarget;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.TargetController
{
    /// <summary>
    /// Pooled controller: Dispose(true) hands the instance back through Recycle, so every field has
    /// to be reset there or by the Context setter.
    /// </summary>
    public class HeroTargetController: TPoolClass<HeroTargetController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        /// <summary>
        /// Scratch list filled only by HasTargetBytype with same-team actors near the Context.
        /// </summary>
        List<ObjInSceneNode>
            m_listTmp = new List<ObjInSceneNode>();
        /// <summary>
        /// Scratch list for DynamicCharactorMgr filter results in _FindTargetByType; it is cleared
        /// before the filter runs and again before the chosen actor is returned.
        /// </summary>
        List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        /// <summary>
        /// Scratch list of scene nodes shared by the soldier, auto and change-target searches; each
        /// search clears it first, so one search must finish reading it before another starts.
        /// </summary>
        List<ObjInSceneNode> targeListNode = new List<ObjInSceneNode>();
        /// <summary>
        /// Filter delegates are created lazily and then reused so repeated searches do not
        /// allocate. _AutoFindTarget sets m_ActorFunAuto to ChooseAuto1 on every HEROMOBILE call
        /// and to ChooseAuto only when it is null, and the Context setter resets it to null.
        /// </summary>
        SceneMgr.TActorFilterFun m_ActorFun;
        SceneMgr.TActorFilterFun m_ActorFunChooseHero;
        SceneMgr.TActorFilterFun m_ActorFunChooseSoldier;
        SceneMgr.TActorFilterFun m_ActorFunAuto;
        SceneMgr.TActorFilterFun m_ActorFunAutoTeam;

        /// <summary>
        /// True from the start of a taunt until the taunt ends or Dispose runs. While it is set,
        /// Update keeps requesting the attack action and _OnReqChangeState ignores all requests.
        /// </summary>
        protected bool
            m_bAbnoramlInterrupt;

        /// <summary>
        /// Enemy that Update has just dropped. _CurrentEnemyTarget reads it to skip the old target
        /// and sets it back to null when done; Choose measures ranges from it.
        /// </summary>
        DynamicCharactor
            m_LastTarget;

        DynamicCharactor
                m_context;

        /// <summary>
        /// State machine fetched from the Context as a LevelEventFSMController; _OnActorDead
        /// fetches it again if it is still null.
        /// </summary>
        TCharactorFSMController<DynamicCharactor>
            m_BattleState;
        #region property
        public DynamicCharactor Context
        {
            get
            {
                return this.m_context;
            }
            set
            {
                // The old character's listeners are removed before the swap, so the controller
                // never reacts to events while holding a stale Context. The same method groups are
                // passed to add and remove so that the removal matches the earlier registration.
                if (m_context != null)
                {
                    LevelEventManager.GetInstance().RemoveEventListener(
                                      LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET,
                                      _OnReqChangeState
                                      );
                    LevelEventManager.GetInstance().RemoveEventListener(
                         LevelEventDefine.ELE_ACTOR_PROCESS_DEAD,
                         _OnActorDead
                         );
                    LevelEventManager.GetInstance().RemoveEventListener(
                         LevelEventDefine.ELE_EVENT_TAUNT_BUFF,
                         _OnTauntEffect
                         );
                }

                m_context = value;

                if (m_context != null)
                {
                    // Caches the model of the character's positive skill; _checkAddBuffEffect
                    // fetches it again whenever it or its LevelModel is missing.
                    m_postSkillModel = m_context.GetSkillModelBySkillID(m_context.staticData.PositiveSkill);
                    // Clears the auto filter so the next automatic search builds a delegate for
                    // the new character.
                    m_ActorFunAuto = null;

                    LevelEventManager.GetInstance().AddEventListener(
                        LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET,
                        _OnReqChangeState
                        );
                    LevelEventManager.GetInstance().AddEventListener(
                           LevelEventDefine.ELE_ACTOR_PROCESS_DEAD,
                           _OnActorDead
                           );
                    LevelEventManager.GetInstance().AddEventListener(
                          LevelEventDefine.ELE_EVENT_TAUNT_BUFF,
                          _OnTauntEffect
                          );
                    // Taken from the new character here; _OnActorDead fetches it again only when
                    // this is null.
                    m_BattleState = m_context.GetController<LevelEventFSMController>();
                }
            }
        }
        #endregion

        #region ICloneable
        /// <summary>
        /// Persistence hooks do nothing, and Load reports success without reading anything.
        /// </summary>
        public void Save(BinaryWriter bw)
        {

        }

        public bool Load(BinaryReader br)
        {
            return true;
        }
        #endregion

        #region IController
        /// <summary>
        /// Countdown for the passive-effect check. It starts at 0, so the first Update runs the
        /// check at once and then re-arms it to 3 seconds; at 60 frames per second that is roughly
        /// every 180 frames.
        /// </summary>
        float m_LoopTime = 0f;
        public int Update(float fElpaseTime)
        {

            m_LoopTime -= fElpaseTime;
            // In PVP only the main hero and characters owned by the main hero are processed
            // further. The countdown above has already been decremented for the others.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && Context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && Context.OwnerID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return 0;
            }

            if (m_LoopTime <= 0f)
            {
                // The passive check runs only for characters with a positive skill and never in
                // PVP, but the timer is re-armed either way.
                if (Context.staticData.PositiveSkill != 0 && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
                {
                    _checkAddBuffEffect();
                }
                m_LoopTime = 3f;
            }

            // Enemy upkeep runs only while the Context has a transform, is not set to ignore
            // thinking, and has an enemy with a transform.
            if (Context != null && null != Context.transform &&
                !Context.ignoreThink && Context.CurrentEnemy != null &&
                Context.CurrentEnemy.transform != null)
            {
                // The initial true is overwritten by the out parameter of GetState.
                bool bCanChange = true;
                Context.CurrentEnemy.GetState(CharactorStateDefine.CS_CAN_BETARGET, out bCanChange);

                // An enemy that is hidden (non-zero VisibleMask), flagged as not targetable, or
                // disabled is dropped, and the search moves to that enemy's children near the
                // Context.
                if (Context.CurrentEnemy.VisibleMask != 0 ||
                    bCanChange == false ||
                    Context.CurrentEnemy.Enable == false)
                {
                    // m_LastTarget must be stored before the enemy is cleared, because
                    // _CurrentEnemyTarget uses it to skip the dropped enemy itself.
                    m_LastTarget = Context.CurrentEnemy;
                    Context.ChangeCurrentEnemy(null, false, false);

                    _CurrentEnemyTarget(m_LastTarget);

                }
                else if (DefaultSettingDefine.AttackStateType == AttackStateType.HEROMOBILE)
                {
                    // In HEROMOBILE mode the leash is SelectTargetRange plus 2 units, measured
                    // centre to centre: with a range of 6 the enemy is dropped beyond 8 units.
                    if (Vector3.Distance(Context.transform.position, Context.CurrentEnemy.transform.position) >
                        (Context.staticData as CharactorData).SelectTargetRange + 2)
                    {
                        Context.ChangeCurrentEnemy(null, true, false);
                    }
                }
                else if (Vector3.Distance(Context.transform.position, Context.CurrentEnemy.transform.position) >
                    (Context.staticData as CharactorData).SightRange)
                {
                    // In the other attack modes the leash is SightRange, also measured centre to
                    // centre.
                    Context.ChangeCurrentEnemy(null, true, false);
                }

                // While taunted and below the attack state, the attack request is raised again on
                // every Update until the state machine reaches attack or higher.
                if (m_bAbnoramlInterrupt &&
                    Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < ActionDefine.FSM_ACTION_ATTACK)
                {
                    ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
                    arg.actionStatus = ActionDefine.FSM_ACTION_ATTACK;
                    arg.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, arg);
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
        /// <summary>
        /// Clears the enemy; it needs a non-null Context, so it must run before the Context is
        /// cleared.
        /// </summary>
        public void Reset()
        {
            Context.ChangeCurrentEnemy(null, true, false);
        }


        public void Dispose( bool bShouldRecycle)
        {
			
			// Reset has to come first because it dereferences Context, which the next line sets to
			// null; setting it to null also unsubscribes the three event listeners.
			Reset ();
            Context = null;
            m_bAbnoramlInterrupt = false;
            targeList.Clear();
            m_postSkillModel = null;
			m_LoopTime = 0;
			// Only a recycling dispose returns the instance to the pool; otherwise the cleared
			// instance stays with the caller.
			if (bShouldRecycle) 
			{
				Recycle (this);
			}
        }


        public void Clear()
        {

        }

        /// <summary>
        /// Scene filter that looks for a replacement among the characters owned by m_LastTarget. An
        /// accepted actor is made the enemy at once and 2 is returned; 0 rejects the actor.
        /// </summary>
        int Choose(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();
            // Requires m_LastTarget to be set, because its InstanceID is read for every candidate.
            if (actor == null || actor.OwnerID != m_LastTarget.InstanceID)
            {
                return 0;
            }
            if (actor.InstanceID == m_LastTarget.InstanceID)
            {
                return 0;
            }

            // The range is m_LastTarget's SelectTargetRange, measured with both collider radii
            // from m_LastTarget rather than from the Context.
            if (xGameObjectUtility.DistanceInScopeWithBound(m_LastTarget.transform.position, m_LastTarget.colliderRaidus, actor.transform.position, actor.colliderRaidus, (m_LastTarget.staticData as CharactorData).SelectTargetRange) == false)
            {
                return 0;
            }
            Context.ChangeCurrentEnemy(actor, false, false);
            return 2;
        }

        /// <summary>
        /// Walks the dropped enemy's ChildIDList and makes each live child within the Context's
        /// SelectTargetRange (collider bounds included) the enemy. The loop does not stop at a
        /// match, so the last qualifying child wins: with children A and B both in range, B ends up
        /// as the enemy.
        /// </summary>
        void _CurrentEnemyTarget(DynamicCharactor actor)
        {
            if (actor == null)
            {
                return;
            }

            for (int i = 0; i < actor.ChildIDList.Count; i++)
            {
                DynamicCharactor cActor = DynamicCharactorMgr.GetInstance().FindCharactor(actor.ChildIDList[i]);
                if (cActor != null && cActor.Alive.Value)
                {
                    // Skips the dropped enemy in case it appears in its own child list.
                    if (cActor.InstanceID == m_LastTarget.InstanceID)
                    {
                        continue;
                    }
                    if (xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, cActor.transform.position, cActor.colliderRaidus, (Context.staticData as CharactorData).SelectTargetRange) == false)
                    {
                        continue;
                    }
                    Context.ChangeCurrentEnemy(cActor, false, false);
                }
            }
            // Cleared after the walk so a later Update does not reuse a stale dropped target.
            m_LastTarget = null;
        }

        /// <summary>
        /// Cached model of the positive skill, shared by the Context setter and the passive check.
        /// </summary>
        HeroSkillModel m_postSkillModel = null;
        /// <summary>
        /// Detects a passive effect that is no longer active on the Context and re-applies the
        /// skill by setting its level again to the current value. Only one such call is made per
        /// check; the loop then stops.
        /// </summary>
        private void _checkAddBuffEffect()
        {
            if (Context == null)
                return;
            // Lazily fetches the model again, because it can be missing when the setter ran before
            // the skill data was ready.
            if (m_postSkillModel == null || m_postSkillModel.LevelModel == null)
            {
                m_postSkillModel = m_context.GetSkillModelBySkillID(m_context.staticData.PositiveSkill);
            }

            if (m_postSkillModel == null || m_postSkillModel.LevelModel == null)
            {
                return;
            }

            //对每个被动buff技能效果都判断一次是否app了buff产生了干扰

            for (int i = 0; i < m_postSkillModel.LevelModel.PositiveEffectCount; i++)
            {
                int nEffectId = 0;
                m_postSkillModel.LevelModel.GetPositiveSkillEffect(i, out nEffectId);
                SkillEffectData effectData;
                TSingleton<SkillEffectDataManager>.GetInstance().GetData(nEffectId, out effectData);
                if (effectData == null)
                    continue;

                // A buff effect counts as missing when its type is valid, its ConsistTime is
                // negative, and the Context holds no buff with that effect id that the Context
                // applied to itself.
                if (((xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType)(effectData.BuffType) != xGameData.SkillEffect.SkillEffectDataDefine.EBuffEffectType.EBRT_INVAILD) &&
                    effectData.ConsistTime < 0 && !TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(Context.InstanceID, nEffectId, Context.InstanceID))
                {
                    m_postSkillModel._ChangeSkilllLevel(m_postSkillModel.ID, m_postSkillModel.level.Value);
                    break;
                }
                else if ((xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType)(effectData.InstantType) == xGameData.SkillEffect.SkillEffectDataDefine.EInstEffectType.EIET_ADD_EVENT_TRIGGER &&
                    effectData.GetParam(0) == CharactorTriggerDefine.CHANGE_SPACE)     //换位置有参数
                {
                    // For change-space trigger effects, parameter 1 is the trigger id looked up on
                    // the Context; a missing trigger causes the re-apply.
                    if (TSingleton<DynamicCharEventTriggerMgr>.GetInstance().FindTriggerFromCharactor(Context.InstanceID, effectData.GetParam(1)) == null)
                    {
                        m_postSkillModel._ChangeSkilllLevel(m_postSkillModel.ID, m_postSkillModel.level.Value);
                        break;
                    }
                }
            }
        }



        /// <summary>
        /// Receives every actor's death because the listener is level-wide, so the sender is
        /// checked against the Context and its current enemy.
        /// </summary>
        protected void _OnActorDead(System.Object sender, EventArgs e)
        {
            DynamicCharactor ChararSender = sender as DynamicCharactor;
            if (ChararSender == null) return;
            if (Context == null) return;
            //角色为控制主角
            if (ChararSender.InstanceID == Context.InstanceID)
            {
                // The Context itself died, so its enemy reference is cleared.
                Context.ChangeCurrentEnemy(null, true, false);
            }
            else
            {
                // Only the death of the current enemy matters here, and only the main hero picks a
                // follow-up target; other characters are left unchanged by this handler.
                if (Context.m_CurrentEnemy != null &&
                    Context.m_CurrentEnemy.Value != null &&
                    ChararSender.InstanceID == Context.m_CurrentEnemy.Value.InstanceID
                    )
                {
                    if (Context.InstanceID == TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
                    {
                        if (m_BattleState == null)
                        {
                            m_BattleState = m_context.GetController<LevelEventFSMController>();
                        }
                        // Once the state machine is past the attack state, the dead enemy is
                        // cleared and no new target is sought.
                        if (m_BattleState != null && m_BattleState.CurrentState > ActionDefine.FSM_ACTION_ATTACK)
                        {
                            Context.ChangeCurrentEnemy(null, true, false);
                            return;
                        }
                        // A follow-up target is sought only when the dead actor is not the main
                        // hero and the Context is itself visible (VisibleMask 0); otherwise the
                        // enemy is cleared.
                        if (ChararSender.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID() && Context.VisibleMask == 0)
                        {
                            // The id and role type are saved before PassiveSelectTarget may
                            // replace m_CurrentEnemy, so the check afterwards can tell whether a
                            // different target was picked.
                            int nPreInstanceID = Context.m_CurrentEnemy.Value.InstanceID;


                            // NONE stands in when the dead enemy has no static data.
                            EACTORROLETYPE preType = EACTORROLETYPE.NONE;
                            if (Context.m_CurrentEnemy.Value.staticData != null)
                            {
                                preType = Context.m_CurrentEnemy.Value.staticData.RoleType;
                            }


                            SelectTargetHelper.PassiveSelectTarget(Context, nPreInstanceID, preType);


                            // A new, different, live enemy triggers an attack request at once. If
                            // the helper left the same or no target, the enemy is cleared instead.
                            if (Context.CurrentEnemy != null && nPreInstanceID != Context.CurrentEnemy.InstanceID && Context.CurrentEnemy.Alive.Value)
                            {
                                //攻击当前目标
                                ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
                                arg.actionStatus = ActionDefine.FSM_ACTION_ATTACK;
                                arg.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
                                LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, arg);
                                return;
                            }
                            else
                            {
                                Context.ChangeCurrentEnemy(null, true, false);
                            }
                        }
                        else
                        {
                            Context.ChangeCurrentEnemy(null, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scene filter for the hero request: it accepts enemy-team, live, visible, targetable
        /// heroes within SightRange, sets each accepted one as the enemy at once, and returns 2; 0
        /// rejects.
        /// </summary>
        int ChooseHero(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();
            if (actor == null || actor.TeamID == Context.TeamID)
                return 0;
            if (actor.staticData.RoleType != EACTORROLETYPE.HERO)
                return 0;
            if (actor.TeamID == Context.TeamID)
                return 0;
            if (actor.Alive.Value == false)
                return 0;
            if (actor.VisibleMask != 0)
                return 0;

            bool bCanChange = false;
            actor.GetState(CharactorStateDefine.CS_CAN_BETARGET, out bCanChange);
            if (bCanChange == false)
            {
                return 0;
            }

            // Squared lengths are compared to avoid a square root. With SightRange 5 the limit is
            // 25, and an offset of (3,0,4) gives exactly 25, which is accepted because the test is
            // strictly greater.
            if ((actor.transform.position - Context.transform.position).sqrMagnitude >
                (Context.staticData as CharactorData).SightRange *
                (Context.staticData as CharactorData).SightRange)
            {
                return 0;
            }
            Context.ChangeCurrentEnemy(actor, false, false);
            return 2;
        }


        /// <summary>
        /// Scene filter for the soldier request: it accepts enemy-team NORMAL or SOLDIER actors
        /// that are alive, visible, targetable and within SightRange, and returns 1 without
        /// touching the enemy. The caller then sorts targeListNode.
        /// </summary>
        int ChooseSoldier(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();
            if (actor == null || actor.TeamID == Context.TeamID)
                return 0;
            if (actor.staticData.RoleType != EACTORROLETYPE.NORMAL &&
                actor.staticData.RoleType != EACTORROLETYPE.SOLDIER
                )
                return 0;
            if (actor.TeamID == Context.TeamID)
                return 0;
            if (actor.Alive.Value == false)
                return 0;
            if (actor.VisibleMask != 0)
                return 0;
            bool bCanChange = false;
            actor.GetState(CharactorStateDefine.CS_CAN_BETARGET, out bCanChange);
            if (bCanChange == false)
            {
                return 0;
            }
            if ((actor.transform.position - Context.transform.position).sqrMagnitude >
                (Context.staticData as CharactorData).SightRange *
                (Context.staticData as CharactorData).SightRange)
            {
                return 0;
            }
            return 1;
        }


        /// <summary>
        /// Handles target-change requests raised for the Context. A request is dropped while
        /// taunted, while the Context is missing or dead, when another actor sent it, when the
        /// arguments are not CharactorTargetArg, or when the Context's CS_CAN_CHANGEENEMY state is
        /// false.
        /// </summary>
        protected void _OnReqChangeState(System.Object sender, EventArgs e)
        {
            if (m_bAbnoramlInterrupt)
            {
                return;
            }
            if (Context == null)
            {
                return;
            }
            if (Context.Alive.Value == false)
            {
                return;
            }
            DynamicCharactor CharatorSender = sender as DynamicCharactor;
            if (CharatorSender == null || Context == null || Context.InstanceID != CharatorSender.InstanceID)
                return;
            CharactorTargetArg tArg = e as CharactorTargetArg;
            if (tArg == null)
                return;
            bool bCanChange = false;
            Context.GetState(CharactorStateDefine.CS_CAN_CHANGEENEMY, out bCanChange);
            if (bCanChange == false)
            {
                return;
            }
            // An explicit target id wins over the target type. The named character becomes the
            // enemy only if it exists and is visible, and the handler returns either way, so the
            // current enemy stays when the id cannot be used.
            if (tArg.TargetInstanceID != 0)
            {
                DynamicCharactor dChar = DynamicCharactorMgr.GetInstance().FindCharactor(tArg.TargetInstanceID);
                if (dChar != null)
                {
                    if (dChar.VisibleMask == 0)
                    {
                        Context.ChangeCurrentEnemy(dChar, false, false);
                    }
                }
                return;
            }
            // Both filters are built on first use and kept for later requests.
            if (m_ActorFunChooseHero == null)
            {
                m_ActorFunChooseHero = new SceneMgr.TActorFilterFun(ChooseHero);
            }
            if (m_ActorFunChooseSoldier == null)
            {
                m_ActorFunChooseSoldier = new SceneMgr.TActorFilterFun(ChooseSoldier);
            }
            if (tArg.targetType == TargetType.TT_NONE)
            {
                Context.ChangeCurrentEnemy(null, false, false);
            }
            else if (tArg.targetType == TargetType.TT_HERO)
            {
                // The hero search passes no result list, so the only effect comes from ChooseHero
                // calling ChangeCurrentEnemy inside the filter.
                targeListNode.Clear();
                float fRange = (Context.staticData as CharactorData).SightRange;
                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, null, fRange, m_ActorFunChooseHero);

            }
            else if (tArg.targetType == TargetType.TT_SODILER)
            {
                // The soldier search sorts candidates by plain centre distance, nearest first.
                // Soldiers at 4 and 2.5 units give the one at 2.5. With no candidates the current
                // enemy is left as it was.
                targeListNode.Clear();
                float fRange = (Context.staticData as CharactorData).SightRange;
                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, targeListNode, fRange, m_ActorFunChooseSoldier);
                targeListNode.Sort(
                    (ObjInSceneNode firstNode, ObjInSceneNode secondNode)
                    =>
                    {
                        DynamicCharactor dSrc = firstNode.GetDynamicCharactor();
                        DynamicCharactor dDest = secondNode.GetDynamicCharactor();

                        float sDis = Vector3.Distance(dSrc.transform.position, Context.transform.position);
                        float dDis = Vector3.Distance(dDest.transform.position, Context.transform.position);

                        return sDis.CompareTo(dDis);
                    }
                    );
                if (targeListNode.Count > 0)
                {
                    DynamicCharactor dTar = null;
                    // Takes the first non-null node after sorting.
                    for (int i = 0; i < targeListNode.Count; i++)
                    {
                        if (targeListNode[i] != null)
                        {
                            dTar = targeListNode[i].GetDynamicCharactor();
                            break;
                        }
                    }
                    Context.ChangeCurrentEnemy(dTar, false, false);
                    targeListNode.Clear();
                    return;
                }
            }
            else if (tArg.targetType == TargetType.TT_BUILDING)
            {
                // A building is taken only when it is visible; _FindTargetByType already rejects
                // hidden ones.
                DynamicCharactor dBuilding = _FindBuildingTarget();
                if (dBuilding != null && dBuilding.VisibleMask == 0)
                {
                    Context.ChangeCurrentEnemy(dBuilding, false, false);
                }
            }
            else if (tArg.targetType == TargetType.TT_AUTO)
            {
                // A null automatic result leaves the current enemy unchanged.
                DynamicCharactor dAuto = _AutoFindTarget();
                if (dAuto != null)
                {
                    Context.ChangeCurrentEnemy(dAuto, false, false);
                }
            }
        }

        private void GoAndAttack()
        {

        }

        /// <summary>
        /// Starts or ends a taunt on the Context; only events whose sender is the Context itself
        /// are handled.
        /// </summary>
        void _OnTauntEffect(System.Object sender, EventArgs e)
        {

            TauntEvents TauntEvent = e as TauntEvents;
            DynamicCharactor ChararSender = sender as DynamicCharactor;
            if (TauntEvent == null || ChararSender == null || Context == null || ChararSender != Context)
            {
                return;
            }

            if (TauntEvent.m_Mode == true)
            {
                m_bAbnoramlInterrupt = true;

                if (TauntEvent.m_actor != null)
                {
                    // The taunting actor replaces the current enemy, with the second argument of
                    // ChangeCurrentEnemy set to true as in the other forced clears.
                    Context.ChangeCurrentEnemy(TauntEvent.m_actor, true, false);
                }
                // If the Context is not yet attacking, an attack request is raised right away;
                // Update repeats it while the flag stays set.
                if (TauntEvent.m_actor != null && Context.GetController<TCharactorFSMController<DynamicCharactor>>().CurrentState < ActionDefine.FSM_ACTION_ATTACK)
                {
                    ChangeActionArgs arg = TEventArgs<ChangeActionArgs>.AutoCreate();
                    arg.actionStatus = ActionDefine.FSM_ACTION_ATTACK;
                    arg.operationt_changesource = OperationTypeSource.OTS_PUSHATTACKBUTTON;
                    LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, Context, arg);
                }
            }
            else
            {
                // Ending the taunt only clears the flag; the taunter remains the enemy until
                // something else changes it.
                m_bAbnoramlInterrupt = false;
            }

        }
        
        /// <summary>
        /// Tries the building role types in a fixed priority order: WALL, DUISHOU_BUILDING,
        /// BUILDING, then HOMEBASE. The first type with any match wins, even if a lower-priority
        /// building is nearer.
        /// </summary>
        protected DynamicCharactor _FindBuildingTarget()
        {
            DynamicCharactor dWall = _FindTargetByType(EACTORROLETYPE.WALL);
            if (dWall != null)
            {
                return dWall;
            }
            dWall = _FindTargetByType(EACTORROLETYPE.DUISHOU_BUILDING);
            if (dWall != null)
            {
                return dWall;
            }
            dWall = _FindTargetByType(EACTORROLETYPE.BUILDING);
            if (dWall != null)
            {
                return dWall;
            }
            dWall = _FindTargetByType(EACTORROLETYPE.HOMEBASE);
            if (dWall != null)
            {
                return dWall;
            }
            return null;
        }
        /// <summary>
        /// Returns the first enemy of the given role type that is alive, visible, targetable and
        /// within SightRange (centre distance, no bounds). Its place in the order
        /// DynamicCharactorMgr yields decides which one wins, not its distance.
        /// </summary>
        protected DynamicCharactor _FindTargetByType(EACTORROLETYPE type)
        {
            // Captured by the lambda and reset before each actor, so one actor's state never leaks
            // into the next.
            bool bCanChange = false;
            targeList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                (DynamicCharactor actor) =>
                {
                    if (actor.TeamID == Context.TeamID)
                        return false;
                    if (actor.staticData.RoleType != type)
                        return false;
                    if (actor.TeamID == Context.TeamID)
                        return false;

                    if (actor.Alive.Value == false)
                        return false;
                    if (actor.VisibleMask != 0)
                        return false;

                    bCanChange = false;
                    actor.GetState(CharactorStateDefine.CS_CAN_BETARGET, out bCanChange);
                    if (bCanChange == false)
                    {
                        return false;
                    }

                    if ((actor.transform.position - Context.transform.position).magnitude >
                        (Context.staticData as CharactorData).SightRange)
                    {
                        return false;
                    }
                    return true;
                },
                targeList);
            if (targeList.Count > 0)
            {
                DynamicCharactor dChar = targeList[0];
                // The scratch list is emptied before returning so it does not keep references
                // between searches.
                targeList.Clear();

                return dChar;
            }
            return null;
        }
        #endregion

        #region AutoTarget

        /// <summary>
        /// Automatic enemy filter. Non-heroes use AttackRange and heroes use SelectTargetRange,
        /// measured with collider bounds, and the actor's centre must also lie within SightRange.
        /// Decorations, allies, dead and hidden actors are rejected; accepted actors return 1.
        /// </summary>
        int ChooseAuto(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();

            if (actor == null)
                return 0;
            float fTargetRange = Context.staticData.RoleType != EACTORROLETYPE.HERO ? (Context.staticData as CharactorData).AttackRange : (Context.staticData as CharactorData).SelectTargetRange;
            if (actor.TeamID != Context.TeamID && actor.Alive.Value == true && actor.VisibleMask == 0 && (actor.staticData.RoleType) != EACTORROLETYPE.DECORATION &&
                xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, fTargetRange)
                )
            {
                // Both range tests must pass, so the tighter of the two limits wins. For example,
                // a hero with SelectTargetRange 8 and SightRange 6 cannot accept an actor whose
                // centre is 7 units away.
                if ((actor.transform.position - Context.transform.position).sqrMagnitude <= (Context.staticData as CharactorData).SightRange *
                    (Context.staticData as CharactorData).SightRange)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same rules as ChooseAuto but with a fixed bound range of 10; used for HEROMOBILE
        /// searches.
        /// </summary>
        int ChooseAuto1(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();

            if (actor == null)
                return 0;
            float fTargetRange = 10f;
            if (actor.TeamID != Context.TeamID && actor.Alive.Value == true && actor.VisibleMask == 0 &&  (actor.staticData.RoleType) != EACTORROLETYPE.DECORATION &&
                xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, fTargetRange)
                )
            {
                if ((actor.transform.position - Context.transform.position).sqrMagnitude <= (Context.staticData as CharactorData).SightRange *
                    (Context.staticData as CharactorData).SightRange)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Same rules as ChooseAuto but with a fixed bound range of 7.
        /// </summary>
        int ChooseAuto2(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();

            if (actor == null)
                return 0;

            float fTargetRange = 7f;
            if (actor.TeamID != Context.TeamID && actor.Alive.Value == true && actor.VisibleMask == 0  &&  (actor.staticData.RoleType) != EACTORROLETYPE.DECORATION &&
                xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, fTargetRange)
                )
            {
                if ((actor.transform.position - Context.transform.position).sqrMagnitude <= (Context.staticData as CharactorData).SightRange *
                    (Context.staticData as CharactorData).SightRange)
                {
                    return 1;
                }
            }

            return 0;
        }

        /// <summary>
        /// Mirror of ChooseAuto for the Context's own team: it accepts live, visible,
        /// non-decoration allies within the same two ranges.
        /// </summary>
        int ChooseAutoTeam(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();

            if (actor == null)
                return 0;
            float fTargetRange = Context.staticData.RoleType != EACTORROLETYPE.HERO ? (Context.staticData as CharactorData).AttackRange : (Context.staticData as CharactorData).SelectTargetRange;
            if (actor.TeamID == Context.TeamID && actor.Alive.Value == true && actor.VisibleMask == 0 &&  (actor.staticData.RoleType) != EACTORROLETYPE.DECORATION &&
                xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, fTargetRange)
                )
            {
                if ((actor.transform.position - Context.transform.position).sqrMagnitude <= (Context.staticData as CharactorData).SightRange *
                    (Context.staticData as CharactorData).SightRange)
                {
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Finds one automatic target. HEROMOBILE mode always re-ranks through _ChangeTarget, even
        /// while an enemy exists. The other modes return null when an enemy already exists, and
        /// otherwise search AttackRange first.
        /// </summary>
        protected DynamicCharactor _AutoFindTarget()
        {
            if (DefaultSettingDefine.AttackStateType == AttackStateType.HEROMOBILE)
            {
                m_ActorFunAuto = new SceneMgr.TActorFilterFun(ChooseAuto1);
                return _ChangeTarget((Context.staticData as CharactorData).AttackRange, false);
            }

            if (Context.CurrentEnemy != null)
            {
                return null;
            }
            targeListNode.Clear();

            float fRange = (Context.staticData as CharactorData).AttackRange;
            if (m_ActorFunAuto == null)
                m_ActorFunAuto = new SceneMgr.TActorFilterFun(ChooseAuto);
            TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, targeListNode, fRange, m_ActorFunAuto);
            // A hero that finds nothing within AttackRange searches again with the wider
            // SelectTargetRange.
            if (Context.staticData.RoleType == EACTORROLETYPE.HERO && targeListNode.Count == 0)
            {
                fRange = (Context.staticData as CharactorData).SelectTargetRange;
                TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, targeListNode, fRange, m_ActorFunAuto);
            }

            // Ranks candidates by bound distance with role offsets. In world boss maps a WALL gets
            // -1000, so a wall 5 units away (-995) beats a soldier at 1. A HOMEBASE gets -1, so
            // one at 3.5 (2.5) beats a soldier at 3.
            targeListNode.Sort(
                (ObjInSceneNode src, ObjInSceneNode dest)
                =>
                {
                    DynamicCharactor dSrc = src.GetDynamicCharactor();
                    DynamicCharactor dDest = dest.GetDynamicCharactor();

                    float sDis = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, dSrc.transform.position, dSrc.colliderRaidus);
                    float dDis = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, dDest.transform.position, dDest.colliderRaidus);

                    if (dSrc.staticData.RoleType == EACTORROLETYPE.WALL && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.WORLD_BOSS)
                    {
                        sDis -= 1000;
                    }
                    if (dDest.staticData.RoleType == EACTORROLETYPE.WALL && TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.WORLD_BOSS)
                    {
                        dDis -= 1000;
                    }

                    if (dSrc.staticData.RoleType == EACTORROLETYPE.HOMEBASE)
                    {
                        sDis = sDis - 1;
                    }
                    if (dDest.staticData.RoleType == EACTORROLETYPE.HOMEBASE)
                    {
                        dDis = dDis - 1;
                    }
                    return sDis.CompareTo(dDis);
                }
                );
            // The nearest candidate after ranking is returned; with no candidates the result is
            // null.
            if (targeListNode.Count > 0)
            {
                DynamicCharactor dTar = targeListNode[0].GetDynamicCharactor();
                targeList.Clear();

                return dTar;
            }
            return null;
        }
        /// <summary>
        /// Ranks nearby enemies for HEROMOBILE mode and decides whether to switch. A null result
        /// tells the caller to keep the current enemy.
        /// </summary>
        DynamicCharactor _ChangeTarget(float fRange, bool flag)
        {
            // The query radius is fixed at 9 units, whatever value is passed in.
            fRange = 9f;
            targeListNode.Clear();
            TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, targeListNode, fRange, m_ActorFunAuto);

            // Heroes get no offset, walls +1000, and other types +10000 outside world boss maps. A
            // hero at 8, a wall at 1 and a soldier at 0.5 rank as 8, 1001 and 10000.5. In a world
            // boss map the soldier ranks first at 0.5.
            targeListNode.Sort(
                (ObjInSceneNode src, ObjInSceneNode dest)
                =>
                {
                    DynamicCharactor dSrc = src.GetDynamicCharactor();
                    DynamicCharactor dDest = dest.GetDynamicCharactor();

                    float sDis = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, dSrc.transform.position, dSrc.colliderRaidus);
                    float dDis = xGameObjectUtility.DistanceWithBound(Context.transform.position, Context.colliderRaidus, dDest.transform.position, dDest.colliderRaidus);

                    if (dSrc.staticData.RoleType == EACTORROLETYPE.HERO)
                    {

                    }
                    else if (dSrc.staticData.RoleType == EACTORROLETYPE.WALL)
                    {
                        sDis = sDis + 1000;
                    }
                    else
                    {
                        // 世界boss中移除
                        if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.WORLD_BOSS)
                        sDis = sDis + 10000;
                    }
                    if (dDest.staticData.RoleType == EACTORROLETYPE.HERO)
                    {

                    }
                    else if (dDest.staticData.RoleType == EACTORROLETYPE.WALL)
                    {
                        dDis = dDis + 1000;
                    }
                    else
                    {
                        // 世界boss中移除
                        if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.WORLD_BOSS)
                        dDis = dDis + 10000;
                    }

                    return sDis.CompareTo(dDis);
                }
                );
            if (targeListNode.Count > 0)
            {
                DynamicCharactor dTar = targeListNode[0].GetDynamicCharactor();
                targeList.Clear();

                // If the current enemy or the best candidate is not valid, the best candidate is
                // returned directly.
                if (CharactorHelper.IsValid(Context.CurrentEnemy) && CharactorHelper.IsValid(dTar))
                {
                    // The current enemy counts as in reach within 90% of AttackRange, ignoring
                    // height; with AttackRange 5 that is 4.5 units.
                    if (xGameObjectUtility.DistanceInScopeWithOutHigh(Context.transform.position, Context.colliderRaidus, Context.CurrentEnemy.transform.position, Context.CurrentEnemy.colliderRaidus, (Context.staticData as CharactorData).AttackRange * 0.9f))
                    {
                        // While the Context's InitiativeChangeTarget is set, an in-reach enemy is
                        // kept.
                        if (Context.InitiativeChangeTarget)
                        {
                            return null;
                        }
                        // An in-reach enemy that is not a wall, hero or homebase is abandoned only
                        // when the best candidate is a hero. In every other in-reach case null is
                        // returned and the enemy is kept.
                        if (Context.CurrentEnemy.staticData.RoleType != EACTORROLETYPE.WALL &&
                            Context.CurrentEnemy.staticData.RoleType != EACTORROLETYPE.HERO &&
                            Context.CurrentEnemy.staticData.RoleType != EACTORROLETYPE.HOMEBASE &&
                            dTar.staticData.RoleType == EACTORROLETYPE.HERO)
                        {
                            return _SelectCanAttackTarget(targeListNode);
                        }
                    }
                    else
                    {
                        // When the current enemy is out of reach, the switch goes to the
                        // highest-ranked candidate that is already in reach, or to nothing.
                        return _SelectCanAttackTarget(targeListNode);
                    }
                }
                else
                {
                    return dTar;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first valid actor in list order within 90% of AttackRange (height ignored),
        /// or null. Because the list is pre-ranked, this is the highest-priority candidate the
        /// Context can hit without moving.
        /// </summary>
        public DynamicCharactor _SelectCanAttackTarget(List<ObjInSceneNode> tmplist)
        {
            if (tmplist == null || tmplist.Count < 1)
            {
                return null;
            }
            for (int i = 0; i < tmplist.Count; i++)
            {
                DynamicCharactor dCar = tmplist[i].GetDynamicCharactor();
                if (!CharactorHelper.IsValid(dCar))
                {
                    continue;
                }
                if (xGameObjectUtility.DistanceInScopeWithOutHigh(Context.transform.position, Context.colliderRaidus, dCar.transform.position, dCar.colliderRaidus, (Context.staticData as CharactorData).AttackRange * 0.9f))
                {
                    return dCar;
                }
            }
            return null;
        }
        #endregion

        #region AutoTargetWithSkillAttackRange
        //搜索对象
        protected bool HasTargetBytype(DynamicCharactor rasier, EACTORROLETYPE roletype)
        {
            // Reports whether any ally of the given role type lies within rasier's attack range.
            // The ally search is centred on the Context, but the range test is measured bound to
            // bound from rasier.
            m_listTmp.Clear();

            // Non-heroes search within AttackRange and heroes within SelectTargetRange, matching
            // ChooseAutoTeam's own limit.
            float fTargetRange = Context.staticData.RoleType != EACTORROLETYPE.HERO ? (Context.staticData as CharactorData).AttackRange : (Context.staticData as CharactorData).SelectTargetRange;

            //创建委托
            if (m_ActorFunAutoTeam == null)
                m_ActorFunAutoTeam = new SceneMgr.TActorFilterFun(ChooseAutoTeam);
            TSingleton<SceneMgr>.GetInstance().ProcessNearObj(Context.transform.position, m_listTmp, fTargetRange, m_ActorFunAutoTeam);
            // Returns false when either rasier or the Context is not valid, even if allies were
            // found.
            if (m_listTmp == null || CharactorHelper.IsValid(rasier) == false || CharactorHelper.IsValid(Context) == false)
            {
                return false;
            }
            
            for (int i = 0; i < m_listTmp.Count; i++)
            {
                DynamicCharactor dCar = m_listTmp[i].GetDynamicCharactor();
                if (!CharactorHelper.IsValid(dCar))
                {
                    continue;
                }

                if (dCar.staticData.RoleType != roletype)
                {
                    continue;
                }

                // Uses rasier's own attack range, so the same allies can pass for one raiser and
                // fail for another.
                if (xGameObjectUtility.DistanceWithBound(rasier.transform.position, rasier.colliderRaidus, dCar.transform.position, dCar.colliderRaidus) > rasier.GetCharactorAttackRange())
                {
                    continue;
                }

                return true;
            }

            return false;
        }

        #endregion
    }
}
