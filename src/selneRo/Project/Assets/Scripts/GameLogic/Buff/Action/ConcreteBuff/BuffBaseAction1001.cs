/*
 * Watches damage dealt to the buff's owner and, when a configured attribute passes a threshold,
 * casts a skill effect on the owner, at most once per cooldown. Start reads the attribute id,
 * comparison type, threshold, effect id and cooldown from Data, then subscribes _OnDamageEvent;
 * Stop unsubscribes it. Update advances both the lifetime and the cooldown clock.
 * InvokeSkillEffect checks that clock and restarts it only when the effect was actually invoked.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff {
    class BuffBaseAction1001 : DynamicActorBuff {
        public BuffBaseAction1001()     {
        }
		
		public override void Update(float fElpaseTime) {
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_IDLE) {
				return;
			}

			m_fCurLastTime += fElpaseTime;

			if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime) {
				State = BuffState.EBS_STOP;
                return;
            }
            // The cooldown clock advances only while the buff is active and not yet expired.
            m_CdCurTime += fElpaseTime;
		} 
	  
		public override bool Start(BaseBuffParam param) { 
			if (!base.Start(param)) {
				return false;
			}

			_Reset();

			m_AttributeID = Data.GetParam(0);
			m_CompareType = Data.GetParam(1);
			m_AttributeValue = Data.GetParam(2);
			m_skillid = Data.GetParam(3);
			// Param 4 is in milliseconds, so 5000 gives a 5 second cooldown.
			m_CdTime = Data.GetParam(4) / 1000f;
			// Set after _Reset so the first qualifying hit can fire at once. _Restart zeroes it
			// instead, so a restarted buff waits a full cooldown.
			m_CdCurTime = m_CdTime;

			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);

			return true;
		}
		
		public override void Stop() {
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);
			_Reset();
			base.Stop();
		}
		  
		public override DynamicActorBuff Clone() {
			return new BuffBaseAction1001();
		}

        private void _OnDamageEvent(object actor, EventArgs e)
        {
            DamageInfo data = e as DamageInfo;
            // Only damage taken by the owner triggers the check.
            if (data == null || data.iDefencerID != Context.InstanceID)
            {
                return;
            }
            int value = 0;
            if (!Context.DynamicData.GetValue(m_AttributeID, out value))
            {
                return;
            }
            int maxvalue = 0;
            int maxid = -1;
            // HP, MP and energy map to their maximums for the percentage modes. Any other
            // attribute id keeps maxid -1, and the handler continues only if GetValue succeeds for
            // that id.
            if (m_AttributeID == (int)ACTORATTR.DA_HP)
            {
                maxid = (int)ACTORATTR.CA_MAXHP;
            }
            else if (m_AttributeID == (int)ACTORATTR.DA_MP)
            {
                maxid = (int)ACTORATTR.CA_MAXMP;
            }
            else if (m_AttributeID == (int)ACTORATTR.DA_ENERGY)
            {
                maxid = (int)ACTORATTR.CA_MAXENERGY;
            }
            if (!Context.DynamicData.GetValue(maxid, out maxvalue))
            {
                return;
            }
            float percent = 0;
            // Types 1 and 2 compare against a percentage of the maximum; types 3 and 4 compare
            // against the raw value. Worked example: HP 300 of 1000 is 30%, so with a threshold of
            // 50, type 2 fires (50 > 30) and type 1 does not.
            if (m_CompareType == 1)
            {
                percent = (float)value / maxvalue * 100;
                if (m_AttributeValue <= percent)
                {
                    InvokeSkillEffect();
                }
            }
            else if (m_CompareType == 2)
            {
                percent = (float)value / maxvalue * 100;
                if (m_AttributeValue > percent)
                {
                    InvokeSkillEffect();
                }
            }
            else if (m_CompareType == 3)
            {
                // Type 3 fires when the value is below the threshold, and type 4 when it is at or
                // above it.
                if (m_AttributeValue > value)
                {
                    InvokeSkillEffect();
                }
            }
            else if (m_CompareType == 4)
            {
                if (m_AttributeValue <= value)
                {
                    InvokeSkillEffect();
                }
            }
        }

        void InvokeSkillEffect()
        {
            // Triggers that arrive during the cooldown are dropped, not queued.
            if (m_CdCurTime < m_CdTime)
            {
                return;
            }
            if (Context == null)
            {
                return;
            }
            SkillParam skillparam = SkillParam.AutoCreate();
            skillparam.raiser = Context;
            skillparam.listTarget.Add(Context);
            skillparam.loc = Context.transform.position;
            skillparam.Targetloc = skillparam.loc;
            if (skillparam.listTarget.Count > 0)
            {
                // The cooldown restarts only if InvokeEffect reports success, so a failed cast can
                // be tried again on the next hit.
                if (TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_skillid, skillparam))
                {
                    m_CdCurTime = 0;
                }
            }
        }
	   private void _Reset() {
			m_fCurLastTime = 0;
            m_CdCurTime = 0;
        }
		
		protected override void _Restart() {
			m_fCurLastTime = 0;
			m_CdCurTime = 0;
        }

        private int m_AttributeID;
        private float m_AttributeValue;
        private int m_skillid;

        private float m_CdTime;
        private float m_CdCurTime;
        /// <summary>
        /// Any value outside 1 to 4 means the handler never fires.
        /// </summary>
        private int m_CompareType = -1;
    }
}
