/*
 * When the owner attacks, applies a configured list of skill effects to the struck target,
 * provided few enough other matching characters stand near the owner. Start reads the trigger
 * mode, distance, role filter, count limit, team filter and up to five effect IDs, then listens
 * for attack events. _OnAttack only queues target IDs; the next Update resolves each queued target
 * through _Invkeeffect and clears the queue before checking the timeout. Stop removes the listener
 * and clears the state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using xGameUtility.Helper;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff
{
	/// <summary>
	/// 当使用技能时，对其他目标的buff
	/// </summary>
	public class BuffAction41001 : DynamicActorBuff
	{
		private float m_TriggerDistance;
		private int m_TriggerTargetType;
		/// <summary>
		/// The value -1 matches no trigger branch in _OnAttack, so nothing is queued before Start
		/// loads the mode.
		/// </summary>
		private int m_TriggerType = -1;

		/// <summary>
		/// A value of 0 keeps only the owner's team and 1 keeps only other teams; any other value,
		/// including -1, skips the team check.
		/// </summary>
		private int m_TeamType = -1;

		private int m_CheckTargetCount;

		private List<int> m_EffectList = new List<int>();

		private List<int> m_TargetList = new List<int> ();

		/// <summary>
		/// A reused scratch list, filled by the filter scan in _Invkeeffect.
		/// </summary>
		private List<DynamicCharactor> m_tempList = new List<DynamicCharactor> ();

		private float m_tmpdist = 0;

		private DynamicCharactor m_CurTarget;
		public BuffAction41001() : base()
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

			// Queued targets are handled once per frame; a target hit twice in one frame is queued
			// twice and handled twice.
			for (int i = 0; i < m_TargetList.Count; i++) 
			{
				_Invkeeffect (m_TargetList [i]);
			}
			m_TargetList.Clear ();

			//检测是否超时
			if (m_param.fLastedTime > 0.0f && m_fCurLastTime >= m_param.fLastedTime)
			{
				State = BuffState.EBS_STOP;
				return;
			}
		}

		public override void Stop()
		{
			LevelEventManager.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttack);
			_Reset ();
			base.Stop();
		}

		public override DynamicActorBuff Clone()
		{
			return new BuffAction41001();
		}

		public override bool Start(BaseBuffParam param)
		{
			if (!base.Start(param))
			{
				return false;
			}
			_Reset ();
			m_TriggerType = Data.GetParam (0);
			m_TriggerDistance = Data.GetParam (1);
			m_TriggerTargetType = Data.GetParam (2);
			m_CheckTargetCount = Data.GetParam (3);

			m_TeamType = Data.GetParam (4);
			// Parameters 5 through 9 hold effect IDs. Zeros are skipped, so up to five effects are
			// kept in order.
			for (int i = 5;i<10;i++) {
				if (Data.GetParam (i) != 0) {
					m_EffectList.Add (Data.GetParam (i));
				}
			}
			LevelEventManager.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_ATK, _OnAttack);
			return true;
		}
		/// <summary>
		/// 施法后的处理
		/// </summary>
		protected void _OnAttack(object sender, EventArgs e)
		{
			DynamicCharactor senderdq = sender as DynamicCharactor;
			if (senderdq == null || Context == null) 
			{
				return;
			}
			if (senderdq.InstanceID != Context.InstanceID) 
			{
				return;
			}
			DamageInfo damageArgs = e as DamageInfo;
			if (damageArgs == null) 
			{
				return;
			}
			// Mode 0 queues only attacks with a zero source ID. Mode 1 queues only attacks that
			// have both a source ID and a skill ID. Mode 2 queues nothing.
			if (m_TriggerType == 0) 
			{
				if (damageArgs.iSourceID != 0) 
				{
					return;
				}
				m_TargetList.Add (damageArgs.iDefencerID);
			} 
			else if (m_TriggerType == 1) 
			{
				//只触发技能
				if (damageArgs.iSourceID == 0 || damageArgs.iSourceSkillID == 0) 
				{
					return;
				}
				m_TargetList.Add (damageArgs.iDefencerID);
			} 
			else if (m_TriggerType == 2) 
			{
			}
		}

		private void _Invkeeffect(int targetID)
		{
			m_CurTarget = DynamicCharactorMgr.GetInstance().FindCharactor(targetID);
			if(m_CurTarget == null)
			{
				return;
			}

			// 目标死了不处理
			if(!m_CurTarget.Alive.Value)
			{
				return;
			}

			if (!CharactorHelper.IsValid (Context)) {
				return;
			}
			//自己距离敌人距离到达指定范围内，并且指定范围内目标数不大于最大数量
			m_tempList.Clear();
			DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor charactor) 
				{
					// The struck target itself is left out of the count.
					if (charactor.InstanceID == targetID) 
					{
						return false;
					}
					if (m_TeamType == 0) 
					{
						//友方
						if (charactor.TeamID != Context.TeamID) 
						{
							return false;
						}
					}
					else if (m_TeamType == 1) 
					{
						//敌方
						if (charactor.TeamID == Context.TeamID) 
						{
							return false;
						}
					}
					if (!Skill.UseHeroSkillHelper.CheckAffectRoleType (charactor.staticData.RoleType, m_TriggerTargetType)) 
					{
						return false;
					}
					// Distance is measured using both characters' collider bounds, with the other
					// character's height scaled by its combat scale.
					m_tmpdist = xGameObjectUtility.Vector3To2DistanceWithBound(Context.transform.position, Context.colliderRaidus, Context.colliderHigh, charactor.transform.position, charactor.colliderRaidus, charactor.colliderHigh*charactor.CombateData.Scale);
					if (m_tmpdist > m_TriggerDistance) 
					{
						return false;
					}

					return true;
				}, m_tempList);
			// The limit is inclusive: with a limit of 2, two matching characters in range still
			// allow the effects, while three block them.
			if (m_tempList.Count > m_CheckTargetCount) 
			{
				return;
			}
			for (int i = 0; i < m_EffectList.Count; i++) 
			{
				// A fresh SkillParam is built for each effect, each one aimed at the struck
				// character from the owner's position.
				SkillParam skillParam = SkillParam.AutoCreate ();
				skillParam.raiser = Context;
				skillParam.listTarget.Add (m_CurTarget);

				skillParam.loc = Context.transform.position;
				skillParam.Targetloc = skillParam.loc;
				SkillEffectInvoker.GetInstance().InvokeEffect(m_EffectList[i], skillParam);
			}
			m_tempList.Clear ();
		}

		private void _Reset()
		{
			m_TargetList.Clear ();
			m_fCurLastTime = 0.0f;
			m_TriggerType = -1;
			m_EffectList.Clear();
			m_CheckTargetCount = 0;
			m_TriggerTargetType = 0;
			m_TriggerDistance = 0.0f;
			m_TeamType = -1;
			m_CurTarget = null;
		}

		protected override void _Restart ()
		{
			// Clears the same configuration as _Reset but reloads nothing from the parameters.
			m_fCurLastTime = 0.0f;
			m_TriggerType = -1;
			m_EffectList.Clear();
			m_CheckTargetCount = 0;
			m_TriggerTargetType = 0;
			m_TriggerDistance = 0.0f;
			m_TeamType = -1;
			m_TargetList.Clear ();
		}
	}
}
