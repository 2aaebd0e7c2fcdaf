/*
 * Acts as an aura. Every CD interval, while the carrier is alive, it visits scene objects within
 * the carrier's collider radius plus 2 plus the affect radius and runs ActorFilterFun on each.
 * Actors that pass the role and team checks and lie within the affect radius get every configured
 * effect invoked on them. Actors outside that radius lose buffs with those IDs that came from this
 * carrier. Update and UpdatePVP share the same logic, and Stop can strip the effects from every
 * actor.
 */
#region Using Directives

using System.Collections.Generic;

using UnityEngine;

using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

using xGameEngine.Charactor;

using xGameUtility.Helper;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using SkillEffectElementData = xGameData.SkillEffect.SkillEffectDataDefine;

#endregion

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    //BUFF动作-光环
    public class BuffBaseAction6 : DynamicActorBuff
    {
        /// <summary>
        /// True when parameter 9 is 0; Stop then removes every listed effect this carrier applied,
        /// from all actors.
        /// </summary>
        private bool m_iSDelEffect = true;

        /// <summary>
        /// Delegate to ActorFilterFun, created on the first scan and reused afterwards.
        /// </summary>
        private SceneMgr.TActorFilterFun m_ActorFun;

        /// <summary>
        /// Time since the last scan.
        /// </summary>
        private float m_fCurCD;

        /// <summary>
        /// Affect radius from parameter 0, measured between collider bounds.
        /// </summary>
        private int m_iAffectRadius;

        /// <summary>
        /// Halo type from parameter 1, compared with EEffectTarget values for self near enemy,
        /// self, enemy or friend.
        /// </summary>
        private int m_iHaloType;

        /// <summary>
        /// Positive values from parameters 2 through 8, in order, so at most seven IDs.
        /// </summary>
        private List<int> m_effectList = new List<int>();

        /// <summary>
        /// Scratch list for actor queries, used by the self-near-enemy check and by Stop.
        /// </summary>
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        private bool lastFlag = true;

        /// <summary>
        /// The configured CD before clamping. When it is exactly 0, an actor that already holds an
        /// effect from this carrier is not given it again.
        /// </summary>
        private float CDRefreshTime = 0;


        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                // Expiry is checked before the scan, so no pulse happens on the expiring frame.
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }


            m_fCurCD += fElpaseTime;
            // Start clamps fCDTime to at least 0.2, so scans are at most five per second.
            // targeList is cleared so the self-near-enemy check starts empty.
            if (m_fCurCD>= m_param.fCDTime && Context!=null && Context.Alive.Value)
            {
                targeList.Clear();
                _OnCDTime();
                m_fCurCD = 0;
            }
        }

        public override void UpdatePVP(float fElpaseTime)
        {
            base.UpdatePVP(fElpaseTime);

            if (State == BuffState.EBS_STOP)
            {
                return;
            }
            m_fCurLastTime += fElpaseTime;

            //持续时间到达
            if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }


            m_fCurCD += fElpaseTime;
            if (m_fCurCD >= m_param.fCDTime && Context != null && Context.Alive.Value)
            {
                targeList.Clear();
                _OnCDTime();
                m_fCurCD = 0;
            }
        }
        public override bool Start(BaseBuffParam param)
        {

            if (!base.Start(param))
            {
                return false;
            }
            _Reset();
            // Example: a configured CD of 0 leaves CDRefreshTime at 0 and sets fCDTime to 0.2, so
            // the aura scans every 0.2 seconds without reapplying effects targets already hold.
            CDRefreshTime = m_param.fCDTime;
            if (m_param.fCDTime < 0.2f)
            {
                m_param.fCDTime = 0.2f;
            }
            m_iAffectRadius = Data.GetParam(0);
            m_iHaloType = Data.GetParam(1);
            m_iSDelEffect = Data.GetParam(9) == 0;//效果id为0。删除buff时去掉效果

            // Parameters 2 to 8 inclusive; zero and negative values are skipped.
            for (int i = 2; i < 9; i++)
            {
                int nValue = Data.GetParam(i);
                if (nValue > 0)
                {
                    m_effectList.Add(nValue);

                }
            }
            // Pulses at once only when the effect has an extra condition; otherwise the first
            // pulse waits one CD interval.
            if (Context.Alive.Value && Data.ExtraCondition != SkillEffectElementData.EEffectExtraCondition.EEEC_NONE_CONDITION)
            {
                _OnCDTime();
            }
            return base.Start(param);
        }

        public override void Stop()
        {
            if (m_iSDelEffect)
            {
                targeList.Clear();
                // Every actor is queried, not just nearby ones, so targets that have walked far
                // away are cleaned up too.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((actor) => true, targeList);
                for (int i = 0; i < targeList.Count; i++)
                {
                    DynamicCharactor target = targeList[i];
                    for (int j = 0; j < m_effectList.Count; j++)
                    {
                        // Passing this carrier's instance ID limits the removal to buffs this
                        // carrier applied.
                        if (CharactorBuffActionMgr.GetInstance().HasBuff(target.InstanceID, m_effectList[j],Context.InstanceID))
                        {
                            CharactorBuffActionMgr.GetInstance().RemoveBuff(target.InstanceID, m_effectList[j],Context.InstanceID);
                        }
                    }
                }
                targeList.Clear();
            }
            m_effectList.Clear();
            lastFlag = true;
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction6();
        }

        /// <summary>
        /// Returns 0 for a skipped actor and 1 once the actor has been handled.
        /// </summary>
        private int ActorFilterFun(ObjInSceneNode obj)
        {
            DynamicCharactor actor = obj.GetDynamicCharactor();
            if (!CharactorHelper.IsValid(actor))
            {
                return 0;
            }

            // Actors with the EACT_NPC_1 role type are never affected.
            if ((EACTORROLETYPE.EACT_NPC_1) == actor.staticData.RoleType)
            {
                return 0;
            }
            //给自己加buffer
            if (m_iHaloType == (int)SkillEffectElementData.EEffectTarget.EET_INVALID_SELF_NEAR_ENEMY && actor.InstanceID == Context.InstanceID)
            {
                // In self-near-enemy mode the carrier qualifies only if some actor of another team
                // is within the affect radius of its position, counting only that actor's collider
                // radius.
                DynamicCharactorMgr.GetInstance().GetActorByFilterFun((mactor) =>
                {
                    bool bstates = xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position,  0, mactor.transform.position, mactor.colliderRaidus, m_iAffectRadius);
                    if (mactor.TeamID == Context.TeamID)
                    {
                        bstates = false;
                    }
                    return bstates;
                }, targeList);
                if (targeList.Count == 0)
                {
                    return 0;
                }
            }
            else if (m_iHaloType == (int)SkillEffectElementData.EEffectTarget.EET_INVALID_SELF && actor.InstanceID == Context.InstanceID)
            {
            }
            else if ((m_iHaloType == (int)SkillEffectElementData.EEffectTarget.EET_INVALID_ENEMY && actor.TeamID != Context.TeamID) ||
                (m_iHaloType == (int)SkillEffectElementData.EEffectTarget.EET_INVALID_FRIEND && actor.TeamID == Context.TeamID))
            {
            }
            else
            {
                // Any other pairing is rejected, for example an enemy-type halo meeting a
                // same-team actor.
                return 0;
            }

            if (!actor.Alive.Value)
            {
                return 0;
            }

            // The scan radius is larger than this range by the carrier's radius plus 2, so actors
            // just outside the range are still visited and have their effects removed.
            if (xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, m_iAffectRadius))
            {
                // One SkillParam per actor, with the carrier as raiser, the actor as its only
                // target, and the skill instance and creator skill ID copied from the buff
                // parameters.
                var skillParam = SkillParam.AutoCreate();
                skillParam.raiser = Context;
                skillParam.listTarget.Add(actor);
                if (m_param != null)
                {
                    skillParam.SkillIntanceID = m_param.SkillIntanceID;
                    skillParam.SkillSourceType = m_param.CreatorSkillID;
                }

                for (int i = 0; i < m_effectList.Count; i++)
                {
                    // When this returns, the remaining effects in the list are not invoked on that
                    // actor in this pass.
                    if (CharactorBuffActionMgr.GetInstance().HasBuff(actor.InstanceID, m_effectList[i], Context.InstanceID) && CDRefreshTime == 0)
                    {
                        return 0;
                    }
                    if (CombatDataRemoteManager.GetInstance().comBatModel == DataManager.Combat.CombatModel.PVP)
                    {
                        SkillEffectInvoker.GetInstance().InvokeEffect(m_effectList[i], skillParam);
                    }
                    else
                    {
                        SkillEffectInvoker.GetInstance().InvokeEffect(m_effectList[i], skillParam);
                    }
                }
            }
            //不在范围内
            else
            {
                // Out of range: buffs with the listed IDs from this carrier are removed.
                for (int i = 0; i < m_effectList.Count; i++)
                {
                    if (CharactorBuffActionMgr.GetInstance().HasBuff(actor.InstanceID, m_effectList[i], Context.InstanceID))
                    {
                        CharactorBuffActionMgr.GetInstance().RemoveBuff(actor.InstanceID, m_effectList[i], Context.InstanceID);
                    }
                }
            }
            return 1;
        }

        private void _OnCDTime()
        {
            if (m_ActorFun == null)
            {
                m_ActorFun = ActorFilterFun;
            }

            if (!Context.IsValid())
            {
                return;
            }

            // Example: collider radius 0.5 and affect radius 5 give a scan radius of 7.5.
            float fSelfRaidus = Context.colliderRaidus + 2 + m_iAffectRadius;

            SceneMgr.GetInstance().ProcessNearObj(Context.transform.position, null, fSelfRaidus, m_ActorFun);
        }

        private void _Reset()
        {
            targeList.Clear();
            m_fCurCD = 0;
            lastFlag = true;
            m_fCurLastTime = 0;
        }

        /// <summary>
        /// Resets only the lifetime timer; the CD timer and the effect list keep their state.
        /// </summary>
        protected override void _Restart()
        {
            lastFlag = true;
            m_fCurLastTime = 0;
        }
    }
}
