/*
 * Drives a summoned skill object that flies straight along a fixed heading, gathers enemy targets
 * near its collision dummy each tick and fires its skill effects on them. OnAddToSecne sets the
 * start position, heading, distance budget and lifetime. FixUpdate moves the object, spends both
 * budgets and rebuilds the target list, then calls _CmplEffect once targets exist or a single step
 * is long. When either budget runs out, or a one-hit team invoke succeeds, movement stops. A 0.1
 * second pause follows, then Reset.
 */
namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    using UnityEngine;
    using xGameEngine.Charactor;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using xGameData.Charactor.ConcreteCharactor.AICharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using System.Collections.Generic;
    using xGameEngine.MemCache.GameObjectCachePool;
    using xGameData.Charactor;
    using xGameData.Charactor.ConcreteCharactor;
    using xGameData.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using System;
    using xGameUtility;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
    using xGameUtility.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;

    class SkillAIObject : AICharactor
    {
        protected SkillAIObject()
        {

        }
        /// <summary>
        /// Keeps the team id; _CmplEffect later passes it to TeamInvokeEffect when the summon
        /// belongs to a group.
        /// </summary>
        public SkillAIObject(AICharactorData staticData, GameObject gameObject, int teamid)
            : base(staticData, gameObject)
        {
            m_team = teamid;
        }

        public override bool OnAddToSecne(System.Object[] paramter)
        {
            // The base class must accept the parameters first; the checks below return false only
            // after base setup has already run.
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

            // Only a SummonInstAIAddToSceneParam in the first slot is accepted; any other type
            // fails here.
            SummonInstAIAddToSceneParam param = paramter[0] as SummonInstAIAddToSceneParam;
            if (null == param)
            {
                return false;
            }

            InitAIParam(param);
            // Both fields get the same SkillParam reference, so a target list cleared or filled
            // through one is the same list seen through the other.
            m_skillParam = param.skillParam;
            m_skillParams = param.skillParam;
            m_angle = param.Angle;
            m_teamNum = param.GroupMemberCount;
            // A fresh pooled SkillParam; after a successful team invoke it collects a copy of the
            // hit targets.
            m_param = SkillParam.AutoCreate();
            // InitAIParam and the fields above are already set when this returns false for a
            // missing skill parameter.
            if (null == m_skillParam)
            {
                return false;
            }
            AICharactorData staticData = this.staticData;
            m_Speed = staticData.Speed;
            
            
            if (null != m_context)
            {
                // With a context, the object starts at the raiser's dummy transform named by
                // staticData.ObjectDummy.
                m_traceRelease = m_skillParam.raiser.findUserTransform(staticData.ObjectDummy);
                transform.position = m_traceRelease.position;
            }

            m_lastPos = transform.position;
            m_fMaxDistance = staticData.MaxDistance;
            m_fLifeTime = staticData.LifeTime;
            transform.gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
            // mV_speed is a unit direction, not a speed; FixUpdate scales it by m_Speed and the
            // elapsed time.
            mV_speed = m_skillParam.raiser.transform.forward;
            m_EffectStart = false;
            m_pausetime = 0.1f;
            transform.rotation = m_skillParam.raiser.transform.rotation;
            if (null != m_context)
            {
                Vector3 forward = m_context.transform.forward;
                // A RemoteHero keeps its own forward, while other context types take only the yaw
                // of Skilltransform, dropping any pitch or roll.
                if (m_context.AIType != CharactorDataDefine.EACTORAITYPE.RemoteHero)
                    forward = Quaternion.AngleAxis(m_context.Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0, 0, 1);
                transform.rotation = Quaternion.LookRotation(forward);
                mV_speed = forward.normalized;
            }
            return true;
        }
        public override void Reset()
        {
            // The skill id is written back while m_skillParam is still set; both references are
            // cleared after base.Reset.
            if (null != m_skillParam)
            {
                SetSkillParamSkillID(m_skillParam.SkillSourceType, m_skillParam.SkillIntanceID);
            }
            base.Reset();
            m_skillParam = null;
            m_skillParams = null;
            
        }
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            if (State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }

            base.FixUpdate(fTime, fElapseTime);
            // The distance budget shrinks by the distance actually travelled since the last tick,
            // so pushes from outside this class count too.
            m_fMaxDistance -= Vector3.Distance(m_lastPos, transform.position);
            m_lastPos = transform.position;
            m_fLifeTime -= fElapseTime;

            // Either budget running out stops movement and starts the pause countdown below;
            // target gathering goes on until the pause ends.
            if (m_fMaxDistance <= 0 || m_fLifeTime <= 0)
            {
                m_EffectStart = true;
                SetVelocity(Vector3.zero);
            }

            Vector3 newPostion = Vector3.zero;

            // The heading is mV_speed turned by m_angle degrees about the up axis, for example 30
            // turns it 30 degrees. mV_speed itself is not changed, so the turn is a fixed offset,
            // not a spin.
            if (m_angle != 0)
            {
               
                newPostion = Quaternion.AngleAxis(m_angle ,Vector3.up) * mV_speed;
                if (null != transform)
                {
                    transform.rotation = Quaternion.LookRotation(newPostion.normalized);
                }

            }
            else
            {
                newPostion = mV_speed;
            }

            newPostion.Normalize();
           
            if (!m_EffectStart)
            {
                Move(newPostion * m_Speed * fElapseTime);
            }
            
            if (m_EffectStart)
            {
                m_pausetime -= fElapseTime;
            }
            // With 0.04 second ticks the pause goes 0.06, 0.02, then -0.02, so Reset runs on the
            // third tick after the stop. The return is needed because Reset nulls m_skillParam,
            // which the next line dereferences.
            if (m_pausetime < 0)
            {
                Reset();
                return;
            }

            m_skillParam.listTarget.Clear();
            m_skillParams.listTarget.Clear();

            m_tempList.Clear();
            // Keeps living actors on a team other than the context's whose role type matches
            // staticData.CollisionMask; nothing is kept when the context is null.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
                                                                      {
                                                                          if (null == actor || null == m_context)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (!actor.Alive.Value)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (actor.TeamID == m_context.TeamID)
                                                                          {
                                                                              return false;
                                                                          }
                                                                          if (selneRo.Project.Assets.Scripts.GameLogic.Skill.UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, staticData.CollisionMask))
                                                                          {
                                                                              return true;
                                                                          }
                                                                          return false;
                                                                      },
                                                                      m_tempList);
            for (int i = 0; i < m_tempList.Count; i++)
            {
                DynamicCharactor target = m_tempList[i];
                if (null == target || null == m_context)
                {
                    continue;
                }

                // A target counts when it is within staticData.Collsion plus COLIDER of the
                // collision dummy, with the target's collider radius passed as the bound on both
                // sides. The Contains check keeps duplicates out.
                if (xGameObjectUtility.DistanceInScopeWithBound(target.transform.position, target.colliderRaidus, 
                    CollisionDummytransform.position, target.colliderRaidus, 
                    staticData.Collsion + COLIDER)
                    && !m_skillParams.listTarget.Contains(target))
                {
                    m_skillParams.listTarget.Add(target);
                }
            }
            m_tempList.Clear();

            // A long step fires effects every tick even with an empty target list. For example,
            // Speed 30 with 0.05 second ticks gives 1.5, which is enough.
            if (fElapseTime * m_Speed >= 1.5f)
            {
                _CmplEffect(m_skillParam);
            }

            else if (m_skillParams.listTarget.Count > 0)
            {
                _CmplEffect(m_skillParam);
            }
                    

        }
        /// <summary>
        /// Reads every effect id from the static data's extra keys and invokes each known one.
        /// One-target effects fire at most once. For a group summon, a team invoke that succeeds
        /// ends the loop. Without a group, each effect is invoked on the full target list.
        /// </summary>
        protected override bool _CmplEffect(SkillParam param)
        {
            staticData.GetKeyExtraDataByFun((value) => { return true; }, m_tempEffectList);

            for (int i = 0; i < m_tempEffectList.Count; i++)
            {
                SkillEffectData data = null;
                if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_tempEffectList[i], out data) && (null != data))
                {
                    if (data.BuffType == SkillEffectDataDefine.EBuffEffectType.EBET_EFFECT_ONE)
                    {
                        // Min(count, 1) is 0 with no targets and 1 otherwise, so the effect fires
                        // once or not at all.
                        int invokeCount = Mathf.Min(param.listTarget.Count, 1);
                        for (int j = 0; j < invokeCount; j++)
                        {
                            TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_tempEffectList[i], param);
                        }
                        continue;
                    }
                    // A successful team invoke is handled on the first effect id that reaches it,
                    // and the break skips any remaining ids.
                    if (m_teamNum != 0 && TSingleton<SkillEffectInvoker>.GetInstance().TeamInvokeEffect(m_team, m_tempEffectList, m_skillParams))
                    {
                        // A one-collision object stops on this hit and enters the pause countdown
                        // in FixUpdate.
                        if (staticData.MaxCollisionCount == 1)
                        {
                            m_EffectStart = true;
                        }
                        if (null != m_param)
                        {
                            // Adds to m_param without clearing it first, so its list grows across
                            // successful invokes until the object is reset.
                            for (int y = 0; y < m_skillParam.listTarget.Count; y++)
                            {
                                m_param.listTarget.Add(m_skillParam.listTarget[y]);
                            }
                        }
                        break;
                    }
                    if (m_teamNum == 0)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_tempEffectList[i], m_skillParams);
                    }
                }
            }
            // Emptied after each call so the next GetKeyExtraDataByFun starts from an empty list.
            m_tempEffectList.Clear();
            return true;
        }
        Vector3 m_lastPos = new Vector3();
        /// <summary>
        /// Remaining travel distance; OnAddToSecne overwrites it with staticData.MaxDistance.
        /// </summary>
        float m_fMaxDistance = 100.0f;
        float m_Speed = 1.0f;
        Vector3 mV_speed = Vector3.zero;
        float m_pausetime = 0.1f;
        /// <summary>
        /// Extra range added to staticData.Collsion in the per-tick target check.
        /// </summary>
        float COLIDER = 1f;

        Transform m_traceRelease;
        SkillParam m_skillParam;
        SkillParam m_skillParams;
        /// <summary>
        /// Heading offset in degrees applied each tick to mV_speed.
        /// </summary>
        int m_angle;
        int m_team;
        /// <summary>
        /// Group member count from the add parameter; zero selects per-effect invokes instead of
        /// the team invoke.
        /// </summary>
        int m_teamNum;
        /// <summary>
        /// Once true, movement stops and the pause countdown runs.
        /// </summary>
        bool m_EffectStart;

        /// <summary>
        /// Reused scratch list for the actor filter; it is cleared before and after each use.
        /// </summary>
        List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();
        List<int> m_tempEffectList = new List<int>();
    }
}
