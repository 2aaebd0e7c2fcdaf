/*
 * Builds up a stored power value from AP damage the owner receives, and adds it as extra AP damage
 * whenever the owner deals skill damage. Start reads the cap, the reset delay, the conversion
 * percent and two effect IDs, then subscribes to damage and skill-request events; Stop
 * unsubscribes. Each Update counts down the reset delay, clears the store when the delay runs out,
 * and calls _OnMasterDamageChanged to show either a partial or a full effect on the owner,
 * depending on the store. A skill request by the owner cuts the remaining time to half a second.
 */
using UnityEngine;
using System;
using xGameUtility;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
	/// <summary>
	/// 动态积攒力量状态
	/// </summary>
	//参数 最大值 重制时间 积攒比例 效果 全能量效果

	public class BuffAction30701 : DynamicActorBuff
	{
		/// <summary>
		/// Stored power. Received AP damage adds to it and the reset countdown clears it; the cap
		/// applies only when it is spent.
		/// </summary>
		private int m_DamagePowerValue;

		private float m_ResetTime;
		private float m_CurResetTime;

		private int m_MaxDamageValue;
		private float m_ConvertPercent;

		private int m_effectlast;
		private int m_effectenough;
		public BuffAction30701() : base()
		{
		}

		public override void Update(float fElpaseTime)
		{
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_NULL)
			{
				return;
			}

			m_fCurLastTime += fElpaseTime;

			if (m_param.fLastedTime > 0f && m_fCurLastTime >= m_param.fLastedTime)
			{
				State = BuffState.EBS_STOP;
				base.Update(fElpaseTime);
				return;
			}
			// The countdown keeps falling below zero, so the store is cleared again every frame
			// until the next received AP damage refills the timer.
			m_CurResetTime -= fElpaseTime;
			if(m_CurResetTime <= 0f)
			{
				m_DamagePowerValue = 0;
			}

			// This runs every frame, so the shown effects always follow the current store value.
			_OnMasterDamageChanged (m_DamagePowerValue);
		}

		public override void Stop()
		{
			LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);
			LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);

			_Reset ();
			base.Stop();
		}

		public override DynamicActorBuff Clone()
		{
			return new BuffAction30701();
		}

		public override bool Start(BaseBuffParam param)
		{
			if (!base.Start(param))
			{
				return false;
			}

			_Reset ();


			m_MaxDamageValue = Data.GetParam(0);
			m_ResetTime = (float)Data.GetParam(1) / 1000.0f;
			// The percent parameter is scaled: 50 gives 0.5, so 300 received AP damage adds 150 to
			// the store.
			m_ConvertPercent = (float)Data.GetParam(2) / 100.0f;
			m_effectlast = Data.GetParam (3);
			m_effectenough = Data.GetParam (4);

			DevDebug.LogError (1111 + " : " + m_effectlast);
			m_CurResetTime = m_ResetTime;

			LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_REQSKILL, _OnReqUseSkillEvent);
			LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, _OnDamageEvent);
			return true;
		}

		protected void _OnMasterDamageChanged(int damagevalue)
		{
			if (Context == null) 
			{
				return;
			}
			SkillParam skillParam = SkillParam.AutoCreate ();
			skillParam.raiser = Context;
			skillParam.loc = Context.transform.position;
			skillParam.Targetloc = skillParam.loc;
			skillParam.listTarget.Add (Context);
			// At or above the cap, the full effect is invoked if absent and the partial effect is
			// removed. At zero, both are removed. In between, the partial effect is invoked if
			// absent and the full one is removed, so the two effects swap as the store crosses the
			// cap.
			if(damagevalue >= m_MaxDamageValue)
			{
				if (!CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectenough))
				{
					SkillEffectInvoker.GetInstance ().InvokeEffect(m_effectenough, skillParam);
				}
				if (CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectlast))
				{
					CharactorBuffActionMgr.GetInstance ().RemoveBuff (Context.InstanceID, m_effectlast, Context.InstanceID);
				}
			}
			else if(damagevalue == 0)
			{
				if (CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectlast)) 
				{
					CharactorBuffActionMgr.GetInstance ().RemoveBuff (Context.InstanceID, m_effectlast, Context.InstanceID);
				}
				if (CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectenough)) 
				{
					CharactorBuffActionMgr.GetInstance ().RemoveBuff (Context.InstanceID, m_effectenough, Context.InstanceID);
				}
			}
			else
			{
				if (!CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectlast))
				{
					SkillEffectInvoker.GetInstance ().InvokeEffect(m_effectlast, skillParam);
				}
				if (CharactorBuffActionMgr.GetInstance ().HasEffect (Context.InstanceID, m_effectenough))
				{
					CharactorBuffActionMgr.GetInstance ().RemoveBuff (Context.InstanceID, m_effectenough, Context.InstanceID);
				}
			}

		}

		private void _OnDamageEvent(object sender, EventArgs e)
		{
			DamageInfo damageArgs = e as DamageInfo;
			if (damageArgs == null)
			{
				return;
			}

			if(Context == null)
			{
				return;
			}

			// 自己收到AP伤害
			if (damageArgs.eSourceIDType == EDamageType.AP_DAMAGE && damageArgs.iDefencerID == Context.InstanceID)
			{
				// The conversion truncates to int, and any received AP damage restarts the reset
				// countdown.
				m_DamagePowerValue += (int)(damageArgs.iDamage * m_ConvertPercent);
				m_CurResetTime = m_ResetTime;
			}
			// 自己造成技能伤害
			else if(damageArgs.iAttackID == Context.InstanceID && damageArgs.eSourceType == EDamageSourceType.EDST_SKILL)
			{
				// Nothing is taken from the store here: the extra damage uses the current value,
				// and the store stays until the countdown clears it.
				_RequestPowerDamage(damageArgs.iDefencerID);
			}
		}

		private void _RequestPowerDamage(int targetID)
		{
			DynamicCharactor target = DynamicCharactorMgr.GetInstance().FindCharactor(targetID);
			if (target == null)
				return;
			if (!target.Alive.Value)
				return;
			// 请求伤害信息
			DamageInfo damageArgs = TEventArgs<DamageInfo>.AutoCreate();
			damageArgs.iAttackID = Context.InstanceID;
			damageArgs.iAttackTeamID = Context.TeamID;
			damageArgs.eAttackerType = (int)Context.staticData.RoleType;
			damageArgs.iDefencerID = targetID;
			damageArgs.iDefencerTeamID = target.TeamID;
			damageArgs.eDefencerType = (int)target.staticData.RoleType;
			damageArgs.eSourceType = EDamageSourceType.EDST_RETURN;
			damageArgs.iSourceID = Data.ID;
			// For example, a store of 150 with a cap of 100 sends 100.
			damageArgs.iDamage = Mathf.Min(m_DamagePowerValue, m_MaxDamageValue);
			damageArgs.eSourceIDType = EDamageType.AP_DAMAGE;

			CombatStrategy.GetInstance().RequestDamage(damageArgs);
		}

		private void _OnReqUseSkillEvent(object sender, EventArgs param)
		{
			UseSkillArgs useSkillArg = param as UseSkillArgs;
			if (useSkillArg == null)
			{
				return;
			}

			DynamicCharactor sender_dynamic = (sender as DynamicCharactor);
			if(sender_dynamic == null)
			{
				return;
			}

			if(Context == null)
			{
				return;
			}

			if(sender_dynamic.InstanceID == Context.InstanceID)
			{
				// This leaves half a second before Update's timeout check stops the buff; it has
				// no timeout effect when fLastedTime is zero or less.
				m_fCurLastTime = m_param.fLastedTime - 0.5f;
			}
		}

		private void _Reset()
		{
			m_fCurLastTime = 0.0f;
			m_DamagePowerValue = 0;

			m_ResetTime = 0.0f;
			m_CurResetTime = 0.0f;

			m_MaxDamageValue = 0;
			m_ConvertPercent = 0.0f;
		}

		/// <summary>
		/// Resets the same fields as _Reset; the values read in Start are not reloaded here.
		/// </summary>
		protected override void _Restart ()
		{
			m_fCurLastTime = 0.0f;
			m_DamagePowerValue = 0;

			m_ResetTime = 0.0f;
			m_CurResetTime = 0.0f;

			m_MaxDamageValue = 0;
			m_ConvertPercent = 0.0f;
		}
	}
}
