/*
 * Supplies the yes/no checks and IEnumerator<NodeResult> actions that React behaviour-tree nodes
 * call to drive one character, and tracks which hero, soldier or tower hit that character
 * recently. The character is resolved lazily from the game object's name through _CheckAndInit, or
 * supplied through Context. Actions act through shared singletons: they raise level events,
 * request state changes, read the bag and abnormal managers, and report Success or Failure. Hits
 * arrive through the ELE_HIT_TARGET listener registered in Start, fill one of three attacker slots
 * chosen by the attacker's role type, and a two-second coroutine empties each slot. Reusable
 * argument objects are kept as fields and overwritten on each request, and TimeMark gives per-id
 * countdowns that tree nodes can set and poll.
 */
namespace selneRo.Project.Assets.Scripts.GameEngine.ReactBehaviour
{
    using System.Collections;
    using System.Collections.Generic;
    using System;
    using selneRo;
    using selneRo.GameLogic.SelectTarget;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
    using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
    using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
    using xGameData.Charactor;
    using xGameUtility;
    using xGameData.Skill;
    using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

    using UnityEngine;
    using React;

    /// <summary>
    /// MonoBehaviour that bridges a behaviour tree and the character whose instance id is encoded
    /// in this game object's name.
    /// </summary>
    public class ReatSampleBehaviour : MonoBehaviour
    {
        /// <summary>
        /// Parsed from gameObject.name in Awake; _CheckAndInit uses it to find the character when
        /// m_actor is still null.
        /// </summary>
        private int m_iActorID;
        /// <summary>
        /// Either injected through Context or filled lazily by _CheckAndInit; OnDestroy sets it
        /// back to null.
        /// </summary>
        protected DynamicCharactor m_actor;
        /// <summary>
        /// Each of the three attacker slots is set by the hit listener according to the attacker's
        /// role type, and a coroutine clears it two seconds later; the HasXAttackMe checks and the
        /// SetTargetToXWhoAttackMe actions read them.
        /// </summary>
        private DynamicCharactor heroRecentlyAttackMe = null;
        private DynamicCharactor soldierRecentlyAttackMe = null;
        private DynamicCharactor towerRecentlyAttackMe = null;

        /// <summary>
        /// Scratch list filled by HasSoldierInFrontOfArmy, so that query does not allocate a new
        /// list on each call.
        /// </summary>
        protected List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        /// <summary>
        /// Shared argument objects are reused across calls. A field set on them stays until it is
        /// overwritten: the target helpers only set targetType, and the WhoAttackMe actions only
        /// set TargetInstanceID on m_TargetArg.
        /// </summary>
        protected ChangeActionArgs m_tmpArg = new ChangeActionArgs();
        protected InputControllEvent m_Inputparam = new InputControllEvent();
        protected CharactorTargetArg m_TargetArg = new CharactorTargetArg();
        /// <summary>
        /// One countdown per caller-chosen mark id. Entries are added on first use and never
        /// removed.
        /// </summary>
        private Dictionary<int, TimeMark> m_TimeMarks = new Dictionary<int, TimeMark>();

        /// <summary>
        /// Write-only hook that lets the owner hand in the character directly, so that
        /// _CheckAndInit skips the manager lookup.
        /// </summary>
        public DynamicCharactor Context
        {
            set
            {
                m_actor = value;
            }
        }
        //引导步骤
        protected GuidePlayerStep m_LastGuideStep;
        /// <summary>
        /// Runs before any lookup, because _CheckAndInit searches by the id parsed here from the
        /// object name.
        /// </summary>
        protected virtual void Awake()
        {
            m_iActorID = CharactorHelper.GetInstatnceIDFromActorName(gameObject.name);
        }

        /// <summary>
        /// Subscribes to hit events for the life of the component; OnDestroy removes the same
        /// method group.
        /// </summary>
        protected virtual void Start()
        {
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
        }

        /// <summary>
        /// Drops the cached character and unsubscribes, so a destroyed component no longer receives
        /// hit events.
        /// </summary>
        protected virtual void OnDestroy()
        {
            m_actor = null;
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
        }

