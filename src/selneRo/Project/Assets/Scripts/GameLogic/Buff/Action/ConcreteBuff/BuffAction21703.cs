/*
 * Damages a target on a fixed cooldown while the buff lasts. Start reads params 1 to 7. If a skill
 * ID is set, Start invokes that skill's effect on the owner once for each same-team actor within
 * the search range that has a given buff. Update counts duration and cooldown. Each time the
 * cooldown elapses, _OnCDTime builds damage from one of the creator's stats scaled by a percent,
 * plus a flat value. It sends the result to CombatStrategy as AP damage. The buff stops when its
 * duration ends or when its creator or target can no longer be found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameEngine.Charactor;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    class BuffAction21703 : DynamicActorBuff
    {
        float m_fCurCD;
        /// <summary>
        /// Recomputed on every cooldown tick from the creator's current stats.
        /// </summary>
        private int iAttackValue;
        private int baseAttack;
        /// <summary>
        /// Chooses the formula: 1 and 3 use stat 2401, 2 and 4 use stat 2411. Types 3 and 4
        /// subtract the target's AD or AP first.
        /// </summary>
        private int attributeType;
        private int percent;
        /// <summary>
        /// When 1, adds a bonus from the creator's stat 2205. The bonus percent is read from param
        /// 5, the same value as searchRange.
        /// </summary>
        private int attributeType1;
        private int searchRange;
        /// <summary>
        /// Actors counted by FindTarget must have this effect on them.
        /// </summary>
        private int buffID;
        private int mSkillID;

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_INVALID)
            {
                return;
            }

            m_fCurLastTime += fElpaseTime;

            if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime)
            {
                State = BuffState.EBS_STOP;
                base.Update(fElpaseTime);
                return;
            }

            // The counter resets to 0 after a tick, dropping any overshoot. With fCDTime 1 and a
            // frame at 1.02 s, the next tick still needs a full second.
            m_fCurCD += fElpaseTime;

            if (m_fCurCD >= m_param.fCDTime)
            {
                _OnCDTime();
                m_fCurCD = 0f;
            }
        }
        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }

            _Reset();
            iAttackValue = 0;
            // Param 0 is not read by this buff.
            baseAttack = Data.GetParam(1);
            attributeType = Data.GetParam(2);
            percent = Data.GetParam(3);
            attributeType1 = Data.GetParam(4);
            searchRange = Data.GetParam(5);
            buffID = Data.GetParam(6);
            mSkillID = Data.GetParam(7);

            //生成召唤buff
            if (mSkillID != 0)
            {
                // The effect runs once per matching actor and always targets the owner. Three
                // matching allies mean three invocations on the owner; none means no invocation.
                List<DynamicCharactor> mCreatureList = new List<DynamicCharactor>();
                mCreatureList.Clear();
                mCreatureList.AddRange(FindTarget(searchRange, buffID));

                for (int i = 0; i < mCreatureList.Count; i++)
                {
                    //技能参数
                    SkillParam skillParam = SkillParam.AutoCreate();
                    skillParam.raiser = this.Context;
                    skillParam.listTarget.Add(this.Context);
                    //添加buff
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(mSkillID, skillParam);
                }
            }
            return true;
        }
        public override void Stop()
        {
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffAction21703();
        }

        void _OnCDTime()
        {
            // Creator and target are looked up again on each tick. Either one missing stops the
            // buff, but a dead target only skips this tick.
            DynamicCharactor creator = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.CreatorID);
            if (creator == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(m_param.TargetID);
            if (attacker == null)
            {
                State = BuffState.EBS_STOP;
                return;
            }
            if (attacker.Alive.Value == false)
            {
                return;
            }

            if (attributeType == 1) //按攻击力计算
            {
                int iCurStrong = 0; //力量
                creator.DynamicData.GetValue(2401, out iCurStrong);
                // Integer math, truncated. Example: base 100, stat 250, percent 40 gives 100 +
                // 250*40/100 = 200.
                iAttackValue = baseAttack + iCurStrong * percent / 100;                
            }
            else if (attributeType == 2) //法术强度计算
            {
                int iCurIntelligence = 0; //智力
                creator.DynamicData.GetValue(2411, out iCurIntelligence);
                iAttackValue = baseAttack + iCurIntelligence * percent / 100;
            }
            else if (attributeType == 3) //按攻击力计算-被攻击者攻击力
            {

                int iCurStrong = 0; //力量
                creator.DynamicData.GetValue(2401, out iCurStrong);
                // Only the part of the stat above the target's AD counts, floored at 0.
                iCurStrong = Math.Max(0, iCurStrong - attacker.CombateData.AD);
                // Example: stat 300 against a target AD of 350 clamps to 0, so the damage is the
                // base value alone.
                iAttackValue = baseAttack + iCurStrong * percent / 100;                               
            }
            else if (attributeType == 4) //法术强度计算-被攻击者法术强度
            {
                int iCurIntelligence = 0; //智力
                creator.DynamicData.GetValue(2411, out iCurIntelligence);
                iCurIntelligence = Math.Max(0, iCurIntelligence - attacker.CombateData.AP);
                iAttackValue = baseAttack + iCurIntelligence * percent / 100;
            }
            else
            {
                // An unknown type logs an error and deals no damage this tick; the buff keeps
                // running.
                DevDebug.LogError("PercentDamageInstEffectCmd: parameter is wrong");
                return;
            }

            if (attributeType1 == 1)
            {
                int iCurStrong = 0; //力量
                creator.DynamicData.GetValue(2205, out iCurStrong);
                // Example: stat 2205 at 80 with param 5 at 50 adds 40.
                iAttackValue += ((iCurStrong * Data.GetParam(5)) / 100);
            }

            // 这种方式没有摄像机吼爆效果
            DamageInfo damageInfo = TEventArgs<DamageInfo>.AutoCreate();
            damageInfo.iAttackID = creator.InstanceID;
            damageInfo.iAttackTeamID = creator.TeamID;
            damageInfo.eAttackerType = (int)creator.staticData.RoleType;
            damageInfo.iDefencerID = attacker.InstanceID;
            damageInfo.iDefencerTeamID = attacker.TeamID;
            damageInfo.eDefencerType = (int)attacker.staticData.RoleType;
            damageInfo.eSourceType = EDamageSourceType.EDST_SKILL;
            damageInfo.iSourceSkillID = m_param.CreatorSkillID;
            damageInfo.iSourceID = Data.ID;
            // Multiplied by Overlay; a value of 200 with Overlay 2 deals 400.
            damageInfo.iDamage = iAttackValue * Overlay;
            // Always tagged as AP damage, whichever stat the formula used.
            damageInfo.eSourceIDType = EDamageType.AP_DAMAGE;

            TSingleton<CombatStrategy>.GetInstance().RequestDamage(damageInfo);
        }

        /// <summary>
        /// An actor passes the filter only if all three hold: it is within distancNum of the owner
        /// (counting its collider radius), it is on the owner's team, and it has the buffID effect.
        /// </summary>
        List<DynamicCharactor> FindTarget(int distancNum, int buffID)
        {
            List<DynamicCharactor> m_mTarget = new List<DynamicCharactor>();
            m_mTarget.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun(
                    delegate(DynamicCharactor actor)
                    {
                        //距离判断
                        bool bRes = xGameUtility.Helper.xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, 0f, actor.transform.position, actor.colliderRaidus, distancNum);

                        //敌我判断
                        if (actor.TeamID != Context.TeamID)
                        {
                            bRes = false;
                        }
                        //buffId判断
                        if (!actor.BuffMgr.HasEffect(buffID))
                        {
                            bRes = false;
                        }
                        return bRes;
                    }
                    , m_mTarget);
            return m_mTarget;
        }
        void _Reset()
        {
            m_fCurCD = 0f;
            m_fCurLastTime = 0f;
        }
        /// <summary>
        /// Only the duration restarts; cooldown progress carries over.
        /// </summary>
        protected override void _Restart()
        {
            m_fCurLastTime = 0f;
        }
    }
}
