/*
 * Runs a stationary summoned object that, after a short visible phase, hides from enemies and
 * shows only as a green outline to the local player's team. With IsForever, it repeats this cycle.
 * It spawns at a walkable point chosen by the birth model and stores both original and outline
 * materials for each renderer. In PVE combat it checks nearby enemies each tick, and one within
 * 0.5 units sets off all its skill effects and resets it. In other modes, a matching
 * ELE_AIOBJECT_TARGET event resets it instead. OnAddToSecne registers that event listener and
 * Reset removes it.
 */
namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    using System;
    using System.Collections.Generic;

    using UnityEngine;

    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.Helper;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
    using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;

    using xGameData.Charactor;
    using xGameData.Charactor.ConcreteCharactor;
    using xGameData.Charactor.ConcreteCharactor.AICharactor;
    using xGameData.SkillEffect;

    using xGameEngine.Charactor;
    using xGameEngine.MemCache.GameObjectCachePool;

    using xGameUtility;
    using xGameUtility.Helper;
    
    class TimMushroomAICharactorPool : TPoolClass<TimMushroomAICharactor>
    {
        /// <summary>
        /// Takes an instance from the TPoolClass pool and runs Init on it before returning it.
        /// </summary>
        public static TimMushroomAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
        {
            TimMushroomAICharactor instance = TPoolClass<TimMushroomAICharactor>.AutoCreate();
            instance.Init(staticData, gameObject, gameObjectPool);
            return instance;
        }
    }

    class TimMushroomAICharactor : AICharactor
    {
        /// <summary>
        /// Normal shows the original materials; TeamUnVisible uses the outline material in green;
        /// EnmyUnVisible disables rendering; Damage enables rendering with a red outline.
        /// </summary>
        enum RenderMode
        {
            Normal,
            TeamUnVisible,
            EnmyUnVisible,
            Damage,
        }

        /// <summary>
        /// The scratch lists are cleared, not nulled, so a pooled instance can reuse them.
        /// base.Dispose is told not to recycle, so this instance is recycled only here, when
        /// bShouldRecycle is set.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            //引用需要释放
            m_renders = null;
            m_ghostMats = null;
            m_orgMats = null;
            m_traceRelease = null;
            m_skillParam = null;
            m_list.Clear();
            m_listTmp.Clear();
            base.Dispose(false);
            if (bShouldRecycle)
            {
                TPoolClass<TimMushroomAICharactor>.Recycle(this);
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

            // Only a SummonInstAIAddToSceneParam in the first slot is accepted; any other type
            // fails here.
            SummonInstAIAddToSceneParam param = paramter[0] as SummonInstAIAddToSceneParam;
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
            IsForever = param.IsForever;
            // LifeTime arrives in milliseconds. For example, 5000 gives 5 seconds, which makes
            // m_ToTal 6. The countdown then starts at 6, so the first UNVISIBLETIME second is the
            // visible phase. A LifeTime of 0 leaves m_Visible false and turns off the whole
            // visibility cycle.
            m_CDLookTime = (float)param.LifeTime / 1000.0f;
            if (m_CDLookTime > 0)
            {
                m_Visible = true;
            }
            m_ToTal = m_CDLookTime + UNVISIBLETIME;
            m_CDLookTime = m_ToTal;
            AICharactorData staticData = this.staticData;
            if (null != m_context)
            {
                m_traceRelease = m_skillParam.raiser.findUserTransform(staticData.ObjectDummy);
                // 召唤
                if (staticData.BrithModel == AICharactorData.WhereBrithModel.EWBM_SUMMON)
                {
                    // Spawn point is one unit ahead of the skill location along the context's
                    // forward, passed through CanWalkDest with the context position.
                    transform.position = CharactorHelper.CanWalkDest(m_skillParam.loc + m_context.transform.forward,
                                                                         m_context.transform.position, 10.0f, true);
                }
                else
                if (staticData.BrithModel == AICharactorData.WhereBrithModel.EWBM_RAISER)
                {
                    transform.position = CharactorHelper.CanWalkDest(m_skillParam.raiser.Skilltransform.position,
                                                                         m_context.transform.position, 10.0f, true);
                }

                else if (staticData.BrithModel == AICharactorData.WhereBrithModel.EWBM_TARGETPOSITION)
                {
                    transform.position = CharactorHelper.CanWalkDest(m_skillParam.Targetloc, m_context.transform.position,
                                                                     10.0f, true);
                }
            }
            
            m_lastPos = transform.position;
            m_fMaxDistance = staticData.MaxDistance;
            m_fLifeTime = staticData.LifeTime;
            transform.gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");

            m_EffectStart = false;
            
            // The object faces the same way as the raiser's dummy transform.
            transform.forward = m_traceRelease.forward;
           
            //保存材质方便修改
            m_renders = transform.GetComponentsInChildren<MeshRenderer>(true);
            // MeshRenderers are preferred, including inactive ones; SkinnedMeshRenderers are used
            // only when there are none.
            if (m_renders.Length == 0)
            {
                m_renders = transform.GetComponentsInChildren<SkinnedMeshRenderer>(true);
            }
            _EnableRender(true);
            if (m_renders.Length > 0)
            {
                // m_orgMats and m_ghostMats run parallel to m_renders, index for index, and
                // _SetRenderMode relies on that.
                m_orgMats = new Material[m_renders.Length];
                m_ghostMats = new Material[m_renders.Length];
                for (int i = 0; i < m_renders.Length; i++)
                {
                    AddMaterial cc = m_renders[i].gameObject.GetComponent<AddMaterial>();
                    if (null != cc)
                    {
                        // An AddMaterial component on the renderer's object supplies the original
                        // material; otherwise the renderer's own material is used.
                        m_orgMats[i] = cc.mMat;
                        m_ghostMats[i] = new Material(m_orgMats[i]);
                        m_ghostMats[i].shader = Shader.Find("Toon/Lighted Outline");
                        m_ghostMats[i].SetColor("_Color", Color.white);
                    }
                    else
                    {
                        m_orgMats[i] = m_renders[i].material;
                        m_ghostMats[i] = new Material(m_orgMats[i]);
                        m_ghostMats[i].shader = Shader.Find("Toon/Lighted Outline");
                        m_ghostMats[i].SetColor("_Color", Color.white);
                    }
                }
            }
            // Paired with RemoveEventListener in Reset, so each add to the scene registers one
            // listener.
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            return true;
        }
        public override void Reset()
        {
            if (null!=m_skillParam)
            {
                SetSkillParamSkillID(m_skillParam.SkillSourceType, m_skillParam.SkillIntanceID);
            }
            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            m_skillParam = null;
            base.Reset();
        }
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            if (State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }
            // FixUpdate first checks the lifetime, then holds the object still, then updates the
            // visibility cycle, and runs target checks only in PVE combat.
            base.FixUpdate(fTime, fElapseTime);
            m_fMaxDistance -= Vector3.Distance(m_lastPos, transform.position);
            m_lastPos = transform.position;
            if (m_fLifeTime <= 0)
            {
                //主动隐藏会导致单位保持隐藏状态
                isEndFXPlay = false;
                Reset();
                return;
            }
            if (!m_EffectStart)
            {
                SetVelocity(Vector3.zero);
            }

            // With m_ToTal 6, values above 5 (the first second) show Normal and values from 5 down
            // to 0 show the hidden mode. At 0 or below it shows Normal. The next tick then reloads
            // 6 if IsForever, and otherwise stays Normal.
            if (m_Visible)
            {
                if (m_CDLookTime > 0)
                {
                    m_CDLookTime -= fElapseTime;
                }
                else if (IsForever)
                {
                    m_CDLookTime = m_ToTal;
                }
                if (m_CDLookTime > m_ToTal - UNVISIBLETIME || m_CDLookTime <= 0)
                {
                    _SetRenderMode(RenderMode.Normal);
                    //根据角色队伍设置颜色显示隐身
                }
                else
                {
                    
                        // Whether the hidden phase shows the outline or nothing depends on whether
                        // the context's team is friendly to the local player's team.
                        if (LevelInfoManager.IsFriend(m_context.TeamID, LevelInfoManager.GetInstance().CurrentTeamID))
                        {
                            _SetRenderMode(RenderMode.TeamUnVisible);
                        }
                        else
                            _SetRenderMode(RenderMode.EnmyUnVisible);
                }
                

            }
            // Only PVE combat detects targets here; in other combat models the object ends through
            // the event handler or its lifetime.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                PVEFixUpdate();
            }

        }

        /// <summary>
        /// 单机运行fps
        /// </summary>
        protected void PVEFixUpdate()
        {

            bool isHaveTarget = false;
            m_skillParam.listTarget.Clear();

            m_listTmp.Clear();
            // Keeps living, valid actors on a team other than the context's whose role type
            // matches staticData.CollisionMask.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (CharactorHelper.IsValid(actor) == false || CharactorHelper.IsValid(m_context) == false) return false;
                if (!actor.Alive.Value) return false;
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
                                                              m_listTmp);
            for (int i = 0; i < m_listTmp.Count; i++)
            {
                DynamicCharactor target = m_listTmp[i];
                if (CharactorHelper.IsValid(target) == false || CharactorHelper.IsValid(m_context) == false) continue;
                bool skillOut = false;
                // Only actors for which GetState(3025) reports true can be hit.
                m_listTmp[i].GetState(3025, out skillOut);
                if (!skillOut) continue;
                // A target within 0.5 units, measured between bounds, is a trigger hit. Targets
                // within staticData.Collsion are also added but do not trigger on their own. For
                // example, with Collsion 3, targets at 0.4 and 2.0 are both hit, while a lone
                // target at 2.0 triggers nothing.
                if (xGameObjectUtility.DistanceWithBound(target.transform.position, target.colliderRaidus, CollisionDummytransform.position,
                         base.colliderRaidus) < 0.5f && !m_skillParam.listTarget.Contains(target)) //碰撞范围
                {
                    m_skillParam.listTarget.Add(target);
                    isHaveTarget = true;
                }
                if (xGameObjectUtility.DistanceWithBound(target.transform.position, target.colliderRaidus, CollisionDummytransform.position,
                         base.colliderRaidus) < staticData.Collsion && !m_skillParam.listTarget.Contains(target))
                {
                    m_skillParam.listTarget.Add(target);
                }
                
            }
            m_listTmp.Clear();
            if (isHaveTarget)
            {
                _CmplEffect(m_skillParam);
                isHaveTarget = false;
            }
           
        }
        /// <summary>
        /// Invokes every effect id that has data, using m_skillParam and not param, then resets, so
        /// the object fires only once.
        /// </summary>
        protected override bool _CmplEffect(SkillParam param)
        {
            m_list.Clear();
            staticData.GetKeyExtraDataByFun((value) => { return true; }, m_list);

            for (int i = 0; i < m_list.Count; i++)
            {
                SkillEffectData data = null;
                if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_list[i], out data) && (null != data))
                {
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_list[i], m_skillParam);
                }
            }
            m_list.Clear();
            Reset();
            return true;
        }
 

        /// <summary>
        /// Resets only on an AIObjectTargetEvent with iAIState 1 whose iAIRoleID matches this
        /// instance's AIIntanceID.
        /// </summary>
        void _OnAIObjectSyc(System.Object sender, EventArgs e)
        {
            if (State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }
            AIObjectTargetEvent evt = e as AIObjectTargetEvent;
            if (null == evt)
            {
                return;
            }

            if (evt.iAIState != 1)
            {
                return;
            }

            if (evt.iAIRoleID != AIIntanceID)
                return;
            Reset();
        }
        private void _SetRenderMode(RenderMode mode)
        {
            if (null == m_renders)
            {
                return;
            }
            // Skipping an unchanged mode keeps the per-tick calls from reassigning materials.
            // Because m_curRenderMode starts as Normal, the first Normal request does nothing.
            if (m_curRenderMode == mode)
            {
                return;
            }
            m_curRenderMode = mode;
            if (mode == RenderMode.Normal)
            {
                _EnableRender(true);
                for (int i = 0; i < m_renders.Length; i++)
                {
                    m_renders[i].material = m_orgMats[i];
                }
            }
            else if (mode == RenderMode.TeamUnVisible)
            {
                for (int i = 0; i < m_renders.Length; i++)
                {
                    
                    // The outline colour is set on the shared outline materials, so Damage and
                    // TeamUnVisible overwrite each other's colour.
                    m_ghostMats[i].SetColor("_OutlineColor", Color.green);
                    m_renders[i].material = m_ghostMats[i];
                }
            }
            else if (mode == RenderMode.EnmyUnVisible)
            {
                _EnableRender(false);
            }
            else if (mode == RenderMode.Damage)
            {
                _EnableRender(true);
                for (int i = 0; i < m_renders.Length; i++)
                {
                    m_ghostMats[i].SetColor("_OutlineColor", m_clrDamage);
                    m_renders[i].material = m_ghostMats[i];
                }
            }
        }

        /// <summary>
        /// Switches both the cached renderers and every Renderer under each object that
        /// ImplGameObjectFunction passes to the callback.
        /// </summary>
        private void _EnableRender(bool bEnable)
        {
            if (null == m_renders)
            {
                return;
            }
            for (int i = 0; i < m_renders.Length; i++)
            {
                m_renders[i].enabled = bEnable;
            }

            this.ImplGameObjectFunction((gameObject) =>
            {
                Renderer[] render = gameObject.GetComponentsInChildren<Renderer>();
                for(int i=0; i<render.Length; i++)
                {
                    render[i].enabled = bEnable;
                }
            });
        }

        Color m_clrDamage = Color.red;
        Renderer[] m_renders;
        Material[] m_ghostMats;
        Material[] m_orgMats;
        Vector3 m_lastPos = new Vector3();
        float m_fMaxDistance = 100.0f;

        /// <summary>
        /// Length of one visibility cycle in seconds: LifeTime plus UNVISIBLETIME.
        /// </summary>
        float m_ToTal = 1.0f;

        /// <summary>
        /// Visibility countdown; OnAddToSecne sets it to m_ToTal.
        /// </summary>
        float m_CDLookTime = 6.0f;

        private float UNVISIBLETIME = 1.0f; //无法查看的时间
        private bool IsForever = true;
        RenderMode m_curRenderMode = RenderMode.Normal;
        /// <summary>
        /// Set only when LifeTime is positive; while false, FixUpdate never changes the render
        /// mode.
        /// </summary>
        bool m_Visible = false;

        Transform m_traceRelease;
        SkillParam m_skillParam;
        bool m_EffectStart;

        List<int> m_list = new List<int>();
        List<DynamicCharactor> m_listTmp = new List<DynamicCharactor>();
    }
}
