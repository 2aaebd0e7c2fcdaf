/*
 * Raises the owner's current power by one at each cooldown interval, as long as power stays below
 * a cap taken from the buff's first parameter, until the buff's lasted time runs out. Start
 * registers a listener on the power data entry. Update removes that listener when the buff times
 * out or its state is null. The listener restarts the interval whenever power drops, so
 * regeneration waits a full interval after power is spent.
 */
using UnityEngine;
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.Buff.Action.ConcreteBuff
{
	//周期增加怒气
	public class BuffAction40301 : DynamicActorBuff
	{
		private const int EDDT_CUR_POWER = 2208;

		private float m_fCurCDTime = 0.0f;
		private float m_fMaxTimes;
		public BuffAction40301() : base()
		{
        }

		public override void Update(float fElpaseTime)
		{
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_NULL)
			{
				Context.DynamicData.RemoveDataChangeListener (EDDT_CUR_POWER, _PowerChange);
				return;
			}
			m_fCurLastTime += fElpaseTime;
			m_fCurCDTime += fElpaseTime;

			if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
			{
				State = BuffState.EBS_STOP;
				Context.DynamicData.RemoveDataChangeListener (EDDT_CUR_POWER, _PowerChange);
				return;
			}

			//检测回怒气的间隔时间
			if ( m_fCurCDTime >= m_param.fCDTime)
			{
                // The counter is set to zero after each tick rather than reduced by the interval,
                // so time past the threshold in that frame is not carried over.
                _OnCDTime();
                m_fCurCDTime = 0.0f;
			}
		}

		public override bool Start(BaseBuffParam param)
		{
			if (!base.Start(param))
			{
				return false;
			}
			_Reset ();
			// The cap is in the same units as power: a parameter of 5000 gives 5.0, so power 4
			// rises to 5 and then stops.
			m_fMaxTimes = Data.GetParam (0) / 1000.0f;
			Context.DynamicData.AddDataChangeListener (EDDT_CUR_POWER, _PowerChange);
			return true;
		}

		public override DynamicActorBuff Clone()
		{
			return new BuffAction40301();
		}

		public override void Stop()
		{
			m_fCurCDTime = 0.0f;
			base.Stop();
		}

		private void _PowerChange(int cur, int last)
		{
			// Only a decrease restarts the interval; gains, including this buff's own +1, leave it
			// running.
			if(cur < last)
			{
				m_fCurCDTime = 0.0f;
			}
		}

		protected void _OnCDTime()
		{
			if (Context == null)
			{
				return;
			}
			int curPowerValue = 0;
			if (!Context.DynamicData.GetValue (EDDT_CUR_POWER, out curPowerValue)) 
			{
				return;
			}
			if (curPowerValue < m_fMaxTimes) {
				Context.DynamicData.ModifyCurrentValue (EDDT_CUR_POWER, delegate(int CurPower) {
					return CurPower + 1;
				});
			}
		}


		private void _Reset()
		{
			m_fMaxTimes = 0.0f;
			m_fCurLastTime = 0.0f;
		}

		protected override void _Restart ()
		{
			m_fCurLastTime = 0.0f;
			m_fMaxTimes = Data.GetParam (0) / 1000.0f;
		}
	}
}