        //--OkayNode
        public bool HasTarget()
        {
            // A missing character counts as having no target.
            if (!_CheckAndInit())
                return false;

            return m_actor.CurrentEnemy != null;
        }

        /// <summary>
        /// 角色当前是否可以移动			Movable
        /// 条件：MoveControl == false
        /// </summary>
        /// <returns></returns>
        public bool RoleIsMoveAble()
        {
            // True when MoveControl is false. The method does not call _CheckAndInit, so m_actor
            // must already have been resolved by Context or by an earlier node.
            return !m_actor.MoveControl.Value;
        }

        /// <summary>
        /// 当好改变步骤时
        /// </summary>
        /// <returns></returns>
        public bool CanChangeGuide()
        {
            // Edge-triggered. It returns true only on the first call after the guide step changes
            // to something other than RE_NONE, and it records the current step on every call.
            // Example: last A, now B gives true; the next call with B gives false. A move to
            // RE_NONE gives false but is still recorded, so a later return to B fires again.
            if (m_LastGuideStep != TSingleton<UserData>.GetInstance().GuideStep && TSingleton<UserData>.GetInstance().GuideStep != GuidePlayerStep.RE_NONE)
            {
                m_LastGuideStep = TSingleton<UserData>.GetInstance().GuideStep;
                return true;
            }
            else
            {
                m_LastGuideStep = TSingleton<UserData>.GetInstance().GuideStep;
                return false;

            }
        }

        /// <summary>
        /// 是否被目标锁定
        /// 条件：
        /// CurrentEnemy.IsAlive == true
        /// AND
        /// CurrentEnemy.CurrentEnemy.InstanceID == m_actor.instanceID
        /// </summary>
        /// <returns></returns>
        public bool IsTargetLockMe()
        {
            // True only when the current enemy's own current enemy is this character, compared by
            // instance id. Any missing link in that chain gives false.
            if (!_CheckAndInit()) return false;
            if (m_actor.CurrentEnemy == null) return false;
            if (m_actor.CurrentEnemy.CurrentEnemy == null) return false;
            return m_actor.CurrentEnemy.CurrentEnemy.InstanceID == m_actor.InstanceID;
        }

        public bool BattleStart()
        {
            // Reads the level-wide battle-started flag; no character lookup is needed.
            return TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value;
        }

        public bool HasHeroAttackMe()
        {
            // True within two seconds of the last hero hit, because the clearing coroutine empties
            // the slot after that.
            return heroRecentlyAttackMe != null;
        }

        public bool HasSoldierAttackMe()
        {
            return soldierRecentlyAttackMe != null;
        }

        public bool HasTowerAttackMe()
        {
            return towerRecentlyAttackMe != null;
        }

        public bool HasItem()
        {
            if (!_CheckAndInit())
                return false;

            // Only heroes own a battle consumable bag, so every other role type answers false
            // without a lookup.
            if (m_actor.staticData.RoleType != EACTORROLETYPE.ROLE_HERO)
                return false;

            PlayerBag mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_actor.InstanceID, BattleBagType.BattleComsumeBag);
            if (mPack == null)
                return false;

            // The decision is left to the bag's own HasItem check.
            if (mPack.HasItem())
            {
                return true;
            }

            return false;
        }

        public bool HasSkillPoint()
        {
            if (!_CheckAndInit())
                return false;

            // Any positive skill point count gives true.
            return m_actor.SkillPoint.Value > 0;
        }

