/*
 * A scene object summoned for a caster (the context character), with a limited lifetime, start,
 * loop and end effects, optional fog-of-war vision, and skill effects fired when it expires. Init
 * binds the static data and game object and keeps the object hidden. OnAddToSecne orients it from
 * the caster, decides whether this client is master, starts the effects and arms the lifetime from
 * the static data. Update counts the lifetime down and calls Reset at zero; Reset gathers targets
 * by destroy range type, invokes the destroy effects, plays the end effect, raises a destroy event
 * and marks the object finished. Dispose returns most fields to their declared defaults.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameEngine;
using xGameEngine.Charactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using LevelUtility = selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameEngine.FX;
using selneRo.GameLogic.Others.SceneMgr;
using xGameUtility.Helper;
using xGameUtility;
using selneRo.AIObject.AICharactorController;
using xGameUtility.Unilua;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;


using xGameEngine.MemCache.GameObjectCachePool;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;
using EffectController = selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EffectController;
namespace selneRo.Project.Assets.Scripts.AIObject
{
    public class AICharactor:Charactor, IClear 
    {
        /// <summary>
        /// Single target used by the Solo destroy range. It is excluded from the SoloPriority
        /// search, and from the Circle search when UseNormalAttack is set.
        /// </summary>
        public TSimpleNotifier<DynamicCharactor> Target = new TSimpleNotifier<DynamicCharactor>(null);
        public TSimpleNotifier<int> CollidCount = new TSimpleNotifier<int>(0);
        /// <summary>
        /// Loaded from TargetMaxCounter when the object is added to the scene, and cleared by
        /// Dispose.
        /// </summary>
        public TSimpleNotifier<int> TargetCount = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> MoveStateID = new TSimpleNotifier<int>(0);

        public int AIIntanceID = 0;

        /// <summary>
        /// True when the caster is the main hero or the combat model is PVE. A master object is
        /// shown as soon as it is added, instead of waiting for Update's fog check.
        /// </summary>
        public bool IsMaster = false;

        /// <summary>
        /// The caster. OnAddToSecne fails unless it is valid, and Reset does nothing while it is
        /// null.
        /// </summary>
        protected DynamicCharactor m_context = null;

        /// <summary>
        /// Gates the end effect in Reset; Dispose sets it back to true.
        /// </summary>
        protected bool isEndFXPlay = true;
        /// <summary>
        /// Remaining lifetime in seconds, counted down by Update. The 5 here is only a default
        /// until OnAddToSecne loads LifeTime from the static data.
        /// </summary>
        protected float m_fLifeTime = 5.0f;
        protected float m_fLoopTime = 1.0f;

        protected FXActor m_loopFX = null;

        protected xGameLuaMgr m_luaState = null;

        protected float m_fMoveDistatance = 0f;
        
        /// <summary>
        /// Unit direction set by SetAIDir. Reset uses it to lay out the Ring and LINELIMIT
        /// rectangles.
        /// </summary>
        protected Vector3 m_aidir = Vector3.zero;

        /// <summary>
        /// Supplies the skill source type and instance id copied into the destroy-effect
        /// SkillParam. It is created lazily by SetSkillParamSkillID.
        /// </summary>
        protected SkillParam m_param = null;

        /// <summary>
        /// Reference counted through InitAIParam, and released in Reset or Dispose, whichever runs
        /// first.
        /// </summary>
        protected AIAddToSceneParam m_AIParam = null;

        /// <summary>
        /// Scratch list of effect ids for _CmplEffect, cleared before and after each use.
        /// </summary>
        List<int> m_list = new List<int>();

        /// <summary>
        /// Child transform named by SelfCollisionDummy, falling back to this transform. FixUpdate
        /// finishes the object while this is null, so OnAddToSecne must set it before fixed ticks.
        /// </summary>
        Transform m_CollisionDummytransform = null;

        protected float m_fPriorty = 0;

        /// <summary>
        /// True once this object reveals fog for a friendly, non-observer client. While it is true,
        /// IsInFog always reports false.
        /// </summary>
        protected bool IsOpenFog = false;

        /// <summary>
        /// Whether the game object has been switched on. It stops Update from reactivating the
        /// object and resetting its rotation every frame.
        /// </summary>
        protected bool m_ActiveFlag = false;

        /// <summary>
        /// Rotation captured in OnAddToSecne and reapplied when Update first activates the object.
        /// </summary>
        protected Quaternion m_Rotation = new Quaternion();

        protected GameObject mCricleObj = null;

        protected GameObject mRectObj = null;

        /// <summary>
        /// Characters hit so far, deduplicated by AddCollisionTarget. LINELIMIT uses the first one
        /// as its origin and removes all of them from the destroy targets.
        /// </summary>
        private List<DynamicCharactor> m_collisiontargetlist = new List<DynamicCharactor>();

        protected bool bShowAICollider = false;

        public AICharactor()
            : base()
        {
        }
        public AICharactor(AICharactorData staticData, GameObject gameObject)
        {
            this.Init(staticData, gameObject, null);
        }
        public AICharactorData staticData { get { return m_staticData as AICharactorData; } }
        /// <summary>
        /// setParam receives go as both of its object arguments. The object starts inactive on the
        /// Ignore_Physics layer and is shown later, either by OnAddToSecne for a master or by
        /// Update once it is out of fog. Scale multiplies the current local scale and the collider
        /// radius; for example, scale 2 turns a unit scale into 2. Dispose and Reset put localScale
        /// back to one, so a reused object does not compound the factor.
        /// </summary>
        public  virtual void Init(AICharactorData staticData, GameObject go, GameObjectCachPool gameObjectPool)
        {
            base.setParam(staticData, go, go, gameObjectPool);

            m_ActiveFlag = false;
            IsMaster = false;
            if (gameObject != null)
            {
                gameObject.SetActive(false);
                gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
            }
            AICharactorData aiCharactorData = staticData as AICharactorData;
            if (aiCharactorData != null)
            {
                EnableGravity(aiCharactorData.UseGravity);
                if(this.transform != null)
                {
                    this.transform.localScale = this.transform.localScale * aiCharactorData.Scale;
                    this.colliderRaidus *= aiCharactorData.Scale;
                }
            }
        }

        /// <summary>
        /// With LifeTime 2 and frames of 0.5 seconds, Reset runs on the fourth frame. Because Reset
        /// sets the state to finished first, the activation block below is then skipped.
        /// </summary>
        public override void Update(float fTime, float fElapseTime)
        {
            base.Update(fTime, fElapseTime);
            m_fLifeTime -= fElapseTime;
            if (m_fLifeTime <= 0)
            {
                this.Reset();

            }
            // Activation waits until the object is out of fog and not finished, and then happens
            // once because m_ActiveFlag stays true.
            if (null != transform && State != EAIObjectState.EAIOS_FINISHED && !IsInFog() && !m_ActiveFlag)
            {
                m_ActiveFlag = true;
                if (gameObject != null)
                {
                    gameObject.SetActive(true);
                    transform.rotation = m_Rotation;
                }
            }
        } 

        public override void FixUpdate(float fTime, float fElapseTime)
        {
            // The dummy is null until OnAddToSecne sets it and again after Dispose, so a fixed
            // tick in either window finishes the object.
            if (m_CollisionDummytransform == null)
            {
                State = EAIObjectState.EAIOS_FINISHED;
                return;
            }
        }

        public virtual T GetController<T>() where T : class, IController<AICharactor>
        {
            // The base returns null; subclasses that own controllers return them.
            return null;
        }

        public override bool OnAddToSecne(object[] paramters)
        {
            // Fails without AI static data or without a valid caster.
            AICharactorData aiCharactorData = this.staticData;
            if (aiCharactorData == null)
            {
                return false;
            }


            if (true == CharactorHelper.IsValid(this.GetContext()))
            {
                // Restrict uses only the yaw of the caster's skill transform, so the object faces
                // level along that heading. For example, euler angles (30, 90, 0) give the forward
                // vector (1, 0, 0).
                if (aiCharactorData.ObjectClass == AICharactorData.AiobjectType.Restrict)
                {
                    Vector3 forward = this.GetContext().transform.forward;
                    Vector3 euler = this.GetContext().Skilltransform.rotation.eulerAngles;
                    Vector3 temp = Quaternion.AngleAxis(euler.y, Vector3.up) * new Vector3(0, 0, 1);
                    transform.rotation = Quaternion.LookRotation(temp);
                    m_Rotation = transform.rotation;
                }
                else
                {
                    this.transform.rotation = this.GetContext().transform.rotation;
                    m_Rotation = this.GetContext().transform.rotation;
                    }
                int iMainID = TSingleton<LevelInfoManager>.GetInstance().GetMainHeroID();
                // Mastership comes from being the main hero's object, or from PVE, where every
                // object counts as master.
                if (m_context.InstanceID == iMainID || xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    IsMaster = true;
                }
            }
            else
            {
                return false;
              
            }


            // retFlag becomes false when there is no game object. The start and loop effects still
            // begin, but the method then returns false before the state, lifetime and targets are
            // set.
            bool retFlag = true;
            if (this.gameObject != null)
            {
                if(IsMaster == true)
                {
                    this.gameObject.SetActive(true);
                    m_ActiveFlag = true;
                }
            }
            else
            {
                retFlag = false;
            }
            this.transform.rotation = m_Rotation;

            IsOpenFog = false;

            
            if (aiCharactorData.StartFX != 0)
            {
                FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
                fxParam.targetTrans = this.transform;
                fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                fxParam.teamId = GetContext().TeamID;
                fxParam.skinId = GetContext().SkinID;

                float fxTime = 0.0f;
                FXActor loopFX =
                    TSingleton<FXController>.GetInstance().PlayEffect(
                    aiCharactorData.StartFX, fxParam, out fxTime);
                // When PlayEffect reports a time of -1, the start effect is removed at once
                // through RemoveLoopEffect.
                if (fxTime == -1)
                {
                    TSingleton<FXController>.GetInstance().RemoveLoopEffect(loopFX);
                }
            }

            if (aiCharactorData.LoopFX != 0)
            {
                FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
                fxParam.targetTrans = this.transform;
                fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                fxParam.teamId = GetContext().TeamID;
                fxParam.skinId = GetContext().SkinID;

                float fxTime = 0.0f;
                // The loop effect is kept in m_loopFX until Reset or Dispose removes it.
                m_loopFX =
                    TSingleton<FXController>.GetInstance().PlayEffect(
                    aiCharactorData.LoopFX, fxParam, out fxTime);;
            }

            if (retFlag == false)
            {
                return false;
            }

            // The state becomes active only here, so Reset and Update's activation treat an object
            // that failed to be added as never started.
            State = EAIObjectState.EAIOS_ACTIVE;

            m_fLifeTime = aiCharactorData.LifeTime;
            m_fLoopTime = aiCharactorData.LoopEffectTime;
            TargetCount.Value = aiCharactorData.TargetMaxCounter;
            m_collisiontargetlist.Clear();
            
            // Effects such as the destroy ranges measure from the dummy, so the fallback keeps
            // them anchored at the object itself.
            m_CollisionDummytransform = xGameObjectUtility.FindTransform(this.transform,aiCharactorData.SelfCollisionDummy);
            if (null == m_CollisionDummytransform)
            {
                m_CollisionDummytransform = this.transform;
            }


            if (staticData.IsOnShowMiniMap && m_context != null)
            {
                // The minimap event is raised only for observers or for the object's own team.
                if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode == true|| TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID == m_context.TeamID)
                {
                    TSingleton<LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(
                   LevelUtility.LevelEventDefine.ELE_AIOBJECT_SHOWINMAP, this, null);
                }
            }
           
            // Fog vision needs a positive FogRange, a friendly caster and fog of war turned on.
            if (staticData.FogRange > 0 && m_context != null &&LevelInfoManager.IsFriend(m_context.TeamID,TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID) == true&& TSingleton<LevelInfoManager>.GetInstance().FogOfWar == true)
            {
                // The fog client component is added and bound by name only once, so a reused game
                // object does not get duplicates.
                if ( this.gameObject.GetComponent("XDataXftFowClient") == null)
                {
                    gameObject.AddComponent("XDataXftFowClient");
                    SingletonMonoBehavior<CodeUpdateManager>.Instance.bind("XDataXftFowClient", gameObject);
                }
                EffectController.FogClientParam fog = new EffectController.FogClientParam();
                fog.Actor = null;
                fog.AIObjectId = AIIntanceID;
                fog.IgnoreHeight = true;
                if (LevelInfoManager.IsFriend(m_context.TeamID,TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID) == true)
                {
                    fog.Radius = (int)staticData.FogRange;
                    if (TSingleton<LevelInfoManager>.GetInstance().m_bObserverMode == false)
                    {
                        // Observers reveal fog but do not set IsOpenFog, so for them the object
                        // can still be hidden by IsInFog.
                        IsOpenFog = true;
                    }
                    // DontRequireReceiver means no error is raised if nothing on the object
                    // handles InitFog.
                    this.gameObject.SendMessage("InitFog", fog, SendMessageOptions.DontRequireReceiver);
                }
            }

            return true;
        }

        public override void OnRemoveFromScene(object[] paramters)
        {
          
        }

        /// <summary>
        /// Only equality is expressed: 0 for another AICharactor with the same InstanceID, and 1
        /// for everything else, including non-AICharactor objects.
        /// </summary>
        public override int CompareTo(object obj)
        {
            if (obj is AICharactor)
            {
                AICharactor aic = obj as AICharactor;
                if (aic.InstanceID == InstanceID)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            return 1;
        }

        /// <summary>
        /// Samples the scene fog priority at the ground position (x, z), and a value of 0.7 or
        /// below counts as fogged unless this object opens fog itself. Without a transform it
        /// returns false.
        /// </summary>
        public bool IsInFog()
        {
            if(null != transform)
            {

                return 
                    TSingleton<SceneMgr>.GetInstance().GetPriorityWithFog(new Vector2(transform.position.x, transform.position.z), null)<=0.7f
                    &&IsOpenFog==false;
            }
            return false;
        }

        /// <summary>
        /// Runs at most once per activation. It returns early while finished or without a caster,
        /// and ends by dropping the caster and setting the state to finished, so later calls do
        /// nothing.
        /// </summary>
        public override void Reset()
        {
            if (State == EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }
            if (m_context == null)
            {
                return;
            }

            if (m_loopFX != null)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_loopFX);
                m_loopFX = null;
            }
            if (null != gameObject)
            {
                gameObject.SetActive(false);
            }
            AICharactorData aiData = this.staticData;
            bool bNeedToEffects = true;

            // Destroy effects fire only in PVE, only with at least one DestroySkillEffect, and
            // only when a collision dummy exists.
            if (staticData.DestroySkillEffects.Count > 0 && null != CollisionDummytransform && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                //特效需要被触发
                SkillParam param = SkillParam.AutoCreate();
                param.raiser = this.GetContext();
                param.loc = this.transform.position;
                param.Targetloc = this.transform.position;
                param.AIObjectSycID = staticData.RoleID;
                // Carries the originating skill's ids so the invoked effects can be attributed to
                // it.
                if (m_param != null)
                {
                    param.SkillSourceType = m_param.SkillSourceType;
                    param.SkillIntanceID = m_param.SkillIntanceID;
                }
             
                //获取满足销毁前执行的特效条件的角色列表
                if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.Solo)
                {
                    // With no Target, Solo yields an empty list and no destroy effect is invoked.
                    if (Target.Value != null)
                    {
                        param.listTarget.Add(Target.Value);
                    }
                }
                else if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.Circle)
                {
                    param.listTarget.Clear();
                    //以调用GetActorByFilterFun接口，第一个参数是过滤函数，这个过滤函数创建的方法是使用lamda表达式，如同下面那样，返回true表示允许符合条件的角色加入param.ListTarget，符合加入param.listTarget中的条件自己填写
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                        delegate(DynamicCharactor actor)
                        {
                            if (aiData.UseNormalAttack && actor == Target.Value)
                            {
                                return false;
                            }

                            if (actor.Alive.Value == false)
                            {
                                return false;
                            }
                            // The distance accounts for both collider bounds, and the target's
                            // height is scaled by its combat scale.
                            float distance = xGameObjectUtility.Vector3To2DistanceWithBound(CollisionDummytransform.position, staticData.Collsion, colliderHigh, actor.transform.position, actor.colliderRaidus, actor.colliderHigh * actor.CombateData.Scale);
                            if (distance <= staticData.DestroyEffectRange)
                            {
                                return true;
                            }
                            return false;
                        }, param.listTarget);
                }
                else if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.Ring)
                {
                    // The segment is centred on the object and spans Collsion along m_aidir. For
                    // example, position (0,0,0), direction (0,0,1) and Collsion 4 give ends at z =
                    // -2 and z = 2, and DestroyEffectRange and Collsion are passed along as the
                    // other extents.
                    Vector3 temploc1 = this.transform.position + m_aidir * staticData.Collsion / 2;
                    Vector3 temploc2 = this.transform.position - m_aidir * staticData.Collsion / 2;
                    param.listTarget.Clear();
                    UseHeroSkillHelper.FindActorInRect(temploc2.x, temploc2.z, temploc1.x, temploc1.z, staticData.DestroyEffectRange, staticData.Collsion, param.listTarget);
                }
                else if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.SoloPriority)
                {
                    param.listTarget.Clear();
                    //以调用GetActorByFilterFun接口，第一个参数是过滤函数，这个过滤函数创建的方法是使用lamda表达式，如同下面那样，返回true表示允许符合条件的角色加入param.ListTarget，符合加入param.listTarget中的条件自己填写
                    DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                        delegate(DynamicCharactor actor)
                        {
                            if (actor == Target.Value)
                            {
                                return false;
                            }

                            if (actor.Alive.Value == false)
                            {
                                return false;
                            }

                            float distance = xGameObjectUtility.Vector3To2DistanceWithBound(CollisionDummytransform.position, staticData.Collsion, colliderHigh, actor.transform.position, actor.colliderRaidus, actor.colliderHigh * actor.CombateData.Scale);
                            if (distance <= staticData.DestroyEffectRange)
                            {
                                return true;
                            }
                            return false;
                        }, param.listTarget);
                    // Moves a random candidate to index 0, so the first effect target is not
                    // biased by the manager's order.
                    RandomFristParam(param.listTarget);
                }
                else if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.LINELIMIT)
                {
                    // The segment starts at the first collision target and runs DestroyEffectRange
                    // along m_aidir. Characters that were already hit are then removed from the
                    // result.
                    if (m_collisiontargetlist.Count > 0 && CharactorHelper.IsValid(m_collisiontargetlist[0]))
                    {
                        Vector3 temploc = m_collisiontargetlist[0].transform.position + m_aidir * staticData.DestroyEffectRange;

                        Vector3 temploc2 = m_collisiontargetlist[0].transform.position;
                        param.listTarget.Clear();

                        UseHeroSkillHelper.FindActorInRect(temploc2.x, temploc2.z, temploc.x, temploc.z, staticData.Collsion, staticData.DestroyEffectRange, param.listTarget);

                        for (int i = 0; i < m_collisiontargetlist.Count; i++)
                        {
                            if (param.listTarget.Contains(m_collisiontargetlist[i]))
                            {
                                param.listTarget.Remove(m_collisiontargetlist[i]);
                            }
                        }
                    }

                    // With no recorded hit, bNeedToEffects turns off, which also skips the scale
                    // reset and end effect below. Otherwise EffectAngle records the object's yaw
                    // and the caster is added as a target, so the list is never empty.
                    if (m_collisiontargetlist != null && m_collisiontargetlist.Count < 1)
                    {
                        bNeedToEffects = false;
                    }
                    else
                    {
                        param.EffectAngle = transform.rotation.eulerAngles.y;
                        param.listTarget.Add(param.raiser);
                    }
                }
                //调用特效执行器。。注意传入了SkillParam
                if (param.listTarget.Count > 0)
                {
                    // Every destroy effect receives the same SkillParam instance, in list order.
                    for (int i = 0; i < staticData.DestroySkillEffects.Count; i++)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(staticData.DestroySkillEffects[i], param);
                    }
                }
            }

            if (aiData != null)
            {
                if (bNeedToEffects)
                {
                    if (null != transform)
                    {
                        transform.localScale = Vector3.one;
                    }
                    // The end effect plays only when bNeedToEffects is set, EndFX is configured, a
                    // transform exists and isEndFXPlay is true.
                    if (aiData.EndFX != 0 && null != transform && isEndFXPlay)
                    {
                        FXParam fxParam = TPoolClass<FXParam>.AutoCreate();
                        fxParam.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
                        fxParam.targetTrans = this.transform;
                        if (GetContext() != null)
                        {
                            fxParam.teamId = GetContext().TeamID;
                            fxParam.skinId = GetContext().SkinID;
                        }

                        // fxTime is an out argument, so PlayEffect always overwrites the initial
                        // 1.
                        float fxTime = 1.0f;
                        FXActor loopFX =
                            TSingleton<FXController>.GetInstance().PlayEffect(
                            aiData.EndFX, fxParam, out fxTime);
                        if (loopFX != null)
                        {
                            if (staticData.DestroyRangeType == AICharactorData.DestroyEffectRangeType.LINELIMIT)
                            {
                                // For LINELIMIT the end effect is turned to match the object's
                                // facing.
                                loopFX.SetTransRotation(this.transform.rotation);
                            }
                            

                            if (fxTime == -1)
                            {
                                TSingleton<FXController>.GetInstance().RemoveLoopEffect(loopFX);
                            }
                        }
                    }
                }
            }
            LevelUtility.AIDestoryInfo ad = TEventArgs<LevelUtility.AIDestoryInfo>.AutoCreate();
            ad.AIRoleID = staticData.RoleID;
            // The destroy event is raised only when the caster has static data, and the attacker
            // fields are taken from the caster.
            if (m_context.staticData != null)
            {
                ad.iAttackID = m_context.InstanceID;
                ad.iAttackTeamID = m_context.TeamID;
                ad.eAttackerType = (int)m_context.staticData.RoleType;
                TSingleton<LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(LevelUtility.LevelEventDefine.ELE_AIOBJ_DESTORY, m_context, ad);
            }
            
            m_context = null;
            IsMaster = false;
            State = EAIObjectState.EAIOS_FINISHED;
            // The AI parameter is released here, so a later Dispose finds it null and does not
            // release it twice.
            if (m_AIParam != null)
            {
                m_AIParam.ReleaseRef(); 
                m_AIParam = null;
            }
			
        }

        public void SetSkillParamSkillID(int sourceskillID, int skillintanceID)
        {
            // The SkillParam is created on first use; later calls only overwrite the two ids.
            if (m_param == null)
            {
                m_param = SkillParam.AutoCreate();
            }
            m_param.SkillSourceType = sourceskillID;
            m_param.SkillIntanceID = skillintanceID;
        }

        /// <summary>
        /// Unlike Reset, this raises the minimap die event and fires no destroy or end effects. It
        /// clears notifiers, lists and counters back to their declared defaults before calling
        /// base.Dispose.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            if (m_loopFX != null)
            {
                TSingleton<FXController>.GetInstance().RemoveLoopEffect(m_loopFX);
                m_loopFX = null;
            }

            if (staticData.IsOnShowMiniMap == true)
            {
                TSingleton<LevelUtility.LevelEventManager>.GetInstance().RaiseEvent(
               LevelUtility.LevelEventDefine.ELE_AIOBJECT_DIE, this, null);
            }
            if (null != gameObject)
            {
                gameObject.SetActive(false);
                gameObject.transform.localScale = Vector3.one;
            }
            AIIntanceID = 0;
            IsMaster = false;
            TargetCount.Clear();
            MoveStateID.Clear();

            Target.Clear();
            CollidCount.Clear();
            m_context = null;
            State = EAIObjectState.EAIOS_FINISHED;
            isEndFXPlay = true;

            m_fLifeTime = 5.0f;
            m_fLoopTime = 1.0f;

            m_luaState = null;
            m_fMoveDistatance = 0f;
            m_list.Clear();
            m_collisiontargetlist.Clear();

            m_param = null;

            m_CollisionDummytransform = null;
            if (m_AIParam != null)
            {
                m_AIParam.ReleaseRef();
                m_AIParam = null;
            }
            m_fPriorty = 0f;
            IsOpenFog = false;
            m_ActiveFlag = false;
            base.Dispose(false);
        }
        
        public void Clear()
        {
        }

        public bool ActiveFlags
        {
            get { return m_ActiveFlag; }
            set { m_ActiveFlag = value; }
        }

        public xGameUtility.Unilua.xGameLuaMgr  LuaState
        {
            get 
            {
                return m_luaState;
            }
        }
        

        public float MoveDistance
        {
            get { return m_fMoveDistatance; }
            set { m_fMoveDistatance = value; }
        }

        
        /// <summary>
        /// Writing zero or less here makes the next Update call Reset.
        /// </summary>
        public float RemainLifeTime
        {
            get { return m_fLifeTime; }
            set { m_fLifeTime = value; }
        }

        public float LifeLoopTime
        {
            get { return m_fLoopTime; }
            set { m_fLoopTime = value; }
        }
        
        public Transform CollisionDummytransform
        {
            get { return m_CollisionDummytransform; }
            set { m_CollisionDummytransform = value; }
        }

        public EAIObjectState State { get; set; }

        /// <summary>
        /// Must be called before OnAddToSecne, which rejects an invalid caster.
        /// </summary>
        public void SetContext(DynamicCharactor context)
        {
            m_context = context;
        }

        public DynamicCharactor GetContext()
        {
            return m_context;
        }

        public void SetAIDir(Vector3 dir)
        {
            // Unity's normalized returns zero for a zero vector, so the Ring and LINELIMIT
            // segments then collapse to a point.
            m_aidir = dir.normalized;
        }

        public void AddCollisionTarget(DynamicCharactor ac)
        {
            // Ignores duplicates so each character appears once. The check is a linear scan of the
            // list.
            if (m_collisiontargetlist.Contains(ac))
            {
                return;
            }
            m_collisiontargetlist.Add(ac);
        }

        /// <summary>
        /// Random.Range with integers excludes the upper bound, so index lies in 0 to count-1. For
        /// example, count 3 with index 2 turns [a, b, c] into [c, b, a]. A single element stays in
        /// place, and an empty list returns at once.
        /// </summary>
        void RandomFristParam(List<DynamicCharactor> ListT)
        {
            int count = ListT.Count;
            int index = 0;
            DynamicCharactor dc = null;
            if (count < 1)
            {
                return;
            }
            index =  UnityEngine.Random.Range(0 , count);
            dc = ListT[index];
            ListT[index] = ListT[0];
            ListT[0] = dc;
        }

        /// <summary>
        /// Returns false when static data is missing or the caster is invalid, and true otherwise,
        /// including when param is null and nothing is done.
        /// </summary>
        protected virtual bool _CmplEffect(SkillParam param)
        {
            if (staticData == null)
            {
                return false;
            }
            if (false == CharactorHelper.IsValid(m_context))
            {
                return false;
            }
            AICharactorData aiData = this.staticData;
            if (aiData == null)
                return false;
            if (param != null)
            {
                if (aiData.UseNormalAttack)
                {//如果攻击类型是普通攻击，则会调用普通攻击计算，而不进行遍历

                    //个人PVP模式下，自己释放的特效，不进行伤害是否允许的检测
                    if (IsMaster && param.raiser != null
                        && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP
                        && (param.raiser.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.Hero
                        || param.raiser.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.MajorPlayer))
                    {
                        return true;
                    }

                    // This branch expects param.listTarget to hold at least one entry, and damage
                    // is requested only for the first target.
                    DynamicCharactor dyActor = param.listTarget[0] as DynamicCharactor;
                    if (dyActor != null && dyActor.staticData != null)
                    {
                        LevelUtility.DamageInfo info = TEventArgs<LevelUtility.DamageInfo>.AutoCreate();
                        info.iAttackID = m_context.InstanceID;
                        info.iAttackTeamID = m_context.TeamID;
                        info.eAttackerType = (int)m_context.staticData.RoleType;
                        info.iDefencerID = dyActor.InstanceID;
                        info.iDefencerTeamID = dyActor.TeamID;
                        info.eDefencerType = (int)dyActor.staticData.RoleType;
                        info.eSourceIDType = LevelUtility.EDamageType.AD_DAMAGE;
                        TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
                    }
                }
                else
                {
                    m_list.Clear();
                    // The filter accepts every key, so every extra-data key is invoked as an
                    // effect id, in order.
                    aiData.GetKeyExtraDataByFun(
                    delegate(int value)
                    {
                        return true;
                    }, m_list);

                    for (int i = 0; i < m_list.Count; i++)
                    {
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_list[i], param);
                    }
                    m_list.Clear();
                }
            }
			                    
            return true;
        }

        /// <summary>
        /// Uses the same release-then-add swap as the controller's parameter, so a reused object
        /// never keeps a stale reference.
        /// </summary>
        protected void InitAIParam(AIAddToSceneParam _param)
        {
            if(m_AIParam != null)
            {
                m_AIParam.ReleaseRef();
            }
            m_AIParam = _param;
            if (m_AIParam != null)
            {
                m_AIParam.AddRef();
            }
        }

    }
}
