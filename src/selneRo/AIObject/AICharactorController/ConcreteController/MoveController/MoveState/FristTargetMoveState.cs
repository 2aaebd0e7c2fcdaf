/*
 * Homes a summoned object onto one enemy. OnEnter picks the first skill target, or else the
 * owner's current enemy, and rejects a missing or same-team target. It then locks onto the
 * target's "Dummy_middle" transform. Each Update aims the object at that transform and stores a
 * velocity from the static speed, which FixedUpdate applies through Context.Move. Arriving within
 * 0.6 units, or the target dying, calls OnExit, which sets TargetCount to -1. The pool's
 * AutoCreate returns a reused instance already bound to its AI parameters.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    internal class FristTargetMoveStatePool : xGameUtility.TPoolClass<FristTargetMoveState>
    {
        public FristTargetMoveStatePool()
            :
            base()
        {}

        /// <summary>
        /// Takes an instance from the pool and binds it to AIParam, so OnEnter can find its skill
        /// targets.
        /// </summary>
        public static FristTargetMoveState AutoCreate(SummonInstAIAddToSceneParam AIParam)
        {
            var tmpState = xGameUtility.TPoolClass<FristTargetMoveState>.AutoCreate();
            tmpState.Init(AIParam);
            return tmpState;
        }
    }
    internal class FristTargetMoveState : AbstructAICharactorState
    {
        private float m_fFlyDistance;
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_speed = Vector3.zero;
        /// <summary>
        /// Target chosen in OnEnter; Update checks its Alive flag each frame.
        /// </summary>
        private DynamicCharactor m_CurTarget;
        /// <summary>
        /// Point the object homes onto. While it is null, Update does nothing and returns the
        /// current state.
        /// </summary>
        private Transform m_traceTarget;
        public FristTargetMoveState()
        {
        }
        public void Init(SummonInstAIAddToSceneParam AIParam)
        {
            InitAIParam(AIParam);
        }
        
        public override void Dispose(bool bShouldRecycle)
        {
            // References are dropped before recycling, so a pooled instance holds no old target.
            m_CurTarget = null;
            m_traceTarget = null;
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<FristTargetMoveState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            m_fFlyDistance = 0.0f;
            // Without skill parameters there is no target list, so the state refuses to start.
            // After Reset this is always the case until Init runs again.
            if (m_AIParam == null || m_AIParam.skillParam == null)
                return false;
            if (m_AIParam.skillParam.listTarget.Count > 0)
            {
                m_CurTarget = m_AIParam.skillParam.listTarget[0];
            }
            else if (Context.GetContext() != null)
            {
                m_CurTarget = Context.GetContext().CurrentEnemy;
            }
            // A target on the owner's team is treated like no target: TargetCount gets -1 and
            // entry fails. With no owner, the team test is skipped.
            if (m_CurTarget == null || (Context.GetContext() != null && m_CurTarget.TeamID == Context.GetContext().TeamID))
            {
                Context.TargetCount.Value = -1;
                return false;
            }
            m_traceTarget = m_CurTarget.findUserTransform("Dummy_middle");
            m_lastPos = Context.transform.position;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override bool OnExit()
        {
            // If the base exit fails, TargetCount is left unchanged.
            if (!base.OnExit())
                return false;;
            if (Context.TargetCount != null)
            {
                Context.TargetCount.Value = -1;
            }
            return true;
        }

        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            m_CurTarget = null;
            m_traceTarget = null;
            if (m_AIParam != null)
            {
                // Releases this state's reference on the shared AI parameters before dropping it.
                m_AIParam.ReleaseRef();
                m_AIParam = null;
            }
            base.Reset();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }
            // Velocity is zeroed only after finishing. Otherwise Context.Move gets the m_speed
            // from the last Update times the step; for example, speed 10 and step 0.02 pass a
            // 0.2-unit move.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }
            //update the charactor position
            Context.Move(m_speed * fElapseTime);
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished || m_traceTarget == null)
            {
                return (int)m_state;
            }

            if (!CharactorHelper.IsValid(Context))
            {
                return (int)m_state;
            }

            

            // Recomputed each frame, so the object follows a moving target. With speed 10 and the
            // target straight ahead, m_speed becomes (0, 0, 10).
            Vector3 dir = m_traceTarget.position - Context.transform.position;
            dir.Normalize();
            Context.transform.forward = dir;
            // Sets the same facing as the line above, this time through a rotation.
            Context.transform.rotation = Quaternion.LookRotation(dir);            
            m_speed = dir * Context.staticData.Speed;
            /// 计算飞行距离
            float deltaDist = Vector3.Distance(Context.transform.position, m_lastPos);
               /// 计算飞行距离
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            if (m_CurTarget != null && !m_CurTarget.Alive.Value)
            {
                OnExit();
            }

            // Arrival radius of 0.6 units, measured in 3D to the homing point.
            if (Vector3.Distance(Context.transform.position, m_traceTarget.transform.position) < 0.6f)
            {
                OnExit();
            }
            return (int)m_state;
        }
    }
}
