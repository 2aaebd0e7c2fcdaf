/*
 * Keeps a summoned object circling a point on its owner at radius 1. OnEnter finds the owner
 * transform named by the static ObjectDummy, falling back to the owner's root, and places the
 * object there. Each Update advances an integer angle, rebuilds the offset and writes position and
 * rotation straight to the transform, facing along the circle. A dummy name containing "attack"
 * pins the object on the point with no offset. FixedUpdate does nothing, and nothing here sets
 * Update_Finished.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    internal class KeepTargetAroundStatePool : xGameUtility.TPoolClass<KeepTargetAroundState>
    {
        public KeepTargetAroundStatePool()
            :
            base()
        { }

        public static KeepTargetAroundState AutoCreate(SummonInstAIAddToSceneParam AIParam)
        {
            var tmpState = xGameUtility.TPoolClass<KeepTargetAroundState>.AutoCreate();
            tmpState.Init(AIParam);
            return tmpState;
        }
    }

    internal class KeepTargetAroundState : AbstructAICharactorState
    {
        /// <summary>
        /// Whole degrees. It starts as the AI parameter angle and only grows.
        /// </summary>
        private int m_angle; 
        private Vector3 m_speed = Vector3.zero;
        private Vector3 m_dir = Vector3.zero;
        /// <summary>
        /// Facing direction, perpendicular to the offset.
        /// </summary>
        private Vector3 m_diry = Vector3.zero; 
        public KeepTargetAroundState()
        {

        }

        public void Init(SummonInstAIAddToSceneParam AIParam)
        {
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

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<KeepTargetAroundState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            // With no owner or AI parameters, placement is skipped, but the state still starts
            // running.
            if (Context != null && m_AIParam != null && Context.GetContext() != null)
            {
                Transform target = Context.GetContext().findUserTransform(Context.staticData.ObjectDummy);
                if (target == null)
                {
                    target = Context.GetContext().transform;
                }

                m_angle = m_AIParam.Angle;
                m_speed = target.transform.forward;
                m_dir = Vector3.zero;
                if (m_angle != 0)
                {
		            // Turns the anchor's forward by the AI angle about up. After Normalize, m_dir
		            // has unit length, which sets the circle radius to 1.
		            m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * m_speed;
                }
                else
                {
                    m_dir = m_speed;
                }
                m_dir.Normalize();
                Context.SetVelocity(Vector3.zero);
                // Identity rotation, clearing any earlier facing.
                Context.transform.rotation = new Quaternion();
                if (!Context.staticData.ObjectDummy.Contains("attack"))
                {
                    Context.transform.position = target.transform.position + m_dir;
                }
                else
                {
                    Context.transform.position = target.transform.position; 
                }
            }
           
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)m_state;
            }
            if (!selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context) || !selneRo.Project.Assets.Scripts.GameLogic.Helper.CharactorHelper.IsValid(Context.GetContext()))
            {
                return (int)m_state;
            }
            // The cast truncates. At 0.016 s per frame it adds 1 degree, about 60 per second
            // instead of 100, and for frames under 0.01 s it adds nothing.
            m_angle += (int)(100 * fElapseTime);
            // The offset is rebuilt from Vector3.left, not from the OnEnter offset, so the first
            // Update moves the object to this new point. At angle 0 the object sits 1 unit toward
            // world -x of the anchor; at 90 it sits toward +z.
            m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * Vector3.left;
            if (Context.GetContext() == null)
            {
                return (int)m_state;
            }
            if (!Context.staticData.ObjectDummy.Contains("attack"))
            {
                Context.transform.position = Context.GetContext().findUserTransform(Context.staticData.ObjectDummy).transform.position + m_dir;
            }
            else
            {
                Context.transform.position = Context.GetContext().findUserTransform(Context.staticData.ObjectDummy).transform.position; 
            }
            // Turning (0, 0, 1) by the same angle gives the direction the offset moves in as the
            // angle grows. The object therefore faces its direction of travel.
            m_diry = Quaternion.AngleAxis(m_angle, Vector3.up) * new Vector3(0, 0, 1);     
            Context.transform.rotation = Quaternion.LookRotation(m_diry.normalized);
            return (int)m_state;
        }
        #endregion

        /// <summary>
        /// Empty because all movement comes from direct transform writes in Update.
        /// </summary>
        public override void FixedUpdate(float fElapseTime)
        {
          
        }

    }
}
