/*
 * Pre-damage proc buff. When the owner requests damage of a configured kind and the internal
 * cooldown has run out, it deals extra damage to enemies near the owner or near the struck target,
 * and applies up to five skill effects to each of them. Start reads the settings from Data and
 * subscribes _OnRequestDamage. Update counts the cooldown down and ends the buff after its lasting
 * time. Damage the buff creates carries Data.ID as its source ID, which the handler uses to skip
 * it. Stop unsubscribes the listener and clears the settings.
 */
using System;
using System.Collections.Generic;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
    public class BuffBaseAction1006 : DynamicActorBuff
    {
        /// <summary>
        /// Damage kind filter used by _CheckDamageType, set to 1, 2 or 3; any other value never
        /// passes.
        /// </summary>
        protected int m_damagetype;
        /// <summary>
        /// A value of 1 measures range from the owner; any other value measures it from the struck
        /// target.
        /// </summary>
        protected int m_areatype;
        protected float m_effectdis;
        /// <summary>
        /// Copied into iappendattributevalue of every damage this buff creates.
        /// </summary>
        protected int m_cripercent;        //加成暴击百分比
        protected float m_subCdtime;       //减速度
        /// <summary>
        /// Counts down from m_cdtime, and a proc is allowed once it reaches 0 or below.
        /// </summary>
        protected float m_curcdtime;       //当前运行时间
        protected float m_cdtime;
        private List<int> m_skilleffectlist = new List<int>();
        private List<DynamicCharactor> targeList = new List<DynamicCharactor>();
        public override bool Start(BaseBuffParam param)
        {
            if (!base.Start(param))
            {
                return false;
            }
            _Reset();

            // The cooldown comes from the buff param, not from Data. _Reset zeroes the current
            // countdown, so the first qualifying hit procs at once.
            m_cdtime = m_param.fCDTime;
            m_damagetype = Data.GetParam(0);
            m_areatype = Data.GetParam(1);
            // The range param is divided by 1000, so 2500 becomes 2.5.
            m_effectdis = Data.GetParam(2)/1000.0f;
            m_cripercent = Data.GetParam(3);
            m_subCdtime = Data.GetParam(4)/ 1000.0f;
            // Params 5 to 9 are effect IDs. Zeros are skipped, so the list holds 0 to 5 entries.
            for(int i=5;i<10;i++)
            {
                if(Data.GetParam(i)!=0)
                {
                    m_skilleffectlist.Add(Data.GetParam(i));
                }
            }
            TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            return true;
        }


        public override void Stop()
        {
            if (Context!=null)
            {
                TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQUESTDAMAGE, _OnRequestDamage);
            }   
            _Reset();
            base.Stop();
        }

        public override DynamicActorBuff Clone()
        {
            return new BuffBaseAction1006();
        }

        //伤害结算之前处理
        private void _OnRequestDamage(object actor, EventArgs e)
        {
            DamageInfo info = e as DamageInfo;
            if (info == null)
            {
                return;
            }
            if (Context.InstanceID != info.iAttackID)
            {
                return;
            }

            // Damage this buff created carries Data.ID as its source. If it comes back through
            // this event it is ignored, which keeps one proc from triggering another.
            if (info.iSourceID == Data.ID)
            {
                return;
            }

            if(!_CheckDamageType(info))
            {
                return;
            }

            // The cooldown is restarted even when _InvokeEffect returns early because the target
            // is invalid.
            if(m_curcdtime<=0)
            {
                _InvokeEffect(info);
                m_curcdtime = m_cdtime;
            }
          
        }

        private void _InvokeEffect(DamageInfo info)
        {
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(info.iDefencerID);
            if(!CharactorHelper.IsValid(target))
            {
                return;
            }
            targeList.Clear();
            DynamicCharactorMgr.GetInstance().GetActorByFilterFun((DynamicCharactor actor) =>
            {               
            // Picks living enemies of the owner within m_effectdis, counting both collider radii;
            // nothing is picked once the owner is dead.
            if (actor.TeamID == Context.TeamID)
            {
                return false;
            }
            if (!actor.Alive.Value||!Context.Alive.Value)
            {
                return false;
            } 

            if (m_areatype == 1)           //点对点
            {
                bool inRange = xGameObjectUtility.DistanceInScopeWithBound(Context.transform.position, Context.colliderRaidus, actor.transform.position, actor.colliderRaidus, m_effectdis);
                if (!inRange)
                {
                    return false;
                }
            }
            else
            {
                bool inRange = xGameObjectUtility.DistanceInScopeWithBound(target.transform.position, target.colliderRaidus, actor.transform.position, actor.colliderRaidus, m_effectdis);
                if (!inRange)
                {
                    return false;
                }
            }

            return true;

        }, targeList);

            for (int i=0;i<targeList.Count;i++)
            {
                DamageInfo damageInfo = TEventArgs<DamageInfo>.AutoCreate();
                damageInfo.iAttackID = Context.InstanceID;
                damageInfo.iAttackTeamID = Context.TeamID;
                damageInfo.eAttackerType = (int)Context.staticData.RoleType;
                damageInfo.iDefencerID = targeList[i].InstanceID;
                damageInfo.iDefencerTeamID = targeList[i].TeamID;
                damageInfo.eDefencerType = (int)targeList[i].staticData.RoleType;
                // Marks this damage as the buff's own, which the source check in _OnRequestDamage
                // relies on.
                damageInfo.iSourceID = Data.ID;
                damageInfo.iappendattributevalue = m_cripercent;
                damageInfo.eSourceType = EDamageSourceType.EDST_SKILL;
                TSingleton<CombatStrategy>.GetInstance().RequestDamage(damageInfo);

                for(int k=0;k<m_skilleffectlist.Count;k++)
                {
                    // A new SkillParam is built for each effect and target, listing the hit enemy
                    // first and then the owner.
                    SkillParam param = SkillParam.AutoCreate();
                    param.raiser = Context;
                    param.listTarget.Add(targeList[i]);
                    param.listTarget.Add(Context);
                    param.loc = Context.transform.position;
                    TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skilleffectlist[k], param);
                }
                
            }

        }

        private bool _CheckDamageType(DamageInfo info)
        {
            // Type 3 accepts any damage, type 1 only damage with source ID 0, and type 2 only
            // damage with a nonzero source ID and a nonzero source skill ID.
            if(m_damagetype==3)
            {
                return true;
            }
            else if(m_damagetype==1&&info.iSourceID==0)
            {
                return true;
            }
            else if(m_damagetype==2&&info.iSourceID!=0&&info.iSourceSkillID!=0)
            {
                return true;
            }
            return false;
        }
        protected override void _Restart()
        {
            // Zeroing the countdown makes a restarted buff ready to proc at once.
            m_curcdtime = 0.0f;
            m_fCurLastTime = 0.0f;
        }
   
        private void _Reset()
        {
            m_fCurLastTime = 0.0f;
            m_damagetype = 0;
            m_areatype = 0;
            m_effectdis = 0.0f;
            m_subCdtime = 0.0f;
            m_cdtime = 0.0f;
            m_curcdtime = 0.0f;
            m_cripercent = 0;
            m_skilleffectlist.Clear();
        }

        public override void Update(float fElpaseTime)
        {
            base.Update(fElpaseTime);
            if (State == BuffState.EBS_STOP)
            {
                return;
            }           
            m_fCurLastTime += fElpaseTime;
            if (m_param.fLastedTime > 0 && m_fCurLastTime >= (m_param.fLastedTime))
            {
                State = BuffState.EBS_STOP;
                return;
            }
            // The countdown keeps falling below zero while idle, which the <= 0 check in
            // _OnRequestDamage tolerates.
            m_curcdtime-=fElpaseTime;
        }
    }
}
