/*
 * Drives a hook launched from its owner (m_context). The tip, held in m_stt.des, travels along
 * mV_speed away from m_stt.src, latches onto a qualifying actor, and the object resets when the
 * tip comes back near src, the pull time runs out or the target dies. FixUpdate picks PVPFixUpdate
 * or PVEFixUpdate by combat model, and both share m_movestate, m_speed (negative while pulling
 * back) and m_CatchTime. In PVE the master detects the hit and calls invokeeffect. In PVP, hits
 * come from a local scan and from ELE_AIOBJECT_TARGET events handled by _OnAIObjectSyc, which
 * OnAddToSecne subscribes and Reset unsubscribes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using static xGameData.Charactor.CharactorDataDefine;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class HookAICharactor : AICharactor
    {
        protected DynamicCharactor        m_target;
        protected Transform              m_TargetTranform;
        protected Vector3                  m_lastPos = new Vector3();
        /// <summary>
        /// Holds the two hook endpoints: src is set at spawn and not changed afterwards in this
        /// class, while des is the moving tip.
        /// </summary>
        protected SrcToDesPostion          m_stt;
        /// <summary>
        /// Launch direction; the movement code normalizes it again before use, so only its
        /// direction matters.
        /// </summary>
        private Vector3                  mV_speed = Vector3.zero;
        protected Transform              trans;
        protected float                 m_MaxDistance;
        /// <summary>
        /// Signed tip speed: positive extends the tip along mV_speed, negative pulls it back toward
        /// src. Retract paths force it negative with Math.Abs(m_speed) * -1, while the PVE range
        /// check flips its sign.
        /// </summary>
        private float m_speed;
        /// <summary>
        /// Scratch buffer for actor queries, cleared before and after each scan so no actor
        /// references outlive a frame.
        /// </summary>
        private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();

        /// <summary>
        /// Set once invokeeffect has run, so hit effects fire at most once per launch; OnAddToSecne
        /// clears it.
        /// </summary>
        private bool m_Isinvoke = false;
        
        private int m_CollisionMask = -1;

        /// <summary>
        /// Hook phase: 0 extending, 1 holding a target (or, in PVE, pulling back after max range),
        /// -1 pulling back empty in PVP, 2 hit cancelled by a sync event. PVP scans for hits only
        /// in state 0; PVE skips scanning in state 1.
        /// </summary>
        private int m_movestate = 0;
        /// <summary>
        /// Time.time when the current pull began; PVP resets the object 0.5 s after it while in
        /// state 1.
        /// </summary>
        private float m_CatchTime = 0;

        /// <summary>
        /// Effect IDs fired on the hit, kept so Reset can strip buffs with those IDs from the
        /// target; once the list is cleared, no buff is removed.
        /// </summary>
        List<int> m_tempEffectList = new List<int>();

        public HookAICharactor() { }

        /// <summary>
        /// Clears references and buffers, then calls base.Dispose(false) so the base does not
        /// recycle; the instance goes back only to the HookAICharactor pool, and only when
        /// bShouldRecycle is set.
        /// </summary>
        public override void Dispose(bool bShouldRecycle)
        {
            m_target = null;
            m_TargetTranform = null;
            m_stt = null;
            trans = null;
            m_tempList.Clear();
            m_tempEffectList.Clear();

            base.Dispose(false);

            if (bShouldRecycle) TPoolClass<HookAICharactor>.Recycle(this);
        }

        /// <summary>
        /// Returns false unless the base accepts the parameters and paramter[0] is a
        /// SummonInstAIAddToSceneParam, whose skillParam supplies the raiser used for the default
        /// direction.
        /// </summary>
        public override bool OnAddToSecne(object[] paramter)
        {
            if (!base.OnAddToSecne(paramter))
                return false;

            if (paramter == null)
                return false;

            if (paramter.Length < 1)
                return false;

            SummonInstAIAddToSceneParam param = paramter[0] as SummonInstAIAddToSceneParam;
            if (param == null)
                return false;

            InitAIParam(param);
            m_param = param.skillParam;

            m_stt = transform.GetComponent<SrcToDesPostion>();

            AICharactorData sdata = staticData;
            if (m_context != null)
            {
                trans = m_context.findUserTransform(sdata.ObjectDummy);
                transform.position = trans.position;
            }
            m_speed = staticData.Speed;
            // Both ends start at the spawn point, so the tip distance begins at 0.
            m_stt.src = transform.position;
            m_stt.des = transform.position;

            m_MaxDistance = staticData.MaxDistance;
            // The raiser gives the default direction and rotation; when the owner is known, they
            // are replaced below.
            mV_speed = m_param.raiser.transform.forward;
            transform.rotation = m_param.raiser.transform.rotation;
            if (m_context != null)
            {
                Vector3 sss = m_context.transform.forward;
                // Non-dynamic owners aim with the Y Euler angle of Skilltransform alone, which
                // rotates world forward (0,0,1) around up; for example, a yaw of 90 gives
                // direction (1,0,0).
                if (m_context.AIType != EACTORAITYPE.EACTORAIT_DYNAMIC)
                {
                    sss = Quaternion.AngleAxis(m_context.Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0, 0, 1);
                }
                transform.rotation = Quaternion.LookRotation(sss);
                mV_speed = sss.normalized;
            }
            // Per-launch flags are cleared because the instance may come from the pool.
            m_Isinvoke = false;
            m_movestate = 0;
            this.m_CollisionMask = sdata.CollisionMask;
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);

            return true;
        }
        /**
       * @brief 帧更新
       */
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            // Chooses the update path from the current combat model each frame; neither path calls
            // base.FixUpdate.
            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                PVPFixUpdate(fElapseTime);
            }
            else
            {
                PVEFixUpdate(fElapseTime);
            }
        }

        /**
         * @brief 重置
         */
        public override void Reset()
        {
            // An invalid object returns here, so the listener removal below is also skipped.
            if (!CharactorHelper.IsValid(this)) return;

            //杀死目标也将BUFF 移除
            if (m_target != null && staticData.DestroySkillEffects.Count > 0 
                && TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVP)
            {
                // Outside PVP, a held target receives the DestroySkillEffects at the hook
                // position, sourced from the launching skill when m_param exists and from RoleID
                // otherwise.
                SkillParam param = SkillParam.AutoCreate();
                param.raiser      = m_context;
                param.loc         = transform.position;
                param.Targetloc   = transform.position;
                param.SkillSourceType = staticData.RoleID;
                if (m_param != null)
                {
                    param.SkillSourceType = m_param.SkillSourceType;
                    param.SkillIntanceID = m_param.SkillIntanceID;
                }
                if (m_target != null) param.listTarget.Add(m_target);

                if (param.listTarget.Count > 0)
                {
                    for (int i = 0; i < staticData.DestroySkillEffects.Count; i++)
                        TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(staticData.DestroySkillEffects[i], param);
                }

                // Removes buffs matching the hit effect IDs on the owner's behalf; this happens
                // only inside this block, so it needs a non-empty DestroySkillEffects.
                for (int i = 0; i < m_tempEffectList.Count; i++)
                {
                    if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasEffect(m_target.InstanceID, m_tempEffectList[i]))
                    {
                        TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(m_target.InstanceID, m_tempEffectList[i], m_context.InstanceID);
                    }
                }
            }

            TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _OnAIObjectSyc);
            m_target = null;
            m_stt = null;
            m_tempEffectList.Clear();
            base.Reset();
        }

        /// <summary>
        /// PVP frame: extends the tip, switches to pulling back at max range or on a hit, and
        /// resets when the tip returns within 3 units of src. A local hit records only the target's
        /// dummy transform; m_target comes from the sync event.
        /// </summary>
        private void PVPFixUpdate(float fElapseTime)
        {
            if (!CharactorHelper.IsValid(this)) return;

            if (State == EAIObjectState.EAIOS_FINISHED)
            {
                this.Reset();
                return;
            }

            if (null == m_stt)
            {
                this.Reset();
                return;
            }
            // Max range reached while extending means pulling back empty; with MaxDistance 10 and
            // the tip 10.2 from src, speed turns negative and the state becomes -1.
            if (m_MaxDistance < Vector3.Distance(m_stt.src, m_stt.des) && m_movestate == 0)
            {
                m_CatchTime = Time.time;
                m_speed = Math.Abs(m_speed) * -1;
                m_movestate = -1;
            }

            // A held target is dragged for at most 0.5 s before the object resets.
            if (m_movestate == 1 && Time.time - m_CatchTime > 0.5f)
            {
                Reset();
                return;
            }
            // In the retract state (-1), des moves back toward the source with the negated speed
            // until the return check ends the object.
            if (m_movestate != -1 && (m_TargetTranform != null || m_movestate == 1))
            {
                // While holding, the tip snaps to the target's dummy; in state 1 without a
                // transform, it keeps moving by speed.
                if (m_TargetTranform)
                {
                    m_stt.des = m_TargetTranform.position;
                }
                else
                {
                    m_stt.des += mV_speed.normalized * m_speed * fElapseTime;
                }
            }
            else
            {
                m_stt.des += mV_speed.normalized * m_speed * fElapseTime;
            }
            // State 0 is excluded because the tip starts at src and would otherwise reset on the
            // first frame.
            if (xGameObjectUtility.Vector3To2DistanceWithBound(m_stt.src, 0.0f, 0.0f, m_stt.des, 0.0f, 0.0f) < 3 && m_movestate != 0)
            {
                this.Reset();
                return;
            }
            if (m_movestate != 0) return;
            //pvp
            {
                m_tempList.Clear();

                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
                {
                    if (actor == null || m_context == null) return false;
                    if (!actor.Alive.Value) return false;

                    if (actor == m_context) return false;  //排除自己

                    return _checkCanHook(actor);

                }, m_tempList);
                for (int i = 0; i < m_tempList.Count; i++)
                {
                    var actor = m_tempList[i];
                    if (!CharactorHelper.IsValid(actor) || !CharactorHelper.IsValid(m_context)) continue;

                    bool bResult = false;
                    // An actor is skipped unless its EFSV_NO_CAN_HOOK state reads true.
                    m_tempList[i].GetState(EFormularStateVar.EFSV_NO_CAN_HOOK, out bResult);
                    if (!bResult) continue;

                    // The hit test uses XZ distance from the tip to the actor against Collsion;
                    // the first match in list order wins.
                    if (Vector2.Distance(new Vector2(m_stt.des.x, m_stt.des.z), new Vector2(actor.transform.position.x, actor.transform.position.z)) < staticData.Collsion)
                    {
                        m_movestate = 1;
                        m_speed = Math.Abs(m_speed) * -1;
                        m_TargetTranform = actor.findUserTransform(staticData.ObjectDummy);
                        break;
                    }
                }
                m_tempList.Clear();

            }
        }

        /// <summary>
        /// PVE frame: moves the tip and resets it within 2 units of src while pulling back or
        /// holding. On the master, it runs the hit scan that calls invokeeffect.
        /// </summary>
        private void PVEFixUpdate(float fElapseTime)
        {
            if (!CharactorHelper.IsValid(this)) return;

            if (State == EAIObjectState.EAIOS_FINISHED ) return;
            if (null == m_stt)
            {
                return;
            }
            // Past max range, the speed's sign flips to pull back, and state 1 stops further hit
            // scans below.
            if (m_MaxDistance < Vector3.Distance(m_stt.src, m_stt.des) && m_movestate != 1)
            {
                m_CatchTime = Time.time;
                m_movestate = 1;
                m_speed = m_speed * -1;
            }
            if (m_target == null)
            {
                m_stt.des += mV_speed.normalized * m_speed * fElapseTime;
            }
            else
            {
                // A dead target ends the hook at once; a live one drags the tip along with its
                // dummy transform.
                if (!m_target.Alive.Value)
                {
                    Reset();
                    return;
                }
                m_stt.des = m_TargetTranform.position;
            }
            // Near src, the object resets only when pulling back or holding, since the tip starts
            // at src in state 0.
            if (xGameObjectUtility.Vector3To2DistanceWithBound(m_stt.src, 0.0f, 0.0f, m_stt.des, 0.0f, 0.0f) < 2)
            {
                if (m_movestate == 1 || m_target != null)
                {
                    this.Reset();
                    return;
                }
            }

            if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                if (m_movestate == 1 && Time.time - m_CatchTime > 0.5f)
                {
                    Reset();
                    return;
                }
            }

            // Lifetime is counted down here, but this method never checks it.
            m_fLifeTime -= fElapseTime;
            
            // With a target held, the frame ends here; the object resets if effects were never
            // invoked (e.g. a target set by the sync event) or if the target died after the hit.
            if (m_target != null)
            {
                if (m_Isinvoke && !m_target.Alive.Value)
                {
                    Reset();
                }
                else if (!m_Isinvoke)
                {
                    this.Reset();
                }
                return;
            }

            if (m_Isinvoke)  //当已经攻击过  并且 目标死亡的时候 直接重置
            {
                Reset();
                return;
            }

            // 位置不变则消失
            if (Vector3.Distance(m_stt.des, m_lastPos) <= float.Epsilon && m_target != null)
            {
                Reset();
                return;
            }

            m_lastPos = m_stt.des;
            if (m_movestate == 1) return;   //!pvp
            // Non-master instances never scan, so they never call invokeeffect from here.
            if (!IsMaster) return;

            m_tempList.Clear();

            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) =>
            {
                if (actor == null || m_context == null) return false;
                if (!actor.Alive.Value) return false;

                if (actor == m_context) return false;  //排除自己

                return _checkCanHook(actor);

            }, m_tempList);
            for (int i = 0; i < m_tempList.Count; i++)
            {
                var actor = m_tempList[i];
                if (!CharactorHelper.IsValid(actor) || !CharactorHelper.IsValid(m_context)) continue;

                bool bResult = false;
                m_tempList[i].GetState(EFormularStateVar.EFSV_NO_CAN_HOOK, out bResult);
                if (!bResult) continue;

                // The first actor within Collsion on the XZ plane becomes the target, and
                // invokeeffect fires the hit effects.
                if (Vector2.Distance(new Vector2(m_stt.des.x, m_stt.des.z), new Vector2(actor.transform.position.x, actor.transform.position.z)) < staticData.Collsion)
                {
                    m_TargetTranform = actor.findUserTransform(staticData.ObjectDummy);
                    m_target = actor;
                    invokeeffect();
                    break;
                }
            }
            m_tempList.Clear();
        }

        /// <summary>
        /// Ignores events for another AI instance or raiser. State 1 releases through Reset, 0
        /// latches the named target and starts the pull, and 2 cancels the hit and pulls back
        /// empty.
        /// </summary>
        void _OnAIObjectSyc(object sender, EventArgs e)
        {
            AIObjectTargetEvent evt = e as AIObjectTargetEvent;
            if (evt.iAIRoleID != AIIntanceID) return;

            if (evt.iRaiserID != m_context.InstanceID) return;

            // Execution continues after Reset, but with state 1 neither branch below matches.
            if (evt.iAIState == 1) //解除
            {
                Reset();
            }

            DynamicCharactor actor = DynamicCharactorMgr.GetInstance().FindCharactor(evt.iTargetID);
            // State 0 is ignored when the target ID does not resolve to an actor.
            if (evt.iAIState == 0 && actor != null)
            {
                m_target = actor;
                m_TargetTranform = m_target.findUserTransform(staticData.ObjectDummy);

                m_CatchTime = Time.time;
                m_movestate = 1;
            }
            else if (evt.iAIState == 2)  //取消命中
            {
                m_movestate = 2;
                m_CatchTime = Time.time;
                m_speed = Math.Abs(m_speed) * -1;

                // With the list cleared, a later Reset removes no buffs for this hit.
                m_tempEffectList.Clear();
                this.m_TargetTranform = null;
            }
        }

        /// <summary>
        /// Accepts an actor only if it is not the owner, its role type passes m_CollisionMask, and
        /// it meets the CollidTeam rule: Enemy needs another team, TeamMate the same one, and any
        /// other value accepts both.
        /// </summary>
        bool _checkCanHook(DynamicCharactor actor)
        {
            if (actor == null || m_context == null) return false;
            if (actor.InstanceID == m_context.InstanceID) return false; //本身不能命中
            //角色类型
            if (!UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, m_CollisionMask)) return false;

            if (staticData.CollidTeam == AICharactorData.CollidTeamType.Enemy && actor.TeamID == m_context.TeamID) return false;
            if (staticData.CollidTeam == AICharactorData.CollidTeamType.TeamMate && actor.TeamID != m_context.TeamID) return false;

            return true;
        }

        void invokeeffect()
        {
            if (m_Isinvoke) return;

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = m_context;
            param.loc = m_stt.src;
            // Target location is one unit from src toward the tip: src (0,0,0) and des (10,0,0)
            // give (0,0,0) - (-1,0,0) = (1,0,0).
            param.Targetloc = m_stt.src - (m_stt.src - m_stt.des).normalized;
            param.AIObjectSycID = staticData.RoleID;
            if (m_param != null)
            {
                param.SkillSourceType = m_param.SkillSourceType;
                param.SkillIntanceID = m_param.SkillIntanceID;
            }
              
            if (CharactorHelper.IsValid(m_target)) 
            {
                param.Targetloc.y = m_target.transform.position.y;
                param.listTarget.Add(m_target);
            }

            // The owner switches its current enemy to this target when it has none, or when the
            // target is a main role different from the current enemy.
            if ((m_target.staticData.RoleType == EACTORROLETYPE.EACTORRT_MAIN && m_context.CurrentEnemy != null && m_context.CurrentEnemy.InstanceID != m_target.InstanceID) || m_context.CurrentEnemy == null)
            {
                m_context.ChangeCurrentEnemy(m_target);
            }

            // Every extra-data key counts as an effect ID, because the predicate accepts all, and
            // is kept for buff removal in Reset.
            staticData.GetKeyExtraDataByFun(delegate(int value) { return true; }, m_tempEffectList);

            bool bResult = false;
            for (int i = 0; i < m_tempEffectList.Count; i++)
            {
                if (!TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_tempEffectList[i], param))
                {
                    bResult = true;
                }
            }
            // If any invocation returns false, the object resets, and the lines below still run
            // afterwards.
            if (bResult)
            {
                Reset();
            }
            m_CatchTime = Time.time;
            m_movestate = 1;

            m_Isinvoke = true;
        }
    }
}
