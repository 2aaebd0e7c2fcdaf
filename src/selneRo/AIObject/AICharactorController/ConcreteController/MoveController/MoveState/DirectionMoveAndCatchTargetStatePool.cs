/*
 * Three pooled straight-flight move states for summoned AI objects, each handed out by a pool
 * front whose AutoCreate takes an instance from the generic pool and calls Init before returning
 * it. OnEnter turns the given direction by configured angles and stores a fixed speed vector.
 * FixedUpdate then moves the context by that speed each physics step. Update adds up the distance
 * actually covered since the previous frame and marks the state finished once it reaches the
 * configured FlyingDistance. When a reflect rule is present, a collision or the end of the flight
 * switches the collision controller to the rule's mask and team. Dispose always disposes the base
 * without recycling and returns the instance to its own pool only when asked.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{        
    /// <summary>
    /// Pool front for straight flight capped by FlyingDistance; AutoCreate takes a pooled instance
    /// and fills it before handing it out.
    /// </summary>
    internal class DirectionMoveMaxDistanceStatePool : xGameUtility.TPoolClass<DirectionMoveMaxDistanceState>
    {
        public DirectionMoveMaxDistanceStatePool()
            :
            base()
        {}

        public static DirectionMoveMaxDistanceState AutoCreate(Vector3 direction, SummonInstAIAddToSceneParam AIParam)
        {
            var tmpState = xGameUtility.TPoolClass<DirectionMoveMaxDistanceState>.AutoCreate();
            // Init runs on every hand-out, so a recycled instance gets the new direction and spawn
            // parameter before it is used again.
            tmpState.Init(direction, AIParam);
            return tmpState;
        }
    }
    
    /// <summary>
    /// Straight flight whose heading is tilted by the static-data angle and then spun by the spawn
    /// angle, ending once FlyingDistance units have been travelled.
    /// </summary>
    internal class DirectionMoveMaxDistanceState : AbstructAICharactorState
    {
        /// <summary>
        /// Total distance covered since OnEnter, summed from per-Update position deltas and
        /// compared against staticData.FlyingDistance.
        /// </summary>
        private float m_fFlyDistance;
        /// <summary>
        /// Spawn angle in degrees, copied from the spawn parameter in OnEnter and used for the spin
        /// about the up axis.
        /// </summary>
        private float m_angle;
        /// <summary>
        /// 上一次的位置
        /// </summary>
        private Vector3 m_lastPos = Vector3.zero;
        /// <summary>
        /// World-space velocity per second, fixed in OnEnter; FixedUpdate multiplies it by the step
        /// time.
        /// </summary>
        private Vector3 m_speed = Vector3.zero;
        /// <summary>
        /// Holds the raw heading from Init until OnEnter overwrites it with the rotated heading, so
        /// TargetDirection returns the turned value after entry.
        /// </summary>
        private Vector3 m_dir = Vector3.zero;
        /// <summary>
        /// 额外客户端子弹
        /// </summary>
        private CReflectParam m_Reflect = null;
        public DirectionMoveMaxDistanceState()
        {
            
        }        
        
        /// <summary>
        /// Only stores the raw direction and the spawn parameter; no rotation happens until
        /// OnEnter, so setting TargetDirection before entry changes the starting heading.
        /// </summary>
        public void Init(Vector3 direction, SummonInstAIAddToSceneParam AIParam)
        {
            m_dir = direction;
            InitAIParam(AIParam);
        }
        
        public Vector3 TargetDirection
        {
             get
             {
             	return m_dir;
             }
             set
             {
             	m_dir = value;
             }
        }

        #region implemented abstract members of AbstructAICharactorState

        /// <summary>
        /// The base is always disposed with false so it never recycles; recycling into this class's
        /// own pool happens here, and only when bShouldRecycle is true.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<DirectionMoveMaxDistanceState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            // A refusal from the base leaves heading, speed and distance untouched and reports
            // failure to the caller.
            if (!base.OnEnter())
            {
                return false;
            }
            // Faces the given direction before the configured tilt and spawn angle are applied, so
            // the model faces the raw heading.
            Context.transform.rotation = Quaternion.LookRotation(m_dir);
            m_fFlyDistance = 0.0f;
            m_lastPos = Context.transform.position;
            var data = Context.staticData;
            // m_AIParam is read with no null check, so this state must always be given a spawn
            // parameter.
            m_angle = m_AIParam.Angle;
            // First tilts the heading by the configured angle about the forward axis, then spins
            // it about up by the spawn angle; swapping the two gives a different heading.
            m_dir = Quaternion.AngleAxis(data.Angle, Vector3.forward) * m_dir;
            m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * m_dir;
            // Speed is the heading scaled by the configured speed, so a non-unit direction also
            // scales how fast the object moves.
            m_speed = m_dir * data.Speed;
            m_lastPos = Context.transform.position;
          
            // Marks the flight as running so that Update starts counting distance from the
            // position stored just above.
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override void Reset()
        {
            // Clears only the travelled distance before the base reset; heading and speed stay as
            // they are until the next OnEnter recomputes them.
            m_fFlyDistance = 0.0f;
            base.Reset();        
        }

        public override void FixedUpdate(float fElapseTime)
        {
            // Once finished, each physics step zeroes the velocity instead of moving, so the
            // object stops where the flight ended.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }
            //update the charactor position
            Context.Move(m_speed * fElapseTime);
            if (m_Reflect != null)
            {
                var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                /// 碰撞了
	            if (Controller != null && Controller.HasCollided())
	            {
                    Controller.SetCollisionMask(m_Reflect.iColMask);
                    Controller.SetCollisionTeam(m_Reflect.colTeamType);
	                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    return;
	            }	             
	        }
        }

        /// <summary>
        /// Distance is measured from actual positions rather than from speed times time, so a
        /// blocked or pushed object counts only what it really covered.
        /// </summary>
        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)m_state;
            }
            // An invalid context returns without counting and without refreshing lastPos, so the
            // next valid frame counts the whole gap at once.
            if (!selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context))
            {
                return (int)m_state;
            }
            /// 计算飞行距离
            float deltaDist = Vector3.Distance(Context.transform.position, m_lastPos);
            /// 计算飞行距离
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            /// 飞行距离达到最大，设置飞行为结束
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                // The overshoot is not trimmed: with FlyingDistance 10 and steps of 3 units, the
                // totals 3, 6, 9 and 12 finish on the fourth Update at 12.
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                if (m_Reflect != null)
                {
                    var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                    if (Controller != null)
                    {
                        Controller.SetCollisionMask(m_Reflect.iColMask);
                        Controller.SetCollisionTeam(m_Reflect.colTeamType);
                    }
                }
            }
            return (int)m_state;
        }
        #endregion 
    }        

    /// <summary>
    /// Pool front for angled flight that starts half a flight distance behind the spawn point.
    /// </summary>
    internal class DirectionAngleMoveStatePool : xGameUtility.TPoolClass<DirectionAngleMoveState>
    {
        public DirectionAngleMoveStatePool()
            :
            base()
        {}

        /// <summary>
        /// The reflect rule is optional; when it is left null, collisions do not end the flight
        /// early and the mask and team never change.
        /// </summary>
        public static DirectionAngleMoveState AutoCreate(Vector3 direction, SummonInstAIAddToSceneParam AIParam, CReflectParam reflect = null)
        {
            var tmpState = xGameUtility.TPoolClass<DirectionAngleMoveState>.AutoCreate();
            tmpState.Init(direction, AIParam, reflect);
            return tmpState;
        }
    }
    
    /// <summary>
    /// Straight flight turned only about the up axis by the static-data angle and placed so that
    /// its path runs across the spawn point; it also gives back a target count on exit.
    /// </summary>
    internal class DirectionAngleMoveState : AbstructAICharactorState
    {
        private float m_fFlyDistance;
        /// <summary>
        /// 上一次的位置
        /// </summary>
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_speed = Vector3.zero;
        private Vector3 m_dir = Vector3.zero;
        /// <summary>
        /// 额外客户端子弹
        /// </summary>
        private CReflectParam m_Reflect = null;
        public DirectionAngleMoveState()
        {
            
        }

        /// <summary>
        /// The reflect rule is stored here and survives pooling, but each Init overwrites it, with
        /// null when the argument is omitted.
        /// </summary>
        public void Init(Vector3 direction, SummonInstAIAddToSceneParam AIParam, CReflectParam reflect = null)
        {
            m_dir = direction;
            InitAIParam(AIParam);
            m_Reflect = reflect;
        }

        public Vector3 TargetDirection
        {
            get
            {
                return m_dir;
            }
            set
            {
                m_dir = value;
            }
        }

        #region implemented abstract members of AbstructAICharactorState

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<DirectionAngleMoveState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            m_fFlyDistance = 0.0f;
            var data = Context.staticData;
            // Only the configured angle about the up axis is used here; the spawn-parameter angle
            // is not applied.
            m_dir = Quaternion.AngleAxis(data.Angle, Vector3.up) * m_dir;
            // Facing is set after the turn, so the model faces the final heading, unlike the
            // max-distance kind, which faces the raw direction.
            Context.transform.rotation = Quaternion.LookRotation(m_dir);
            m_speed = m_dir * data.Speed;
            // Moves the start back by half the flight distance, e.g. distance 10 starts 5 units
            // behind, so the path is centred on the spawn point.
            m_lastPos = Context.transform.position - m_dir.normalized * Context.staticData.FlyingDistance * 0.5f;
            // The object is moved to the shifted start and lastPos matches it, so this backward
            // jump is not counted as flight distance.
            Context.transform.position = m_lastPos;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override bool OnExit()
        {
            if (!base.OnExit())
                return false;;
            // Finished is set before the target is released, so later FixedUpdate calls stop
            // moving and zero the velocity.
            m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            // Gives one target back to the shared count when this flight leaves while a target is
            // held.
            if (Context.Target.Value != null)
            {
                Context.TargetCount.Value--;
            }
            return true;
        }

        /// <summary>
        /// Unlike the other two kinds, this Reset also resets the context itself after the base
        /// reset.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            m_fFlyDistance = 0.0f;
            Context.Reset();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }
            //update the charactor position
            Context.Move(m_speed * fElapseTime, m_lastPos);
            // With a reflect rule, the first collision the controller reports applies the rule's
            // mask and team and finishes the flight in the same physics step.
            if (m_Reflect != null)
            {
                var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                /// 碰撞了
	            if (Controller != null && Controller.HasCollided())
	            {
                    Controller.SetCollisionMask(m_Reflect.iColMask);
                    Controller.SetCollisionTeam(m_Reflect.colTeamType);
	                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    return;
	            }	             
	        }
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)m_state;
            }
            if (!selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context))
            {
                return (int)m_state;
            }
            /// 计算飞行距离
            float deltaDist = Vector3.Distance(Context.transform.position, m_lastPos);
            /// 计算飞行距离
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            /// 飞行距离达到最大，设置飞行为结束
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                if (m_Reflect != null)
                {
                    // The rule is also applied when the distance runs out, so the bullet switches
                    // collision rules whether or not it hit anything.
                    var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                    if (Controller != null)
                    {
                        Controller.SetCollisionMask(m_Reflect.iColMask);
                        Controller.SetCollisionTeam(m_Reflect.colTeamType);
                    }
                }
                // Resets as soon as the limit is reached, so the flight distance and context are
                // cleared in the same frame it finishes.
                Reset();
            }
            return (int)m_state;
        }
        #endregion 
    }
    
    internal class DirectionMoveStatePool : xGameUtility.TPoolClass<DirectionMoveState>
    {
        public DirectionMoveStatePool()
            :
            base()
        {}
        
        /// <summary>
        /// Passing a reflect rule makes hits end this flight early; leaving it out gives plain
        /// distance-limited flight.
        /// </summary>
        public static DirectionMoveState AutoCreate(Vector3 direction, SummonInstAIAddToSceneParam AIParam, CReflectParam reflect = null)
        {
            var tmpState = xGameUtility.TPoolClass<DirectionMoveState>.AutoCreate();
            tmpState.Init(direction, AIParam, reflect);
            return tmpState;
        }
    }

    /// <summary>
    /// Collision mask and team given to a bullet once it hits or finishes, so it can then collide
    /// under other rules.
    /// </summary>
    internal class CReflectParam
    {
        /// <summary>
        /// Mask handed to the collision controller's SetCollisionMask when the rule is applied.
        /// </summary>
        public int iColMask;
        /// <summary>
        /// Team handed to SetCollisionTeam at the same moment as the mask, so both change together.
        /// </summary>
        public xGameData.Charactor.ConcreteCharactor.AICharactor.AICharactorData.CollidTeamType colTeamType;
    }
    
     /// <summary>
     /// Straight flight like the max-distance kind, but it also takes a reflect rule through Init.
     /// </summary>
     internal class DirectionMoveState : AbstructAICharactorState
    {
        /// <summary>
        /// Distance covered since OnEnter; it is reset in both OnEnter and Reset, so a pooled
        /// instance starts again from zero.
        /// </summary>
        private float m_fFlyDistance;
        private float m_angle;
        /// <summary>
        /// 上一次的位置
        /// </summary>
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_speed = Vector3.zero;
        private Vector3 m_dir = Vector3.zero;
        /// <summary>
        /// 额外客户端子弹
        /// </summary>
        private CReflectParam m_Reflect = null;
        

        public DirectionMoveState()
        {
            
        }

        /// <summary>
        /// Same as the max-distance Init, plus the reflect rule, which is overwritten with null
        /// when the argument is omitted.
        /// </summary>
        public void Init(Vector3 direction, SummonInstAIAddToSceneParam AIParam, CReflectParam reflect = null)
        {
            m_dir = direction;
            InitAIParam(AIParam);
            m_Reflect = reflect;
        }
        
        public Vector3 TargetDirection
        {
             get
             {
             	return m_dir;
             }
             set
             {
             	m_dir = value;
             }
        }

        #region implemented abstract members of AbstructAICharactorState

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<DirectionMoveState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            m_fFlyDistance = 0.0f;
            m_lastPos = Context.transform.position;
            var data = Context.staticData;
            m_angle = m_AIParam.Angle;
            // Same order as the max-distance kind: tilt about forward, then spin about up by the
            // spawn angle.
            m_dir = Quaternion.AngleAxis(data.Angle, Vector3.forward) * m_dir;
            m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * m_dir;
            // The speed vector is fixed here for the whole flight; later changes to
            // TargetDirection do not alter it until OnEnter runs again.
            m_speed = m_dir * data.Speed;
            m_lastPos = Context.transform.position;
           
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        /// <summary>
        /// Unlike the angled kind, the context is not reset here, only the distance and the base
        /// state.
        /// </summary>
        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            base.Reset();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }
            //update the charactor position
            Context.Move(m_speed * fElapseTime);
            // Collision is checked after moving in each physics step, and a hit returns at once
            // without further work that step.
            if (m_Reflect != null)
            {
                var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                /// 碰撞了

	            if (Controller != null && Controller.HasCollided())
	            {
                    Controller.SetCollisionMask(m_Reflect.iColMask);
                    Controller.SetCollisionTeam(m_Reflect.colTeamType);
	                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    return;
	            }	             
	        }
        }
        
        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)m_state;
            }
            // An invalid context skips counting, and lastPos is kept, so the distance is caught up
            // on the next valid frame.
            if (!selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context))
            {
                return (int)m_state;
            }
            /// 计算飞行距离
            float deltaDist = Vector3.Distance(Context.transform.position, m_lastPos);
            /// 计算飞行距离
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            /// 飞行距离达到最大，设置飞行为结束
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                // Finishing here stops movement from the next FixedUpdate on, which then only
                // zeroes the velocity.
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                if (m_Reflect != null)
                {
                    var Controller = Context.GetController<CollisionController.AICharactorCollisionController>();
                    if (Controller != null)
                    {
                        Controller.SetCollisionMask(m_Reflect.iColMask);
                        Controller.SetCollisionTeam(m_Reflect.colTeamType);
                    }
                }
            }
            return (int)m_state;
        }
        #endregion 
    }
}