        /// <summary>
        /// 在士兵前方上线
        /// </summary>
        /// <returns></returns>
        public bool HasSoldierInFrontOfArmy()
        {
            if (!_CheckAndInit())
                return false;

            TeamStatics statics;
            // Picks the opposing team. If this actor is not on the player team, the player team is
            // used; otherwise the enemy team is used. Example: the player team is 1, the enemy
            // team is 2 and the actor's team is 2, so team 1's statistics are read.
            int memyTeam = m_actor.TeamID != TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID ? TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID : TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID;
            TSingleton<LevelInfoManager>.GetInstance().GetTeamStatics(memyTeam, out statics);

            // Without statistics for the opposing team there is no camp position to measure from.
            if (statics == null)
                return false;

            // The radius is this actor's own distance to the opposing camp.
            float distance = Vector3.Distance(m_actor.transform.position, statics.m_campLoc);

            // Asks the manager for living actors on this actor's team with either monster role
            // type, filtered by that camp position and radius, and writes them into the scratch
            // list.
            DynamicCharactorMgr.GetInstance().getAliveType2ActorByFilter_TeamAndDistance(m_listTmp, m_actor.TeamID,
                EACTORROLETYPE.ROLE_MONSTER, EACTORROLETYPE.ROLE_STORM_MONSTER, statics.m_campLoc, distance);

            // Any match counts as true. The list is cleared before returning true; with a count of
            // zero there is nothing in it to clear.
            if (m_listTmp.Count > 0)
            {
                m_listTmp.Clear();
                return true;
            }
            return false;
        }

