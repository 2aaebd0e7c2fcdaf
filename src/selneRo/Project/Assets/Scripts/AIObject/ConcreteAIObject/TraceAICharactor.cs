/*
 * Runs a homing projectile that chases the first target's "Dummy_middle" transform until its
 * collision dummy gets within one unit of it. It then applies the skill effect and resets.
 * OnAddToSecne turns away parameters with no target, or whose first target is the raiser, and sets
 * the start position and facing. Each tick, FixUpdate spends the lifetime and distance budgets,
 * resets when either runs out or a needed transform is missing, and otherwise steps toward the
 * target.
 */
namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    using UnityEngine;
    using xGameEngine.Charactor;
    using selneRo.Project.Assets.Scripts.DataManager;
    using xGameData.Charactor.ConcreteCharactor.AICharactor;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using xGameData.Charactor.ConcreteCharactor;
    using xGameUtility;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

    using System;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    class TraceAICharactorPool : TPoolClass<TraceAICharactor>
    {
        /// <summary>
        /// Takes an instance from the TPoolClass pool and runs Init on it before returning it.
        /// </summary>
        public static TraceAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, xGameEngine.MemCache.GameObjectCachePool.GameObjectCachPool gameObjectPool)
        {
            TraceAICharactor instance = TPoolClass<TraceAICharactor>.AutoCreate();
            instance.Init(staticData, gameObject, gameObjectPool);
            return instance;
        }
    }

    class TraceAICharactor : AICharactor
    {
        public TraceAICharactor()
        {

        }
       
        public override void Dispose(bool bShouldRecycle)
        {
            // base.Dispose is told not to recycle, so the instance goes back to its pool only
            // here, when bShouldRecycle is set.
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<TraceAICharactor>.Recycle(this);
            }
        }
        public override bool OnAddToSecne(System.Object[] paramter)
        {
            if (!base.OnAddToSecne(paramter))
            {
                return false;
            }
            if (null == paramter)
            {
                return false;
            }
            if (paramter.Length < 1)
            {
                return false;
            }

            AIAddToSceneParam param = paramter[0] as AIAddToSceneParam;
            if (null == param)
            {
                return false;
            }
            InitAIParam(param);
            m_skillParam = param.skillParam;
            if (null == m_skillParam)
            {
                return false;
            }
            if (m_skillParam.listTarget.Count < 1)
            {
                return false;
            }
            // The projectile never chases its own raiser, so such parameters are turned away.
            if (m_skillParam.raiser == m_skillParam.listTarget[0])
            {
                return false;
            }
            AICharactorData staticData = this.staticData;
            m_Speed = staticData.Speed;
            if (CharactorHelper.IsValid(m_context))
            {
                // The chase target is the first target's "Dummy_middle" transform; a null result
                // makes FixUpdate reset on its first tick.
                m_traceTarget = m_skillParam.listTarget[0].findUserTransform("Dummy_middle");
                Transform tempTransform = m_context.findUserTransform(staticData.ObjectDummy);
                transform.position = tempTransform.position;
              
                // With the target-position birth model, the spawn point moves to Targetloc before
                // the initial facing is computed.
                if (staticData.BrithModel == AICharactorData.WhereBrithModel.EWBM_TARGETPOSITION)
                    {
                        transform.position = m_skillParam.Targetloc;
                    }
                if (null != m_traceTarget)
                {
                    Vector3 tempV = m_traceTarget.position - transform.position;
                    tempV.Normalize();
                    transform.forward = tempV;
                }
            }
            m_fMaxDistance = staticData.MaxDistance;
            m_fLifeTime = staticData.LifeTime;
            return true;
        }
        public override void Reset()
        {
            if (null != m_skillParam)
            {
                SetSkillParamSkillID(m_skillParam.SkillSourceType, m_skillParam.SkillIntanceID);
            }
            if (null != m_skillParam && m_skillParam.listTarget.Count > 0)
            {
                // The first target is handed to Target before the skill parameter is dropped.
                Target.Value = m_skillParam.listTarget[0];
            }
            m_traceTarget = null;
            m_skillParam = null;
            base.Reset();
        }
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            if (State != DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                if (m_fLifeTime <= 0)
                {
                    Reset();
                    return;
                }
                if (null == transform || (null == m_traceTarget) || (null == CollisionDummytransform))
                {
                    Reset();
                    return;
                }
                if (m_fMaxDistance <= 0)
                {
                    Reset();
                    return;
                }
                 Vector3 vecPos = m_traceTarget.position - transform.position;
                 vecPos.Normalize();
                 transform.forward = vecPos;
                 // A step of 3 or more counts as an instant hit. For example, Speed 60 with 0.05
                 // second ticks gives 3 and hits at once, while Speed 40 gives 2 and moves.
                 float len = m_Speed * fElapseTime;
                    if(len >= 3)
                    {
                        _CmplEffect(m_skillParam);
                        Reset();
                        return ;
                    }
                    mV_speed = vecPos * len;
                    // The budget is charged with the planned step length, not the distance between
                    // positions.
                    m_fMaxDistance -= len;
                    transform.position += mV_speed;
                    Vector3 pos = m_traceTarget.position - CollisionDummytransform.position;
                    float sqrMagnitude =pos.sqrMagnitude;


                    // sqrMagnitude below 1 means the collision dummy is within one unit of the
                    // target transform.
                    if (sqrMagnitude < 1.0f)
                    {
                        _CmplEffect(m_skillParam);
                        Reset();
                    }
            }
        }

        
        Vector3 mV_speed= Vector3.zero;
        Transform m_traceTarget;
        SkillParam m_skillParam;
        float m_fMaxDistance = 100.0f;
        float m_Speed = 1.0f;

    }
}
