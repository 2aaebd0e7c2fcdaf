/*
 * Moves a summoned object along an outward spiral around a fixed centre, taken from a named dummy
 * transform on its owner, and turns it to face along the sweep. The pool class takes a state from
 * the pool and initialises it with the summon parameters. OnEnter places the object near the
 * dummy, or the owner transform if the dummy is missing, records the centre, and converts the
 * start angle from degrees to radians. Update then grows the radius with elapsed time and advances
 * the angle faster while the radius is small, rewriting position and rotation every frame.
 */
using UnityEngine;
using selneRo.Project;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    /// <summary>
    /// Pairs pool creation with Init, so callers get a state that already holds the AI parameters.
    /// </summary>
    class AroundWithPostionStatePool : TPoolClass<AroundWithPostionState>
    {
        public static AroundWithPostionState AutoCreate(SummonInstAIAddToSceneParam AIParam)
        {
            AroundWithPostionState state = TPoolClass<AroundWithPostionState>.AutoCreate();
            state.Init(AIParam);
            return state;
        }
    }
    class AroundWithPostionState : AbstructAICharactorState
    {

        /// <summary>
        /// Holds degrees from the parameters until the end of OnEnter, and radians after that.
        /// </summary>
        private float m_angle;
        private Vector3 m_speed = Vector3.zero;
        private Vector3 m_dir = Vector3.zero;
        private Vector3 m_diry = Vector3.zero;
        /// <summary>
        /// The current spiral radius, which grows by one unit per second of elapsed time.
        /// </summary>
        private float m_Rspeed;
        /// <summary>
        /// The spiral centre. The default is kept if OnEnter skips the context block.
        /// </summary>
        private Vector3 m_startpos = new Vector3(0, -10, 0);

        public void Init(SummonInstAIAddToSceneParam AIParam)
        {
            InitAIParam(AIParam);
        }

        public Vector3 TargetDirection
        {
            get { return m_dir; }
            set { m_dir = value; }
        }
        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if(bShouldRecycle)
                TPoolClass<AroundWithPostionState>.Recycle(this);
        }

        public override bool OnEnter()
        {

            if (!base.OnEnter())
            {
                return false;
            }

            if (null != Context && null != m_AIParam && null != Context.GetContext())
            {
                // Falls back to the owner's own transform when the named dummy is not found.
                Transform locTrans = Context.GetContext().findUserTransform(Context.staticData.ObjectDummy);
                if (locTrans == null)
                {
                    locTrans = Context.GetContext().transform;
                }
                m_angle = m_AIParam.Angle;
                m_speed = locTrans.transform.forward;
                m_dir = Vector3.zero;
                if (m_angle != 0)
                {
                    // Rotates the owner's forward around world up. For example, Angle 90 turns
                    // forward (0,0,1) into (1,0,0).
                    m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * m_speed;
                }
                else
                {
                    m_dir = m_speed;
                }
                m_dir.Normalize();

                Context.SetVelocity(Vector3.zero);
                Context.transform.rotation = new Quaternion();

                // Dummy names containing "attack" put the object exactly on the dummy. Other
                // dummies offset it one unit along the normalized direction.
                if (!Context.staticData.ObjectDummy.Contains("attack"))
                {
                    Context.transform.position = locTrans.transform.position + m_dir;
                }
                else
                {
                    Context.transform.position = locTrans.transform.position;
                }

                // If the dummy is missing, OnEnter fails after the object has already been placed,
                // and m_state is not set to running.
                if (null == Context.GetContext().findUserTransform(Context.staticData.ObjectDummy))
                {
                    return false;
                }
                m_startpos = Context.GetContext().findUserTransform(Context.staticData.ObjectDummy).transform.position;
            }

            m_Rspeed = 0;
            // Converts degrees to radians, for example 90 becomes about 1.571.
            m_angle = m_angle / 180 * Mathf.PI;

            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            return true;
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
                return (int)m_state;
            if (!CharactorHelper.IsValid(Context) || !CharactorHelper.IsValid(Context.GetContext()))
                return (int)m_state;
            m_Rspeed += 1f * fElapseTime;

            // The angular step is 10 / radius radians per second, so at radius 2 it turns 5 rad/s
            // and at radius 10 it turns 1 rad/s. The speed along the circle stays near 10 units/s.
            m_angle += (float)(10f / m_Rspeed * fElapseTime);
            // The angle is converted back to degrees for AngleAxis. At angle 0 the offset points
            // along (-1,0,0).
            m_dir = Quaternion.AngleAxis(m_angle * 180 / Mathf.PI, Vector3.up) * Vector3.left;
            if (null == Context.GetContext())
                return (int)m_state;
            // The position is always the centre plus radius times the unit offset, so the path
            // spirals outward.
            Context.transform.position = m_startpos + m_Rspeed * m_dir.normalized;
            // Forward rotated by the same angle is perpendicular to the offset and equals its
            // derivative with respect to the angle, so the object faces the direction the angle
            // sweeps.
            m_diry = Quaternion.AngleAxis(m_angle * 180 / Mathf.PI, Vector3.up) * new Vector3(0, 0, 1);
            Context.transform.rotation = Quaternion.LookRotation(m_diry.normalized);

            return (int)m_state;
          
        }

        public override void FixedUpdate(float fElapseTime)
        {
			
        }
    }
}
