/*
 * Follows whatever character the context's Target holds. OnEnter subscribes ChangeTarget to Target
 * changes and hides the game object while there is no target. The first non-null target makes
 * ChangeTarget store it, find its "Dummy_middle" transform, set a velocity and unsubscribe. Update
 * re-aims every frame and calls OnExit when the target dies or the collision bounds meet.
 * FixedUpdate applies the stored velocity through Context.Move. OnExit decrements the context's
 * TargetCount when a target is still set.
 */
using System;
using UnityEngine;
using xGameUtility;
using xGameUtility.Helper;
using selneRo.AIObject.AICharactorController.ConcreteController.MoveController;
using selneRo.AIObject.AICharactorController.ConcreteController.CollisionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

// 简单持续移动状态效果
namespace selneRo.AIObject.AICharactorController.ConcreteController.MoveController.MoveState
{
    class TargetMoveStatePool : TPoolClass<TargetMoveState>
    {
        /// <summary>
        /// Returns a pooled instance with the AI parameter applied, ready for OnEnter.
        /// </summary>
        public static TargetMoveState AutoCreate(SummonInstAIAddToSceneParam AIParam)
        {
            TargetMoveState state = TPoolClass<TargetMoveState>.AutoCreate();
            state.Init(AIParam);
            return state;
        }
    }

    class TargetMoveState : AbstructAICharactorState
    {
        private Vector3 m_lastPos = Vector3.zero;
        private Vector3 m_speed = Vector3.zero;
        private float m_fFlyDistance;//飞行距离
        /// <summary>
        /// Set only by ChangeTarget; stays null until a non-null target arrives.
        /// </summary>
        private DynamicCharactor m_CurTarget = null;        //当前目标
        private Transform m_traceTarget;//自动寻路增加字段
        public TargetMoveState() : base()
        {

        }

        public void Init(SummonInstAIAddToSceneParam AIParam)
        {
            InitAIParam(AIParam);
        }

        public override void Dispose(bool bShouldRecycle)
        {
            m_CurTarget = null;
            m_traceTarget = null;
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<TargetMoveState>.Recycle(this);
            }
        }

        public override bool OnEnter()
        {
            if (!base.OnEnter())
            {
                return false;
            }

            m_fFlyDistance = 0.0f;
            // Target changes after entry reach ChangeTarget until it unsubscribes after the first
            // usable target.
            Context.Target.AddListener(ChangeTarget);
            m_lastPos = Context.transform.position;
            m_state = AICharactorControllerDefine.UpdateState.Update_Running;
            if (Context.Target.Value == null)
            {
                // With no target yet, the object is hidden; ChangeTarget shows it again later.
                Context.ImplGameObjectFunction((GameObject gameObject) =>
                {
                    gameObject.SetActive(false);
                });
            }
            // Short remaining lifetimes are raised: 3 s becomes 10 s, while 7 s is left as it is.
            if (Context.RemainLifeTime < 5.0f)
            {
                Context.RemainLifeTime = 10.0f;
            }
            m_speed = Vector3.zero;   
            return true;
        }

        public override bool OnExit()
        {
            if (!base.OnExit())
            {
                return false;
            }
            // A set target is counted off the context's TargetCount on exit.
            if (Context.Target.Value != null)
            {
                Context.TargetCount.Value -= 1;
            }
            return true;
        }

        public override void Reset()
        {
            m_fFlyDistance = 0.0f;
            // The listener is also removed here, because ChangeTarget only unsubscribes once a
            // usable target arrived.
            Context.Target.RemoveListener(ChangeTarget);
            base.Reset();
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
            // m_speed stays zero until ChangeTarget or Update aims, so the character does not move
            // before a target exists.
            Context.Move(m_speed * fElapseTime);
        }


