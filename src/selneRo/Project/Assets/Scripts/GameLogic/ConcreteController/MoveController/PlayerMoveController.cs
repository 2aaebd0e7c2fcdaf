/*
 * Moves a character each frame and keeps its idle and run animations, voice lines and river foot
 * effects in step with that movement. Before any call to SetTargetPos, the character walks along
 * its own facing, snapped to an angle step. After it, the character either chases or extrapolates
 * the received position, or follows a pathfinder route in observer mode. Setting Context
 * subscribes to the character's move-control, alive and animation-index values, its move-speed
 * data and its battle state, and setting it to null unsubscribes. Update needs a Context and
 * Enable set to true. Save and Load use the same field order, and Load replays SetTargetPos with
 * the saved elapsed time restored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.PathController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor;
using xGameEngine.Audio;
using xGameEngine.FX;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xPathfind;
using selneRo.Project.Assets.Scripts.DataManager.CharactorData;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using System.IO;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.MoveController
{
    /// <summary>
    /// Controller for one DynamicCharactor. Dispose can hand the instance back to TPoolClass, so
    /// any per-character field has to be reset there before the instance is reused.
    /// </summary>
    public class PlayerMoveController : IController<DynamicCharactor>, IClear, IDisposable2
    {
        /// <summary>
        /// Multiplier set by Init and applied on top of the master move speed in
        /// _OnMasterMoveSpeedChanged.
        /// </summary>
        protected float m_fSpeedRate = 1.0f;
        /// <summary>
        /// Speed in world units per second used for every velocity and extrapolation below. Speed
        /// data of 350 with a rate of 1.0 gives 3.5.
        /// </summary>
        protected float m_fSpeed = 1.0f;
        protected float m_fRunTimeSpeed = 1.0f;

        /// <summary>
        /// Waypoints for observer-mode movement. Index 0 is the next target. The list is created on
        /// first use in MovetoDestination.
        /// </summary>
        private PathPointList_t m_vPath;
        private Vector3 m_vDestPosition;
        /// <summary>
        /// True while UpdateDestMove is following m_vPath. It is cleared when the path runs out and
        /// on Load.
        /// </summary>
        private bool m_bDesMove;

        protected string m_strAnimName = string.Empty;

        /// <summary>
        /// Name whose AnimationState was last fetched into m_AnimState, so GetAnimationState only
        /// runs when the chosen name changes.
        /// </summary>
        protected string m_oldstrAnimName = string.Empty;

        /// <summary>
        /// Numbered idle variants (base_1, base_2, ...) found by _InitAnimation, or just the base
        /// name if no variant exists.
        /// </summary>
        protected List<string> m_standanimlist = new List<String>();
        protected List<string> m_battlestandanimlist = new List<String>();
        /// <summary>
        /// Last idle name picked by _SelectIdleAnimation. It is reused until m_AnimLoopTime seconds
        /// pass or the battle state changes.
        /// </summary>
        protected string m_AnimLastName = string.Empty;
        protected BossAnimState m_animplayState = BossAnimState.Boss_None;
        /// <summary>
        /// Starts at BattleMax so the first comparison with the real battle state differs and a
        /// fresh idle is chosen.
        /// </summary>
        protected BattleStateController.BattleState m_Laststate = BattleStateController.BattleState.BattleMax;
        /// <summary>
        /// Seconds an idle choice is held. Setting Context replaces it with a global parameter
        /// given in milliseconds.
        /// </summary>
        protected float m_AnimLoopTime = 5.0f;
        /// <summary>
        /// Step in degrees that the local facing is rounded to before velocity is set. A global
        /// parameter can override it, and Dispose restores 10.
        /// </summary>
        protected int TRANS_SYN_ANGLE = 10;
        /// <summary>
        /// Horizontal unit direction of the current velocity, shared by the local-move and sync
        /// branches of Update.
        /// </summary>
        private Vector3 speedDir = Vector3.zero;
        /// <summary>
        /// Start position and direction of the last SetTargetPos. Positions are extrapolated from
        /// these using m_fSpeed and the time since m_syncBeginTime.
        /// </summary>
        protected Vector3 m_syncBeginPos = Vector3.zero;
        protected Vector3 m_syncPos = Vector3.zero;
        protected Vector3 m_syncPosSimple = Vector3.zero;
        protected Vector3 m_syncDir = Vector3.zero;
        protected Vector3 m_syncLastDist = Vector3.zero;
        /// <summary>
        /// Encrypted text of m_fSpeed, stored on each speed change and compared in Update against a
        /// freshly encrypted value.
        /// </summary>
        protected string m_CheckSpeed = string.Empty;
        /// <summary>
        /// -1 is never a rounded angle, so the first local-move Update always computes speedDir.
        /// </summary>
        protected int m_iLastAcotrAngle = -1;

        /// <summary>
        /// Largest distance skip-mode extrapolation runs past m_syncBeginPos before it stops or
        /// switches to m_InferPos.
        /// </summary>
        protected float TRANS_SYN_DELTA = 4.5f;
        /// <summary>
        /// Position passed to SetTargetPos as ferPos. It is used as the target when m_moveflag is
        /// set.
        /// </summary>
        protected Vector3 m_InferPos = new Vector3();
        protected Vector3 m_tempPos = Vector3.zero;
        public PlayerMoveController()
        {
        }

        /// <summary>
        /// Writes the move-control state, the sync time elapsed so far, the begin position,
        /// direction and inferred position, then m_moveflag. Load reads them back in this exact
        /// order.
        /// </summary>
        public virtual void Save(BinaryWriter bw)
        {
            bool bmove = false;
            m_context.GetState((int)CharactorStateArga.MoveControl, out bmove);
            bw.Write(bmove);
            // Stored as a duration rather than a timestamp because Time.realtimeSinceStartup is
            // only meaningful in the running session.
            float timepass = Time.realtimeSinceStartup - m_syncBeginTime;
            bw.Write(timepass);
            bw.Write(m_syncBeginPos.x);
            bw.Write(m_syncBeginPos.y);
            bw.Write(m_syncBeginPos.z);
            bw.Write(m_syncDir.x);
            bw.Write(m_syncDir.y);
            bw.Write(m_syncDir.z);
            bw.Write(m_InferPos.x);
            bw.Write(m_InferPos.y);
            bw.Write(m_InferPos.z);
            bw.Write(m_moveflag);
        }

        /// <summary>
        /// Reads the fields Save wrote, in the same order, and returns true without checking the
        /// stream any further.
        /// </summary>
        public virtual bool Load(BinaryReader br)
        {
            bool bmove = br.ReadBoolean();
            m_context.SetState((int)CharactorStateArga.MoveControl, bmove);
            float timepass = br.ReadSingle();
            m_syncBeginPos.x = br.ReadSingle();
            m_syncBeginPos.y = br.ReadSingle();
            m_syncBeginPos.z = br.ReadSingle();
            m_syncDir.x = br.ReadSingle();
            m_syncDir.y = br.ReadSingle();
            m_syncDir.z = br.ReadSingle();
            m_InferPos.x = br.ReadSingle();
            m_InferPos.y = br.ReadSingle();
            m_InferPos.z = br.ReadSingle();
            m_moveflag = br.ReadBoolean();
            // Clears any observer-mode route and the skip flag so the restored sync starts from a
            // clean state.
            m_bDesMove = false;
            m_bLastSkip = false;
            // SetTargetPos stamps m_syncBeginTime with the current time. The next line then moves
            // that stamp back by the saved duration, so extrapolation continues from where it was
            // saved.
            SetTargetPos(m_syncBeginPos, m_InferPos, m_syncDir, m_moveflag);
            m_syncBeginTime = Time.realtimeSinceStartup - timepass;
            return true;
        }

        /// <summary>
        /// Must run before Update. Without it the raycasts use a zero layer mask and m_fSpeedRate
        /// keeps its default of 1.
        /// </summary>
        public void Init(string animName, float fRate)
        {

            m_strAnimName = animName;
            m_fSpeedRate = fRate;
            // Only the Ground, Building_1 and Building_2 layers count for the 1.5-unit obstacle
            // raycasts in Update.
            m_layerMask = LayerMask.GetMask("Ground");
            m_layerMask |= LayerMask.GetMask("Building_1");
            m_layerMask |= LayerMask.GetMask("Building_2");
        }

        /// <summary>
        /// The setter detaches every listener from the old character before attaching to the new
        /// one. Assigning null, as Dispose does, therefore only detaches.
        /// </summary>
        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            set
            {
                // Listeners are removed before m_context is replaced, so the old character's
                // events no longer reach this controller.
                if (m_context != null)
                {
                    _OnRemoveContext(m_context);
                    m_fsmcontroller = null;
                    if (m_BattleState != null)
                    {
                        m_BattleState.RemoveStateChangeListener(_OnBattleStateChanged);
                    }
                    m_context.DynamicData.RemoveDataChangeListener((int)EDynDataType.AbilityMasterMoveSpeed, _OnMasterMoveSpeedChanged);
                    m_context.MoveControl.RemoveListener(_OnMoveChange);
                    m_context.Alive.RemoveListener(_OnAliveChange);
                    m_context.AnimationIndex.RemoveListener(_OnAnimationChange);

                    m_BattleState = null;
                    m_pathCollision = null;
                }

                m_context = value;
                if (m_context != null)
                {
                    m_fsmcontroller = m_context.GetController<TCharactorFSMController<DynamicCharactor>>();
                    int filterSynAngle = 0;
                    // The angle step is overridden only when the global parameter exists;
                    // otherwise the current value stays.
                    if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_POSITION_SYN_ANGLE, out filterSynAngle))
                    {
                        TRANS_SYN_ANGLE = filterSynAngle;
                    }
                    // A single variable receives three parameters in turn. Each target changes
                    // only when its lookup succeeds.
                    int standVoiceTime = 5;
                    {
                        if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_STANDVOICE_TIME, out standVoiceTime))
                        {
                            StandMaxTime = standVoiceTime;
                        }
                        if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_MOVEVOICE_TIME, out standVoiceTime))
                        {
                            MoveMaxTime = standVoiceTime;
                        }
                        if (LevelInfoManager.GetInstance().GetCombatGloableParam(GlobalDefine.LUA_PARAM_ANIMLOOP_TIME, out standVoiceTime))
                        {
                            // Converts milliseconds to seconds: 5000 becomes 5.0.
                            m_AnimLoopTime = standVoiceTime / 1000.0f;
                        }
                    }
                    m_BattleState = m_context.GetController<BattleStateController>();
                    if (m_BattleState != null)
                    {
                        m_BattleState.AddStateChangeListener(_OnBattleStateChanged);
                    }
                    m_pathCollision = m_context.GetGameObjectCompoent<PathCollision>();
                    // Path collision is switched on at once for a character that is not moving;
                    // Update toggles it from then on.
                    if (!m_context.MoveControl.Value && m_pathCollision)
                    {
                        m_pathCollision.enabled = true;
                    }
                    m_context.DynamicData.AddDataChangeListener((int)EDynDataType.AbilityMasterMoveSpeed, _OnMasterMoveSpeedChanged);
                    int iSpeed;
                    // Applies the current speed straight away so m_fSpeed and m_CheckSpeed are
                    // valid before the first Update, instead of waiting for a change event.
                    m_context.DynamicData.GetValue((int)EDynDataType.AbilityMasterMoveSpeed, out iSpeed);
                    _OnMasterMoveSpeedChanged(iSpeed, iSpeed);
                    m_context.MoveControl.AddListener(_OnMoveChange);
                    m_context.Alive.AddListener(_OnAliveChange);
                    m_context.AnimationIndex.AddListener(_OnAnimationChange);

                    _OnSetContext(m_context);
                }
            }
        }

        /// <summary>
        /// Replans only on the first call or when the destination has moved more than about 0.447
        /// units (squared distance above 0.2). Smaller changes keep the existing route.
        /// </summary>
        private void MovetoDestination(Vector3 vDes)
        {
            if (m_context == null)
            {
                return;
            }

            if (m_vPath == null)
            {
                m_vPath = new PathPointList_t();
            }

            bool bRedoFind = false;
            if (!m_bDesMove)
            {
                m_bDesMove = true;
                bRedoFind = true;
                m_vDestPosition = vDes;
            }
            else
            {
                if ((m_vDestPosition - vDes).sqrMagnitude > 0.2f)
                {
                    bRedoFind = true;
                    m_vDestPosition = vDes;
                }
            }

            if (bRedoFind)
            {
                // The route is found from the current position, optimised, stripped of its first
                // point when there is more than one, and finished with the exact destination so
                // the walk ends on it.
                Pathfinder.Instance.FindPath(m_context.transform.position, m_vDestPosition, m_vPath);
                Pathfinder.Instance.OptimizePath(m_vPath, m_vDestPosition, 2);
                if (m_vPath.Count > 1)
                {
                    m_vPath.RemoveAt(0);
                }
                m_vPath.Add(m_vDestPosition);
            }
        }

        /// <summary>
        /// Each frame drops the first waypoint once within 0.6 units, turns toward the next one and
        /// sets velocity along the new forward. Movement ends when no waypoints remain.
        /// </summary>
        private void UpdateDestMove(float fElapseTime)
        {
            if (!m_bDesMove)
            {
                return;
            }

            if (m_vPath.Count > 0)
            {
                if (Vector3.Distance(m_vPath[0], m_context.transform.position) < 0.6f)
                {
                    m_vPath.RemoveAt(0);
                }
            }

            if (m_vPath.Count > 0)
            {
                Vector3 vOldForward = m_context.transform.forward;

                m_context.RotateToPosistion(m_vPath[0]);

                // Blends the old facing with the facing toward the waypoint. With fElapseTime 0.02
                // the factor is 0.2, so the turn is spread over several frames.
                m_context.transform.forward = Vector3.Lerp(vOldForward, m_context.transform.forward, 10.0f * fElapseTime);

                m_context.SetVelocity(m_context.transform.forward * m_fSpeed);
            }
            else
            {
                m_bDesMove = false;
            }
        }

        /// <summary>
        /// Returns false and stops the character when the WeaponHideState state exists and is
        /// false. A missing state or a true value allows movement.
        /// </summary>
        private bool _CheckMoveState()
        {
            if (this.Context == null)
            {
                return false;
            }

            bool b = true;
            if (Context.GetState((int)CharactorStateArga.WeaponHideState, out b))
            {
                if (!b)
                {
                    Context.SetVelocity(Vector3.zero);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Per-frame driver, returning UR_None on every path. The speed check and timers run first,
        /// then either the moving branch or the stopped branch, then the grass and river updates.
        /// </summary>
        public virtual int Update(float fElpaseTime)
        {
            if (!Enable)
            {
                return (int)EUpdateResult.UR_None;
            }

            if (!_CheckMoveState())
            {
                return (int)EUpdateResult.UR_None;
            }

            // m_moveLastTime and m_animplaytime count down to below zero. m_Checkcurtime counts up
            // and is reset after each check.
            m_moveLastTime -= fElpaseTime;
            m_animplaytime -= fElpaseTime;
            m_Checkcurtime = Mathf.Max(m_Checkcurtime + fElpaseTime, 0);
            // Every 3 seconds while no sync has been received, the current speed is encrypted and
            // compared with the copy made on the last speed change. On a mismatch the character is
            // moved to (-1000, -1000, -1000) and a sync-stake message is sent to the server.
            if (m_Checkcurtime > 3f && !m_synced)
            {
                string enSpeed = LevelInfoManager.GetInstance().EncryptSpeed(m_fSpeed.ToString());
                if (!enSpeed.Equals(m_CheckSpeed))
                {
                    m_context.transform.position = new Vector3(-1000, -1000, -1000);
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)PROTO_ID.XYD_CS_SYNC_STAKE, new object[] { 0, (byte)CHECK_STYLE.ON_SPEED }, 0, 0);
                }
                m_Checkcurtime = 0.0f;
            }

            bool bMove = true;
            m_context.GetState((int)CharactorStateArga.MoveControl, out bMove);

            // While in skip mode the logic position is forced each frame. The first frame after
            // skip mode ends calls ApplyLogicPosition(false) once to hand position back.
            bool bUnObserver = m_context.IsSkipMode();
            if (m_bLastSkip && !bUnObserver)
            {
                m_context.ApplyLogicPosition(false);
            }
            m_bLastSkip = false;

            // Moving needs the MoveControl state, the MoveControl value and the alive flag all
            // true. Anything else falls through to the stopped branch.
            if (bMove && m_context.MoveControl.Value && m_context.Alive.Value)
            {
                if (m_synced)
                {
                    if (LevelInfoManager.GetInstance().m_bObserverMode)
                    {
                        UpdateDestMove(fElpaseTime);
                    }
                    else if (bUnObserver)
                    {
                        float passtime = Time.realtimeSinceStartup - m_syncBeginTime;
                        if (m_fSpeed * passtime >= TRANS_SYN_DELTA)
                        {
                            if (m_moveflag)
                            {
                                m_syncPosSimple = m_InferPos;
                            }
                            else
                            {
                                m_syncPosSimple = m_syncBeginPos + m_syncDir * TRANS_SYN_DELTA;
                            }
                        }
                        else
                        {
                            m_syncPosSimple = m_syncBeginPos + m_syncDir * m_fSpeed * passtime;
                        }

                        m_bLastSkip = true;
                        m_context.ValidLogicPosition(m_syncPosSimple, true);
                        m_context.SetVelocity(Vector3.zero);
                    }
                    else if (!m_syncEnd)
                    {
                        if (!m_moveflag)
                        {
                            if (m_context.Collision)
                            {
                                m_syncPos = m_syncBeginPos;
                            }
                            else
                            {
                                m_syncPos = m_syncBeginPos + m_syncDir * 3.5f;
                            }
                        }
                        else
                        {
                            m_syncPos = m_InferPos;
                        }

                        float s1 = m_fSpeed;

                        Vector3 dist = m_syncPos - m_context.transform.position;
                        speedDir = dist.normalized;
                        // Change in the offset to the target since the previous frame, used below
                        // to detect that the character has stopped closing in.
                        Vector3 classDist = m_syncLastDist - dist;
                        float passtime = Time.realtimeSinceStartup - m_syncBeginTime;

                        // curpos is where the character should be by now along the synced
                        // direction. A horizontal squared gap above 1 (more than 1 unit behind)
                        // raises speed by 20 percent.
                        Vector3 curpos = m_syncBeginPos + m_syncDir * m_fSpeed * passtime;
                        Vector3 curdist = curpos - m_context.transform.position;
                        float len = curdist.x * curdist.x + curdist.z * curdist.z;
                        if (len > 1.0f)
                        {
                            s1 = m_fSpeed * 1.2f;
                            // Snaps straight to curpos only when not already colliding, the
                            // pathfinder check fails for the current spot and an obstacle lies
                            // within 1.5 units along speedDir.
                            if (!m_context.Collision
                                && !Pathfinder.Instance.CheckPositionWithOutDy2(m_context.transform.position)
                                && Physics.Raycast(m_context.transform.position, speedDir, 1.5f, m_layerMask))
                            {
                                m_context.transform.position = curpos;
                            }
                        }
                        // A zero last offset means this is the first frame after SetTargetPos, so
                        // it always moves.
                        if (m_syncLastDist == Vector3.zero)
                        {
                            m_context.SetVelocity(speedDir * s1);
                        }
                        else if (Mathf.Abs(classDist.x) < Mathf.Abs(m_syncLastDist.x) || Mathf.Abs(classDist.z) < Mathf.Abs(m_syncLastDist.z))
                        {
                            m_context.SetVelocity(speedDir * s1);
                        }
                        else
                        {
                            m_context.SetVelocity(Vector3.zero);
                            m_syncEnd = true;
                        }
                        m_syncLastDist = dist;
                        // Clears the forced logic position, which the skip-mode branch sets every
                        // frame.
                        m_context.UnValidLogicPosition();
                    }
                }
                else
                {
                    // The yaw is rounded to the nearest multiple of TRANS_SYN_ANGLE. With the
                    // default of 10, a yaw of 87.3 becomes 90. The direction
                    // vector is recomputed only when this integer changes.
                    int imoveangle = (int)((Mathf.Abs(m_context.CRotation.eulerAngles.y) + TRANS_SYN_ANGLE / 2f) / TRANS_SYN_ANGLE) * TRANS_SYN_ANGLE;
                    // sin and cos of the snapped yaw give the horizontal direction. 90 gives
                    // (1,0,0) and 0 or 360 gives (0,0,1).
                    if (m_iLastAcotrAngle != imoveangle)
                    {
                        float radian = imoveangle / 180.0f * Mathf.PI;
                        speedDir = new Vector3(Mathf.Sin(radian), 0, Mathf.Cos(radian));
                        m_iLastAcotrAngle = imoveangle;
                    }
                    // Collision is set only when the pathfinder check fails for the current spot
                    // and a ground or building hit lies within 1.5 units ahead. The sync branch
                    // reads this flag.
                    if (!Pathfinder.Instance.CheckPositionWithOutDy2(m_context.transform.position))
                    {
                        if (Physics.Raycast(m_context.transform.position, speedDir, 1.5f, m_layerMask))
                        {
                            m_context.Collision = true;
                        }
                        else
                        {
                            m_context.Collision = false;
                        }
                    }
                    else
                    {
                        m_context.Collision = false;
                    }

                    m_context.SetVelocity(speedDir * m_fSpeed);
                }

                // Once a sync has finished, the character plays idle animations even though it is
                // still in the moving branch.
                if (m_synced && m_syncEnd)
                {
                    if (!Context.ignoreThink && !Context.IsSkipMode() && m_fsmcontroller != null
                        && m_fsmcontroller.CurrentState < (int)CharactorStateType.CST_BirthState
                        && m_context.animation != null)
                    {
                        m_strAnimName = _SelectIdleAnimation();

                        if (m_strAnimName != m_oldstrAnimName)
                        {
                            m_oldstrAnimName = m_strAnimName;
                            m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
                        }

                        if (m_AnimState != null)
                        {
                            // CrossFade is issued only when the state is not already enabled, so a
                            // playing animation is not restarted every frame.
                            if (!m_AnimState.enabled)
                            {
                                m_context.animation.CrossFade(m_strAnimName);
                            }
                        }
                    }
                }
                else if (!Context.ignoreThink && !Context.IsSkipMode())
                {
                    // Remembers a layer differing from the current one so the stopped branch can
                    // restore it through setWalkLayer.
                    int iLayer = m_context.setWalkLayer();
                    if (iLayer != m_context.gameObject.layer)
                        m_LastLayer = iLayer;

                    if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)CharactorStateType.CST_BirthState
                        && m_context.animation != null)
                    {
                        m_strAnimName = _SelectMoveAnimation();

                        if (m_strAnimName != m_oldstrAnimName)
                        {
                            m_oldstrAnimName = m_strAnimName;
                            m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
                        }

                        if (m_AnimState != null)
                        {
                            if (!m_AnimState.enabled)
                            {
                                //reset anim speed
                                m_context.animation.SetAnimationSpeed(m_strAnimName, m_fSpeed * m_context.staticData.MoveAnimRate);
                                m_context.animation.CrossFade(m_strAnimName);
                                // Only the main hero in BattleStand gets a move voice, and only
                                // after m_moveLastTime has run out; it is then rearmed to
                                // MoveMaxTime.
                                if (m_context.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID()
                                    && m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleStand
                                    && m_moveLastTime < 0) //当前如果我方在播语音，就不放语音了
                                {
                                    if (!AudioController.GetInstance().HasSystemAudio() && !AudioController.GetInstance().HasAudio(m_context.GetLastVoice(VoiceType.Kill)))
                                    {
                                        // The voice plays only when 7200 minus the battle-time
                                        // value is above 10. MoveMaxTime is rearmed either way
                                        // once the audio checks pass.
                                        int battleTime = 7200 - LevelInfoManager.GetInstance().m_BattleTime.ValueInt;
                                        if (battleTime > 10)
                                        {
                                            AudioController.GetInstance().StopAudioSound(m_context.GetLastVoice(VoiceType.Stand));
                                            AudioController.GetInstance().PlayAudio(m_context.GetVoice(VoiceType.Move));
                                        }
                                        m_moveLastTime = MoveMaxTime;
                                    }
                                }
                            }
                        }
                    }

                    // Path collision is switched off while moving and switched back on in the
                    // stopped branch.
                    if (m_pathCollision != null && m_pathCollision.enabled)
                    {
                        m_pathCollision.enabled = false;
                    }
                }
                m_standTime = 0f;
                // Every 3 seconds of movement, when CharacterMiddlePosition is true or absent, a
                // height more than 0.7 from zero is reset to 0.05. The timer only restarts once
                // this check actually runs.
                m_CheckYTime = m_CheckYTime + fElpaseTime;
                if (m_CheckYTime > 3f)
                {
                    bool bFixY = true;
                    m_context.GetState((int)CharactorStateArga.CharacterMiddlePosition, out bFixY);
                    if (bFixY)
                    {
                        m_tempPos = m_context.transform.position;
                        if (Mathf.Abs(m_tempPos.y) > 0.7f)
                        {
                            m_tempPos.y = 0.05f;
                            m_context.transform.position = m_tempPos;
                        }
                        m_CheckYTime = 0f; //将y重置
                    }
                }
            }
            else
            {
                // Stopped branch: restores layer, idle animation and stand voice while in
                // CST_Idle, then clears collision and velocity whatever the mode.
                if (!Context.ignoreThink && !Context.IsSkipMode())
                {
                    if (m_fsmcontroller != null && m_fsmcontroller.CurrentState == (int)CharactorStateType.CST_Idle) //完全静止状态
                    {
                        if (m_LastLayer != 0)
                        {
                            // The saved layer is restored only when the MoveControl state is true,
                            // that is when movement was blocked by the value flags rather than by
                            // the state.
                            if (bMove)
                            {
                                m_context.setWalkLayer(m_LastLayer);
                            }
                        }

                        if (m_context.animation != null)
                        {
                            m_strAnimName = _SelectIdleAnimation();

                            if (m_strAnimName != m_oldstrAnimName)
                            {
                                m_oldstrAnimName = m_strAnimName;
                                m_AnimState = m_context.animation.GetAnimationState(m_strAnimName);
                            }

                            if (m_AnimState != null)
                            {
                                if (!m_AnimState.enabled)
                                {
                                    m_context.animation.CrossFade(m_strAnimName);
                                }
                            }
                        }

                        if (m_context.InstanceID == LevelInfoManager.GetInstance().GetMainHeroID()
                                        && m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleStand)
                        {
                            m_standTime += fElpaseTime;
                            // Measured against MoveMaxTime. After a voice, -200 delays the next
                            // one by 200 seconds plus MoveMaxTime, for example 205 s when
                            // MoveMaxTime is 5.
                            if (m_standTime > MoveMaxTime)
                            {
                                if (!AudioController.GetInstance().HasSystemAudio()
                                    && !AudioController.GetInstance().HasAudio(m_context.GetLastVoice(VoiceType.Kill))
                                    && !AudioController.GetInstance().HasAudio(m_context.GetLastVoice(VoiceType.Move)))
                                {
                                    int battleTime = 7200 - LevelInfoManager.GetInstance().m_BattleTime.ValueInt;
                                    int limittime = UnityEngine.Application.loadedLevelName == "3v3Teach" ? 60 : 10;  // 前60S不放语音
                                    if (battleTime > limittime)
                                    {
                                        AudioController.GetInstance().PlayAudio(m_context.GetVoice(VoiceType.Stand));
                                    }
                                    m_standTime = -200.0f;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Any FSM state other than idle restarts the stand-voice timer.
                        m_standTime = 0f;
                    }

                    if (m_pathCollision != null && m_pathCollision.enabled == false)
                    {
                        m_pathCollision.enabled = true;
                    }
                }

                m_context.Collision = false;
                m_context.SetVelocity(Vector3.zero);
            }

            // Outside PVP, the grass area under a living character is recorded, and -1 is stored
            // for a dead one.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
                if (m_context.Alive.Value)
                {
                    m_context.HideAeraInstanceID = Pathfinder.Instance.GetPositionGrass(m_context.transform.position);
                }
                else
                {
                    m_context.HideAeraInstanceID = -1;

                }
            }
            _setRiverEffect();
            return (int)EUpdateResult.UR_None;
        }
        /// <summary>
        /// Pooled foot effects for standing in or moving through a river, attached in
        /// _OnSetContext.
        /// </summary>
        protected GameObject m_rivermoveeffect;
        protected GameObject m_riverstandeffect;
        /// <summary>
        /// River state: 0 none, 1 standing in river, 2 moving in river. lastriverstate holds the
        /// value already applied to the effects.
        /// </summary>
        int curriverstate = 0;
        int lastriverstate = 0;
        private bool m_moveflag = false;
        private bool RiverOpen = false;
        /// <summary>
        /// Computes the river state each frame and changes effect visibility only when it differs
        /// from the last applied state, hiding the effect of the previous state and showing the new
        /// one.
        /// </summary>
        private void _setRiverEffect()
        {


            if (!CharactorHelper.IsValid(m_context))
            {
                return;
            }

            // Without RiverOpen the state is forced to 0, so the effects are hidden once and then
            // left alone.
            if (RiverOpen)
            {
                if (Pathfinder.Instance.IsRiver(this.m_context.transform.position))
                {
                    if (m_context.Moving)
                    {
                        curriverstate = 2;
                    }
                    else
                    {
                        curriverstate = 1;
                    }
                }
                else
                {
                    curriverstate = 0;
                }
            }
            else
            {
                curriverstate = 0;
            }
            if (curriverstate == lastriverstate)
            {
                return;
            }
            // Going to 0 hides only the effect that belonged to the previous state.
            if (curriverstate == 0)
            {
                if (lastriverstate == 1)
                {
                    m_riverstandeffect.SetActive(false);
                }
                else
                {
                    m_rivermoveeffect.SetActive(false);
                }
            }
            else if (curriverstate == 1)
            {
                if (lastriverstate == 0)
                {
                    m_riverstandeffect.SetActive(true);
                }
                else
                {
                    m_rivermoveeffect.SetActive(false);
                    m_riverstandeffect.SetActive(true);
                }
            }
            else if (curriverstate == 2)
            {
                if (lastriverstate == 0)
                {
                    m_rivermoveeffect.SetActive(true);
                }
                else
                {
                    m_rivermoveeffect.SetActive(true);
                    m_riverstandeffect.SetActive(false);
                }
            }

            lastriverstate = curriverstate;
        }
        /// <summary>
        /// No fixed-step work; all movement is driven from Update.
        /// </summary>
        public virtual int FixedUpdate(float fElpaseTime)
        {
            return (int)EUpdateResult.UR_None;
        }

        public bool Enable
        {
            get;
            set;
        }

        public void onCVisible(bool bCVisible)
        {
        }

        /// <summary>
        /// Switches river effects off and clears both river states. The effect objects themselves
        /// are kept.
        /// </summary>
        public void Reset()
        {
            RiverOpen = false;
            curriverstate = 0;
            lastriverstate = 0;
        }
        /// <summary>
        /// Setting Context to null detaches all listeners first. Timers, animation caches and the
        /// angle step are then reset so a pooled reuse starts fresh, and the instance is recycled
        /// only when bShouldRecycle is true.
        /// </summary>
        public virtual void Dispose(bool bShouldRecycle)
        {
            this.Context = null;
            m_LastLayer = 0;
            m_bLastSkip = false;
            m_synced = false;
            TRANS_SYN_ANGLE = 10;
            speedDir = Vector3.zero;
            m_standTime = 0;
            StandMaxTime = 0; MoveMaxTime = 0; m_moveLastTime = 0;
            m_strAnimName = string.Empty; m_oldstrAnimName = string.Empty;
            m_AnimState = null;
            m_battlestandanimlist.Clear(); m_standanimlist.Clear();
            m_strMoveAnimationName = null;
            //dispose mem
            if (bShouldRecycle)
            {
                TPoolClass<PlayerMoveController>.Recycle(this);
            }
        }

        public void Clear()
        {
        }


        #region notify call back
        /// <summary>
        /// Speed data is in hundredths: 350 with rate 1.2 gives 4.2. The run animation speed is
        /// rescaled and m_CheckSpeed is re-encrypted so the periodic check in Update keeps
        /// matching.
        /// </summary>
        protected void _OnMasterMoveSpeedChanged(int curSpeed, int lastSpeed)
        {
            m_fSpeed = curSpeed / 100.0f * m_fSpeedRate;
            m_fRunTimeSpeed = m_fSpeed;
            if (_SelectMoveAnimation() != string.Empty && m_context.animation != null)
            {
                //reset anim speed
                m_context.animation.SetAnimationSpeed(_SelectMoveAnimation(), m_fSpeed * m_context.staticData.MoveAnimRate);
            }
            m_CheckSpeed = LevelInfoManager.GetInstance().EncryptSpeed(m_fSpeed.ToString());
        }
        /// <summary>
        /// Picks the idle name in this order: a boss intro animation still timing out, then the
        /// last pick if held less than m_AnimLoopTime in the same battle state, then a new pick.
        /// The variant lists are built first if either is empty.
        /// </summary>
        protected string _SelectIdleAnimation()
        {
            if (m_battlestandanimlist.Count < 1 || m_standanimlist.Count < 1)
            {
                _InitAnimation();
            }

            if (m_animplaytime > 0 && null != m_context.animation && m_context.animation.HasAnimation(m_strAnimName))
            {
                return m_strAnimName;
            }
            CharactorAnimType type = CharactorAnimType.AnimStand;

            if (m_BattleState != null)
            {
                if (m_Laststate == m_BattleState.CurrentState && Time.time - m_AnimCurTime < m_AnimLoopTime && m_AnimLastName != string.Empty)
                {
                    return m_AnimLastName;
                }

                if (m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
                {
                    type = CharactorAnimType.AnimBattleStand;
                }
                m_Laststate = m_BattleState.CurrentState;
            }
            else
            {
                if (Time.time - m_AnimCurTime < m_AnimLoopTime && m_AnimLastName != string.Empty)
                {
                    return m_AnimLastName;
                }
            }
            m_AnimCurTime = Time.time;
            // The random value is 1 to 9999 and is used modulo the list size to choose a variant.
            int r = UnityEngine.Random.Range(1, 10000);
            string ret = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, type, m_context.AnimationIndex.Value);
            // For an invalid character the data-table name is returned as is, and m_AnimLastName
            // is left unchanged.
            if (!CharactorHelper.IsValid(this.Context))
            {
                return ret;
            }
            if (type == CharactorAnimType.AnimStand && m_standanimlist.Count > 0)
            {
                ret = m_standanimlist[r % m_standanimlist.Count];
                // After any pick without "_1" in its name the first variant is forced. With
                // [stand_1, stand_2], stand_2 is followed by stand_1, and only then is another
                // random pick made.
                if (!m_AnimLastName.Contains("_1"))
                {
                    ret = m_standanimlist[0];
                }
            }
            else if (Context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.TYPE_PLAYER && type == CharactorAnimType.AnimBattleStand && m_battlestandanimlist.Count > 0)
            {
                ret = m_battlestandanimlist[r % m_battlestandanimlist.Count];
                if (!m_AnimLastName.Contains("_1"))
                {
                    ret = m_battlestandanimlist[0];
                }
            }
            m_AnimLastName = ret;
            return ret;
        }
        /// <summary>
        /// Probes the loaded animations for base_1, base_2, and so on, stopping at the first
        /// missing index. The plain base name is used when even base_1 is absent.
        /// </summary>
        protected void _InitAnimation()
        {
            if (m_context == null || m_context.staticData == null)
            {
                return;
            }

            m_standanimlist.Clear();
            m_battlestandanimlist.Clear();
            //idleanimation
            string anim = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimStand, m_context.AnimationIndex.Value);
            int i = 1;
            string newanim = string.Format("{0}_{1}", anim, i);
            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(newanim))
            {
                m_standanimlist.Add(newanim);
                i = i + 1;
                newanim = string.Format("{0}_{1}", anim, i);
            }
            if (m_standanimlist.Count < 1)
            {
                m_standanimlist.Add(anim);
            }

            //battleanimation
            i = 1;
            anim = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimBattleStand, m_context.AnimationIndex.Value);
            newanim = string.Format("{0}_{1}", anim, i);
            while (m_context.curanimation != null && m_context.curanimation.HasAnimation(newanim))
            {
                m_battlestandanimlist.Add(newanim);
                i = i + 1;
                newanim = string.Format("{0}_{1}", anim, i);
            }
            if (m_battlestandanimlist.Count < 1)
            {
                m_battlestandanimlist.Add(anim);
            }
        }
        protected void _initMoveAnim()
        {
            if (m_strMoveAnimationName == null)
            {
                m_strMoveAnimationName = new string[(int)CharactorMoveType.CMT_Max];
            }
            m_strMoveAnimationName[(int)CharactorMoveType.CMT_Run] = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimRun, m_context.AnimationIndex.Value);
            m_strMoveAnimationName[(int)CharactorMoveType.CMT_RunInBattle] = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimBattleRun, m_context.AnimationIndex.Value);
        }
        /// <summary>
        /// Builds the run names on first use, then returns the battle run while the battle state is
        /// BattleFight and the normal run otherwise.
        /// </summary>
        protected string _SelectMoveAnimation()
        {
            if (m_strMoveAnimationName == null)
            {
                m_strMoveAnimationName = new string[(int)CharactorMoveType.CMT_Max];
                m_strMoveAnimationName[(int)CharactorMoveType.CMT_Run] = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimRun, m_context.AnimationIndex.Value);
                m_strMoveAnimationName[(int)CharactorMoveType.CMT_RunInBattle] = CharactorAnimationDataMgr.GetInstance().GetAnimationName(m_context.staticData.RoleID, CharactorAnimType.AnimBattleRun, m_context.AnimationIndex.Value);
            }
            if (m_BattleState != null && m_BattleState.CurrentState == BattleStateController.BattleState.BattleFight)
            {
                return m_strMoveAnimationName[(int)CharactorMoveType.CMT_RunInBattle];
            }
            else
            {
                return m_strMoveAnimationName[(int)CharactorMoveType.CMT_Run];
            }
        }
        /// <summary>
        /// For bosses standing still, plays the enterstand or enterbattle clip once per state
        /// change. m_animplaytime blocks a second intro until it runs out, and meanwhile
        /// _SelectIdleAnimation keeps returning that clip.
        /// </summary>
        protected void _OnBattleStateChanged(BattleStateController.BattleState cur, BattleStateController.BattleState last)
        {
            if (!CharactorHelper.IsValid(this.Context))
            {
                return;
            }
            //需要处理BOSS情况
            if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TYPE_BOSS)
            {
                if (!m_context.MoveControl.Value && m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)CharactorStateType.CST_BirthState)
                {
                    //防止单一状态下反复播放动画
                    if (this.m_animplaytime > 0)
                    {
                        return;
                    }
                    if (null == Context.animation)
                    {
                        return;
                    }
                    if (cur == BattleStateController.BattleState.BattleStand)
                    {
                        this.m_animplaytime = Context.animation.GetAnimationLength("enterstand");
                        if (m_animplaytime > 0)
                        {
                            m_strAnimName = "enterstand";
                            m_animplayState = BossAnimState.Boss_EnterBattleState;
                            Context.animation.CrossFade(m_strAnimName);
                        }
                    }
                    else if (cur == BattleStateController.BattleState.BattleFight)
                    {
                        this.m_animplaytime = Context.animation.GetAnimationLength("enterbattle");
                        if (m_animplaytime > 0)
                        {
                            m_strAnimName = "enterbattle";
                            m_animplayState = BossAnimState.Boss_EnterBattleState;
                            Context.animation.CrossFade(m_strAnimName);
                        }
                    }
                    // Zero makes the held-idle check fail, so a new idle is chosen once the intro
                    // time runs out.
                    m_AnimCurTime = 0.0f;
                }
            }
            else
            {
                // For other roles, a moving character only updates m_strAnimName. A still
                // character cross-fades to the new idle if it is present and not already playing.
                if (m_context.GetVelocity() != Vector3.zero)
                {
                    m_strAnimName = _SelectMoveAnimation();
                }
                else if (m_fsmcontroller != null && m_fsmcontroller.CurrentState < (int)CharactorStateType.CST_BirthState)
                {
                    string anim = _SelectIdleAnimation();
                    if ((m_context.animation != null) && (anim != string.Empty))
                    {
                        if (m_context.animation.HasAnimation(anim) && !m_context.animation.IsPlaying(anim))
                        {
                            m_context.animation.CrossFade(anim);
                        }
                        if (cur == BattleStateController.BattleState.BattleStand)
                        {
                            m_standTime = 0;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clears boss intro state and the cached angle. River effects are set up only in the three
        /// listed map modes and only for player characters; otherwise RiverOpen stays false.
        /// </summary>
        protected virtual void _OnSetContext(DynamicCharactor context)
        {
            this.m_animplaytime = 0;
            this.m_animplayState = BossAnimState.Boss_None;

            m_iLastAcotrAngle = -1;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode != CombatMapMode.TWINS_BATTLE
                && CombatMapMode.THREE_BATTLE_ARENA != TSingleton<CombatDataRemoteManager>.GetInstance().MapMode
                && CombatMapMode.ONE_BATTLE_ARENA != TSingleton<CombatDataRemoteManager>.GetInstance().MapMode)
            {
                RiverOpen = false;
                return;
            }

            string effectriverpath1 = "Effect/9/900/900_hedao_1";
            string effectriverpath2 = "Effect/9/900/900_hedao_2";
            // Paths are resolved for the current quality level before being taken from the pool.
            effectriverpath1 = LodResManager.GetInstance().GetLodPath(effectriverpath1, QualityManager.GetInstance().QualitySetter);
            effectriverpath2 = LodResManager.GetInstance().GetLodPath(effectriverpath2, QualityManager.GetInstance().QualitySetter);

            GameObjectCachPool pool;
            RiverOpen = false;
            if (context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TYPE_PLAYER)
            {
                m_riverstandeffect = (GameObjectCacheMgr.GetInstance().GetPoolAIObject(effectriverpath1, context.transform.position, out pool)) as GameObject;
                m_rivermoveeffect = (GameObjectCacheMgr.GetInstance().GetPoolAIObject(effectriverpath2, context.transform.position, out pool)) as GameObject;

                Transform mmageTrans = m_context.findUserTransform("Dummy_foot_0");
                // RiverOpen is set only when both effects were obtained and the foot bone exists,
                // so _setRiverEffect only uses objects that are attached.
                if (mmageTrans != null && m_rivermoveeffect != null && m_riverstandeffect != null)
                {
                    m_rivermoveeffect.transform.parent = m_context.findUserTransform("Dummy_foot_0");
                    m_riverstandeffect.transform.parent = m_context.findUserTransform("Dummy_foot_0");
                    RiverOpen = true;
                }
                if (RiverOpen)
                {
                    if (Pathfinder.Instance.IsRiver(this.m_context.transform.position))
                    {
                        if (m_context.Moving)
                        {
                            m_riverstandeffect.SetActive(false);
                            m_rivermoveeffect.SetActive(true);
                        }
                        else
                        {
                            m_riverstandeffect.SetActive(true);
                            m_rivermoveeffect.SetActive(false);
                        }
                    }
                    else
                    {
                        if (null != m_riverstandeffect && null != m_rivermoveeffect)
                        {
                            m_riverstandeffect.SetActive(false);
                            m_rivermoveeffect.SetActive(false);
                        }
                    }
                }
            }
        }

        protected virtual void _OnRemoveContext(DynamicCharactor context)
        {
        }

        /// <summary>
        /// When movement control turns on, a camera event is raised. Turning it off does nothing
        /// here.
        /// </summary>
        protected virtual void _OnMoveChange(bool bCur, bool bLast)
        {
            if (bCur)
            {
                //调整镜头
                TSingleton<LevelEventManager>.GetInstance().RaiseEvent(LevelEventDefine.ELE_CAMERA_ENEMY_ROOT, null, null);
            }
        }
        /// <summary>
        /// A new animation index changes every animation name, so the idle variants and run names
        /// are rebuilt and the held idle is expired.
        /// </summary>
        protected void _OnAnimationChange(int cur, int last)
        {
            m_AnimCurTime = 0;
            _InitAnimation();
            _initMoveAnim();
        }
        /// <summary>
        /// When a boss becomes alive, the birth clip is timed through m_animplaytime if it exists.
        /// It is cross-faded only when an AnimationState has already been cached.
        /// </summary>
        protected virtual void _OnAliveChange(bool bCur, bool bLast)
        {
            if (bCur && CharactorHelper.IsValid(Context))
            {
                if (null == Context.animation)
                {
                    return;
                }
                if (Context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.TYPE_BOSS)
                {
                    m_animplayState = BossAnimState.Boss_EnterBrithState;
                    if (Context.animation.HasAnimation("birth"))
                    {
                        this.m_animplaytime = Context.animation.GetAnimationLength("birth");
                        m_strAnimName = "birth";
                    }
                    else
                    {
                        m_animplaytime = 0;
                    }
                    if (m_AnimState != null)
                    {
                        m_context.animation.CrossFade(m_strAnimName);
                    }
                }
            }
        }
        #endregion

        #region sync
        /// <summary>
        /// Starts a new sync: the clock restarts, the last offset is cleared so the first Update
        /// always moves, and m_syncEnd is reset. In observer mode a route is planned to 3.4 units
        /// ahead of the target.
        /// </summary>
        public void SetTargetPos(Vector3 targetPos, Vector3 ferPos, Vector3 targetDir, bool flag = false)
        {
            m_syncBeginTime = Time.realtimeSinceStartup;

            m_syncPosSimple = m_syncBeginPos = targetPos;
            m_syncDir = targetDir;
            m_synced = true;
            m_syncLastDist = Vector3.zero;
            m_syncEnd = false;
            m_InferPos = ferPos;
            m_moveflag = flag;

            if (LevelInfoManager.GetInstance().m_bObserverMode)
            {
                MovetoDestination(this.m_syncBeginPos + this.m_syncDir * 3.4f);
            }
        }
        #region member
        protected DynamicCharactor m_context;
        protected AnimationState m_AnimState;
        /// <summary>
        /// Time.time of the last new idle pick. Zero expires the held idle.
        /// </summary>
        protected float m_AnimCurTime;
        /// <summary>
        /// Seconds left of a boss intro or birth clip, counted down in Update.
        /// </summary>
        protected float m_animplaytime;
        protected TCharactorFSMController<DynamicCharactor> m_fsmcontroller;
        protected BattleStateController m_BattleState;
        protected PathCollision m_pathCollision;
        /// <summary>
        /// Layer saved while moving and restored on stopping. Zero means none is saved.
        /// </summary>
        protected int m_LastLayer;
        protected float m_standTime;
        /// <summary>
        /// Read from a global parameter but not used in the shown timing logic; the stand voice
        /// uses MoveMaxTime as well.
        /// </summary>
        protected float StandMaxTime;
        protected float MoveMaxTime;
        protected float m_moveLastTime;
        protected float m_syncBeginTime = 0.0f;
        protected bool m_syncEnd;
        /// <summary>
        /// Set by SetTargetPos and, within this class, cleared only by Dispose. While true, Update
        /// uses the sync branches and the speed check is skipped.
        /// </summary>
        protected bool m_synced;
        /// <summary>
        /// True when the last Update forced a skip-mode position, so the next non-skip Update hands
        /// position back.
        /// </summary>
        protected bool m_bLastSkip = false;
        protected float m_Checkcurtime = 0f;
        /// <summary>
        /// Indexed by CharactorMoveType, holding the run and battle-run names.
        /// </summary>
        protected string[] m_strMoveAnimationName;
        #endregion
        #region interface
        #endregion
        #region current
        protected int m_layerMask;
        /// <summary>
        /// Seconds of movement since the last height correction.
        /// </summary>
        protected float m_CheckYTime = 0f;
        #endregion
        #endregion
    }
}
