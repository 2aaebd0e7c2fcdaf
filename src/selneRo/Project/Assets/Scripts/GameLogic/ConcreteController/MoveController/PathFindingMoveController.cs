/*
 * Moves a character along a path from a pathfinder, toward an enemy or toward a team camp
 * location. Each Update checks whether the character may move and pauses briefly when a lower-ID
 * actor crowds the next waypoint. On the client, outside the tutorial, it can also pick a nearby
 * enemy by itself, and then it refreshes the destination and turns toward the head of the path.
 * The Path list of the Pathfinding component, m_curDest and m_lastAngle are shared by the
 * path-building, steering and network-reporting methods. A small pool class at the end hands out
 * initialized auto-attack controllers.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    public class PathFindingMoveController : PlayerMoveController
    {
        /// <summary>
        /// Last destination after the way-point adjustment in _SetDestPosition; _SetPathList
        /// appends it as the final path point.
        /// </summary>
        protected Vector3 m_curDest = Vector3.zero;
        /// <summary>
        /// Angle step in degrees for the ring search in _SelectCanWalkDest; 15 gives 24 candidates
        /// per radius (0, 15, ... 345).
        /// </summary>
        protected float m_fDistAngle = 15.0f;
        protected bool m_bResposeInput = true;
        /// <summary>
        /// Countdown to the next crowding check; _UpdateCollosion resets it to 0.5 seconds after
        /// each check.
        /// </summary>
        private float m_fCollsionUpdateTime = 0.5f;
        /// <summary>
        /// While positive, Update holds velocity at zero instead of moving. It starts at 0.5, so a
        /// newly constructed controller stands still for its first half second of updates.
        /// </summary>
        private float m_fStopMoveTime = 0.5f;
        private float m_fTotalStopTime = 0.0f;
        /// <summary>
        /// Reused by _UpdateCollosion so each crowding query fills the same list instead of
        /// allocating a new one.
        /// </summary>
        private List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        private selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.HeroSkillModel m_skillModel;
        private Pathfinding m_pathController;
        /// <summary>
        /// Yaw last reported to the server. The -1000 start is far outside 0..360, so the first yaw
        /// comparison always exceeds the 0.5 degree threshold and the first move is sent.
        /// </summary>
        private float m_lastAngle = -1000.0f;

        public PathFindingMoveController()
        {
        }
        /// <summary>
        /// The base is always disposed without recycling; this instance then goes back to the pool
        /// for its own type only when recycling is requested.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<PathFindingMoveController>.Recycle(this);
            }
        }
        public override int Update(float fElpaseTime)
        {
            // A disabled controller, or a skill that forbids moving, zeroes velocity and skips all
            // path work for this frame.
            if (Enable == false || _CheckCanMove() == false)
            {
                m_context.SetVelocity(Vector3.zero);
                return 0;
            }

            // Both timers are decremented here before the stop test below, so a pause started by
            // this call takes effect in the same frame.
            _UpdateCollosion(fElpaseTime);


            if (m_fStopMoveTime > 0.0f)
            {
                m_fTotalStopTime += fElpaseTime;
                m_context.SetVelocity(Vector3.zero);
            }
            else
            {
                m_fTotalStopTime = 0;
                base.Update(fElpaseTime);
            }
            // Passive targeting runs only for non-building actors, in client map mode, and outside
            // the level named "Tutorial".
            if (m_context.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EROLE_BUILDING
                && xGameUtility.TSingleton<DataManager.Combat.CombatDataRemoteManager>.GetInstance().MapMode == DataManager.Combat.CombatMapMode.eClient
                 && Application.loadedLevelName != "Tutorial")
            {
                PassiveSelectTarget(m_context);
                // PassiveSelectTarget turns MoveControl off when the actor can attack; with no
                // enemy chosen, movement control is handed back here.
                if (m_context.CurrentEnemy == null)
                {
                    m_context.MoveControl.Value = true;
                }
            }

            bool bResponeMove = true;
            m_context.GetState((int)selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.ActorStateDefine.AS_RESPONE_MOVE, out bResponeMove);
            // The path is refreshed only when the respone-move state and MoveControl are both
            // true.
            if (bResponeMove == true && m_context.MoveControl.Value)
            {
                _UpdatePath();
            }

            return 0;
        }


        /// <summary>
        /// Subscribes to target and reverse-state changes, caches the Pathfinding component whose
        /// Path list all other methods use, and registers this controller on the character.
        /// </summary>
        protected override void _OnSetContext(DynamicCharactor context)
        {
            if (context != null)
            {
                context.AddTargetChangeListener(_OnTargetChanged);
                m_pathController = context.GetGameObjectCompoent<Pathfinding>();

                m_context.AddStateChangeListener((int)selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.ActorStateDefine.AS_REVERSE, _OnReverseChanged);
                m_context.SetPFMoveController(this);
            }
        }

        /// <summary>
        /// Undoes the subscriptions made in _OnSetContext and drops the cached Pathfinding
        /// component.
        /// </summary>
        protected override void _OnRemoveContext(DynamicCharactor context)
        {
            if (context != null)
            {
                context.RemovetargetChangeListener(_OnTargetChanged);
                m_context.RemoveStateChangeListener((int)selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.ActorStateDefine.AS_REVERSE, _OnReverseChanged);
                m_pathController = null;
            }
        }

        /// <summary>
        /// Non-player actors may always move. For players, FSM states below the assist-attack state
        /// allow moving and that state itself blocks it. Higher states map to a skill index by
        /// subtracting HS_NORMAL_SKILL1, so a state two above it reads skill 2. A missing skill
        /// allows moving; otherwise the skill's Moveable flag decides.
        /// </summary>
        private bool _CheckCanMove()
        {
            if (m_context.staticData.RoleType != xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EROLE_PLAYER)
            {
                return true;
            }

            if (m_fsmcontroller != null
                && m_fsmcontroller.CurrentState < (int)LevelScript.Actor.Actor.HeroStatus.HS_SKILL_ASSIST_ATTACK)
            {
                return true;
            }

            if (m_fsmcontroller != null
                && m_fsmcontroller.CurrentState == (int)LevelScript.Actor.Actor.HeroStatus.HS_SKILL_ASSIST_ATTACK)
            {
                return false;
            }

            m_skillModel = m_context.GetSkillModelByIndex(m_fsmcontroller.CurrentState - (int)LevelScript.Actor.Actor.HeroStatus.HS_NORMAL_SKILL1);

            if (m_skillModel == null)
            {
                return true;
            }

            return m_skillModel.Model.Moveable;

        }
        /// <summary>
        /// Only reacts to an InputControllEvent for this same character; the assist-attack state
        /// forces input off whatever Enable says, and the result becomes MoveControl.
        /// </summary>
        public void _OnInputControllEvent(System.Object sender, EventArgs param)
        {
            DynamicCharactor ctx = sender as DynamicCharactor;

            if (ctx == null || m_context == null)
            {
                return;
            }

            if (ctx.InstanceID != m_context.InstanceID)
            {
                return;
            }

            InputControllEvent InputControll = param as InputControllEvent;
            if (InputControll == null)
            {
                return;
            }

            m_bResposeInput = InputControll.Enable;

            if (m_fsmcontroller.CurrentState == (int)LevelScript.Actor.Actor.HeroStatus.HS_SKILL_ASSIST_ATTACK)
            {
                m_bResposeInput = false;
            }

            m_context.MoveControl.Value = m_bResposeInput;
        }


        /// <summary>
        /// Searches rings around the target for a walkable point. It starts from the direction
        /// pointing from the target toward this character, at a radius of min(attack range, current
        /// distance), growing by 1 per ring while below sight range. Example: attack range 3,
        /// distance 8, sight range 6 tests radii 3, 4 and 5, with 24 angles each; angle 0 at radius
        /// 3 lies 3 units from the target toward the character.
        /// </summary>
        protected Vector3 _SelectCanWalkDest(Vector3 targetPos)
        {
            if (m_context.transform == null)
            {
                return Vector3.zero;
            }

            Vector3 vDir;
            vDir = (m_context.transform.position - targetPos).normalized;

            float fStartRaidus = m_context.GetCharactorAttackRange();
            // Capping by the current distance keeps the first ring no farther out than where the
            // character already stands.
            fStartRaidus = Mathf.Min(fStartRaidus, Vector3.Distance(m_context.transform.position, targetPos));

            float fStartAngle = 0;
            Vector3 vDesDest = targetPos;
            // If the start radius already reaches sight range, no ring is tried and the target
            // position itself is returned.
            while (fStartRaidus < ((xGameData.Charactor.CharactorData)m_context.staticData).SightRange)
            {
                fStartAngle = 0;
                while (fStartAngle < 360)
                {
                    // If the character stands on the target, the direction is zero and every
                    // candidate equals the target position.
                    Vector3 offset = Quaternion.AngleAxis(fStartAngle, Vector3.up) * vDir;

                    Vector3 tryDest = targetPos + (offset * fStartRaidus);
                    if (Pathfinder.Instance.CheckPositionWalkable(tryDest))
                    {
                        vDesDest = tryDest;
                        return vDesDest;
                    }
                    fStartAngle += m_fDistAngle;
                }
                ++fStartRaidus;
            }

            return vDesDest;
        }

        /// <summary>
        /// Clears the current path first. When reversed, it heads for the own team's camp;
        /// otherwise it heads for a walkable point near the current enemy, or for the enemy team's
        /// camp when there is none.
        /// </summary>
        protected void _OnReverseChanged(bool bCur, bool bLast)
        {
            m_pathController.Path.Clear();

            if (bCur)
            {
                LevelScript.LevelConfig.TeamStatics pStatics = null;
                if (xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(m_context.TeamID, out pStatics))
                {
                    _SetDestPosition(pStatics.m_campLoc);
                }
            }
            else
            {
                if (m_context.CurrentEnemy != null)
                {
                    _SetDestPosition(_SelectCanWalkDest(m_context.CurrentEnemy.transform.position));
                }
                else
                {
                    LevelScript.LevelConfig.TeamStatics pStatics = null;
                    if (xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(Helper.CharactorHelper.GetEnmeyTeamID(m_context.TeamID), out pStatics))
                    {
                        _SetDestPosition(pStatics.m_campLoc);
                    }
                }
            }
        }

        Transform GetEnemyTransform()
        {
            if (m_context.CurrentEnemy != null)
            {
                return m_context.CurrentEnemy.transform;
            }
            return null;
        }


        /// <summary>
        /// Runs every frame through _UpdatePath. With an enemy and no reverse state, it repaths
        /// toward the enemy on every call. Otherwise an empty path is refilled toward a camp: the
        /// own team's when reversed, the enemy team's when not. A path that still has points is
        /// kept unless one of its first points has become unwalkable.
        /// </summary>
        protected virtual void _UpdateDest()
        {
            bool bFriend = false;
            m_context.GetState((int)selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.ActorStateDefine.AS_REVERSE, out bFriend);


            Transform tFoundTarget = GetEnemyTransform();
            if (tFoundTarget != null && !bFriend)
            {
                Vector3 vDesDest = _SelectCanWalkDest(tFoundTarget.position);
                _SetDestPosition(vDesDest);
                return;
            }
            else
            {
                if (m_pathController.Path.Count == 0)
                {
                    int iCleanID = m_context.TeamID;
                    if (!bFriend)
                    {
                        iCleanID = Helper.CharactorHelper.GetEnmeyTeamID(m_context.TeamID);
                    }
                    LevelScript.LevelConfig.TeamStatics pStatics = null;
                    if (xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(iCleanID, out pStatics))
                    {
                        _SetDestPosition(pStatics.m_campLoc);
                        return;
                    }
                }
            }


            bool bReset = false;
            // Only the next few points are tested: a path of 12 checks indices 0 to 4, a path of 3
            // checks all three.
            int maxpoints = Math.Min(m_pathController.Path.Count, 5);
            for (int i = 0; i < maxpoints; i++)
            {
                if (Pathfinder.Instance.CheckPositionWalkable(m_pathController.Path[i]) == false)
                {
                    bReset = true;
                    break;
                }
            }
            if (bReset)
            {
                if (tFoundTarget != null && bFriend == false)
                {
                    _SetDestPosition(_SelectCanWalkDest(tFoundTarget.position));
                }
                else
                {
                    int iRealID = m_context.TeamID;
                    if (!bFriend)
                    {
                        iRealID = Helper.CharactorHelper.GetEnmeyTeamID(m_context.TeamID);
                    }
                    LevelScript.LevelConfig.TeamStatics pStatic = null;
                    if (xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(iRealID, out pStatic))
                    {
                        _SetDestPosition(pStatic.m_campLoc);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the head point once the character is within 1 unit of it, then turns toward the
        /// new head. At most one point is consumed per call, even if the next point is also close.
        /// </summary>
        protected void _UpdateNextMove()
        {
            if (m_pathController != null && m_pathController.Path.Count > 0 && (Vector3.Distance(m_pathController.Path[0], m_context.transform.position) < 1.0f))
            {
                m_pathController.Path.RemoveAt(0);
            }

            if (m_pathController.Path.Count > 0)
            {
                m_context.RotateToPosistion(m_pathController.Path[0]);
                if (xGameUtility.TSingleton<RemoteScript.NearFieldManager>.GetInstance().IsConnected())
                {
                    Quaternion rot = m_context.transform.rotation;
                    Vector3 ea = rot.eulerAngles;
                    // Movement is reported only when yaw has changed by more than 0.5 degrees
                    // since the last report, which keeps identical turns from being resent every
                    // frame.
                    if (Mathf.Abs(ea.y - m_lastAngle) > 0.5f)
                    {
                        // The server receives an aim point 10 units ahead along the facing
                        // direction, as x and z only.
                        Vector3 vir = m_context.transform.position + 10 * m_context.transform.forward;
                        xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)Battle.ClientPlayerProtcolID.ePMove, new object[] { this.Context.InstanceID, vir.x, vir.z }, this.Context.TeamID, (int)this.Context.AIType);
                        m_lastAngle = m_context.transform.rotation.eulerAngles.y;
                    }
                }
            }
        }

        protected void _UpdatePath()
        {
            // The destination is refreshed before steering, so a path rebuilt here is followed in
            // the same frame.
            _UpdateDest();
            _UpdateNextMove();
        }

        /// <summary>
        /// Ignored while movement control is off or the reverse state is set. A new target leads to
        /// a walkable point near it; a cleared target sends the character to the enemy team's camp.
        /// </summary>
        void _OnTargetChanged(DynamicCharactor cur, DynamicCharactor last)
        {
            if (m_context.MoveControl.Value == false)
            {
                return;
            }
            bool bFriend = false;
            m_context.GetState((int)selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor.ActorStateDefine.AS_REVERSE, out bFriend);
            if (bFriend)
            {
                return;
            }

            if (cur != null)
            {
                _SetDestPosition(_SelectCanWalkDest(cur.transform.position));
            }
            else
            {
                LevelScript.LevelConfig.TeamStatics pStatics = null;
                if (xGameUtility.TSingleton<LevelScript.LevelConfig.LevelInfoManager>.GetInstance().GetTeamStatics(Helper.CharactorHelper.GetEnmeyTeamID(m_context.TeamID), out pStatics))
                {
                    _SetDestPosition(pStatics.m_campLoc);
                }
            }
        }


        /// <summary>
        /// External move requests are honoured only when the event's InstanceID matches this
        /// character.
        /// </summary>
        public void _OnSetDestEvent(System.Object raiser, EventArgs arg)
        {
            SetMoveTargetEvent moveArgs = arg as SetMoveTargetEvent;
            if (moveArgs == null)
            {
                return;
            }

            if (moveArgs.InstanceID != m_context.InstanceID)
            {
                return;
            }
            _SetDestPosition(moveArgs.pos);
        }


        /// <summary>
        /// Central path builder used by all destination choices. It applies the scene way point
        /// when Way is positive, turns MoveControl on, disables m_pathCollision, asks the
        /// pathfinder for a path and trims it. When near-field is connected, it reports the facing
        /// change the same way as _UpdateNextMove.
        /// </summary>
        private void _SetDestPosition(Vector3 newDest)
        {
            if (m_context.Way > 0)
            {
                newDest = xGameUtility.TSingleton<selneRo.GameLogic.Others.SceneMgr.SceneMgr>.GetInstance().GetWayPoint(m_context.Way, m_context.transform.position, newDest);
            }
            m_context.MoveControl.Value = true;
            m_curDest = newDest;
            if (m_pathCollision.enabled)
            {
                m_pathCollision.enabled = false;
            }
            if (m_pathController)
            {
                bool bNeedLevelMoveController = false;
                Vector3 pathTargetPos = m_curDest;
                // Soldiers facing a path the pathfinder calls too long first path to the walkable
                // midpoint; from (0,0,0) to (40,0,20) that is (20,0,10).
                if ((m_context.staticData.RoleType == xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE.EROLE_SOLDIER) && Pathfinder.isTooLong(m_context.transform.position, m_curDest))
                {
                    Vector3 mediumTargetPos = (m_context.transform.position + m_curDest) * 0.5f;
                    if (Pathfinder.Instance.CheckPositionWalkable(mediumTargetPos))
                    {
                        pathTargetPos = mediumTargetPos;
                        bNeedLevelMoveController = true;
                    }
                }
                Pathfinder.Instance.FindPath(m_context.transform.position, pathTargetPos, this.m_pathController.Path);
                // A midpoint path shorter than 3 points is replaced by a full path to the real
                // destination.
                if ((bNeedLevelMoveController) && this.m_pathController.Path.Count < 3)
                {
                    Pathfinder.Instance.FindPath(m_context.transform.position, m_curDest, this.m_pathController.Path);
                }
                _SetPathList(m_pathController.Path);
            }
            if (xGameUtility.TSingleton<RemoteScript.NearFieldManager>.GetInstance().IsConnected())
            {
                Quaternion rot = m_context.transform.rotation;
                Vector3 ea = rot.eulerAngles;
                if (Mathf.Abs(ea.y - m_lastAngle) > 0.5f)
                {
                    Vector3 vir = m_context.transform.position + 10 * m_context.transform.forward;
                    xGameUtility.TSingleton<RemoteScript.NetManager>.GetInstance().SendToServerCombatProtcol((short)Battle.ClientPlayerProtcolID.ePMove, new object[] { this.Context.InstanceID, vir.x, vir.z }, this.Context.TeamID, (int)this.Context.AIType);
                    m_lastAngle = m_context.transform.rotation.eulerAngles.y;
                }
            }
        }


        /// <summary>
        /// Removes the first point when there are several, then appends m_curDest so the path ends
        /// exactly at the destination. [A,B,C] becomes [B,C,dest]; [A] becomes [A,dest]; an empty
        /// path stays empty.
        /// </summary>
        protected void _SetPathList(xPathfind.PathPointList_t path)
        {
            if (m_pathController != null)
            {
                m_pathController.Path = path;
                if (m_pathController.Path.Count > 1)
                {
                    m_pathController.Path.RemoveAt(0);
                }

                if (m_pathController.Path.Count != 0)
                {
                    m_pathController.Path.Add(m_curDest);
                }

            }
        }


        /// <summary>
        /// Every 0.5 seconds, with a path present and no pause active, looks for actors with a
        /// lower InstanceID whose bounds come within 0.2 of the next waypoint. Any match pauses
        /// this character for 0.2 seconds. Of two actors crowding the same spot, only the one with
        /// the higher ID yields, so they do not both stop.
        /// </summary>
        protected void _UpdateCollosion(float fElapseTime)
        {
            m_fCollsionUpdateTime -= fElapseTime;
            m_fStopMoveTime -= fElapseTime;
            // Comparing with float.Epsilon rather than zero lets the check fire once the countdown
            // reaches about zero.
            if (m_fCollsionUpdateTime <= float.Epsilon)
            {
                m_fCollsionUpdateTime = 0.5f;
                if (m_pathController.Path.Count > 0)
                {
                    if (m_fStopMoveTime <= 0.0f)
                    {
                        m_listTmp.Clear();
                        DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
                        {
                            if (actor.InstanceID < m_context.InstanceID
                                && xGameUtility.Helper.xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, m_pathController.Path[0], m_context.colliderRaidus, 0.2f))
                            {
                                return true;
                            }
                            return false;

                        }, m_listTmp);
                        if (m_listTmp.Count > 0)
                        {
                            m_fStopMoveTime = 0.2f;
                            m_listTmp.Clear();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If the actor can attack, MoveControl is switched off first. An actor that already has an
        /// enemy or is not valid stops there. Otherwise the first valid, living, fully visible
        /// actor from another team with TeamID at most 2 inside the search range becomes the enemy,
        /// and an assist-attack action change is requested.
        /// </summary>
        private void PassiveSelectTarget(DynamicCharactor actor)
        {
            List<DynamicCharactor> lstEnemy = new List<DynamicCharactor>();
            if (Helper.CharactorHelper.ActorCanAttack(m_context))
            {
                actor.MoveControl.Value = false;
            }

            if (actor.CurrentEnemy != null)
            {
                return;
            }

            if (Helper.CharactorHelper.IsValid(actor) == false)
            {
                return;
            }
            lstEnemy.Clear();

            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor charactor) =>
            {
                if (Helper.CharactorHelper.IsValid(charactor) == false)
                {
                    return false;
                }
                if (charactor.TeamID == actor.TeamID)
                {
                    return false;
                }
                if (charactor.TeamID > 2)
                {
                    return false;
                }
                if (charactor.Alive.Value == false)
                {
                    return false;
                }
                if (charactor.VisibleMask != 0)
                {
                    return false;
                }

                // The search range is collider radius plus 5 plus attack range, capped at 10:
                // radius 0.5 with range 2 gives 7.5, with range 6 gives 11.5, capped to 10.
                float fRange = Mathf.Min(actor.colliderRaidus + 5.0f + ((xGameData.Charactor.CharactorData)actor.staticData).AttackRange, 10);
                if (Vector3.Distance(actor.transform.position, charactor.transform.position) > fRange)
                {
                    return false;
                }

                return true;
            }, lstEnemy);

            if (lstEnemy.Count > 0)
            {
                actor.ChangeCurrentEnemy(lstEnemy[0], true, false);
                ChangeActionArgs evt = xGameUtility.TEventArgs<ChangeActionArgs>.AutoCreate();
                evt.actionStatus = (int)EActionStatus.EACTION_SKILL_ASSIST_ATTACK;
                xGameUtility.TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, actor, evt);
            }
        }
    }

    /// <summary>
    /// Takes a controller from the pool and calls Init with the animation name and rate, which
    /// defaults to 1, before handing it out.
    /// </summary>
    class PlayerMoveAutoAttackControllerPool : xGameUtility.TPoolClass<PlayerMoveAutoAttackController>
    {
        public static PlayerMoveAutoAttackController AutoCreate(string animName, float fRate = 1f)
        {
            PlayerMoveAutoAttackController controller = PlayerMoveAutoAttackControllerPool.AutoCreate();
            controller.Init(animName, fRate);
            return controller;
        }
    }
}
