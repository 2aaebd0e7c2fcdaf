/*
 * Moves a pooled AI character to a ground point along an arc. It travels straight at the point,
 * while its height is recomputed every fixed step from the share of horizontal distance left. The
 * pool's AutoCreate takes an instance and calls Init. When the AI parameter's Angle is nonzero,
 * OnEnter picks a random arc factor and moves the destination at random around the given point. It
 * then records the horizontal total distance, speed, pitch angle and start height. FixedUpdate
 * adds up the distance travelled, pitches, moves, overwrites the height through _gethighpos, and
 * within 0.5 horizontal units starts a dead phase. After just over 0.1 s that phase calls Reset,
 * which always resets the character.
 */
using System;
using System.Linq;
using UnityEngine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.AIObject.AICharactorController.ConcreteController.CollisionController;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.AIObject;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameUtility;

namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    class MoveParaDestPostionStatePool : TPoolClass<MoveParaDestPostionState>
    {
        /// <summary>
        /// The summon move type that makes this state: a straight flight to the point
        /// (MoveType_MoveParaDestPos).
        /// </summary>
        public enum MoveType
        {
            FlyToPosType = (int)AICharactorControllerDefine.MoveType.MoveType_MoveParaDestPos,
        }

        /// <summary>
        /// Returns a pooled instance already initialised with the destination and AI parameter,
        /// ready for OnEnter.
        /// </summary>
        public static MoveParaDestPostionState AutoCreate(UnityEngine.Vector3 postion, SummonInstAIAddToSceneParam AIParam)
        {        
            MoveParaDestPostionState state = TPoolClass<MoveParaDestPostionState>.AutoCreate();
            state.Init(postion, AIParam);
            return state;
        }
    }

    internal class MoveParaDestPostionState : AbstructAICharactorState
    {
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_destpos = Vector3.zero;
        /// <summary>
        /// Arc height factor: the highest point the arc formula can give is highpp / 4, reached
        /// halfway.
        /// </summary>
        private float highpp;
        private float m_fFlyDistance;
        private float m_fFlyTotalDis;
        /// <summary>
        /// The y position at entry; on the first half of the flight, measured from the start, the
        /// arc never goes below it.
        /// </summary>
        private float m_starthigh;
        private float m_speedy;
        private float m_deadtime;
        private bool m_deadState;
        private float m_angle;
        public MoveParaDestPostionState()
            : base()
        {
        }

        public void Init(Vector3 postion,SummonInstAIAddToSceneParam AIParam)
        {
            m_destpos = postion;
            InitAIParam(AIParam);
        }


        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<MoveParaDestPostionState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            m_fFlyDistance = 0.0f;
            m_deadState = false;
            m_lastPos = Context.transform.position;
            AICharactorData staticData = Context.staticData;
            // The default arc factor is 8. With a nonzero Angle, ran lies in [−10000, 10000), so
            // highpp lies in [15, 25), e.g. ran 4000 → 22.
            highpp = 8.0f;
            if (m_AIParam.Angle != 0)
            {
                int ran = UnityEngine.Random.Range(-10000, 10000);
                highpp = (20.0f + (float)(5 * ran / 10000.0f));
                Vector3 dist = (m_destpos - m_lastPos).normalized;
                // The direction to the point is rotated about the world forward axis by the static
                // angle, and the destination moves along it by up to 1 unit.
                dist = Quaternion.AngleAxis(staticData.Angle, UnityEngine.Vector3.forward) * dist;
                m_destpos += dist * 1 * ran/10000.0f;

                // This is turned 90° about up for a sideways offset of up to Angle/2 units, e.g.
                // Angle 6 → up to ±3.
                dist = Quaternion.AngleAxis(90, UnityEngine.Vector3.up) * dist;
                int ran2 = UnityEngine.Random.Range(-10000, 10000);
                m_destpos += dist * ((float)m_AIParam.Angle / 2) * (float)ran2 / 10000.0f;

            }
            // Only x and z count, so the arc height has no effect on the total. It is also the
            // divisor in _gethighpos and in the pitch fraction.
            m_fFlyTotalDis = Vector2.Distance(new Vector2(m_destpos.x, m_destpos.z), new Vector2(Context.transform.position.x, Context.transform.position.z));
            m_speedy = staticData.Speed;
            m_angle = staticData.Angle;
            // Captured after the destination jitter, from the entry position, for the first-half
            // floor in _gethighpos.
            m_starthigh = m_lastPos.y;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;

            return true;
        }

        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            m_deadtime = 0.0f;
            m_deadState = false;
            m_angle = 0.0f;
            if (m_AIParam != null && m_AIParam.skillParam != null)
            {
                Context.SetSkillParamSkillID(m_AIParam.skillParam.SkillSourceType, m_AIParam.skillParam.SkillIntanceID);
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
                m_deadtime += fElapseTime;
                // The dead phase here lasts just over 0.1 s of accumulated fElapseTime before
                // Finished and Reset.
                if (m_deadtime > 0.1f)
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
            if (m_fFlyDistance >= Context.staticData.FlyingDistance)
            {
                m_state = AICharactorControllerDefine.UpdateState.Update_Finished;
            }

            /////角度偏移
            float anglefix = Mathf.Min(1.0f, Vector3.Distance(Context.transform.position, m_destpos) / m_fFlyTotalDis) * m_angle;
            Context.transform.rotation = Context.transform.rotation * Quaternion.Euler(Mathf.Clamp(-anglefix, -(m_angle * 0.95f), m_angle * 0.95f), 0, 0);

            float currentdist;
            // Measured before this step's move, so the height set below uses the distance left at
            // the start of the step.
            currentdist = Vector2.Distance(new Vector2(Context.transform.position.x, Context.transform.position.z), new UnityEngine.Vector2(m_destpos.x, m_destpos.z));
            // Steps straight toward the 3D destination; the next line then replaces y with the arc
            // height.
            Context.transform.position -= (Context.transform.position - m_destpos).normalized * m_speedy * Time.deltaTime;
            Context.transform.position = _gethighpos(currentdist);
            if (currentdist < 0.5f)
            {
                m_deadState = true;
                m_speedy = 0;
                // On arrival the height is snapped to the arc value at zero distance left.
                Context.transform.position = _gethighpos(0);
                Context.SetVelocity(Vector3.zero);
                return;
            }
        }

        public override int Update(float fElapseTime)
        {
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished)
            {
                return (int)(m_state);
            }
            return (int)(m_state);
        }

        /// <summary>
        /// With r = currentDist / m_fFlyTotalDis, the height is r·max((1−r)·highpp, 0), never below
        /// m_starthigh while r ≥ 0.5 and never below 0 after that. E.g. highpp 8: r 0.5 → 2 (or
        /// m_starthigh if higher), r 0.25 → 1.5, r 0 → 0. If both distances are 0, r is NaN,
        /// neither branch matches and y becomes 0.
        /// </summary>
        private Vector3 _gethighpos(float currentDist)
        {
            float p = 0.0f;
            if (currentDist/m_fFlyTotalDis >= 0.5)
            {
                p = Mathf.Max(currentDist / m_fFlyTotalDis * (Mathf.Max((1 - currentDist / m_fFlyTotalDis) * highpp, 0.0f)), m_starthigh);
            }
            else if (currentDist / m_fFlyTotalDis < 0.5)
            {
                p = Mathf.Max(currentDist / m_fFlyTotalDis * (Mathf.Max((1 - currentDist / m_fFlyTotalDis) * highpp, 0.0f)), 0.0f) ;
            }
            return new UnityEngine.Vector3(Context.transform.position.x, p, Context.transform.position.z);
        }

    }
}
