/*
 * Drives the main hero toward its current enemy when an attack or skill is requested, then issues
 * that attack or skill once the hero is in range. Level events and the target-change listener,
 * registered in _OnSetContext and removed in _OnRemoveContext, feed state into fields:
 * m_IsPushAttackButton marks a pending request, m_CurTarget is the chased enemy, and m_CurState
 * and m_CurOpType say what to use on arrival. CanPathFiner decides whether chasing is needed and
 * starts a path through _SetDestPosition. Update then calls _UpdatePath each frame while a request
 * is pending, and _UpdateDest either keeps chasing or raises the attack or skill and stops
 * movement.
 */
using UnityEngine;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using System;
using xGameData;
using xGameData.Charactor;
using UnityEngine.Events;
using xPathfind;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.ActionFSM;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Pending auto-attack state is shared by the event handlers and Update, and Dispose resets it
    /// before the instance goes back to its pool.
    /// </summary>
    public class PlayerMoveAutoAttackController : PlayerMoveController
    {
        protected Vector3 m_curDest = new Vector3();
        /// <summary>
        /// Angle step in degrees for the ring search in _SelectCanWalkDest; 15 gives 24 probes per
        /// ring.
        /// </summary>
        protected float m_fDistAngle = 15;
        protected bool m_bResposeInput = true;
        private Pathfinding m_pathController;
        private bool m_IsPushAttackButton = false;
        private DynamicCharactor m_CurTarget = null;
        private ActorActionStatus m_CurState = ActorActionStatus.AS_IDLE;
        private OperationTypeSource m_CurOpType = OperationTypeSource.OTS_NONE;
        private HeroSkillModel m_CurSkillModel = null;
        private AutoMoveController m_automovecontroller;
        /// <summary>
        /// Set when a joystick move request is accepted, and cleared in Update only when the attack
        /// type is Attack_MissFirst.
        /// </summary>
        private bool JoyStickMoveFlag = false;

        public override int Update(float fElpaseTime)
        {
            // Always returns 0, whichever branch runs.
            if (!Enable)
            {
                return 0;
            }
            // _CheckAttackState is true outside an uninterruptible attack, so any movement flag
            // still set at that point is dropped before the pending request is re-evaluated below.
            if (!_CheckAttackState()
                &&m_context.MoveControl.Value)
            {
                m_context.MoveControl.Value = false;
            }

            // The auto-move helper is only ticked for skill operation types from Skill_4 upward;
            // the joystick and action-change handlers apply the same threshold before stopping it.
            if (DefaultSettingDefine.SkillOpType >= DefaultSettingDefine.SkillOp.Skill_4)
            {
                m_automovecontroller.Update(fElpaseTime);
            }

            base.Update(fElpaseTime);
            if (m_IsPushAttackButton)
            {
                bool isState = true;
                // isState keeps its value true only if GetState leaves the out value unchanged;
                // the chase goes on while attacks are enabled, the hero is moving and the target
                // is alive.
                m_context.GetState((int)BuffActionType.ATTACK_ENABLE, out isState);
                if (isState && m_context.MoveControl.Value && m_CurTarget != null && m_CurTarget.Alive.Value)
                {
                    _UpdatePath();
                }
                else if (m_fsmcontroller != null && (int)m_fsmcontroller.CurrentState <= 5)
                {
                    _UpdatePath();
                }
            }
            if (DefaultSettingDefine.AttackStateType == DefaultSettingDefine.AttackType.Attack_MissFirst)
            {
                if (JoyStickMoveFlag && _CheckAttackState()
                && m_context.MoveControl.Value && (int)m_CurState < 6)
                {
                    JoyStickMoveFlag = false;
                }
                
            }
            return 0;
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // false is passed so the base does not recycle itself; this instance is recycled below
            // into the pool of the derived type instead.
            base.Dispose(false);
            m_fDistAngle = 15;
            m_bResposeInput = true;
            m_pathController = null;
            m_IsPushAttackButton = false;
            m_CurTarget = null;
            m_CurState = ActorActionStatus.AS_IDLE;
            m_CurOpType = OperationTypeSource.OTS_NONE;
            m_CurSkillModel = null;
            m_automovecontroller = null;
            JoyStickMoveFlag = false;
            if (bShouldRecycle)
            {
                TPoolClass<PlayerMoveAutoAttackController>.Recycle(this);
            }
        }

        protected bool _CheckAttackState()
        {
            // True when there is no FSM, the FSM is not attacking, or the current attack can be
            // force-interrupted.
            return (m_fsmcontroller == null
                || m_fsmcontroller.CurrentState != (int)ActorActionStatus.AS_ATTACK
                || m_fsmcontroller.CheckForceInterrupt());
        }

        protected override void _OnSetContext(DynamicCharactor context)
        {
            // The base runs first, then the listeners added here must match the four removed in
            // _OnRemoveContext, or handlers stay subscribed after the context is gone.
            base._OnSetContext(context);
            if (context != null)
            {
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION,
                    _OnReqChangeState);
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION,
                    _OnActionStateChanged);
                TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE,
                    _OnInputMoveEvent);
                context.AddTargetChangeListener(_OnTargetChanged);
                m_pathController = context.GetGameObjectCompoent<Pathfinding>();
                // The FSM is read from the context's controllers and used to check the current
                // action state.
                m_fsmcontroller = Context.GetController<TCharactorFSMController<DynamicCharactor>>();
                m_automovecontroller = new AutoMoveController();
                m_automovecontroller.Context = context;
            }
        }

        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            // Mirrors _OnSetContext; cached components and the auto-move helper are not cleared
            // here but in Dispose.
            base._OnRemoveContext(context);
            if (context != null)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION,
                    _OnReqChangeState);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_CHANGE_ACTION,
                    _OnActionStateChanged);
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_JOYSTICK_MOVE,
                    _OnInputMoveEvent);
                context.RemovetargetChangeListener(_OnTargetChanged);
            }
        }
        /*遥感移动时 停止自动移动*/
        void _OnInputMoveEvent(object sender, EventArgs param)
        {
            // Only the main hero's primary joystick (number 0) during a started battle cancels
            // auto movement and the pending attack target.
            if (!Enable)
            {
                return;
            }

            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }
            if (m_context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }
            JoystickMoveArgs tParam = param as JoystickMoveArgs;
            if (tParam == null)
            {
                return;
            }
            if (tParam.joystickNum != 0)
            {
                return;
            }
            if (DefaultSettingDefine.SkillOpType >= DefaultSettingDefine.SkillOp.Skill_4)
            {
                if (m_automovecontroller != null) { m_automovecontroller.StopMove(); }
            }
            m_IsPushAttackButton = false;
            m_CurTarget = null;
        }

        protected void _OnActionStateChanged(object sender, EventArgs e)
        {
            // Only action changes of this controller's own character count.
            DynamicCharactor tsender = sender as DynamicCharactor;
            if (tsender == null
                || tsender != Context)
            {
                return;
            }
            ChangeActionArgs param = e as ChangeActionArgs;
            if (param == null)
            {
                return;
            }
            // A switch to any action numbered above AS_ATTACK stops the auto-move helper.
            if (param.actionStatus > (int)ActorActionStatus.AS_ATTACK && DefaultSettingDefine.SkillOpType >= DefaultSettingDefine.SkillOp.Skill_4)
            {
                if (m_automovecontroller != null)
                {
                    m_automovecontroller.StopMove();
                }
            }
        }

        protected void _OnReqChangeState(object sender, EventArgs e)
        {
            if (!Enable)
            {
                return;
            }

            // Requests are accepted only for the main hero while the battle runs and only when the
            // sender is this context.
            if (!TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value)
            {
                return;
            }
            if (Context.InstanceID != TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID())
            {
                return;
            }
            var tsender = sender as DynamicCharactor;
            if (tsender == null
                || Context == null
                || Context.InstanceID != tsender.InstanceID)
            {
                return;
            }
            ChangeActionArgs tEvent = e as ChangeActionArgs;
            if (tEvent == null)
            {
                return;
            }

            // A move-point request sets the auto-move destination before the source filter below,
            // so it takes effect even though OTS_MOVEPOINT is then rejected.
            if (tEvent.operationt_changesource == OperationTypeSource.OTS_MOVEPOINT)
            {
                if (m_automovecontroller != null) 
                {
                    m_automovecontroller.SetDestPos(tEvent.vDesPos);
                }
            }

            // Attack_MissFirst additionally accepts OTS_PUSHATTACKBUTTON_1; every other source,
            // including OTS_NONE, ends handling here.
            if (DefaultSettingDefine.AttackStateType == DefaultSettingDefine.AttackType.Attack_MissFirst)
            {
                if (tEvent.operationt_changesource != OperationTypeSource.OTS_PUSHATTACKBUTTON
                    && tEvent.operationt_changesource != OperationTypeSource.OTS_JOYSTICKMOVE
                    && tEvent.operationt_changesource != OperationTypeSource.OTS_BOSSATTACKBUTTON
                    && tEvent.operationt_changesource != OperationTypeSource.OTS_PUSHATTACKBUTTON_1)
                {
                    return;
                }
            }
            else if (tEvent.operationt_changesource != OperationTypeSource.OTS_PUSHATTACKBUTTON
                  && tEvent.operationt_changesource != OperationTypeSource.OTS_JOYSTICKMOVE
                  && tEvent.operationt_changesource != OperationTypeSource.OTS_BOSSATTACKBUTTON)
            {
                return;                
            }
            if (!Context.Alive.Value)
            {
                return;
            }
            // The requested state and source are stored before CanPathFiner, which reads
            // m_CurState, and _GetattackDistance and _UpdateDest also depend on them later.
            m_CurState = (ActorActionStatus)tEvent.actionStatus;
            m_CurOpType = tEvent.operationt_changesource;

            CanPathFiner((int)m_CurState);

            if (tEvent.operationt_changesource == OperationTypeSource.OTS_JOYSTICKMOVE)
            {
                JoyStickMoveFlag = true;
            }
        }

        /// <summary>
        /// 寻找目标
        /// </summary>
        /// <param name="acstate"></param>
        protected void CanPathFiner(int acstate)
        {
            // Starts a chase only for attack-level or higher actions against a valid enemy, and
            // only if no request is already pending; repeated requests while pending change
            // nothing here.
            if (CharactorHelper.IsValid(Context.CurrentEnemy)//目标是否有效
                && acstate >= (int)ActorActionStatus.AS_ATTACK)
            {
                if (!m_IsPushAttackButton)
                {
                    m_IsPushAttackButton = true;
                    m_CurTarget = Context.CurrentEnemy;

                    // If the attack or skill is usable now the method returns with the request
                    // pending and no path, leaving Update and _UpdateDest to fire it or chase.
                    if (m_CurState == ActorActionStatus.AS_ATTACK)
                    {
                        if (CharactorHelper.ActorCanAttack(Context))//actor 是否能使用技能
                        {
                            return;
                        }
                        else
                        {
                            // When the action cannot be used and the hero is already moving, the
                            // pending request is dropped; if the hero is standing, it stays
                            // pending and a path to the target is still set below.
                            if (m_context.MoveControl.Value)//正在移动中
                            {
                                m_IsPushAttackButton = false;
                                m_CurTarget = null;
                            }
                        }
                    }
                    else if (m_CurState >= ActorActionStatus.AS_SKILL_1 &&
                        m_CurState < ActorActionStatus.AS_SKILL_25)
                    {
                        // Skill slot index is the offset from AS_SKILL_1, so AS_SKILL_1 maps to
                        // slot 0 and the state two after it to slot 2.
                        m_CurSkillModel = Context.GetSkillModelByIndex((int)m_CurState - (int)ActorActionStatus.AS_SKILL_1);
                        if (m_CurSkillModel != null &&
                            UseHeroSkillHelper.CheckCanUseSkill(m_CurSkillModel.ID, Context, true, true) == UseHeroSkillHelper.UseSkillCheck.CanUse)
                        {
                            return;
                        }
                        else
                        {
                            if (m_context.MoveControl.Value)//正在移动
                            {
                                m_IsPushAttackButton = false;
                                m_CurTarget = null;
                            }
                        }
                    }

                    if (!m_context.MoveControl.Value)
                    {
                        if (m_CurTarget != null && m_CurTarget.transform != null)
                        {
                            _SetDestPosition(m_CurTarget.transform.position);                                
                        }
                    }
                }
            }
            else
            {
                // The target reference is kept in this branch; only the pending flag is cleared.
                m_IsPushAttackButton = false;
            }
        }

        /// <summary>
        /// Searches rings around targetPos for a walkable point, starting on the line from the
        /// target toward this character. The first radius is the smaller of attack range and
        /// current distance, growing by 1 until SelectTargetRange. Example: range 3, distance 10
        /// tries radius 3 at 0°, 15°, … 345°, then radius 4. If nothing is walkable, or the start
        /// radius already reaches SelectTargetRange, targetPos itself is returned.
        /// </summary>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos)
        {
            Vector3 targetWayDir;
            targetWayDir = (m_context.transform.position - targetPos).normalized;

            float fDist = m_context.GetCharactorAttackRange();
            fDist = Mathf.Min(fDist, Vector3.Distance(m_context.transform.position, targetPos));
            float fAngle = 0;
            Vector3 destWalkPos = targetPos;
            for (; fDist < ((CharactorData)m_context.staticData).SelectTargetRange; fDist++)
            {
                fAngle = 0;
                while (fAngle < 360)
                {
                    Vector3 curdir = Quaternion.AngleAxis(fAngle, Vector3.up) * targetWayDir;
                    Vector3 testDest = targetPos + (curdir * fDist);
                    if (Pathfinder.Instance.CheckPositionWalkable(testDest))
                    {
                        destWalkPos = testDest;
                        return destWalkPos;
                    }
                    fAngle += m_fDistAngle;
                }
            }
            return destWalkPos;
        }

        protected float _GetattackDistance()
        {
            // Any state numbered below 5 needs no approach distance.
            if ((int)m_CurState < 5)
            {
                return 0;
            }
            if (m_CurState == ActorActionStatus.AS_ATTACK)
            {
                if (m_CurOpType == OperationTypeSource.OTS_BOSSATTACKBUTTON)
                {
                    // Boss-button attacks take their reach from the battle effect data rather than
                    // the character's attack range.
                    return m_context.BEffectData.GetReleaseDis(7);
                }
                return m_context.GetCharactorAttackRange();
            }
            else if (m_CurSkillModel != null
                && m_CurSkillModel.LevelModel != null
                && m_CurState <= ActorActionStatus.AS_SKILL_3)
            {
                int offsetDis = 0;
                // Only the first three skills read a per-skill bonus from dynamic data, stored in
                // thousandths; e.g. MaxDistance 6 with offset 1500 gives 7.5. Later skills, or a
                // missing model, fall through to 0.
                if (m_context.DynamicData.GetValue((int)BuffActionType.SKILL_1_1_MAX_DIS + ((int)m_CurState - (int)ActorActionStatus.AS_SKILL_1), out offsetDis))
                {
                    return m_CurSkillModel.LevelModel.MaxDistance + (offsetDis / 1000.0f);
                }
                else
                {
                    return m_CurSkillModel.LevelModel.MaxDistance;
                }
            }
            return 0;
        }

        protected void _UpdateDest()
        {
            if (CharactorHelper.IsValid(m_CurTarget))
            {
                Vector3 targetPos = m_CurTarget.transform.position;
                // While the FSM is below attack state, the hero keeps chasing until the gap, with
                // both collider radii counted, is within 90% of the reach; a reach of 5 must close
                // to 4.5.
                if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)ActorActionStatus.AS_ATTACK
                    && !xGameObjectUtility.DistanceInScopeWithBound(m_context.transform.position, m_context.colliderRaidus,
                        m_CurTarget.transform.position, m_CurTarget.colliderRaidus, _GetattackDistance() * 0.9f))
                {
                    _SetDestPosition(targetPos);
                    return;
                }

                // Within reach, the stored action is issued once and movement stops;
                // m_IsPushAttackButton is not cleared here.
                if (m_CurState == ActorActionStatus.AS_ATTACK)
                {
                    if (m_CurOpType == OperationTypeSource.OTS_BOSSATTACKBUTTON)
                    {
                        Context.BEffectData.UseBattleBossEffect(7, Context);
                    }
                    ChangeActionArgs nextState = TEventArgs<ChangeActionArgs>.AutoCreate();
                    nextState.actionStatus = (int)ActorActionStatus.AS_ATTACK;
                    // The attack is requested through the level event with this context as sender,
                    // the same path other request sources use.
                    TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION,
                        Context, nextState);
                    m_CurState = ActorActionStatus.AS_ATTACK;
                    // Clearing the source to OTS_NONE means later attacks from this state use the
                    // normal attack range, not the boss release distance.
                    m_CurOpType = OperationTypeSource.OTS_NONE;
                }
                else if (m_CurState >= ActorActionStatus.AS_SKILL_1 &&
                    m_CurState < ActorActionStatus.AS_SKILL_25)
                {
                    if (m_CurSkillModel != null)
                    {
                        SkillParam tmpSkillParam = SkillParam.AutoCreate();
                        tmpSkillParam.loc = m_context.transform.position;
                        tmpSkillParam.raiser = m_context;
                        if (m_context.CurrentEnemy != null)
                        {
                            tmpSkillParam.listTarget.Add(m_context.CurrentEnemy);
                        }

                        if (m_CurSkillModel.Model != null && m_CurSkillModel.Model.OprationType == xGameData.Skill.SkillModelDefine.ESkillOperationType.ETouch)
                        {
                            // Touch-operated skills have their skill transform aligned with the
                            // character's position and rotation before the request.
                            m_context.Skilltransform.position = m_context.transform.position;
                            m_context.Skilltransform.rotation = m_context.CRotation;
                        }

                        tmpSkillParam.Targetloc = m_context.transform.position;

                        UseHeroSkillHelper.RequestUseSkill(m_context.TeamID, m_CurSkillModel.ID, tmpSkillParam);

                        //吸星时，立刻进入idle
                        if (((CharactorData)m_context.staticData).RoleID == 469)
                        {
                            m_CurState = ActorActionStatus.AS_IDLE;
                        }
                    }
                }

                // Reached for both the attack and the skill branches, and also when m_CurState
                // matches neither.
                m_context.MoveControl.Value = false;
            }
        }

        protected void _UpdateNextMove()
        {
            if (m_pathController == null)
            {
                return;
            }
            // A waypoint closer than 1 unit counts as reached and is dropped, so the character
            // turns toward the next one.
            if (m_pathController != null &&
                m_pathController.Path.Count > 0 &&
                Vector3.Distance(m_pathController.Path[0], m_context.transform.position) < 1)
            {
                m_pathController.Path.RemoveAt(0);
            }

            if (m_pathController.Path.Count > 0)
            {
                m_context.RotateToPosistion(m_pathController.Path[0]);
            }
        }

        protected void _UpdatePath()
        {
            _UpdateDest();
        }
        void _OnTargetChanged(DynamicCharactor cur, DynamicCharactor last)
        {
            // Clears the chase when the target is lost, or when it switches to an instance other
            // than the one being chased; switching from none to a new target leaves the state
            // unchanged.
            if ((cur == null && last != null) || (cur != null &&
                m_CurTarget != null && cur.InstanceID != m_CurTarget.InstanceID))
            {
                m_CurTarget = null;
                m_IsPushAttackButton = false;
                m_context.MoveControl.Value = false;
            }
        }

        void _SetDestPosition(Vector3 newDest)
        {
            // Destinations within 0.1 units are treated as reached and only stop movement.
            if (Vector3.Distance(m_context.transform.position, newDest) < 0.1f)
            {
                m_context.MoveControl.Value = false;
                return;
            }
            m_context.MoveControl.Value = true;
            m_curDest = newDest;
            // Path collision is switched off while a path is being followed.
            if (m_pathCollision && m_pathCollision.enabled)
            {
                m_pathCollision.enabled = false;
            }
            if (m_pathController)
            {
                Pathfinder.Instance.FindPath(m_context.transform.position, m_curDest, m_pathController.Path);
                _SetPathList(m_pathController.Path);
            }
            m_context.RotateToPosistion(m_curDest);
            // Requests idle with source OTS_NONE; this controller's own _OnReqChangeState rejects
            // that source, so it does not restart the chase.
            ChangeActionArgs actionArg = TEventArgs<ChangeActionArgs>.AutoCreate();
            actionArg.actionStatus = (int)ActorActionStatus.AS_IDLE;
            actionArg.operationt_changesource = OperationTypeSource.OTS_NONE;
            TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, actionArg);
        }

        protected void _SetPathList(PathPointList_t path)
        {
            if (m_pathController != null)
            {
                // The first point is dropped when there are at least two, and m_curDest is
                // appended so the path ends exactly at the requested point: [a, b, c] becomes [b,
                // c, dest] and [a] becomes [a, dest].
                m_pathController.Path = path;

                if (m_pathController.Path.Count > 1)
                {
                    m_pathController.Path.RemoveAt(0);
                }

                m_pathController.Path.Add(m_curDest);
            }
        }
    }
}
