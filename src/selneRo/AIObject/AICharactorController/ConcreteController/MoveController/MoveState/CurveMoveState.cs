/*
 * Moves a summoned object in hops toward a destination point. OnEnter fixes a heading from the
 * object toward the point, which can be turned by the AI parameter angle. Each FixedUpdate steps
 * along that heading at the static speed and sets the height from a half sine wave. Flight ends
 * once the horizontal path length reaches the static FlyingDistance. Update only reports the state
 * that FixedUpdate decides. Instances are pooled, so Init must supply the destination and AI
 * parameters before each OnEnter.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    class CurveMoveState : AbstructAICharactorState
    {
        private Vector3 m_dir = Vector3.zero;
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_destpos = Vector3.zero;
        /// <summary>
        /// Arc phase in radians, running from 0 to just past PI. Height is abs(sin(tangle)) * 3, so
        /// it peaks at 3 when the phase is PI/2.
        /// </summary>
        private float tangle;
        private float m_fFlyDistance;
        private float m_fFlyTotalDis;
        private float m_speedy;
        private float m_angle;
        public CurveMoveState()
        { }

        protected CurveMoveState(Vector3 postion, SummonInstAIAddToSceneParam AIParam)
        {            
            Init(postion, AIParam);
        }

        public void Init( Vector3 postion, SummonInstAIAddToSceneParam AIParam )
        {
            m_destpos = postion;
            InitAIParam(AIParam);
        }

        public override void Dispose(bool bShouldRecycle)
        {
            // base.Dispose gets false so that only this class returns the instance, to its own
            // CurveMoveState pool.
            base.Dispose(false);
            if (bShouldRecycle)
            {
               xGameUtility.TPoolClass<CurveMoveState>.Recycle(this);               
            }
        }

        #region implemented abstract members of AbstructAICharactorState        

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }
            m_fFlyDistance = 0.0f;
            m_lastPos = Context.transform.position;
            var data = Context.staticData;            
            m_fFlyTotalDis = Vector2.Distance(m_destpos, Context.transform.position);          
            m_speedy = data.Speed;
            if (m_AIParam != null)
            {
                m_angle = m_AIParam.Angle;
            }       
            // Points from the destination to the object. FixedUpdate subtracts this vector, so the
            // object moves toward the destination.
            m_dir = Context.transform.position - m_destpos;
            // If the object is within 0.01 of the point on both x and z, there is no usable
            // heading. A fixed +z vector is used instead, so the object moves toward -z before the
            // angle turn.
            if (Mathf.Abs(m_dir.x) < 0.01f && Mathf.Abs(m_dir.z) < 0.01f)
            {
                m_dir = new Vector3(0.0f, 0.0f, 1.0f);
            }                                          
            // Turns the heading about world up by m_angle degrees; for example, 90 swings a
            // straight approach to a sideways one. With no AI parameter, m_angle keeps whatever
            // value it had, which is 0 after Reset.
            m_dir = Quaternion.AngleAxis(m_angle, Vector3.up) * m_dir;           
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            tangle = 0;    
            return true;
        }

        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            m_angle = 0;
            if (m_AIParam != null && m_AIParam.skillParam != null)
            {
                Context.SetSkillParamSkillID(m_AIParam.skillParam.SkillSourceType, m_AIParam.skillParam.SkillIntanceID);
            }
            // Resets through Context.Reset, not base.Reset.
            Context.Reset();
        }

        public override void FixedUpdate(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                Context.SetVelocity(Vector3.zero);
                return;
            }

            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }                       
            float deltaDist;
            Vector3 lastpos = Context.transform.position;
            // Both x and z here come from the current position. The result is the x-z distance
            // from the position recorded at the previous step, which is the movement made during
            // that step.
            deltaDist = Vector2.Distance(new Vector2(lastpos.x,  Context.transform.position.z), new Vector2(m_lastPos.x, m_lastPos.z));
            m_fFlyDistance += deltaDist;
            m_lastPos = Context.transform.position;
            /// 飞行距离达到最大，设置飞行为结束
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                // This call still moves the object; the next FixedUpdate sees Finished and zeroes
                // the velocity instead.
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            }
            // Advances the phase so that one arc takes LoopEffectTime seconds. With LoopEffectTime
            // 1 and Time.deltaTime 0.02, the phase grows by about 0.063 per step and passes PI
            // after about 50 steps.
            tangle += Mathf.PI / Context.staticData.LoopEffectTime * Time.deltaTime;
            // The y part of this step is thrown away by the next line, which rewrites the height,
            // so only x and z take effect.
            Context.transform.position -= m_dir.normalized * m_speedy * Time.deltaTime;
            Context.transform.position = _gethighpos(tangle);
            // After a full arc the object drops back to height 0 and the phase restarts for the
            // next hop.
            if (tangle > Mathf.PI)
            {
                Context.transform.position = _gethighpos(0.0f);
                tangle = 0;             
                return;
            }
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)m_state;
            }
            return (int)m_state;
        }

        private Vector3 _gethighpos(float currentDist)
        {
            float y = 0f;
            // The height is an absolute world y in [0, 3], not an offset from the start height.
            y = Mathf.Abs(Mathf.Sin(currentDist)) * 3;
            Vector3 currpos = Context.transform.position;
            return new Vector3(currpos.x, y, Context.transform.position.z);
        }
        #endregion

    }
}
