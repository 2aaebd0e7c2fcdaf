/*
 * Drives a flying AI object that leaves its raiser, locks onto a target, applies skill effects on
 * contact and then hops to further targets. OnAddToSecne reads the parameters, aims the object and
 * subscribes _ChangeTarget to level target events. FixUpdate flies straight until a target exists
 * or the fly distance runs out, then hands off to PveFixUpdate or PvpFixUpdate. In PVE,
 * _SelectTarget picks targets locally; in PVP it returns at once and targets arrive only through
 * _ChangeTarget. Each arrival runs _SetState, which applies effects through _CmplEffect, picks the
 * next target and sets up a short overshoot-and-turn before the next chase.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Buff;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using static xGameData.Charactor.CharactorDataDefine;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
    class DamageLUATransmitAICharactor : AICharactor
    {
        /// <summary>
        /// In PVP, true makes the next arrival keep its velocity instead of zeroing it;
        /// OnAddToSecne and _ChangeTarget set it, and the first arrival clears it.
        /// </summary>
        private bool m_ChangeTarget = true;

        public override void Dispose(bool bShouldRecycle)
        {
            m_traceTarget = null;
            actorList.Clear();
            m_targetlist.Clear();
            m_targetActor = null;
            m_skillParam = null;

            // Passes false so the base is not asked to recycle; this object goes back to its own
            // typed pool below.
            base.Dispose(false);

            if (bShouldRecycle)
            {
                xGameUtility.TPoolClass<DamageLUATransmitAICharactor>.Recycle(this);
            }
        }

        /// <summary>
        /// Returns false if the base fails, the parameter array is null or empty, its first entry
        /// is not a DamgeTransAIAddToSceneParam, or that entry has no damageParam. skillParam is
        /// optional, and when it is null the previous m_param is kept.
        /// </summary>
        public override bool OnAddToSecne(object[] paramters)
        {
            if (false == base.OnAddToSecne(paramters))
            {
                return false;
            }

            if (null == paramters)
            {
                return false;
            }

            if (paramters.Length < 1)
            {
                return false;
            }

            DamgeTransAIAddToSceneParam a = paramters[0] as DamgeTransAIAddToSceneParam;
            if (null == a)
            {
                return false;
            }

            m_skillParam = a.damageParam;
            if (null == m_skillParam)
            {
                return false;
            }

            // Gravity is off so height changes only through Move and the snaps to the target
            // point.
            EnableGravity(false);

            if(null != a.skillParam)
            {
                m_param = a.skillParam;
            }
            AICharactorData d_staticData = staticData;

            m_Speed = d_staticData.Speed;

            m_targetActor = null;

            m_isAttackSameTarget = m_skillParam.isAttackSametarget;

            m_endeffecttype = m_skillParam.endeffect;

            Vector3 fwd = m_context.transform.forward;
            // For raisers other than AI2, only the yaw of Skilltransform is used: a yaw of 90
            // rotates (0,0,1) into (1,0,0).
            if (m_context.AIType != EACTORAITYPE.ACTORAITYPE_AI2)
            {
                fwd = Quaternion.AngleAxis(m_context.Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0, 0, 1);
            }
            SetAIDir(fwd);
         
            transform.forward = fwd.normalized;

            m_reachCount = 0;

            m_targetlist.Clear();

            m_Destory = false;
            IsReachTarget = false;
            m_delayspeed = 0;
            m_anglespeed = 0;
            m_flydistance = 0;
            // Seeds the per-frame distance measurement in FixUpdate.
            m_lastpos = transform.position;
            m_flyMaxdistance = d_staticData.FlyingDistance;
            m_startai = false;
            m_ChangeTarget = true;
            chanttime = 0;
            m_DestPos = Vector3.zero;
            ff = false;
            
            // Reset removes this listener.
            xGameUtility.TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _ChangeTarget);

            return true;
        }
        /// <summary>
        /// Latch for the turning phase: set once the object is within one step of m_DestPos,
        /// cleared only by _SetState(false).
        /// </summary>
        bool ff = false;
        /// <summary>
        /// False during the initial straight flight; set by FixUpdate in PVE or by _ChangeTarget.
        /// </summary>
        bool m_startai = false;
        /// <summary>
        /// Armed to ChangeStateTime on each PVE arrival and counted down every PVE update.
        /// </summary>
        float chanttime = 0;
        public override void FixUpdate(float fTime, float fElapseTime)
        {
            if (State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }
            base.FixUpdate(fTime, fElapseTime);
            if (!m_startai)
            {
                // Measures the step taken last frame, before this frame's Move, so m_flydistance
                // lags one frame behind the real position.
                float l = Vector3.Distance(transform.position, m_lastpos);
                m_lastpos = transform.position;
                Move(transform.forward * m_Speed * fElapseTime);
                m_flydistance += l;
                // While no target is known and distance remains, a narrow contact search runs each
                // frame. After that, PVE starts the chase with a full search, which may replace a
                // target found by the narrow search; PVP keeps flying until _ChangeTarget sets
                // m_startai.
                if (m_targetActor == null && m_flydistance < m_flyMaxdistance)
                {
                    _SelectTarget(false);
                    return;
                }
                else if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
                {
                    m_startai = true;

                    _SelectTarget(true);
                }
                else
                {
                    return;
                }
            }

            if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE)
            {
                PveFixUpdate(fTime, fElapseTime);
            }
            else
            {
                PvpFixUpdate(fTime, fElapseTime);
            }
        }


        /// <summary>
        /// Clears chase state, so the validity checks in the update methods fail until a new target
        /// is set.
        /// </summary>
        public override void Reset()
        {
            m_traceTarget = null;
            m_targetActor = null;
            m_skillParam = null;
            IsReachTarget = false;
            m_flydistance = 0;

            xGameUtility.TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _ChangeTarget);

            base.Reset();
        }

        /// <summary>
        /// Acts only on events whose raiser and AI role match this object; iAIState 1 marks the
        /// final hop.
        /// </summary>
        private void _ChangeTarget(object sender, System.EventArgs e)
        {
            if (State == DataManager.AIObject.EAIObjectState.EAIOS_FINISHED)
            {
                return;
            }

            AIObjectTargetEvent a = e as AIObjectTargetEvent;
            if (null == a)
            {
                return;
            }

            if (this.m_context.InstanceID != a.iRaiserID)
            {
                return;
            }

            if (this.staticData.RoleID != a.iAIRoleID)
            {
                return;
            }

            m_Destory = (a.iAIState == 1 ? true : false);

            m_ChangeTarget = true;

            // A final-hop event before the chase has started ends the object at once.
            if (!m_startai && m_Destory)
            {
                Reset();
                return;
            }

            DynamicCharactor DamageTransAIActor = DynamicCharactorMgr.GetInstance().FindCharactor(a.iTargetID);
           
            // An invalid or dead target is ignored, but m_Destory and m_ChangeTarget were already
            // updated above.
            if (!CharactorHelper.IsValid(DamageTransAIActor) || !DamageTransAIActor.Alive.Value)
            {
                return;
            }
            m_targetActor = DamageTransAIActor;

            // The chase aims at the target's "Dummy_middle" transform, not its root.
            m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");

            m_startai = true;
        }

        private void PvpFixUpdate(float fTime, float fElapseTime)
        {
            if(!CharactorHelper.IsValid(m_targetActor) || null == m_traceTarget || null == CollisionDummytransform)
            {
                Reset();
                return;
            }
            // After an arrival that is not the final hop, the object first slides toward m_DestPos
            // at m_delayspeed, then turns in place toward the target.
            if (IsReachTarget && !m_Destory)
            {
                m_DestPos.y = transform.position.y;
                // The stop threshold is one fixed step at chase speed: speed 10 with
                // fixedDeltaTime 0.02 gives 0.2.
                if (Vector3.Distance(transform.position, m_DestPos) >= (m_Speed * Time.fixedDeltaTime) && !ff)
                {
                    Vector3 v =m_DestPos - transform.position;
                    v.y = 0;
                    transform.rotation = Quaternion.LookRotation(v.normalized);
                    Move(v.normalized * m_delayspeed * fElapseTime);
                    // Stores the heading in radians so the turning phase continues from it.
                    m_angle = transform.rotation.eulerAngles.y / 57.2958f;
                }
                else
                {
                    ff = true;

                    //处理延迟停止
                    m_angle += m_anglespeed * fElapseTime;

                    Vector3 tv = m_traceTarget.position - transform.position;
                    tv.y = 0;
                    // Sine and cosine of the yaw give a flat unit heading: an angle of 0 gives
                    // (0,0,1).
                    Vector3 v = new Vector3(Mathf.Sin(m_angle), 0, Mathf.Cos(m_angle));

                    transform.forward = v.normalized;

                    // Once the heading is within 20 degrees of the target, _SetState(false)
                    // resumes the chase.
                    if (Vector3.Angle(transform.forward, tv.normalized) < 20)
                    {
                        _SetState(false);
                    }
                }
            }
            else
            {

                // Counts as arrived when this frame's step covers the gap between the two collider
                // radii, ignoring height.
                if (xGameObjectUtility.DistanceInScopeWithOutHigh(m_traceTarget.position, m_targetActor.colliderRaidus, CollisionDummytransform.position, colliderRaidus, (m_Speed * Time.fixedDeltaTime)))
                {
                    transform.position = m_traceTarget.position;
                    _SetState(true);
                    // The first arrival after a target change keeps its velocity; later ones stop
                    // it.
                    if (!m_ChangeTarget)
                    {
                        SetVelocity(Vector3.zero);
                    }
                    else
                    {
                        m_ChangeTarget = false;
                    }
                    // An arrival on the final hop ends the object.
                    if (m_Destory)
                    {
                        Reset();
                    }
                }
                else
                {
                    Vector3 v = m_traceTarget.position - transform.position;
                    transform.rotation = Quaternion.LookRotation(v.normalized);
                    Move(v.normalized * m_Speed * fElapseTime);
                }
            }
        }
        /// <summary>
        /// Same two phases as PvpFixUpdate, but with no final-hop flag: every arrival zeros
        /// velocity, counts a reach and arms chanttime. The chase direction is also flattened to
        /// the horizontal plane.
        /// </summary>
        private void PveFixUpdate(float fTime, float fElapseTime)
        {
            chanttime -= fElapseTime;
            if(!CharactorHelper.IsValid(m_targetActor) || null == m_traceTarget || null == CollisionDummytransform)
            {
                Reset();
                return;
            }
           
            if (IsReachTarget)
            {
                m_DestPos.y = transform.position.y;
                if (Vector3.Distance(transform.position, m_DestPos) >= (m_Speed * Time.fixedDeltaTime) && !ff)
                {

                    Vector3 v = m_DestPos - transform.position;
                    v.y = 0;
                    transform.rotation = Quaternion.LookRotation(v.normalized);
                    Move(v.normalized * m_delayspeed * fElapseTime);
                    m_angle = transform.rotation.eulerAngles.y / 57.2958f;
                }
                else
                {
                    ff = true;

                    //处理延迟停止
                    m_angle += m_anglespeed * fElapseTime;

                    Vector3 tv = m_traceTarget.position - transform.position;
                    tv.y = 0;
                    Vector3 v = new Vector3(Mathf.Sin(m_angle), 0, Mathf.Cos(m_angle));

                    transform.forward = v.normalized;

                    if (Vector3.Angle(transform.forward, tv.normalized) < 20)
                    {
                        _SetState(false);
                    }
                }
            }
            else
            {

                if (xGameObjectUtility.DistanceInScopeWithOutHigh(m_traceTarget.position, m_targetActor.colliderRaidus, CollisionDummytransform.position, colliderRaidus, (m_Speed * Time.fixedDeltaTime)))
                {
                    transform.position = m_traceTarget.position;
                    SetVelocity(Vector3.zero);
                    m_reachCount++;
                    chanttime = staticData.ChangeStateTime;
                    _SetState(true);

                }
                else
                {
                    Vector3 v = m_traceTarget.position - transform.position;
                    v.y = 0;
                    transform.rotation = Quaternion.LookRotation(v.normalized);
                    Move(v.normalized * m_Speed * fElapseTime);
                }
            }
        }
        /// <summary>
        /// False only clears the turn latch. True applies effects to the current target, selects
        /// the next one and prepares the overshoot point and the slide and turn speeds.
        /// </summary>
        private void _SetState(bool reachedTarget)
        {
            IsReachTarget = reachedTarget;
            if (!reachedTarget)
            {
                ff = false;
                return;
            }

            SkillParam param = SkillParam.AutoCreate();
            param.raiser = m_context;
            param.SkillSourceType = m_param.SkillSourceType;
            param.listTarget.Add(m_targetActor);
            
            _CmplEffect(param);

            // _SelectTarget may call Reset and clear m_traceTarget, hence the null check below.
            _SelectTarget();
            m_DestPos = CollisionDummytransform.position + transform.forward * 5;
            // With ChangeStateTime 1, the slide speed is 10 / 0.8 = 12.5 units per second.
            m_delayspeed = 10 / (0.8f * staticData.ChangeStateTime);
            if (m_traceTarget != null)
            {
                Vector3 v = m_traceTarget.position - transform.position;
                v.y = 0;
                // Sized so the turn takes 20 percent of ChangeStateTime, with a floor of 5 radians
                // per second. For example, 90 degrees with ChangeStateTime 1 gives 1.571 / 0.2 =
                // 7.85; 30 degrees gives 2.62, which is raised to 5.
                m_anglespeed = Vector3.Angle(transform.forward, v.normalized) / 57.2958f / (0.2f * staticData.ChangeStateTime);
                m_anglespeed = Mathf.Max(5, m_anglespeed);
            }
        }

        /// <summary>
        /// Stops the chain once the reach count exceeds maxTransmitCount (max 3 stops at the fourth
        /// reach), or when end effect 1 has already returned to the raiser. fullSearch false runs
        /// only a contact check and never resets on an empty result.
        /// </summary>
        private void _SelectTarget(bool fullSearch = true)
        {
            if (xGameUtility.TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP)
            {
                return;
            }
            if(m_reachCount >= m_skillParam.maxTransmitCount + 1 || (m_endeffecttype == 1 && m_targetActor == m_context))
            {
                Reset();
                return;
            }
            actorList.Clear();
            // Candidates must be alive, have a VisibleMask of 0, pass the team and repeat rules,
            // match the role mask, be unshielded and be in range.
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
            delegate(DynamicCharactor actor)
            {
                if (!actor.Alive.Value)
                    return false;

                if (actor.VisibleMask != 0)
                    return false;

                if (!m_skillParam.attackFriendlyArmy)
                {
                    if (actor.TeamID == m_context.TeamID && actor.InstanceID != m_context.InstanceID)
                    {
                        return false;
                    }
                }

                if (!m_isAttackSameTarget)
                {
                    if (m_targetlist.Contains(actor.InstanceID))
                    {
                        return false;
                    }
                }
                // The raiser itself is a candidate only when fristAttackHero is NoSelfByFrist.
                if (actor.InstanceID == m_context.InstanceID && m_skillParam.fristAttackHero != FistAttackHero.NoSelfByFrist)
                {
                    return false;
                }

                if (!UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, staticData.CollisionMask))
                {
                    return false;
                }

                bool shield = false;
                actor.GetState((int)EBufferState.EBS_Shield, out shield);

                // Actors for which the EBS_Shield state reads true are skipped.
                if (shield)
                {
                    return false;
                }

                // A full search uses transmitRadius around the collision dummy; a narrow search
                // uses staticData.Collsion with a 0.1 tolerance.
                if (fullSearch)
                {
                    if (!xGameObjectUtility.DistanceInScopeWithOutHigh(actor.transform.position, actor.colliderRaidus, CollisionDummytransform.position, colliderRaidus, m_skillParam.transmitRadius))
                    {
                        return false;
                    }
                }
                else
                {
                    if (!xGameObjectUtility.DistanceInScopeWithOutHigh(actor.transform.position, actor.colliderRaidus, CollisionDummytransform.position, staticData.Collsion, 0.1f))
                    {
                        return false;
                    }
                }
                return true;
            }, actorList);

            if (actorList.Count > 0 && m_skillParam.maxTransmitCount >= m_reachCount)
            {
                // Sorting by InstanceID makes the table-driven pick depend only on the candidate
                // set and the table position, not on the manager's order.
                actorList.Sort((DynamicCharactor src, DynamicCharactor dest) =>
                {
                    return src.InstanceID.CompareTo(dest.InstanceID);
                });

                // rd falls in 0 to min(count - 1, 10).
                int rd = _RandomRange_0_to_n(actorList.Count - 1);
                // Takes the first hero in InstanceID order; if there is none, the loop leaves the
                // rd pick in place.
                if (m_skillParam.fristAttackHero == FistAttackHero.HeroByFirst)
                {
                    for (int i = 0; i < actorList.Count; ++i)
                    {
                        if (actorList[i].staticData.RoleType == EACTORROLETYPE.ACTORROLETYPE_HERO)
                        {
                            m_targetActor = actorList[i];
                            break;
                        }
                        m_targetActor = actorList[rd];
                    }
                }
                else
                {
                    m_targetActor = actorList[rd];
                }

                if (CharactorHelper.IsValid(m_targetActor))
                {
                    m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
                }
            }
            else if (fullSearch && m_endeffecttype == 1 && m_targetActor != m_context && m_context.Alive.Value)
            {
                if (CharactorHelper.IsValid(m_context))
                {
                    m_targetActor = m_context;
                }

                if (CharactorHelper.IsValid(m_targetActor))
                {
                    m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
                }
            }
            else
            {
                if (fullSearch)
                {
                    Reset();
                }
            }
            actorList.Clear();
        }
        /// <summary>
        /// Returns false without recording anything if CheckShildByID fails. Otherwise it records
        /// the target so the no-repeat filter skips it, then asks the manager for an invoker list
        /// built from the Lua path, the reach count and MoveDistance.
        /// </summary>
        protected override bool _CmplEffect(SkillParam param)
        {
            //释放技能
            if(!xGameUtility.TSingleton<GameLogic.Skill.SkillEffect.SkillEffectInvoker>.GetInstance().CheckShildByID(m_context, m_targetActor, m_param.SkillIntanceID))
            {
                return false;
            }
            
            m_targetlist.Add(m_targetActor.InstanceID);

            string invokerList = String.Empty;
            AICharactorManger.GetInstance().GetOnCollisionAIParam(staticData.LuaPath, InstanceID, staticData.RoleID, m_reachCount, MoveDistance, out invokerList);

            if (invokerList != null && invokerList != String.Empty)
            {
                if (null != m_param)
                {
                    param.SkillSourceType = m_param.SkillSourceType;
                    param.SkillIntanceID = m_param.SkillIntanceID;
                }

                // Each '|'-separated part must parse as an int; int.Parse throws on anything else.
                string[] invokers = invokerList.Split('|');
                foreach (string s in invokers)
                {
                    int tmp = int.Parse(s);
                    xGameUtility.TSingleton<GameLogic.Skill.SkillEffect.SkillEffectInvoker>.GetInstance().InvokeEffect(tmp, param);
                }
            }

            return true;
        }

        /// <summary>
        /// Returns table value v as v % (n + 1), with n capped at 10, so results stay in 0 to
        /// min(n, 10). When n is 0 or less it returns 0 without advancing the table.
        /// </summary>
        private static int _RandomRange_0_to_n(int n)
        {
            if (n <= 0)
            {
                return 0;
            }

            if (n > 10)
            {
                n = 10;
            }

            int value = simulateRandom[randomIndex];
            value %= (n + 1);

            ++randomIndex;
            if (randomIndex >= simulateRandom.Length)
            {
                randomIndex = 0;
            }

            return value;
        }

        /// <summary>
        /// Shared by every instance and never reset except on wrapping, so picks depend on all
        /// earlier calls in the process.
        /// </summary>
        static int randomIndex = 0;
        static int[] simulateRandom = { 4, 9, 5, 4, 8, 7, 7, 10, 9, 2, 7, 8, 4, 
            7, 6, 2, 9, 10, 10, 10, 7, 3, 3, 10, 8, 9, 5, 0, 2, 1, 8, 1, 3, 5, 
            2, 6, 9, 3, 0, 7, 8, 9, 10, 9, 0, 3, 3, 8, 2, 6, 10, 2, 2, 8};

        /// <summary>
        /// 如果需要验证是否随机均匀，则只需执行此方法即可
        /// </summary>
        private void randomss()
        {
            Dictionary<int, int> ddd = new Dictionary<int, int>();

            int iii = 1000;
            for (; iii-- > 0; )
            {
                int rd = UnityEngine.Random.Range(0, 10);

                rd = _RandomRange_0_to_n(rd);

                if (!ddd.ContainsKey(rd))
                {
                    ddd.Add(rd, 0);
                }
                else
                {
                    ++ddd[rd];
                }
            }

            Reset();
        }
        
        bool IsReachTarget = false;

        /// <summary>
        /// Set from the event's iAIState; true means the current hop is the last.
        /// </summary>
        private bool m_Destory;

        private float m_flydistance;

        /// <summary>
        /// Read from FlyingDistance; once m_flydistance reaches it, FixUpdate stops the narrow
        /// search.
        /// </summary>
        private float m_flyMaxdistance;

        /// <summary>
        /// Incremented on each PVE arrival and compared against maxTransmitCount + 1 in
        /// _SelectTarget.
        /// </summary>
        protected int m_reachCount;

        /// <summary>
        /// Value 1 sends the chain back to the raiser when no candidate is left.
        /// </summary>
        private int m_endeffecttype;
        /// <summary>
        /// Overshoot point 5 units ahead of the collision dummy, set on each arrival.
        /// </summary>
        private Vector3 m_DestPos;

        private Vector3 m_lastpos;

        private List<DynamicCharactor> actorList = new List<DynamicCharactor>();

        protected DynamicCharactor m_targetActor;

        private Transform m_traceTarget;

        protected DamageTransParam m_skillParam;

        /// <summary>
        /// InstanceIDs already hit, added in _CmplEffect and excluded from selection unless
        /// m_isAttackSameTarget is true.
        /// </summary>
        private List<int> m_targetlist = new List<int>();

        private float m_Speed = 1;

        private float m_angle = 0;

        private float m_anglespeed = 0;

        private float m_delayspeed = 0;

        private bool m_isAttackSameTarget = true;
    }
}