        //--ActionNode
        public IEnumerator<NodeResult> ChangeToIdle()
        {
            // An idle request that succeeds maps to Success; a refused one maps to Failure.
            bool result = _RequestChangeAction((int)eCharacterState.State_Idle);
            yield return result ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ChangeToAttack()
        {
            bool bResult = _RequestChangeAction((int)eCharacterState.State_Attack);
            if (bResult)
            {
                // Entering the attack state also clears CanMoveInAttack, so the character holds
                // still while attacking.
                m_actor.SetState((int)eCharStateParam.CanMoveInAttack, false);
            }
            yield return bResult ? NodeResult.Success : NodeResult.Failure;
        }

        //MoveNode
        public IEnumerator<NodeResult> SetMoveControllEnable()
        {
            // Reuses the shared m_Inputparam; only Enable is changed before the event is raised.
            m_Inputparam.Enable = true;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> SetMoveControllDisable()
        {
            m_Inputparam.Enable = false;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> ChangeToRun()
        {
            // Running is the idle action plus enabled movement input, with CanMoveInAttack
            // cleared. Input is touched only when the idle request is accepted.
            bool result = _RequestChangeAction((int)eCharacterState.State_Idle);
            if (result)
            {
                m_Inputparam.Enable = true;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
                m_actor.SetState((int)eCharStateParam.CanMoveInAttack, false);
            }
            yield return result ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ChangeToReverseRun()
        {
            bool bSuccess = _RequestChangeAction((int)eCharacterState.State_Idle);
            if (bSuccess)
            {
                bool bCanReverse = false;
                // The reverse run is allowed only when the character's CanReverseRun flag is set.
                m_actor.GetState((int)eCharStateParam.CanReverseRun, out bCanReverse);

                if (!bCanReverse)
                {
                    bSuccess = false;
                }
                else
                {
                    // Unlike ChangeToRun, this sets CanMoveInAttack to true before enabling input.
                    m_actor.SetState((int)eCharStateParam.CanMoveInAttack, true);

                    m_Inputparam.Enable = true;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
                }

            }
            yield return bSuccess ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ChangeToReverseRunAndReleaseTarget()
        {
            bool bSuccess = _RequestChangeAction((int)eCharacterState.State_Idle);
            if (bSuccess)
            {
                bool bCanReverse = false;
                m_actor.GetState((int)eCharStateParam.CanReverseRun, out bCanReverse);

                if (!bCanReverse)
                {
                    bSuccess = false;
                }
                else
                {
                    m_actor.SetState((int)eCharStateParam.CanMoveInAttack, true);

                    m_Inputparam.Enable = true;
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
                }

            }
            else
            {
                yield return NodeResult.Failure;
            }
            // bSuccess is overwritten here, so this node's final result comes from the target
            // release alone. It can therefore report Success even when CanReverseRun was false.
            bSuccess = _RequestReleaseTarget();
            yield return bSuccess ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ChangeToStop()
        {
            // Stopping keeps the idle action and disables movement input.
            bool result = _RequestChangeAction((int)eCharacterState.State_Idle);
            if (result)
            {
                m_Inputparam.Enable = false;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
            }
            yield return result ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ChangeToStopAndKeep()
        {
            // No action request is made. The result reads MoveControl right after the event is
            // raised: Success when MoveControl is false.
            m_Inputparam.Enable = false;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, m_Inputparam);
            yield return m_actor.MoveControl.Value ? NodeResult.Failure : NodeResult.Success;
        }

        //TargetNode

        public IEnumerator<NodeResult> SetTargetToHero()
        {
            // Each of the three target actions sets only targetType and succeeds when the
            // character has a current enemy afterwards.
            yield return _RequestChangeTarget(TargetType.TT_HERO) ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> SetTargetToBuilding()
        {
            yield return _RequestChangeTarget(TargetType.TT_BUILDING) ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> SetTargetToSodiler()
        {
            yield return _RequestChangeTarget(TargetType.TT_SODILER) ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> SetTargetButtonUP()
        {
            // Delegates the choice to SelectTargetHelper with an upward drag direction. The node
            // reports Success whatever the helper picks.
            SelectTargetHelper.AutoSelectAttackTarget(m_actor, DragDirection.Direction_Up, false);
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> SetTargetButtonDown()
        {
            SelectTargetHelper.AutoSelectAttackTarget(m_actor, DragDirection.Direction_Down, false);
            yield return NodeResult.Success;
        }
        public IEnumerator<NodeResult> SetTargetToHeroWhoAttackMe()
        {
            if (heroRecentlyAttackMe == null)
            {
                yield return NodeResult.Failure;
            }
            
            // Targets by instance id through the same change-target event. Success is judged by
            // any current enemy being present, not by that enemy being this attacker.
            m_TargetArg.TargetInstanceID = heroRecentlyAttackMe.InstanceID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_TargetArg);
            if (m_actor.CurrentEnemy != null)
            {
                // Only monsters and heroes turn to face the new enemy. Other role types keep their
                // facing but still report Success.
                if (m_actor.staticData.RoleType == EACTORROLETYPE.ROLE_MONSTER
                    ||
                    m_actor.staticData.RoleType == EACTORROLETYPE.ROLE_HERO)
                {
                    _RoateToPosition(m_actor.CurrentEnemy.transform.position);
                }
                yield return NodeResult.Success;

            }
            yield return NodeResult.Failure;
        }

        public IEnumerator<NodeResult> SetTargetToSoldierWhoAttackMe()
        {
            if (soldierRecentlyAttackMe == null)
            {
                yield return NodeResult.Failure;
            }
            
            m_TargetArg.TargetInstanceID = soldierRecentlyAttackMe.InstanceID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_TargetArg);
            if (m_actor.CurrentEnemy != null)
            {
                if (m_actor.staticData.RoleType == EACTORROLETYPE.ROLE_MONSTER
                    ||
                    m_actor.staticData.RoleType == EACTORROLETYPE.ROLE_HERO)
                {
                    _RoateToPosition(m_actor.CurrentEnemy.transform.position);
                }
                yield return NodeResult.Success;
            }
            yield return NodeResult.Failure;
        }

        public IEnumerator<NodeResult> SetTargetToTowerWhoAttackMe()
        {
            if (towerRecentlyAttackMe == null)
            {
                yield return NodeResult.Failure;
            }

            m_TargetArg.TargetInstanceID = towerRecentlyAttackMe.InstanceID;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_TargetArg);
            if (m_actor.CurrentEnemy != null)
            {
                // In the tower variant only storm monsters turn to face the enemy.
                if (m_actor.staticData.RoleType == EACTORROLETYPE.ROLE_STORM_MONSTER)
                {
                    _RoateToPosition(m_actor.CurrentEnemy.transform.position);
                }
                yield return NodeResult.Success;
            }
            yield return NodeResult.Failure;
        }

        public IEnumerator<NodeResult> ReleaseTarget()
        {
            // Success means the character has no current enemy after the release request.
            yield return _RequestReleaseTarget() ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> UseItem()
        {
            if (m_actor.staticData.RoleType != EACTORROLETYPE.ROLE_HERO)
            {
                yield return NodeResult.Failure;
            }
            // The same consumable bag that HasItem checks.
            PlayerBag mPack = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_actor.InstanceID, BattleBagType.BattleComsumeBag);
            if (mPack == null)
            {
                yield return NodeResult.Failure;
            }
            DevDebug.Log("UseItem");
            // FindSlotByFun yields the slots matching the predicate. The first MoveNext gives the
            // first slot holding a PropItem, which is then cast to PlayerBagSlot for its index.
            IEnumerator indexFinder = mPack.FindSlotByFun(delegate(PlayerBagSlot slot)
            {
                return slot.PropItem != null;
            });
            if (indexFinder.MoveNext())
            {
                // The node's result is whatever the combat strategy's RequestUseItem returns for
                // that slot index.
                yield return TSingleton<CombatStrategy>.GetInstance().EventProcesser.RequestUseItem(m_actor, 1, (indexFinder.Current as PlayerBagSlot).SlotIndex, 0, 0) ? NodeResult.Success : NodeResult.Failure;
                
            }
            yield return NodeResult.Failure;
            
            
        }

        public IEnumerator<NodeResult> MoveToNeastGrass()
        {
            // Drops any current target before the move target is set, whether or not the release
            // succeeds.
            _RequestReleaseTarget();
            // The level behaviour controller computes the destination from the character's current
            // position.
            Vector3 pos = TSingleton<LevelInfoManager>.GetInstance().LevelBehaviourController.GetNearstGrassLocation(m_actor.transform.position);
            SetMoveTargetEvent param = TEventArgs<SetMoveTargetEvent>.AutoCreate();
            param.InstanceID = m_actor.InstanceID;
            param.EnableMove = true;
            param.pos = pos;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SET_MOVE_TARGET, m_actor, param);
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> MoveToPoint()
        {
            _RequestReleaseTarget();
            // The destination is a fixed 10 units along the world x axis from the current
            // position. Example: (3,0,5) becomes (13,0,5).
            Vector3 pos = m_actor.transform.position + new Vector3(10, 0, 0);
            SetMoveTargetEvent param = TEventArgs<SetMoveTargetEvent>.AutoCreate();
            param.InstanceID = m_actor.InstanceID;
            param.EnableMove = true;
            param.pos = pos;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_SET_MOVE_TARGET, m_actor, param);
            yield return NodeResult.Success;
        }

        public IEnumerator<NodeResult> MoveTowardsCurrentTarget()
        {
            // Fails when the character cannot be resolved, has no enemy, or the enemy is dead.
            if ((!_CheckAndInit()) || (m_actor.CurrentEnemy == null) || !m_actor.CurrentEnemy.Alive.Value)
            {
                yield return NodeResult.Failure;
            }
            // Turns toward the enemy before the idle request. This node builds a fresh
            // InputControllEvent through AutoCreate instead of using the shared m_Inputparam.
            _RoateToPosition(m_actor.CurrentEnemy.transform.position);
            bool result = _RequestChangeAction((int)eCharacterState.State_Idle);
            if (result)
            {
                InputControllEvent param = TEventArgs<InputControllEvent>.AutoCreate();
                param.Enable = true;
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_INPUT_CONTEOLL, m_actor, param);
                m_actor.SetState((int)eCharStateParam.CanMoveInAttack, false);
            }
            yield return result ? NodeResult.Success : NodeResult.Failure;
        }

        public IEnumerator<NodeResult> RotateToFaceTarget()
        {
            if ((!_CheckAndInit()) || (m_actor.CurrentEnemy == null))
            {
                yield return NodeResult.Failure;
            }
            // The result follows _RoateToPosition, which returns false when turning is blocked by
            // a flag or an abnormal effect.
            bool result = _RoateToPosition(m_actor.CurrentEnemy.transform.position);
            yield return result ? NodeResult.Success : NodeResult.Failure;
        }

        /// <summary>
        /// Setting an existing mark restarts it. Example: mark 7 set with 5 seconds at Time.time 12
        /// stays active until Time.time 17.
        /// </summary>
        public void SetTimeMark(int markID, float totalTime)
        {
            if (!m_TimeMarks.ContainsKey(markID))
            {
                m_TimeMarks.Add(markID, new TimeMark());
            }
            m_TimeMarks[markID].MarkStartTime = Time.time;
            m_TimeMarks[markID].MarkTotalTime = totalTime;
        }

        public bool IsTimeMarkActive(int markID)
        {
            // An unknown id counts as inactive; a known one is active while time remains.
            if (m_TimeMarks.ContainsKey(markID) && (m_TimeMarks[markID].GetCurrentCDTime() > 0))
            {
                return true;
            }
            return false;
        }

        #region Protect Function
        /// <summary>
        /// Resolves m_actor on first need and caches it, so later calls skip the lookup. While the
        /// character cannot be found, every call logs a warning and returns false.
        /// </summary>
        protected bool _CheckAndInit()
        {
            if (m_actor != null)
                return true;

            m_actor = DynamicCharactorMgr.GetInstance().FindCharactor(m_iActorID);
            if (m_actor == null)
            {
                DevDebug.LogWarning(string.Format("{0} Behaviour error can not find actor {1}", GetType().Name, m_iActorID));
                return false;
            }
            return true;
        }

        private bool _RequestChangeTarget(TargetType target)
        {
            if (!_CheckAndInit())
                return false;

            // Only targetType is written; any TargetInstanceID from an earlier WhoAttackMe action
            // stays in the shared argument.
            m_TargetArg.targetType = target;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_TargetArg);
            // Success is read from CurrentEnemy immediately after the event is raised.
            if (m_actor.CurrentEnemy != null)
                return true;
            return false;
        }

        private bool _RequestReleaseTarget()
        {
            if (!_CheckAndInit())
                return false;

            // TT_NONE asks the target handler to clear the target. Success means CurrentEnemy is
            // null when checked immediately afterwards.
            m_TargetArg.targetType = TargetType.TT_NONE;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_TARGET, m_actor, m_TargetArg);
            if (m_actor.CurrentEnemy == null)
                return true;
            return false;
        }

        protected bool _RoateToPosition(Vector3 loc)
        {
            // Does not try _CheckAndInit itself, so an unresolved character gives false.
            if (m_actor == null)
            {
                return false;
            }
            bool boolParam = false;
            // The ForbidRotate flag blocks turning only when GetState reports the flag and its
            // value is true.
            if (m_actor.GetState((int)eCharStateParam.ForbidRotate, out boolParam) && boolParam)
            {
                return false;
            }
            // Any one of the four abnormal effects (dizzy, sprint, hit-down, hit-back) blocks
            // turning.
            if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_SPRINT) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITDOWN) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(m_actor.InstanceID, AbnormalActionDefine.AbnormalType.ABL_HITBACK))
            {
                return false;
            }
            // Flattening y after normalizing keeps only the horizontal heading. The vector's
            // length does not matter to LookRotation.
            Vector3 dir = (loc - m_actor.transform.position).normalized;
            dir.y = 0;
            // The transform is turned only when CanRotateInLock is set. Otherwise the method still
            // returns true without turning. When the target is straight above or below, the
            // flattened vector is zero, so no rotation is applied.
            if (m_actor.GetState((int)eCharStateParam.CanRotateInLock, out boolParam) && boolParam)
            {
                if (dir != Vector3.zero)
                {
                    m_actor.transform.rotation = Quaternion.LookRotation(dir);
                }
            }
            return true;
        }

