/*
 * Restores a fixed amount to the owner at each cooldown interval, but only once the owner has gone
 * unhit for a configured time. Hit events in which the owner is the defender reset that unhit
 * timer. The hit listener is registered in the constructor and removed in Stop. A single HealParam
 * built in the constructor is refilled and passed to RequestHeal on each tick.
 */
using UnityEngine;
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
	/// <summary>
	/// 周期回血
	/// </summary>
	public class BuffAction323 : DynamicActorBuff
	{
		protected float m_fCurCDTime = 0.0f;

		protected float m_fCurNoneHitTime = 0.0f;
		protected float m_fNoneHitTime = 0.0f;

		HealParam m_healParam;

		protected int m_fXpValue = 5;

		public BuffAction323() : base()
		{
			LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnHitEventStop);
			m_healParam = new HealParam();
			m_healParam.healType = HealParam.HealType.XP;
			m_healParam.healMethod = HealParam.HealMethod.FIX_VALUE;
		}

		public override void Update(float fElpaseTime)
		{
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_NULL)
			{
				return;
			}

			m_fCurLastTime += fElpaseTime;
			m_fCurCDTime += fElpaseTime;


			m_fCurNoneHitTime += fElpaseTime;
			if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
			{
				State = BuffState.EBS_STOP;
				return;
			}

			if (m_fCurCDTime >= m_param.fCDTime)
			{
				// The cooldown counter resets whether or not the heal fired, so a recent hit costs
				// the whole interval.
				if(m_fCurNoneHitTime >= m_fNoneHitTime)
				{
					_OnCDTime();
				}

				m_fCurCDTime = 0.0f;

			}
		}

		public override bool Start(BaseBuffParam param)
		{
			if (!base.Start(param))
			{
				return false;
			}


			m_fCurLastTime = 0.0f;
			m_fCurCDTime = 0.0f;

			m_fCurNoneHitTime = 0.0f;

			// This value is compared directly against the seconds accumulated in Update, with no
			// scaling.
			m_fNoneHitTime = Data.GetParam (0);

			m_fXpValue = Data.GetParam (1);

			return true;
		}

		public override DynamicActorBuff Clone()
		{
			return new BuffAction323();
		}

		public override void Stop()
		{
			m_fCurLastTime = 0.0f;
			m_fCurCDTime = 0.0f;

			m_fCurNoneHitTime = 0.0f;

			LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnHitEventStop);

			base.Stop();
		}

		protected override void _OnHitEventStop(object sender, EventArgs e)
		{
			base._OnHitEventStop (sender, e);

			if (State == BuffState.EBS_NULL)
			{
				return;
			}

			HitTargetArgs hitEvent = e as HitTargetArgs;
			if (hitEvent == null)
			{
				return;
			}

			if(Context == null)
			{
				return;
			}

			if(hitEvent.DefencerID == Context.InstanceID)
			{
				// Only hits on the owner restart the unhit timer; hits on other characters are
				// ignored.
				m_fCurNoneHitTime = 0.0f;
			}

		}
		/// <summary>
		/// cd回复
		/// </summary>
		protected void _OnCDTime()
		{
			m_healParam.raiser = Context;
			m_healParam.healTarget = Context;
			m_healParam.skillEffectId = Data.ID;
			// The request carries the negated second parameter as both its value and its maximum:
			// a parameter of 5 sends -5.
			m_healParam.healValue = -m_fXpValue;
			m_healParam.healMaxValue = m_healParam.healValue;
			CombatStrategy.GetInstance().RequestHeal(m_healParam);

		}
	}
}
