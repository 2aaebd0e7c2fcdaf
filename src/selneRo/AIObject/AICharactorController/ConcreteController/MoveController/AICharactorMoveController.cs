/*
 * Moves an AI-controlled object through a finite state machine whose states are picked from the
 * movement type in its static data. When the object enters the scene, OnAddToSecne builds states
 * at index 0, 1 and sometimes 2. It then records the start position and enters state 0. Each
 * Update adds up the distance walked, stops at MaxDistance, and moves to the next index once the
 * current state has finished and a hold timer has run out, while FixedUpdate forwards physics
 * steps or zeroes velocity once stopped. Successful switches go through _ChangeState, which
 * publishes the index, resets the timer, notifies the manager and may play a sound.
 */
using UnityEngine;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager.Combat;


namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController
{
    /// <summary>
    /// Pool type for move controllers; it adds nothing to the base pool.
    /// </summary>
    class AICharactorMoveControllerPool : TPoolClass<AICharactorMoveController>
    {

    }

    /// <summary>
    /// Picks the movement states from staticData.MoveType, steps them in order, and tracks distance
    /// travelled.
    /// </summary>
    class AICharactorMoveController : AbstructAICharactorController
    {
        protected static string LUA_FUNC_NAME = "OnMoveStateChanged";
        /// <summary>
        /// Either Run or Stop. Stop makes Update and FixedUpdate return Finished before the FSM is
        /// reached, and in this class only OnAddToSecne can set it back to Run.
        /// </summary>
        protected AICharactorControllerDefine.MoveState m_state;
        /// <summary>
        /// Seconds left before advancing. It counts down only on frames where the current state
        /// reports finished. Example: with ChangeStateTime 0.5 and 0.2-second frames, the finished
        /// frames leave 0.3, 0.1 and then -0.1, so the switch happens on the third.
        /// </summary>
        private float m_KeepStateTime = 0.0f;
        /// <summary>
        /// Position seen at the previous Update; each frame's distance is measured from it.
        /// </summary>
        protected Vector3 m_lastPos = new Vector3();

        /// <summary>
        /// States are stored by integer index, and Update advances by index + 1, so the index order
        /// set in _InitState is the order of movement.
        /// </summary>
        xGameUtility.TFSM.TFStateMachine<selneRo.Project.Assets.Scripts.AIObject.AICharactor> m_fsmController = new xGameUtility.TFSM.TFStateMachine<selneRo.Project.Assets.Scripts.AIObject.AICharactor>();
       
		
		
        public override void Dispose(bool bShouldRecycle)
        {
            
            // The base is always disposed without recycling; this class recycles itself only after
            // its FSM is disposed.
            base.Dispose(false);
            if (null != m_fsmController)
                m_fsmController.Dispose();
            if (bShouldRecycle)
            {
                TPoolClass<AICharactorMoveController>.Recycle(this);
            }
        }

        
        public override void OnAddToSecne(SummonInstAIAddToSceneParam paramters)
        {
            // Returning here builds no states and leaves m_state, m_lastPos and the timer with
            // whatever values they already had.
            if (!CharactorHelper.IsValid(Context))
                return;
            // The states must be built before the FSM switches to state 0 below.
            _InitState(paramters);
            // Distance is measured from here, so the start position is stored and the total
            // cleared before the first Update.
            m_lastPos = Context.transform.position;
            Context.MoveDistance = 0.0f;
            // Runs after the states exist but before state 0 is entered.
            InitAIParam(paramters);
            // When MoveType builds no states, the object starts stopped and never moves.
            if (m_fsmController.StateCount > 0)
                m_state = _ChangeState(0, true)?AICharactorControllerDefine.MoveState.MoveState_Run:AICharactorControllerDefine.MoveState.MoveState_Stop;
            else
                m_state = AICharactorControllerDefine.MoveState.MoveState_Stop;
                
            // Each state is held for ChangeStateTime after it finishes before moving to the next
            // one.
            m_KeepStateTime = Context.staticData.ChangeStateTime;
        }
        
		
		/// <summary>
		/// Replaces state 0 with the given state and enters it by force.
		/// </summary>
		public void SetState(AbstructAICharactorState state)
		{
			// Only index 0 is replaced, so states at 1 or 2 remain and Update can still advance
			// into them after the new state finishes.
			m_fsmController.RemoveState(0);
			m_fsmController.AddState(0, state);
			// This bypasses _ChangeState, so MoveStateID, the hold timer and the manager callback
			// are not updated, and m_state is left as it was; if the controller has already
			// stopped, Update still returns Finished before the new state runs.
			m_fsmController.ChangeState(0, true);
		}
		
        public override int Update(float fElpaseTime)
        {
           // Any base result other than Running is passed straight back, so the base can pause or
           // end movement before any distance is counted.
           int preUpdate =  base.Update(fElpaseTime);

           if (preUpdate != (int)AICharactorControllerDefine.UpdateState.Update_Running)
               return preUpdate;

            // While stopped, m_lastPos is not refreshed either.
            if (m_state == AICharactorControllerDefine.MoveState.MoveState_Stop)
                return (int)AICharactorControllerDefine.UpdateState.Update_Finished;

            // The distance adds up the path walked frame by frame, not the straight line from the
            // start.
            Context.MoveDistance += Vector3.Distance(m_lastPos, Context.transform.position);
            m_lastPos = Context.transform.position;
            // Example: with MaxDistance 10 and frames moving 4, 4 and 3 units, the total goes 4,
            // 8, 11, so the third frame stops. Because this check comes before the FSM update,
            // that frame's state logic does not run. A MaxDistance of 0 stops on the first Update,
            // since 0 >= 0.
            if (Context.MoveDistance >= Context.staticData.MaxDistance)
            {
                m_state = AICharactorControllerDefine.MoveState.MoveState_Stop;
                return (int)AICharactorControllerDefine.UpdateState.Update_Finished;
            }

            // The next state is entered only after the current state reports it is finished and
            // the hold timer has run out.
            if(AICharactorControllerDefine.UpdateState.Update_Finished == (AICharactorControllerDefine.UpdateState)m_fsmController.Update(fElpaseTime))
            {
                // Only the current index matters for advancing; the state's own result has already
                // been checked as finished.
                int iCurState = m_fsmController.CurrentState.Index;
                // If iCurState + 1 has no state, _ChangeState still returns true, so the object
                // stays on a finished state and does not stop here.
                if(iCurState < m_fsmController.StateCount)
                {
                    // The timer keeps decreasing across finished frames of the same state, and
                    // only a successful switch resets it.
                    m_KeepStateTime -= fElpaseTime;
                    if(m_KeepStateTime <= 0)
                    {
                        // The switch is not forced. If it does not happen, the timer stays at or
                        // below zero, so the same switch is tried again on every later finished
                        // frame.
                        _ChangeState(iCurState + 1, false);
                    }
                }
                else
                {
                    // Reached when the current index is not below StateCount. This can happen when
                    // the indices skip a number: if only state 1 was added, StateCount is 1 and
                    // index 1 is not below it.
                    m_state = AICharactorControllerDefine.MoveState.MoveState_Stop;
                    return (int)AICharactorControllerDefine.UpdateState.Update_Finished;
                }
            }

            return (int)AICharactorControllerDefine.UpdateState.Update_Running;
           
        }

        public override int FixedUpdate(float fElpaseTime)
        {
            // As in Update, a non-running base result is passed through without touching velocity
            // or the FSM.
            int fixedUpdate = base.FixedUpdate(fElpaseTime);
            if (fixedUpdate != (int)AICharactorControllerDefine.UpdateState.Update_Running)
                return fixedUpdate;
            if (m_state == AICharactorControllerDefine.MoveState.MoveState_Stop)
            {
                // Velocity is cleared each physics step while stopped, so a leftover rigidbody
                // speed cannot keep it moving.
                Context.SetVelocity(Vector3.zero);
                return (int)AICharactorControllerDefine.UpdateState.Update_Finished;
            }
            
            // The FSM's own FixedUpdate result is ignored, so only Update's decisions can end
            // movement.
            m_fsmController.FixedUpdate(fElpaseTime);

            return (int)AICharactorControllerDefine.UpdateState.Update_Running;
        }

        /// <summary>
        /// Jumps to a given state index; when the current index is out of range the object stops.
        /// </summary>
        public void ChangeMoveState(int index)
        {
            // Does nothing until some state has been entered.
            if (m_fsmController == null || m_fsmController.CurrentState == null)
                return;
            int iCurState = m_fsmController.CurrentState.Index;
            // The range check is on the current index. The requested index is not checked here; it
            // is passed to the FSM without force, and a successful switch resets the hold timer.
            if (iCurState < m_fsmController.StateCount)
            {
                _ChangeState(index, false);
            }
            else
            {
                m_state = AICharactorControllerDefine.MoveState.MoveState_Stop;
            }
        }


        protected override void _OnSetContext(AICharactor context)
        {
            base._OnSetContext(context);
            // The Target listener is added with the context and removed before the base clears it,
            // so Context is still valid while removing.
            Context.Target.AddListener(ChangeTarget);
            // The FSM receives the same object, so its states act on this controller's context.
            m_fsmController.SetContext(context);
        }

        protected override void _OnRemoveContext(AICharactor context)
        {
            // The FSM context is cleared first, then the listener is removed, and the base clears
            // Context last.
            m_fsmController.SetContext(null);
            Context.Target.RemoveListener(ChangeTarget);
            base._OnRemoveContext(context);
        }

        /// <summary>
        /// Listener on Context.Target, called with the new and previous targets.
        /// </summary>
        void ChangeTarget(DynamicCharactor iCur, DynamicCharactor iLast)
        {
            // Losing the target leaves the current state running unchanged.
            if (iCur == null)
                return;
            // Only types 4 and 17 have a homing state at index 1, so a new target switches them
            // into it.
            if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_KeepMasterAndTarget || Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_RandomTarget_Round)
            {
                Context.Target.Value = iCur;
                // The switch is forced and goes through _ChangeState, so the timer resets and the
                // manager is notified. For the random-target type, state 2 can then follow once
                // state 1 finishes.
                _ChangeState(1, true);
            }
        }
        

        /// <summary>
        /// Each branch adds states for one MoveType. Most branches also require an owner from
        /// GetContext(); if that check fails, no later branch matches either, so no states are
        /// added and the object starts stopped. A MoveType that matches no branch has the same
        /// result.
        /// </summary>
        protected void _InitState(SummonInstAIAddToSceneParam paramters)
        {
            if (null == Context)
                return;
            // Types 1, 3, 5, 12 and 13 fire along the owner's forward. Non-hero owners use only
            // the yaw of Skilltransform, which keeps the direction level: a yaw of 90 gives
            // (1,0,0).
            if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MasterDirection && Context.GetContext() != null)
            {
                // Hero owners use transform.forward as it is, including any pitch.
                Vector3 pos = Context.GetContext().transform.forward;
                if (Context.GetContext().AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAITYPE_HERO)
                {
                    Vector3 skillQua = Context.GetContext().Skilltransform.rotation.eulerAngles;
                    pos = Quaternion.AngleAxis(skillQua.y, Vector3.up) * new Vector3(0,0,1);
                }
                Context.SetAIDir(pos);
                // A single direction state; with no index 1, Update keeps retrying the switch
                // after it finishes.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveStatePool.AutoCreate(pos, paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_TargetCharactor)
            {
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.TargetMoveStatePool.AutoCreate(paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_KeepMasterAndTarget)
            {
                // State 0 keeps the object around its target, and a new target from ChangeTarget
                // jumps into state 1, which moves toward it.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.KeepTargetAroundStatePool.AutoCreate(paramters));
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.TargetMoveStatePool.AutoCreate(paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_FirstTarget)
            {
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.FristTargetMoveStatePool.AutoCreate(paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_Round && Context.GetContext() != null)
            {
                // Same direction rule as the first branch, but state 1 then moves toward a target
                // once the direction state and the hold time are done.
                Vector3 pos = Context.GetContext().transform.forward;
                if (Context.GetContext().AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAITYPE_HERO)
                {
                    Vector3 skillQua = Context.GetContext().Skilltransform.rotation.eulerAngles;
                    pos = Quaternion.AngleAxis(skillQua.y, Vector3.up) * new Vector3(0,0,1);
                }
                Context.SetAIDir(pos);
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveStatePool.AutoCreate(pos, paramters));
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.TargetMoveStatePool.AutoCreate(paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_Round_Home && Context.GetContext() != null)
            {
                
                Vector3 pos = Context.GetContext().transform.forward;
                if (Context.GetContext().AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAITYPE_HERO)
                {
                    Vector3 skillQua = Context.GetContext().Skilltransform.rotation.eulerAngles;
                    pos = Quaternion.AngleAxis(skillQua.y, Vector3.up) * new Vector3(0, 0, 1);
                }
                Context.SetAIDir(pos);
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveStatePool.AutoCreate(pos, paramters));

                MoveState.CMoveMode mode = new MoveState.CMoveMode();
                mode.m_bImm = true;
                // m_bColDead here differs from the reflect branch below, where it is true.
                mode.m_bColDead = false;
                // The destination is the object's own position when this state is built, so state
                // 1 returns toward the spawn point.
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveDestPostionStatePool.AutoCreate(Context.transform.position, paramters, mode));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_Reflect_Self && Context.GetContext() != null)
            {
                Vector3 pos = Context.GetContext().transform.forward;
                if (Context.GetContext().AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAITYPE_HERO)
                {
                    Vector3 skillQua = Context.GetContext().Skilltransform.rotation.eulerAngles;
                    pos = Quaternion.AngleAxis(skillQua.y, Vector3.up) * new Vector3(0, 0, 1);
                }
                Context.SetAIDir(pos);
                MoveState.CReflectParam reflect = new MoveState.CReflectParam();
                //设置反射层
                reflect.iColMask = 270;
                reflect.colTeamType = AICharactorData.CollidTeamType.CollidTeamType_All;
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveStatePool.AutoCreate(pos, paramters, reflect));

                MoveState.CMoveMode mode = new MoveState.CMoveMode();
                mode.m_bImm = true;
                mode.m_bColDead = true;
                // Unlike the round-home branch, state 0 carries reflect settings and state 1 sets
                // m_bColDead to true. Both return toward the position held when the states are
                // built.
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveDestPostionStatePool.AutoCreate(Context.transform.position, paramters, mode));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_FlySky && Context.GetContext() != null)
            {
                Vector3 pos = Context.GetContext().transform.forward;
                if (Context.GetContext().AIType != xGameData.Charactor.CharactorDataDefine.EACTORAITYPE.ACTORAITYPE_HERO)
                {
                    Vector3 skillQua = Context.GetContext().Skilltransform.rotation.eulerAngles;
                    pos = Quaternion.AngleAxis(skillQua.y, Vector3.up) * new Vector3(0,0,1);
                }
                Context.SetAIDir(pos);
                // The direction is stored with SetAIDir, but the state itself gets the owner's
                // downward vector, -transform.up, and no spawn parameters.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.FromSkyMoveStatePool.AutoCreate(-Context.GetContext().transform.up));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MoveDestPos && Context.GetContext() != null)
            {
                // The destination is copied from the owner's Skilltransform position once, when
                // the state is built, so later moves of the owner do not change it.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveDestPostionStatePool.AutoCreate(Context.GetContext().Skilltransform.position, paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MoveDestPos_Reflectself)
            {
                if (Context.GetContext() != null)
                {
                    MoveState.CMoveMode mode = new MoveState.CMoveMode();
                    mode.m_bImm = true;
                    mode.m_bColDead = false;
                    // With no owner, state 0 is missing here and only state 1 is added, so
                    // switching to state 0 fails.
                    mode.m_destory = false;
                    // m_destory is only set in this branch.
                    m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveDestPostionStatePool.AutoCreate(Context.GetContext().Skilltransform.position, paramters, mode));
                }
                // State 1 is added whether or not an owner exists.
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.TargetMoveStatePool.AutoCreate(paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MoveParaDestPos && Context.GetContext() != null)
            {
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveParaDestPostionStatePool.AutoCreate(Context.GetContext().Skilltransform.position, paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MoveCurve && Context.GetContext() != null)
            {
                // Like the destination branches above, this captures the Skilltransform position
                // once at build time.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.CurveMoveStatePool.AutoCreate(Context.GetContext().Skilltransform.position, paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MasterDir_Follow && Context.GetContext() != null)
            {
                // Unlike the other forward-based types, no yaw flattening is applied for non-hero
                // owners; forward is used as it is, including pitch.
                Vector3 pos = Context.GetContext().transform.forward;
                
                Context.SetAIDir(pos);
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveStatePool.AutoCreate(pos, paramters));
            }
            else if (Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MasterDireMaxDistance)
            {
                // In PVE the direction always points at the owner's current enemy. Otherwise the
                // skill's target location is used first, then the enemy. With neither, no state is
                // added and the object starts stopped.
                if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    // In PVE, the skill's target location is never consulted; both the owner and
                    // its current enemy must be valid.
                    if (CharactorHelper.IsValid(Context.GetContext()) && CharactorHelper.IsValid(Context.GetContext().CurrentEnemy))
                    {
                        Vector3 relativePos = (Context.GetContext().CurrentEnemy.transform.position - Context.GetContext().transform.position);
                        // Example: owner at (0,0,0) and enemy at (3,0,4) give a relative vector of
                        // (3,0,4) and a direction of (0.6,0,0.8).
                        Vector3 pos = relativePos.normalized;
                        Context.SetAIDir(pos);
                        m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveMaxDistanceStatePool.AutoCreate(pos, paramters));
                    }
                }
                else
                {
                    if (paramters.skillParam != null && CharactorHelper.IsValid(Context.GetContext()))
                    {
                        // If Targetloc equals the owner's position, the relative vector is zero
                        // and Unity's normalized returns (0,0,0), so the state receives a zero
                        // direction.
                        Vector3 relativePos = (paramters.skillParam.Targetloc - Context.GetContext().transform.position);
                        Vector3 pos = relativePos.normalized;
                        Context.SetAIDir(pos);
                        m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveMaxDistanceStatePool.AutoCreate(pos, paramters));
                    }
                    else if (CharactorHelper.IsValid(Context.GetContext()) && CharactorHelper.IsValid(Context.GetContext().CurrentEnemy))
                    {
                        Vector3 relativePos = (Context.GetContext().CurrentEnemy.transform.position - Context.GetContext().transform.position);
                        Vector3 pos = relativePos.normalized;
                        Context.SetAIDir(pos);
                        m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionMoveMaxDistanceStatePool.AutoCreate(pos, paramters));
                    }
                }
            }
            else if(Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_RandomTarget_Round)
            {
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.KeepTargetAroundStatePool.AutoCreate(paramters));
                m_fsmController.AddState(1, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.TargetMoveStatePool.AutoCreate(paramters));
                // State 2 receives the owner reference as it stands at build time.
                m_fsmController.AddState(2, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.MoveSelfStatePool.AutoCreate(Context.GetContext(), paramters));
            }
            //以自身角度方向
            else if(Context.staticData.MoveType == (int)AICharactorControllerDefine.MoveType.MoveType_MasterDir_Angle)
            {
                // Here GetContext is used without a null check, unlike the other types.
                Vector3 pos = Quaternion.AngleAxis(Context.GetContext().Skilltransform.rotation.eulerAngles.y, Vector3.up) * Vector3.forward;
                // Unlike the other direction branches, SetAIDir is not called here.
                m_fsmController.AddState(0, selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState.DirectionAngleMoveStatePool.AutoCreate(pos, paramters));
            }
        }

        
        /// <summary>
        /// The move state ID and hold timer change only when the FSM actually switches. The Lua
        /// callback and audio also run only then.
        /// </summary>
        protected bool _ChangeState(int iState, bool bForce)
        {
            if (null == m_fsmController)
                return false;
            // bForce is passed to the FSM unchanged; the FSM decides whether the switch happens.
            bool bChange = m_fsmController.ChangeState(iState, bForce);
            if(bChange)
            {
                // The new index is written to MoveStateID so others reading the object's move
                // state see it.
                Context.MoveStateID.Value = iState;
                m_KeepStateTime = Context.staticData.ChangeStateTime;
            }
            if(bChange)
            {
                int iAudioID = 0;
                // The manager gets the Lua path, instance ID, role ID and new index. It returns an
                // audio ID through the out parameter, and a value of 0 or less means no sound.
                AICharactorManger.GetInstance().MoveSateChange(Context.staticData.LuaPath, Context.InstanceID, Context.staticData.RoleID, iState, out iAudioID);
                if(iAudioID > 0)
                {
                    PlayStateAudio(iAudioID);
                }
                return true;
            }
            else
            {
                return true;
            }
        }

        /// <summary>
        /// Plays the sound on the owner from GetContext(), not on this object, and does nothing
        /// when there is no owner.
        /// </summary>
        private void PlayStateAudio(int audioID)
        {
            if (null == Context || Context.GetContext() == null)
                return ;
            Context.GetContext().PlayAudio(audioID);
        }
    }
}
