/*
 * Moves a straight-line projectile from its owner's dummy transform and applies its completion
 * effect to the enemies it touches or, if none are touched, when its range or lifetime runs out.
 * OnAddToSecne sets velocity and both budgets; FixUpdate moves, spends the budgets and tests for
 * enemies, resetting after completion in either case.
 */
using UnityEngine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameEngine.MemCache.GameObjectCachePool;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    /// <summary>
    /// Takes a pooled or new instance and initializes it with its static data, game object and
    /// object pool.
    /// </summary>
    class MoveableAICharactorPool : TPoolClass<MoveableAICharactor>
    { 
        public static MoveableAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
        {
            MoveableAICharactor tar = AutoCreate();
            tar.Init(staticData, gameObject, gameObjectPool);
            return tar;
        }
    }

    class MoveableAICharactor : AICharactor
    {
        protected float m_fMaxDistance = 100.0f;
        protected Vector3 m_lastPos = new Vector3();
        /// <summary>
        /// Velocity in units per second, fixed at launch.
        /// </summary>
        protected Vector3 m_Speed = new Vector3();
        public MoveableAICharactor() { }

        public override void Dispose(bool bShouldRecycle)
        {
            base.Dispose(false);

            if (bShouldRecycle) TPoolClass<MoveableAICharactor>.Recycle(this);
        }

        public override bool OnAddToSecne(object[] paramter)
        {
            if (!base.OnAddToSecne(paramter))
                return false;

            AICharactorData sdata = staticData;
            Vector3 forward = transform.forward;

            if (m_context != null)
            {
                Transform trans = m_context.findUserTransform(sdata.ObjectDummy);
                transform.position = trans.position;
                forward = m_context.transform.forward;
            }

           // Rotates the direction by Angle degrees around world Z (Vector3.forward), not around
           // the vertical axis.
           forward = Quaternion.AngleAxis( sdata.Angle,Vector3.forward)  * forward;
           
            EnableKinematic(false);
            m_Speed = forward * sdata.Speed;
            m_lastPos = transform.position;

            m_fMaxDistance = sdata.MaxDistance;
            // Both budgets come from static data, and whichever runs out first ends the flight.
            m_fLifeTime = sdata.LifeTime;

            return true; ;
        }

        public override void FixUpdate(float fTime, float fElapseTime)
        {
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            base.FixUpdate(fTime, fElapseTime);
            
            Move(m_Speed * fElapseTime);
            // Range is spent by the distance actually travelled, so a blocked Move stretches the
            // range while lifetime keeps running.
            m_fMaxDistance -= Vector3.Distance(m_lastPos, transform.position);
            m_lastPos = transform.position;
            m_fLifeTime -= fElapseTime;

            // Losing the owner resets the object without applying any effect.
            if (!CharactorHelper.IsValid(m_context))
            {
                Reset();
                return;
            }

            // Out of range or time, the completion effect runs with a null parameter, then the
            // object resets.
            if (m_fMaxDistance <= 0f || m_fLifeTime <= 0f)
            {
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = m_context;
                param.loc = m_context.transform.position;
                param.Targetloc = param.loc;

                _CmplEffect(null);
                Reset();
                return;
            }

            SkillParam findParam = SkillParam.AutoCreate();
            findParam.raiser          = m_context;
            findParam.loc             = m_context.transform.position;
            findParam.Targetloc       = findParam.loc;
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {
                // Candidates are alive actors on another team whose bounds overlap the collision
                // dummy; the first frame with any hit applies the effect to all of them at once
                // and resets.
                if (actor.TeamID == m_context.TeamID) return false;

                if(!actor.Alive.Value)  return false;
                

                if (!xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, CollisionDummytransform.position, this.colliderRaidus, this.colliderRaidus))
                {
                    return false;
                }
                return true;

            }, findParam.listTarget);
            if (findParam.listTarget.Count > 0)
            {
                _CmplEffect(findParam);
                Reset();
            }
        }
    }
}
