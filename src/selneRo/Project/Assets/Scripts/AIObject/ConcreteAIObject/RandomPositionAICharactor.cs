/*
 * Sends an object from its owner's dummy transform toward a point on the line z = 0, y = 0.5 with
 * X between -15 and 21, then applies its extra-data effects to overlapping main-role actors once
 * it stops. PVP derives the point from a 0–100 key in AIParamPvp, while PVE picks it at random.
 * Update spends range and lifetime, stops the object when either runs out, and resets it once
 * lifetime drops below zero. For the model path tested in Update and _CmplEffect, overlap is
 * rechecked every frame after stopping, and the first pickup resets the object.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using xGameData.Charactor;
using static xGameData.Charactor.CharactorDataDefine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class RandomPositionAICharactorPool : TPoolClass<RandomPositionAICharactor>
    { 
        public static RandomPositionAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
        {
            RandomPositionAICharactor tar = AutoCreate();
            tar.Init(staticData, gameObject, gameObjectPool);
            return tar;
        }
    }

    class RandomPositionAICharactor : AICharactor
    {
        private const float DEFAULT_END_TIME = 10f;
        private const float DEFAULT_CD_TIME = 1f;
        /// <summary>
        /// Ends of the X range for the target point.
        /// </summary>
        private int TOWER1_POSTION = -15;
        private int TOWER2_POSTION = 21;
        private AICharactorData aiData;

        protected Vector3 m_lastPos = new Vector3();
        protected float m_fMaxDistance = 100.0f;
        protected bool m_MoveEnd = false;
        protected float m_fEndTime = DEFAULT_END_TIME;
        protected float m_CdTime = DEFAULT_CD_TIME;
        protected Vector3 m_TargetPos = new Vector3();

        List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
        List<int> m_listSkill = new List<int>();
        private Vector3 m_Speed = new Vector3();

        public RandomPositionAICharactor() { }

        public override void Dispose(bool bShouldRecycle)
        {
            aiData = null;
            m_listTmp.Clear();
            m_listSkill.Clear();

            base.Dispose(false);

            if (bShouldRecycle) TPoolClass<RandomPositionAICharactor>.Recycle(this);
        }

        public override bool OnAddToSecne(object[] paramter)
        {
            if (!base.OnAddToSecne(paramter))
                return false;

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                if (paramter == null)
                    return false;

                if (paramter.Length < 1)
                    return false;

                AIParamPvp param = paramter[0] as AIParamPvp;
                if (param == null)
                    return false;

                // Rejects a non-positive lifetime or a key outside 0..100.
                if (param.lifetime <= 0 || param.rankey < 0 || param.rankey > 100)
                {
                    return false;
                }
                this.m_TargetPos = _SelectPostionPVP(param.rankey);
            }
            else
            {
                m_TargetPos = _SelectPostion();
            }

            
            aiData = staticData;

            Transform trans = m_context.findUserTransform(aiData.ObjectDummy);
            transform.position = trans.position;

            Vector3 dir = m_TargetPos - transform.position;
            dir.Normalize();

            EnableKinematic(false);
            m_Speed = dir * aiData.Speed;
            m_lastPos = transform.position;

            // The range budget equals the distance to the target point, so the object stops at
            // about that point.
            m_fMaxDistance = Vector3.Distance(m_TargetPos, transform.position);
            m_fLifeTime = aiData.LifeTime;

            m_MoveEnd = false;
            m_CdTime = DEFAULT_CD_TIME;
            m_fEndTime = DEFAULT_END_TIME;


            return true;
        }

        public override void Reset()
        {
            // Velocity is zeroed first, because Update stops calling Move only while m_MoveEnd is
            // set.
            SetVelocity(Vector3.zero);
            base.Reset();
        }

        public override void Update(float fTime, float fElapseTime)
        {
            if (State == EAIObjectState.EAIOS_FINISHED) return;
            base.Update(fTime, fElapseTime);

            m_fMaxDistance -= Vector3.Distance(m_lastPos, transform.position);
            m_lastPos = transform.position;
            m_fLifeTime -= fElapseTime;

            // On the first frame either budget runs out, the object stops and checks once for
            // overlapping actors.
            if (m_fMaxDistance <= 0f || m_fLifeTime <= 0f)
            {
                if (!m_MoveEnd)
                {
                    m_MoveEnd = true;
                    _InvokeEffect();
                }
            }

            // That model keeps checking overlap every frame after stopping.
            if (aiData.Model == "res/Effect/jinbi" && m_MoveEnd)
            {
                _InvokeEffect();
            }

            if (m_MoveEnd)
            {
                SetVelocity(Vector3.zero);
                m_fEndTime -= fElapseTime;
                // Reset waits for lifetime below zero, not at zero: with 0.3 s left and 0.3 s
                // frames, lifetime reaches 0 and the object stops, and the reset comes one frame
                // later.
                if (m_fLifeTime < 0f)
                {
                    Reset();
                    m_fEndTime = DEFAULT_END_TIME;
                    m_MoveEnd = false;

                }
            }

            else
            {
                Move(m_Speed * fElapseTime);
            }

        }

        Vector3 _SelectPostionPVP(int key)
        {
            // Maps key 0..100 linearly onto -15..21 with a step of 36/100 = 0.36, so key 50 gives
            // -15 + 18 = 3.
            float xit = TOWER1_POSTION + (float)((TOWER2_POSTION - TOWER1_POSTION) / 100.00) * key;
            return new Vector3(xit, 0.5f, 0.0f);
        }
        private Vector3 _SelectPostion()
        {
            System.Random rd = new System.Random();

            // Next's upper bound is exclusive, so X is an integer from -15 to 20.
            int xit = rd.Next(TOWER1_POSTION, TOWER2_POSTION);
            return new Vector3(xit, 0.5f, 0.0f);
        }

        /// <summary>
        /// Applies every extra-data effect ID, with the predicate accepting all, to the given
        /// targets, but only once movement has ended. For that model the object also resets after
        /// any call. Always returns true.
        /// </summary>
        protected override bool _CmplEffect(SkillParam param)
        {
            m_listSkill.Clear();
            staticData.GetKeyExtraDataByFun((int value) =>
            {
                return true;
            }, m_listSkill);
            if (m_MoveEnd)
            {
                for (int i = 0; i < m_listSkill.Count; i++)
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_listSkill[i], param);
            }
            m_listSkill.Clear();

            if (aiData.Model == "res/Effect/jinbi")
            {
                Reset();
                m_MoveEnd = false;
            }
            return true;
        }

        protected void _InvokeEffect()
        {
            if (m_context == null) return;

            m_listTmp.Clear();
            // Targets are alive main-role actors whose bounds overlap this object's position.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (!actor.Alive.Value) return false;

                if (actor.staticData.RoleType != EACTORROLETYPE.EACTORRT_MAIN) return false;

                if (!xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, transform.position, this.colliderRaidus, this.colliderRaidus))
                {
                    return false;
                }
                return true;

            }, m_listTmp);

            SkillParam findParam = SkillParam.AutoCreate();
            findParam.raiser = m_context;
            findParam.loc = m_context.transform.position;
            findParam.Targetloc = findParam.loc;
            for (int i = 0; i < m_listTmp.Count; i++)
            {
                findParam.listTarget.Add(m_listTmp[i]);

                // In PVP the raiser becomes the actor just added, so with several targets the last
                // one ends up as raiser.
                if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
                {
                    findParam.raiser = m_listTmp[i];
                }

                // That model takes only the first matching actor.
                if (aiData.Model == "res/Effect/jinbi")
                {
                    break;
                }
            }

            m_listTmp.Clear();

            // Effects run only when at least one actor was found.
            if (findParam.listTarget.Count > 0)
            {
                _CmplEffect(findParam);
            }
            
        }
    }
}