        //AI移动／更新的Update逻辑
        public override int Update(float fElapseTime)
        {
            // m_traceTarget is assigned only in ChangeTarget, right after m_CurTarget is set to a
            // non-null target, so passing this guard also means m_CurTarget is set.
            if (m_state == AICharactorControllerDefine.UpdateState.Update_Finished || m_traceTarget == null)
            {
                return (int)(m_state);
            }
            // 检查是否有效
            if (!CharactorHelper.IsValid(Context))
            {
                return (int)(m_state);
            }
            ////AI 朝向
            Vector3 relative = m_traceTarget.position - Context.transform.position;
            relative.Normalize();
            Context.transform.forward = relative;
            Context.transform.rotation = Quaternion.LookRotation(relative);
            m_speed = relative * Context.staticData.Speed;
            
            float dist = Vector3.Distance(Context.transform.position, m_lastPos);
            m_fFlyDistance += dist;
            m_lastPos = Context.transform.position;
            //判断目标是否存活
            if (m_CurTarget != null && !m_CurTarget.Alive.Value)
            {
                // A dead target ends tracking at once, without the distance check.
                OnExit();
                return (int)(m_state);
            }
            float distance = xGameObjectUtility.Vector3To2DistanceWithBound(Context.CollisionDummytransform.position, Context.staticData.Collsion,Context.colliderHigh
                ,m_CurTarget.transform.position,m_CurTarget.colliderRaidus,m_CurTarget.colliderHigh * m_CurTarget.CombateData.Scale);
            // Touching or overlapping bounds ends the state.
            if(distance <= 0 || m_traceTarget == null)
            {
                OnExit();
            }

            return (int)(m_state);
        }

        //更改目标
        private void ChangeTarget(DynamicCharactor iCur, DynamicCharactor iLast)
        {
            // A cleared target sets ActiveFlags and keeps the listener, so a later target can
            // still be taken.
            if (iCur == null)
            {
                if (Context != null)
                {
                    Context.ActiveFlags = true;
                }
                return;
            }
            // After at least 1 s of life with MoveType 2, a new target resets the character
            // instead of retargeting. E.g. LifeTime 10 and RemainLifeTime 8.5 → 1.5 s → reset.
            if(Context.staticData.LifeTime - Context.RemainLifeTime >= 1.0f && Context.staticData.MoveType == 2)
            {
                if (m_AIParam != null && m_AIParam.skillParam != null)
                {
                    Context.SetSkillParamSkillID(m_AIParam.skillParam.SkillSourceType, m_AIParam.skillParam.SkillIntanceID);
                }
                Context.Reset();
                return;
            }
            Context.Target.Value = iCur;
            m_CurTarget = iCur;
            if (Context != null && Context.Target.Value != null)
            {
                Context.ImplGameObjectFunction((GameObject gameObject) =>
                {
                    // The object is shown only when it is outside the fog and currently inactive;
                    // otherwise, including when it is already active, ActiveFlags is cleared.
                    if (!Context.IsInFog() && !Context.gameObject.activeSelf)
                    {
                        gameObject.SetActive(true);
                    }
                    else
                    {
                        Context.ActiveFlags = false;
                    }
                });
                m_traceTarget = Context.Target.Value.findUserTransform("Dummy_middle");
                if (m_traceTarget != null)
                {
                    // The initial velocity is set here so that FixedUpdate can move before the
                    // next Update re-aims.
                    Vector3 relative = m_traceTarget.position - Context.transform.position;
                    relative.Normalize();
                    Context.transform.forward = relative;
                    m_speed = relative * Context.staticData.Speed;
                }
                else
                {
                    m_speed = Vector3.zero;
                }
                // Only the first usable target is taken; later Target changes no longer reach this
                // method.
                Context.Target.RemoveListener(ChangeTarget);
            }
            else
            {
                if(Context != null)
                {
                    Context.ImplGameObjectFunction((GameObject gameObject) =>
                    {
                        gameObject.SetActive(false);
                        Context.ActiveFlags = true;
                    });
                }
            }
        }
    }
}
