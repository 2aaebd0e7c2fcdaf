/*
 * Launches a summoned object from 10 units above its spawn point and lets it fall under gravity
 * along a thrown arc. OnEnter turns the given direction by the static Angle about the z axis and
 * scales it by the static speed into a starting velocity. Each Update applies gravity, moves the
 * transform directly and clamps it at y = 0. When the 3D path length reaches FlyingDistance, the
 * rigidbody is frozen and the state finishes.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    internal class FromSkyMoveStatePool : xGameUtility.TPoolClass<FromSkyMoveState>
    {
        public FromSkyMoveStatePool()
            :
            base()
        {}

        /// <summary>
        /// Takes a pooled instance and sets its launch direction before it is entered.
        /// </summary>
        public static FromSkyMoveState AutoCreate(Vector3 direction)
        {
            var tmpState = xGameUtility.TPoolClass<FromSkyMoveState>.AutoCreate();
            tmpState.Init(direction);
            return tmpState;
        }
    }
    internal class FromSkyMoveState : AbstructAICharactorState
    {
        private float m_fFlyDistance;
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_speed = Vector3.zero;
        private Vector3 m_dir = Vector3.zero;

        public FromSkyMoveState()
        {			
        }

        public void Init(Vector3 direction)
        {
            m_dir = direction;
        }
        
        /// <summary>
        /// Read only in OnEnter; changing it after entry does not alter the velocity already
        /// computed.
        /// </summary>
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
                xGameUtility.TPoolClass<FromSkyMoveState>.Recycle(this);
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
            // Rotates about world z. For example, direction (1, 0, 0) with Angle 90 becomes (0, 1,
            // 0), a straight upward throw. The length of m_dir is kept, so it also scales the
            // speed.
            m_dir = Quaternion.AngleAxis(data.Angle, Vector3.forward) * m_dir;
            m_speed = m_dir * data.Speed;            
            // The object is raised 10 units before m_lastPos is taken, so the lift is not counted
            // as flight distance.
            Context.transform.position = new Vector3(Context.transform.position.x, Context.transform.position.y + 10f, Context.transform.position.z);
            m_lastPos = Context.transform.position;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            m_lastPos = Vector3.zero;
            m_speed = Vector3.zero;
            m_dir = Vector3.zero;
            base.Reset();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            // Only the finished case is handled here, holding the body still.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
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

            // Example with m_speed (0, 0, 5) and a step of 0.02: the vertical speed becomes
            // -0.196, and the step moves 0.1 along z and about 0.004 down.
            if (Context != null)
            {
                // Gravity lowers the vertical speed by 9.8 * dt each step, so the object falls.
                m_speed.y = m_speed.y - 9.8f * fElapseTime;
                // The position is moved here only, once a frame; FixedUpdate does not step it.
                Vector3 PosNow = Context.transform.position + m_speed * fElapseTime;
                // Ground clamp: the object never goes below world y 0, even though m_speed.y keeps
                // falling.
                PosNow.y = Mathf.Max(0f,PosNow.y);
                Context.transform.position = PosNow;
            }
            
            
            /// 计算飞行距离
            float deltaDist = Vector3.Distance(Context.transform.position, m_lastPos);
            /// 计算飞行距离
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            /// 飞行距离达到最大，设置飞行为结束
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                // Freezes all rigidbody movement and rotation, so physics cannot move the object
                // after it finishes.
                Context.SetConstraint(RigidbodyConstraints.FreezeAll);
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            }
            return (int)m_state;
        }
        #endregion 
    }
}
