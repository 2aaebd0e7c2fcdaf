/*
 * Drives a character's movement state in the state machine. Each frame, Update calls _FindPath:
 * _SelectDest picks a walkable spot near the current enemy or the enemy camp, and _SelectNextMove
 * picks a walkable step toward it. The character then turns toward that step, and FixedUpdate
 * pushes it along its facing. OnEnter and OnExit swap the game object into a team walk layer and
 * back, and switch the path collider off and on. Speed is recomputed from move-speed change
 * events. The static scratch fields are shared by every instance, and the path helpers overwrite
 * them on each call.
 */
using UnityEngine;

using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using static selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController.BattleStateController;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
    public class CharactorMoveState : CharactorIdleState
    {
        /// <summary>
        /// Layer captured when the context is set, restored in OnExit after the temporary walk
        /// layer.
        /// </summary>
        protected int m_iContextLayer = 0;
        /// <summary>
        /// Multiplier applied to the master move speed; above 1.0 it also selects run animations in
        /// _SelectAnimation.
        /// </summary>
        protected float m_fSpeedRate = 1.0f;
        protected float m_fSpeed = 1.0f;
        /// <summary>
        /// Destination from _SelectDest; it keeps its last value when neither an enemy nor enemy
        /// camp stats are found.
        /// </summary>
        protected Vector3 m_curDest = Vector3.zero;
        /// <summary>
        /// Next step point; equal to the current position when no walkable step was found, which
        /// FixedUpdate treats as standing still.
        /// </summary>
        protected Vector3 m_nextMove = Vector3.zero;
        /// <summary>
        /// Angular step in degrees for the ring searches; 15 gives 24 samples per ring (0, 15, ...,
        /// 345).
        /// </summary>
        protected float m_fDistAngle = 15.0f;

        public CharactorMoveState()
            : base()
        {
        }

        /// <summary>
        /// Passes false to the base so the instance is not recycled into the base class's pool,
        /// then resets fields to their defaults before optionally returning to this type's pool.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);

            m_fSpeedRate = 1.0f;
            m_fSpeed = 1.0f;
            m_curDest = Vector3.zero;
            m_nextMove = Vector3.zero;
            m_iContextLayer = 0;
            m_fDistAngle = 15.0f;

            if (bShouldRecycle)
            {
                TPoolClass<CharactorMoveState>.Recycle(this);
            }
        }

        public void SetParam(string strAnimName, float fSpeedRate)
        {
            Init(strAnimName);

            m_fSpeedRate = fSpeedRate;
        }

        /// <summary>
        /// Ignores the target index and refuses interruption only while the character stands on a
        /// non-walkable position.
        /// </summary>
        public override bool CanInterrupt(int iTargetIndex)
        {
            if (!Pathfinder.Instance.CheckPositionWalkable(m_context.transform.position))
            {
                return false;
            }

            return true;
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            // m_fSpeed is still its default 1.0 here unless a move-speed change event has already
            // arrived.
            if(m_strAnimName != string.Empty && m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName) && m_context.animation != null)
            {
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }

            if(m_pathCollision != null)
            {
                // The path collider stays off for the whole state and is re-enabled in OnExit.
                m_pathCollision.enabled = false;
            }
            
            _FindPath();
            m_context.ImplGameObjectFunction((GameObject gameObject) =>
            {
                // Team 1 walks on "Walk_1" and every other team ID on "Walk_2"; OnExit restores
                // the captured layer.
                if (m_context.TeamID == 1)
                {
                    gameObject.layer = LayerMask.NameToLayer("Walk_1");
                }
                else
                {
                    gameObject.layer = LayerMask.NameToLayer("Walk_2");
                }
            });
            return true;
        }

        public override bool OnExit()
        {
            m_context.SetVelocity(Vector3.zero);

            m_context.ImplGameObjectFunction((GameObject gameObject) =>
            {
                gameObject.layer = m_iContextLayer;
            });

            if(m_pathCollision != null)
            {
                m_pathCollision.enabled = true;
            }

            return base.OnExit();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            // Velocity is only driven for physics-controlled characters; the base update runs
            // either way.
            if (m_context.IsPhysics())
            {
                bool bCanWalk = true;
                // The out value of this state query decides whether the character moves; motion
                // happens only when it is true and a step exists.
                m_context.GetState((int)eDynamicCharactorStates.DCS_STATUS_NO_WALK, out bCanWalk);
                if (m_nextMove != m_context.transform.position )
                {
                    if (bCanWalk)
                    {
                        // Moves along the facing rather than toward m_nextMove directly, relying
                        // on _FindPath having rotated toward the step.
                        m_context.SetVelocity(m_context.transform.forward * m_fSpeed);
                    }
                    else
                    {
                        m_context.SetVelocity(Vector3.zero);
                    }
                }
                else
                {
                    m_context.SetVelocity(Vector3.zero);
                }
            }

            base.FixedUpdate(fElapseTime);
        }

        public override int Update(float fElapseTime)
        {
            // Runs first so _SelectDest sets the move-to-camp flag before it is read below; this
            // type's _SelectDest clears it, so only an override that sets it reaches the camp
            // check.
            _FindPath();

            bool bIsMoveToCamp = false;
            if(m_context.GetState((int)eDynamicCharactorStates.DCS_STATUS_MOVE_TO_CAMP,out bIsMoveToCamp))
            {
                if(bIsMoveToCamp)
                {
                    TeamStatics teamStatics = null;
                    if(LevelInfoManager.GetInstance().GetTeamStatics(m_context.TeamID,out teamStatics))
                    {
                        Vector3 campVector = teamStatics.m_campLoc;
                        float selfToCampDis = Vector3.Distance(m_context.transform.position, campVector);
                        // Within 1.0 unit of this team's own camp, a death action is requested and
                        // the machine is told to transform.
                        if(selfToCampDis <= 1.0f)
                        {
                            ChangeActionArgs args = TEventArgs<ChangeActionArgs>.AutoCreate();
                            args.actionStatus = (int)DynamicCharactorActionStatus.DCAS_DIE;
                            LevelEventManager.GetInstance().RaiseEvent(LevelEventDefine.ELE_ACTOR_EVENT_REQ_CHANGE_ACTION, m_context, args);

                            return (int)eStateMachineReturn.eStateMachineReturn_Transform;
                        }
                    }
                }
            }

            return (int)eStateMachineReturn.eStateMachineReturn_None;
        }

        protected void _FindPath()
        {
            _SelectDest();
            _SelectNextMove();

            // Skips rotation when standing still, since turning toward one's own position has no
            // direction.
            if (m_nextMove != m_context.transform.position)
            {
                m_context.RotateToPosistion(m_nextMove);
            }
        }

        protected override void OnSetContextCallback(DynamicCharactor context)
        {
            base.OnSetContextCallback(context);

            if (context != null)
            {
                // Listener registration is paired with removal in OnRemoveContextCallback, so a
                // pooled state does not keep receiving events from a former context.
                context.DynamicData.AddDataChangeListener((int)CharactorProerty.CHARACTOR_PRO_MOVESPEED, _OnMasterMoveSpeedChanged);
                context.AddTargetChangeListener(_OnTargetChanged);
                context.ImplGameObjectFunction((GameObject gameObject) =>
                {
                    m_iContextLayer = gameObject.layer;
                });
            }
        }

        protected override void OnRemoveContextCallback(DynamicCharactor context)
        {
            if(context != null)
            {
                context.DynamicData.RemoveDataChangeListener((int)CharactorProerty.CHARACTOR_PRO_MOVESPEED, _OnMasterMoveSpeedChanged);
                context.RemovetargetChangeListener(_OnTargetChanged);
                if(m_pathCollision != null)
                {
                    m_pathCollision = null;
                }
            }

            base.OnRemoveContextCallback(context);
        }

        private void _OnTargetChanged(DynamicCharactor cur,DynamicCharactor last)
        {
            // Target changes while the state is not running are ignored; OnEnter recomputes the
            // path anyway.
            if (!m_bRunning)
            {
                return;
            }

            _FindPath();
        }
        protected void _OnMasterMoveSpeedChanged(int curSpeed,int lastSpeed)
        {
            // Speed values arrive scaled by 100: curSpeed 250 at rate 1.5 gives 2.5 * 1.5 = 3.75.
            m_fSpeed = curSpeed / 100.0f * m_fSpeedRate;
            if (m_strAnimName != string.Empty && m_context.animation != null)
            {
                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
            }
        }

        static protected Vector3 m_svTmpDir = Vector3.zero;
        static protected Vector3 m_svTmpRet = Vector3.zero;
        static protected float m_sfDist = 0.0f;
        static protected float m_sfAngle = 0.0f;
        protected virtual void _SelectDest()
        {
            // Plain movement always clears the move-to-camp flag; the reverse state overrides this
            // to set it.
            m_context.SetState((int)eDynamicCharactorStates.DCS_STATUS_MOVE_TO_CAMP, false);

            if (m_context.CurrentEnemy != null)
            {
                m_curDest = _SelectCanWalkDest(m_context.CurrentEnemy.transform.position);
            }
            else
            {
                TeamStatics enemyTeamStatics = null;
                if (LevelInfoManager.GetInstance().GetTeamStatics(CharactorHelper.GetEnmeyTeamID(m_context.TeamID), out enemyTeamStatics))
                {
                    m_curDest = _SelectCanWalkDest(enemyTeamStatics.m_campLoc);
                }
            }
        }

        protected void _SelectNextMove()
        {
            // A zero direction (destination at the current position) makes every sample equal the
            // current position.
            m_svTmpDir = (m_curDest - m_context.transform.position).normalized;
            // Step length is 1.5 collider radii, e.g. radius 0.4 gives a 0.6 step; angle 0 is
            // straight at the destination, and the search sweeps around from there.
            m_sfDist = m_context.colliderRaidus * 1.5f;
            m_sfAngle = 0.0f;
            while (m_sfAngle < 360.0f)
            {
                m_svTmpRet = Quaternion.AngleAxis(m_sfAngle, Vector3.up) * m_svTmpDir;
                m_svTmpRet = m_context.transform.position + m_svTmpRet * m_sfDist;

                if (Pathfinder.Instance.CheckPositionWalkable(m_svTmpRet))
                {
                    m_nextMove = m_svTmpRet;

                    return;
                }

                m_sfAngle += m_fDistAngle;
            }

            // No walkable sample on the ring, so the character stays put this frame.
            m_nextMove = m_context.transform.position;
        }

        protected Vector3 _SelectCanWalkDest(Vector3 targetPos)
        {
            // Direction points from the target back toward the character, so angle 0 prefers the
            // spot on the near side.
            m_svTmpDir = (m_context.transform.position - targetPos).normalized;
            m_sfDist = m_context.GetCharactorAttackRange();
            // Starts at attack range but never beyond the current distance: range 3 at distance 10
            // starts at 3, range 3 at distance 1.5 starts at 1.5.
            m_sfDist = Mathf.Min(m_sfDist, Vector3.Distance(m_context.transform.position, targetPos));
            m_sfAngle = 0.0f;

            m_svTmpRet = targetPos;
            // Rings grow by 1 unit until sight range: start 3 with sight 6 tries radii 3, 4 and 5.
            // If the start is already at or past sight range, targetPos is returned unchanged.
            while (m_sfDist < ((xGameData.Charactor.CharactorData)m_context.staticData).SightRange)
            {
                m_sfAngle = 0.0f;
                while (m_sfAngle < 360.0f)
                {
                    m_svTmpRet = Quaternion.AngleAxis(m_sfAngle, Vector3.up) * m_svTmpDir;
                    m_svTmpRet = targetPos + m_svTmpRet * m_sfDist;

                    if (Pathfinder.Instance.CheckPositionWalkable(m_svTmpRet))
                    {
                        return m_svTmpRet;
                    }

                    m_sfAngle += m_fDistAngle;
                }

                m_sfDist++;
            }

            // With no walkable sample, the last point tried is returned, not the target.
            return m_svTmpRet;
        }

        protected override void _SelectAnimation()
        {
            // Walk animations for speed rate up to 1.0, run animations above it, each switched to
            // its battle variant during BattleFight.
            CharactorAnimType type = CharactorAnimType.AnimReWalk;
            if (m_fSpeedRate <= 1.0f)
            {
                if (m_BattleState != null && m_BattleState.CurrentState == BattleState.BattleFight )
                {
                    type = CharactorAnimType.AnimBattleReWalk;
                }
            }
            else
            {
                type = CharactorAnimType.AnimReRun;
                if (m_BattleState != null && m_BattleState.CurrentState == BattleState.BattleFight)
                {
                    type = CharactorAnimType.AnimBattleReRun;
                }
            }

            m_strAnimName = CharactorAnimationDataMgr.GetInstance().GetAnimationName(((xGameData.Charactor.CharactorData)m_context.staticData).RoleID, type,m_context.AnimationIndex.Value);
        }
    }
}
