/*
 * Flies a pooled AI character in a straight line toward a fixed world point. Init stores the
 * point, the AI parameter and an optional mode. OnEnter records the start position, the
 * start-to-point distance, speed and pitch angle, and turns the character to face the point. Each
 * FixedUpdate adds up the distance travelled and re-aims. It then either pitches and translates
 * the transform (the default) or calls Context.Move when the mode's m_bImm is set. Getting within
 * 0.5 units of the point, or a collision when the mode asks for it, starts a short dead phase that
 * ends in Reset and Finished. Update only reports the state.
 */
using System.Linq;

using UnityEngine;
using selneRo.AIObject.AICharactorController.ConcreteController.CollisionController;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    internal class MoveDestPostionState : AbstructAICharactorState
    {
        /// <summary>
        /// Position at the previous fixed step; the distance from it to the current position is
        /// added to m_fFlyDistance each step.
        /// </summary>
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_destpos = Vector3.zero;
        /// <summary>
        /// Running total of the distance actually travelled, compared against
        /// staticData.FlyingDistance.
        /// </summary>
        private float m_fFlyDistance;
        private float m_fFlyTotalDis;
        private float m_speedy;
        /// <summary>
        /// Seconds spent in the dead phase, added up from fElapseTime.
        /// </summary>
        private float m_deadtime;
        private bool m_deadState;
        private float m_angle;
        /// <summary>
        /// Optional; when null the state uses the pitch-and-translate movement and Reset always
        /// calls Context.Reset.
        /// </summary>
        private CMoveMode m_mode;
        public MoveDestPostionState()
            : base()
        {
        }

        /// <summary>
        /// Must run before OnEnter, which measures from m_destpos; the mode defaults to null.
        /// </summary>
        public void Init(Vector3 postion, SummonInstAIAddToSceneParam AIParam, CMoveMode mode = null)
        {
            m_destpos = postion;

            InitAIParam(AIParam);
            m_mode = mode;
        }


        public override void Dispose(bool bShouldRecycle)
        {
            // The base is disposed with false so that only this class's pool takes the object
            // back.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<MoveDestPostionState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            // Per-flight counters are cleared here because pooled instances are reused.
            m_fFlyDistance = 0.0f;
            m_deadState = false;
            m_lastPos = Context.transform.position;
            AICharactorData staticData = Context.staticData;
            // The total is measured along all three axes, like the current distance; it is the
            // divisor for the pitch fraction.
            m_fFlyTotalDis = Vector3.Distance(m_destpos, Context.transform.position);
            // Speed is copied so that the dead phase can zero it without touching static data.
            m_speedy = staticData.Speed;
            m_angle = staticData.Angle;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;

            Context.transform.rotation = Quaternion.LookRotation((m_destpos - Context.transform.position).normalized);

            return true;
        }

        public override void Reset()
        {
            // The skill source and instance are restored on the character before it may be reset.
            m_fFlyDistance = 0.0f;
            m_deadtime = 0.0f;
            m_deadState = false;
            m_angle = 0.0f;
            if (m_AIParam != null && m_AIParam.skillParam != null)
            {
                Context.SetSkillParamSkillID(m_AIParam.skillParam.SkillSourceType, m_AIParam.skillParam.SkillIntanceID);
            }           
            // A supplied mode whose m_destory is false keeps the character alive: Reset returns
            // before Context.Reset.
            if (m_mode != null && !m_mode.m_destory)
            {
                return;
            }
            Context.Reset();
        }

        /// <summary>
        /// fixed updatel事件
        /// </summary>
        /// <param name="fElapseTime"></param>
        public override void FixedUpdate(float fElapseTime)
        {

            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                // Once finished, every fixed step holds the velocity at zero.
                Context.SetVelocity(Vector3.zero);
                return;
            }

            // 检查是否有效
            if (!CharactorHelper.IsValid(Context))
            {
                return;
            }

            //飞行死亡处理
            if (m_deadState)
            {
                // With m_bImm the dead phase ends on the very next valid step; otherwise it lasts
                // just over 0.5 s, e.g. about 26 steps of 0.02 s.
                if (m_mode != null && m_mode.m_bImm) 
                {
                    m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    Reset();
                    return;

                }
                m_deadtime += fElapseTime;
                if (m_deadtime > 0.5)
                {
                    m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
                    Reset();
                    return;
                }
            }

            //距离计算
            float dist = Vector3.Distance(Context.transform.position, m_lastPos);
            m_fFlyDistance += dist;
            m_lastPos = Context.transform.position;
            // Reaching the flying distance marks Finished, but the rest of this step still moves
            // the character; the next step takes the finished branch.
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            }
            Context.transform.LookAt(m_destpos);
            float currentdist = Vector3.Distance(Context.transform.position, m_destpos);

            if (m_mode == null || !m_mode.m_bImm)
            {
                ////角度偏移
                float anglefix = Mathf.Min(1.0f, Vector3.Distance(Context.transform.position, m_destpos) / m_fFlyTotalDis) * m_angle;
                Context.transform.rotation = Context.transform.rotation * Quaternion.Euler(Mathf.Clamp(-anglefix, -(m_angle * 0.95f), m_angle * 0.95f), 0, 0);

                // The step length is capped at the remaining distance, so the last step is
                // shortened rather than a full speed step.
                Context.transform.Translate((Vector3.forward * Mathf.Min(m_speedy * Time.deltaTime, currentdist)));
            }
            else
            {
                // Speed is capped at currentdist / Time.deltaTime, then scaled by fElapseTime.
                Context.Move(Context.transform.forward * Mathf.Min(m_speedy, currentdist / Time.deltaTime) * fElapseTime);
            }
           
            //死亡条件
            if (m_mode != null && m_mode.m_bColDead)
            {
                AICharactorCollisionController icController = Context.GetController<AICharactorCollisionController>();
                if (icController != null && icController.HasCollided())
                {
                    m_deadState = true;
                    m_speedy = 0;
                    Context.SetVelocity(Vector3.zero);
                    return;
                }
            }

            // Arrival within 0.5 units also starts the dead phase; Finished is only set later, in
            // the dead-phase branch.
            if (currentdist < 0.5f)
            {
                m_deadState = true;
                m_speedy = 0;
                Context.SetVelocity(Vector3.zero);
                return;
            }
            
        }

        /// <summary>
        /// Only reports the current state as an int; all movement happens in FixedUpdate.
        /// </summary>
        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)(m_state);
            }
            return (int)(m_state);
        }
    }
}