        private bool _RequestChangeAction(System.Int32 action)
        {
            if (!_CheckAndInit())
                return false;

            // The shared m_tmpArg carries only the action id. The actor helper decides whether the
            // change is accepted.
            m_tmpArg.actionStatus = action;
            return DynamicCharactorDataHelper.RequesActorAction(m_actor, m_tmpArg);
        }

        //////////////////////////////////////////////////////////////////////////
        //LevelEventCB
        private void _OnAttemptAttackOther(object eventHolder, EventArgs e)
        {
            // Other event argument types are ignored.
            HitTargetArgs hitTarget = e as HitTargetArgs;
            if (hitTarget == null) return;

            if (!_CheckAndInit()) return;
            // A dead character does not record attackers.
            if (!m_actor.Alive.Value) return;

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(hitTarget.AttackerID);
            DynamicCharactor defencer = DynamicCharactorMgr.GetInstance().FindCharactor(hitTarget.DefencerID);

            if (attacker == null || defencer == null) return;

            // Every component receives every hit event, so only hits whose defender is this
            // character are kept.
            if (defencer.InstanceID != m_actor.InstanceID) return;

            // The attacker's role type picks the slot: hero, monster as soldier, or storm monster
            // as tower. Other role types are ignored.
            if (attacker.staticData.RoleType == EACTORROLETYPE.ROLE_HERO)
            {
                _OnHeroAttackMe(attacker);
            }
            else if (attacker.staticData.RoleType == EACTORROLETYPE.ROLE_MONSTER)
            {
                _OnSoldierAttackMe(attacker);
            }
            else if (attacker.staticData.RoleType == EACTORROLETYPE.ROLE_STORM_MONSTER)
            {
                _OnTowerAttackMe(attacker);
            }
        }

