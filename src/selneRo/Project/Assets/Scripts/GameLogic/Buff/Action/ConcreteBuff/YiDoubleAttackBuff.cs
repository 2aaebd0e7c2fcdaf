/*
 * Turns every few basic-attack hits by the owner into an extra physical damage request against the
 * character that was struck. _OnAttemptAttackOther counts the owner's attack-sourced hits from
 * ELE_HIT_TARGET. One hit before the threshold it plays a PVE-only visual; at the threshold it
 * requests the damage through CombatStrategy and removes that visual buff. m_CriState keeps the
 * visual from playing twice before it is removed.
 */
using System;
using selneRo.Generic.Assets.Scripts.GameLogic.Buff.Action;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.GameLogic.Buff.Action.ConcreteBuff {
	public class YiDoubleAttackBuff : DynamicActorBuff {
		/// <summary>
		/// Hits needed per extra strike; Start clamps this to at least 1.
		/// </summary>
		private int maxAccCount = 1; 
		private bool m_CriState;
		/// <summary>
		/// Hits counted toward the next strike; -1 marks that a strike has just happened.
		/// </summary>
		private int accumulateCount;
		private int m_fxeffectid;

		public YiDoubleAttackBuff() {
		}
		
		public override void Update(float fElpaseTime) {
			base.Update(fElpaseTime);

			if (State == BuffState.EBS_IDLE) {
				return;
			}

			m_fCurLastTime += fElpaseTime;

			if (m_param.fLastedTime > 0 && m_fCurLastTime >= m_param.fLastedTime) {
				State = BuffState.EBS_STOP;
				base.Update(fElpaseTime);
                return;
            }
		}
		
		public override bool Start(BaseBuffParam param) {
			if (!base.Start(param)) {
				return false;
			}
			
			_Reset();
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
			// Param 1 is passed both to InvokeEffectPVE when playing and to HasBuff and RemoveBuff
			// when removing.
			maxAccCount = Data.GetParam(0);
			m_fxeffectid = Data.GetParam(1);

			if (maxAccCount < 1) {
				maxAccCount = 1;
			}
			
			return true;
		}
		
		public override void Stop() {
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_HIT_TARGET, _OnAttemptAttackOther);
			_Reset();
			base.Stop();
		}
		public override DynamicActorBuff Clone() {
			return new YiDoubleAttackBuff();
		}

		private void _OnAttemptAttackOther(object eventHolder, EventArgs e) {
			HitTargetArgs args = e as HitTargetArgs;
			if (args == null || Context == null) {
				return;
			}

			if (args.AttackerID != Context.InstanceID) {
				return;
			}

			if (args.eSourceType != EDamageSourceType.EDST_ATTACK) {
				return;
			}
			// The first counted hit after a strike only clears the marker. Worked example with
			// maxAccCount 3: hits 1–3 strike on the third, hit 4 resets the count to 0, and hits
			// 5–7 strike on the seventh. After the first strike, each strike therefore takes four
			// hits.
			if (accumulateCount == -1) {
				accumulateCount = 0;
				return;
			}
			accumulateCount++;

			// With maxAccCount 1 the count never equals 0 here, so no visual plays.
			if (accumulateCount == maxAccCount-1) {
				_playeffect();
			}

			if (accumulateCount >= maxAccCount) {
				DynamicCharactor enemy = DynamicCharactorMgr.GetInstance().FindCharactor(args.DefencerID);
				if (enemy != null) {
					// If the defender cannot be found, the count is not reset, so the next hit,
					// still at or above the threshold, tries again.
					accumulateCount = -1;
					DamageInfo info = TEventArgs<DamageInfo>.AutoCreate();
					// Marked as attack-sourced AD damage from the owner and its team to the
					// defender and its team.
					info.eSourceType = EDamageSourceType.EDST_ATTACK;
					info.iAttackID = Context.InstanceID;
					info.iAttackTeamID = Context.TeamID;
					info.eAttackerType = (int)Context.staticData.RoleType;
					info.iDefencerID = enemy.InstanceID;
					info.iDefencerTeamID = enemy.TeamID;
					info.eDefencerType = (int)enemy.staticData.RoleType;
					info.eSourceIDType = EDamageType.AD_DAMAGE;
					TSingleton<CombatStrategy>.GetInstance().RequestDamage(info);
				}
				_removeeffect();
			}
		}
		private void _Reset() {
			m_fCurLastTime = 0;
			m_fxeffectid = 0;
			accumulateCount = 0;
		}
		private void _playeffect()
		{
			// Outside PVE, neither the visual nor its removal runs.
			if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE) {
				return;
			}
			if (m_CriState) {
				return;
			}
			if (!CharactorHelper.IsValid(Context)) {
				return;
			}
			SkillParam param= SkillParam.AutoCreate();
			param.raiser = Context;
			param.listTarget.Add(Context);
			param.loc = Context.transform.position;
			param.Targetloc = param.loc;
			TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffectPVE(m_fxeffectid, param);
			m_CriState = true;
		}

		private void _removeeffect()
		{
			if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel != CombatModel.PVE) {
				return;
			}
			if (!CharactorHelper.IsValid(Context)) {
				return;
			}

			if (TSingleton<CharactorBuffActionMgr>.GetInstance().HasBuff(Context.InstanceID, m_fxeffectid, Context.InstanceID))
			{
				TSingleton<CharactorBuffActionMgr>.GetInstance().RemoveBuff(Context.InstanceID, m_fxeffectid, Context.InstanceID);
			}
			// Cleared even if the buff was already gone, so the next cycle can play the visual
			// again.
			m_CriState = false;
		}

		/// <summary>
		/// Only the lifetime restarts; the hit count carries over.
		/// </summary>
		protected override void _Restart() {
			m_fCurLastTime = 0;
		}
	}
}
