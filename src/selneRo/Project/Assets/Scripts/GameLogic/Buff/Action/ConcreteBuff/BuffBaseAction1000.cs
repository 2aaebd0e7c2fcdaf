/*
 * Counts qualifying events from the buff's owner (Context). Each time the count reaches a
 * configured threshold, it fires one of two skill effects at a target hero. Start reads the mode,
 * threshold, repeat limit and two skill effect ids from Data, then subscribes the one handler that
 * matches the mode; Stop unsubscribes all three handlers. The handlers share m_fCurCounter and
 * m_fMaxCounter and all call InvokeSkillEffect, which rearms the counter and picks the effect from
 * the target's state. Update only tracks lifetime and moves the buff to EBS_STOP when a positive
 * fLastedTime runs out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AbnormalAction;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.Actor.Actor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using UnityEngine;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff {
    class BuffBaseAction1000 : DynamicActorBuff {
        public BuffBaseAction1000()     {
        }
		
		/// <summary>
		/// With an fLastedTime of zero or less, the buff never times out here.
		/// </summary>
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
		} 
	  
		public override bool Start(BaseBuffParam param) { 
			if (!base.Start(param)) {
				return false;
			}

			_Reset();
			// Param 0 picks the mode: 3 counts attack events through _OnAttemptHit, 1 counts
			// attack events through _OnAttackEvent, and 2 counts damage events through _OnDamage.
			// Any other value subscribes nothing, so the buff never fires.
			m_fType = Data.GetParam(0);
			m_fCounter = Data.GetParam(1);
			// Param 2 caps how often the effect repeats (see InvokeSkillEffect for how it runs
			// down). Params 3 and 4 become m_SkillList[0], used for the normal case, and
			// m_SkillList[1], used for a disabled target.
			m_fMaxCounter = Data.GetParam(2);
			m_SkillList.Add(Data.GetParam(3));
			m_SkillList.Add(Data.GetParam(4));
			m_IsLoop = true;

			if (m_fType == 3) {
				TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttemptHit);
			}
			else if (m_fType == 1)
			{
				TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
			}
			else if (m_fType == 2) {
				TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
			}

			return true;
		}
		
		public override void Stop() {
			_Reset();

			// All three listeners are removed whatever the mode, so Stop needs no record of which
			// one Start added.
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttackEvent);
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamage);
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttemptHit);
			base.Stop();
		}
		  
		public override DynamicActorBuff Clone() {
			return new BuffBaseAction1000();
		}

        private void _OnAttemptHit(object eventHolder, EventArgs e)
        {
            DamageInfo damageInfo = e as DamageInfo;
            if (damageInfo == null) {
                return;
            }

            DynamicCharactor attacker = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iAttackID);
            DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iDefencerID);
            // Counts only attacks whose attacker is this buff's owner and whose target is a
            // different, known character.
            if (attacker == null || target == null || attacker.InstanceID == target.InstanceID || attacker.InstanceID != Context.InstanceID) {
                return;
            }
            if (!Context.Alive.Value)
            {
                return;
            }

            if (m_fCurCounter >= 0)
            {
                m_fCurCounter++;
                m_fMaxCounter--;
            }
            if (m_fCurCounter == m_fCounter) {
                // The effect goes to the owner's current enemy, not to the defender named in the
                // event.
                InvokeSkillEffect(Context.CurrentEnemy);
            }
        }
        private void _OnDamage(object sender, EventArgs e)
        {
            DamageInfo data = e as DamageInfo;
            // Skips damage with no source skill and damage from this buff's own two effects, so
            // the effects it fires cannot feed its own counter.
            if (data == null || data.iSourceSkillID == 0 || m_SkillList.Contains(data.iSourceID))
            {
                return;
            }
            if (data.eSourceType == EDamageSourceType.EDST_ATTACK)
            {
                return;
            }
            SkillEffectData effectData;
            if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(data.iSourceID, out effectData))
            {
                return;
            }
            // Only effects whose BuffType is 0 count; an id unknown to SkillEffectDataManager also
            // ends the handler.
            if (effectData != null && effectData.BuffType != 0)
            {
                return;
            }

            if (data.iAttackID != Context.InstanceID)
            {
                return;
            }

            if (m_fCurCounter >= 0)
            {
                m_fCurCounter++;
                m_fMaxCounter--;
            }

            if (m_fCurCounter == m_fCounter)
            {
                // Unlike the two attack modes, this mode targets the damaged defender.
                DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(data.iDefencerID);
                InvokeSkillEffect(target);
            }
        }
		private void _OnAttackEvent(object actor, EventArgs e)
        { 
			DynamicCharactor charactor = actor as DynamicCharactor;
            if (charactor == null)
            {
                return;
            }

			// The sender must be the owner itself, not just any character.
			if (charactor != Context) {
				return;
			}

        	DamageInfo data = e as DamageInfo;
        	if (data == null)
            {
                return;  
			}
			if (data.iAttackID != Context.InstanceID)
			{
				return;
			}

			// Looks at the second-to-last skill model (with four models, index 2). The event
			// counts when its source id is one of that skill's effect ids, or when the source id
			// is 0.
			HeroSkillModel skill = Context.GetSkillModelByIndex(Context.GetSkillModelList().Count - 2);
			bool isSkillEffect = false;
            for (int k = 0; k < skill.LevelModel.SkillEffectCount; k++)
            {
                int skillEffectId = 0;
                skill.LevelModel.GetSkillEffect(k, out skillEffectId);
                if (data.iSourceID == skillEffectId)
                {
                    isSkillEffect = true;
                }
            }
            if (!isSkillEffect && data.iSourceID != 0)
            {
                return;
            }


            if (m_fCurCounter >= 0)
			{
				m_fCurCounter++;
				m_fMaxCounter--;
			}
			if (m_fCurCounter == m_fCounter)
			{
				InvokeSkillEffect(Context.CurrentEnemy); 
			} 
		}

		void InvokeSkillEffect(DynamicCharactor target)
		{
			// Rearms the counter unless the remaining limit is exactly 0. Worked example with
			// threshold 3 and limit 6: events 1–3 fire with limit 3 and rearm; events 4–6 fire
			// with limit 0 and leave the counter at 3. Later increments move past 3, so the effect
			// fires twice in all. A starting limit of zero or less is already negative at the
			// first firing, so the effect repeats without end.
			if (m_fMaxCounter > 0 || m_fMaxCounter <= -1)
			{
				if (m_IsLoop)
				{
					m_fCurCounter = 0;
				}
			}

			SkillParam skillparam = SkillParam.AutoCreate();
			skillparam.raiser = Context;
			// A dead or missing target leaves listTarget empty, so nothing is invoked below. A
			// living target that is not a player- or robot-controlled hero ends the call with no
			// effect.
			if (target != null && target.Alive.Value)
			{
				if (target.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.PLAYER_CONTROLLED_HERO && target.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.ROBOT_CONTROLLED_HERO)
				{
					return;
				}
				skillparam.listTarget.Add(target);
			}

			skillparam.loc = Context.transform.position;
			skillparam.Targetloc = skillparam.loc;
			if (skillparam.listTarget.Count > 0)
			{
				bool hasmind = false;
				// Scans every buff on the target for dispel type 11. The break only leaves the
				// inner loop, which is enough because hasmind never goes back to false.
				System.Collections.IEnumerator bufflist = TSingleton<CharactorBuffActionMgr>.GetInstance().GetHeroListBuff(skillparam.listTarget[0].InstanceID);
				while (bufflist != null && bufflist.MoveNext())
				{
					DynamicActorBuff buff = bufflist.Current as DynamicActorBuff;
					for (int i = 0; i < buff.Data.BuffDispelTypeList.Count; i++)
					{

						if (buff.Data.BuffDispelTypeList[i] == 11)
						{
							hasmind = true;
							break;
						}
					}
				}
            	// Dizzy, frozen or flagged targets get the second effect id; every other target
            	// gets the first.
            	if (TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(skillparam.listTarget[0].InstanceID, AbnormalActionDefine.AbnormalType.ABL_DIZZY) || TSingleton<AbnormalManager>.GetInstance().HaveAbnormalWithEffectID(skillparam.listTarget[0].InstanceID, AbnormalActionDefine.AbnormalType.ABL_FREEZE) || hasmind)
				{
					TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_SkillList[1], skillparam);
				}
            	else
				{
					TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_SkillList[0], skillparam);
				}
        	}
		}
        
	   /// <summary>
	   /// Zeroes elapsed time and the counter but leaves m_fMaxCounter alone, so the repeat limit
	   /// is only restored when Start reads it again.
	   /// </summary>
	   private void _Reset() {
			m_fCurLastTime = 0;
		    m_fCurCounter = 0;
		}
		
		/// <summary>
		/// Like _Reset, a restart keeps the remaining repeat limit.
		/// </summary>
		protected override void _Restart() {
			m_fCurLastTime = 0;
			m_fCurCounter = 0;
		}

        /// <summary>
        /// Counted events since the last rearm; compared for exact equality with m_fCounter.
        /// </summary>
        private int m_fCurCounter;
        private int m_fCounter;
        /// <summary>
        /// Remaining repeat budget, decremented on every counted event.
        /// </summary>
        private int m_fMaxCounter;
        private int m_fType;
        private bool m_IsLoop = true;
        private List<int> m_SkillList = new List<int>();
    }
}