        private void _OnHeroAttackMe(DynamicCharactor attacker)
        {
            if (heroRecentlyAttackMe != null)
            {
                StopCoroutine("_WaitForClearHero");
            }
            // The slot always holds the most recent attacker of that role type, and a new
            // two-second clearing coroutine is started for it.
            heroRecentlyAttackMe = attacker;
            StartCoroutine(_WaitForClearHero());
        }

        private void _OnSoldierAttackMe(DynamicCharactor attacker)
        {
            if (soldierRecentlyAttackMe != null)
            {
                StopCoroutine("_WaitForClearSoldier");
            }
            soldierRecentlyAttackMe = attacker;
            StartCoroutine(_WaitForClearSoldier());
        }

        private void _OnTowerAttackMe(DynamicCharactor attacker)
        {
            if (towerRecentlyAttackMe != null)
            {
                StopCoroutine("_WaitForClearTower");
            }
            towerRecentlyAttackMe = attacker;
            StartCoroutine(_WaitForClearTower());
        }

        /// <summary>
        /// WaitForSeconds counts scaled game time, so a paused or slowed time scale delays the
        /// clearing.
        /// </summary>
        IEnumerator _WaitForClearHero()
        {
            yield return new WaitForSeconds(2);
            heroRecentlyAttackMe = null;
        }

        IEnumerator _WaitForClearSoldier()
        {
            yield return new WaitForSeconds(2);
            soldierRecentlyAttackMe = null;
        }

        IEnumerator _WaitForClearTower()
        {
            yield return new WaitForSeconds(2);
            towerRecentlyAttackMe = null;
        }

        #endregion
    }

    /// <summary>
    /// A start time and a duration whose remaining time is computed from Time.time each time it is
    /// read.
    /// </summary>
    public class TimeMark
    {
        public float MarkStartTime;
        public float MarkTotalTime;

        /// <summary>
        /// Remaining time is the duration minus the elapsed time, clamped at 0. Example: start 10
        /// and total 3 give 1.5 at Time.time 11.5, and 0 from Time.time 13 on.
        /// </summary>
        public float GetCurrentCDTime()
        {
            // A start time of zero or less reads as no time remaining.
            if (MarkStartTime <= 0)
            {
                return 0;
            }
            float dTime = Time.time - MarkStartTime;
            // A start time later than the current time also reads as no time remaining.
            if (dTime < 0)
            {
                return 0;
            }
            return Mathf.Max((MarkTotalTime - dTime), 0);
        }
    }
}
