/*
 * Runs a character's death. OnEnter marks the character dead, hooks animation key events, casts
 * the role's death skill if it has one, clears several buff states, moves non-boss characters onto
 * the "Ignore_Physics" layer, works out a relive countdown of at least 2 seconds, and hides the
 * dummy child objects. Update counts that countdown down into ReliveCD each frame; when it runs
 * out, the character object is deactivated and handed to DynamicCharactorMgr for recycling. The
 * layer is captured when the context is set, and OnExit and Dispose put back the layer, the
 * dummies and the rotation-only rigidbody constraint.
 */
using UnityEngine;

using xGameUtility;

using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.ActionController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.EventController;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;

using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager;

using xGameData.Charactor;
using xGameData.Animation;

using xGameEngine.FX;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.CharactorStates
{
	public class CharactorDeadState : CharactorIdleState
	{
		/// <summary>
		/// Extra wait in seconds, applied after the countdown ends, only while m_IsRelive is true.
		/// </summary>
		protected float m_fDelay = 2.0f;//制定延时时间
		/// <summary>
		/// Remaining countdown in seconds. Update subtracts from it and mirrors it into ReliveCD.
		/// </summary>
		protected float m_fElpaseTime = 0;
		protected float m_fCurDelay = 0;//当前经历时间
		protected bool m_IsRelive = false;//是否是复活
		protected CapsuleCollider m_collision = null;
		/// <summary>
		/// Layer the character object had when the context was set; OnExit restores it.
		/// </summary>
		protected int m_iCharactorLayer = 0;
		//dummy物件
		protected GameObject m_dummyfootGO = null;
		/// <summary>
		/// The dummy objects are found by name on the first entry, kept across entries, and
		/// deactivated while the character is dead.
		/// </summary>
		protected GameObject m_dummyheadGO = null;
		protected GameObject m_dummymiddleGO = null;
		protected readonly float MAXTIME = 9999f;

		#region partent method

		#region dispose
		public override void Dispose(bool bShouldRecycle)
		{
			base.Dispose(false);

			// The dummies are turned back on and the references dropped, so a pooled instance does
			// not carry one character's objects to the next.
			if (m_dummyfootGO != null)
			{
				m_dummyfootGO.SetActive(true);
				m_dummyfootGO = null;
			}
			if (m_dummyheadGO != null)
			{
				m_dummyheadGO.SetActive(true);
				m_dummyheadGO = null;
			}
			if (m_dummymiddleGO != null)
			{
				m_dummymiddleGO.SetActive(true);
				m_dummymiddleGO = null;
			}

			m_fElpaseTime = 0;
			m_collision = null;
			m_iCharactorLayer = 0;

			if (bShouldRecycle)
			{

				TPoolClass<CharactorDeadState>.Recycle(this);
			}
		}
		#endregion

		#region OnRemoveContextCallback
		protected override void OnRemoveContextCallback(DynamicCharactor context)
		{
			// The constraint is relaxed through m_context before the base callback runs.
			m_context.SetConstraint(RigidbodyConstraints.FreezeRotation);
			base.OnRemoveContextCallback(context);
		}
		#endregion

		#region OnSetContextCallback
		protected override void OnSetContextCallback(DynamicCharactor context)
		{
			base.OnSetContextCallback(context);
			if (m_context != null)
			{
				m_collision = m_context.GetGameObjectCompoent<CapsuleCollider>();
				// The layer is saved here, before OnEnter can switch it to "Ignore_Physics", so
				// OnExit has the original value.
				m_context.ImplGameObjectFunction(
				  (gameObject) =>
				  {
					  m_iCharactorLayer = gameObject.layer;
				  }
				);
			}
		}
		#endregion
		#region override CanInterrupt
		/// <summary>
		/// Interruptible only while the character is alive. Once OnEnter sets Alive to false, the
		/// state holds until Alive becomes true again; iTargetIndex is not looked at.
		/// </summary>
		public override bool CanInterrupt(int iTargetIndex)
		{
			if (m_context == null)
				return false;

			if (!m_context.Alive.Value)
				return false;

			return true;
		}
		#endregion
		#region OnEnter
		public override bool OnEnter()
		{
			// ECS_DEAD is set before base.OnEnter, so it stays set even when base.OnEnter fails
			// and this returns false.
			m_context.SetState(DynamicCharactorStateDefine.ECS_DEAD, true);
			if (!base.OnEnter())
				return false;

			if (m_context.animation != null && m_context.animation.HasAnimation(m_strAnimName))
			{
				// Removing the handler before adding it keeps repeated entries from registering
				// _OnAnimKeyEvent twice.
				m_context.animation.UnregisterKeyEvent(m_strAnimName,_OnAnimKeyEvent);
				m_context.animation.RegisterKeyEvent(m_strAnimName,_OnAnimKeyEvent);
			}

			// 英雄死亡时释放死亡SKILL
			if (CharactorHelper.IsValid(m_context) && m_context.staticData.DeadSkillID != 0)
			{
				DataManager.SkillParam skillparam = DataManager.SkillParam.AutoCreate();
				skillparam.listTarget.Add(m_context.CurrentEnemy);
				skillparam.raiser = m_context;
				skillparam.loc = m_context.transform.position;
				skillparam.Targetloc = m_context.transform.position;								
				// The death skill is always cast at level 1, aimed at CurrentEnemy from the
				// character's own position. It only fires when both the model and the level data
				// are found.
				xGameData.Skill.SkillModel skilldata = TSingleton<SkillDataManager>.GetInstance().GetSkillModel(m_context.staticData.DeadSkillID);
				int skilllevel = 1;
				xGameData.Skill.SkillLevel skillleveldata = TSingleton<SkillDataManager>.GetInstance().GetSkillLevelModel(m_context.staticData.DeadSkillID, skilllevel);
				if (skilldata != null && skillleveldata != null)
				{
					UseHeroSkillHelper.SelectSkillTarget(m_context, skilldata, skillparam);
					UseHeroSkillHelper.PlaySkillEffect(m_context.transform, skilldata, skillparam);
					UseHeroSkillHelper.InvokeSkillEffect(skillleveldata, skillparam);
				}
			}


			// Alive is cleared after the death skill has been cast.
			m_context.Alive.Value = false;
			// buff 移除
			m_context.SetState(DynamicCharactorStateDefine.ECS_OPENUP, false);
			m_context.SetState(DynamicCharactorStateDefine.ECS_LSOIL, false);
			m_context.SetState(DynamicCharactorStateDefine.ECS_STONE, false);
			m_context.SetState(DynamicCharactorStateDefine.ECS_FATIGUE, false);
			m_context.SetState(DynamicCharactorStateDefine.ECS_LEECH, false);

			if (m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.BOSS_ROLE)
			{
				m_context.ImplGameObjectFunction(
					(gameObject) =>
					{
						gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
					}
				);
			}

			// A synced countdown wins over all other rules and is reset to 0, so it is used for
			// one death only.
			if (m_context.SyncReliveCD > 0)
			{
				m_fElpaseTime = m_context.SyncReliveCD;
				m_context.SyncReliveCD = 0;
			}
			else
			{
				// Heroes with the ACT_CONSULT sub-type start at 0, which the clamp below raises to
				// 2.
				if (m_context.staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.HERO_ROLE && m_context.staticData.SubRoleType == CharactorDataDefine.EACTORACTIONTYPE.ACT_CONSULT)
				{
					m_fElpaseTime = 0;
				}
				else
				{
					int gameseconds = 0;
					if (m_context.DynamicData != null && m_context.DynamicData.GetValue(DynamicDataKey.BattleReliveCD, out gameseconds) && m_context.TeamID < 3 && m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.COMBAT_ROLE)
					{
						// Example: BattleReliveCD 10 and GetDeadTime 30 give 40 seconds; in
						// TESTOPERATE with RepawnTimePer 50 this becomes 20.
						m_fElpaseTime = (float)gameseconds + GetDeadTime();

						if (CombatDataRemoteManager.GetInstance().MapMode == CombatMapMode.TESTOPERATE)
						{
							m_fElpaseTime = m_fElpaseTime * LevelInfoManager.GetInstance().RepawnTimePer / 100;
						}
					}
					else
					{
						m_fElpaseTime = 2f;
					}
				}
			}

			// Every path ends with at least 2 seconds of countdown.
			if (m_fElpaseTime < 2)
				m_fElpaseTime = 2;

			// The cast drops the fraction: 2.9 seconds shows as 2.
			m_context.ReliveCD.Value = (int)m_fElpaseTime;
			//找到DUMMY
			if (m_dummyfootGO == null)
			{
				Transform trans = m_context.findUserTransform("Dummy_foot_0");
				if (trans != null)
				{
					m_dummyfootGO = trans.gameObject;
				}

				trans = m_context.findUserTransform("Dummy_Head_0");
				if (trans != null)
				{
					m_dummyheadGO = trans.gameObject;
				}

				trans = m_context.findUserTransform("Dummy_Middle_0");
				if (trans != null)
				{
					m_dummymiddleGO = trans.gameObject;
				}
			}
			if (null != m_dummyfootGO)
				m_dummyfootGO.SetActive(false);
			if (null != m_dummyheadGO)
				m_dummyheadGO.SetActive(false);
			if (null != m_dummymiddleGO)
				m_dummymiddleGO.SetActive(false);


			m_context.SetConstraint(RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ);

			return true;
		}

		#endregion
		#region OnExit
		public override bool OnExit()
		{
			m_context.ImplGameObjectFunction(
					(gameObject) =>
					{
						gameObject.layer = m_iCharactorLayer;
					}
				);
			//恢复激活dummy
			if (null != m_dummyfootGO)
				m_dummyfootGO.SetActive(true);
			if (null != m_dummyheadGO)
				m_dummyheadGO.SetActive(true);
			if (null != m_dummymiddleGO)
				m_dummymiddleGO.SetActive(true);
			m_context.SetConstraint(RigidbodyConstraints.FreezeRotation);

			return base.OnExit();
		}
		#endregion

		#region update
		public override int Update(float fElapseTime)
		{
			// A character that became alive again ends the state without any further counting.
			if (m_context.Alive.Value == true)
				return 1;
			m_fElpaseTime -= fElapseTime;
			m_context.ReliveCD.Value = (int)m_fElpaseTime;
			// While m_IsRelive is set, the timeout also waits for m_fCurDelay to reach m_fDelay.
			// For example, with 0.5 seconds per frame and a 2-second countdown, it fires on the
			// fourth frame unless that extra delay is still running.
			if (m_IsRelive == true)
				m_fCurDelay += fElapseTime;
			if (m_fElpaseTime <= 0)
			{
				if (!m_IsRelive || m_fCurDelay >= m_fDelay)
				{
					_OnDeadTimeOut();
					m_IsRelive = false;
					return 1;
				}
			}

			return 0;
		}
		#endregion

		#region _SelectAnimation
		/// <summary>
		/// Leaves m_strAnimName as it already is instead of choosing one here.
		/// </summary>
		protected override void _SelectAnimation()
		{
			//不选择
		}
		#endregion
		#endregion

		#region miscellaneous

		protected bool _CheckDeadState(DynamicCharactor actor)
		{
			// An invalid actor counts as dead. A valid actor counts as dead unless BattleReliveCD
			// is found and is below 1.
			if (!CharactorHelper.IsValid(actor))
				return true;

			// 检查是否可复活状态
			int gameseconds = 0;
			if ((actor.DynamicData.GetValue(DynamicDataKey.BattleReliveCD,out gameseconds)) && gameseconds < 1f)
				return false;

			return true;
		}

		protected virtual void _OnDeadTimeOut()
		{
			// The object is hidden before the manager recycles the character.
			m_context.transform.gameObject.SetActive(false);

			DynamicCharactorMgr.GetInstance().RecycleCharactor(m_context);
		}

		private int GetDeadTime()
		{
			// Extra dead time applies only in INSTANCE, CROSSARENA, FIELDINSTANCE and TESTOPERATE,
			// and only to valid heroes.
			if (CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.INSTANCE &&
				CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.CROSSARENA &&
				CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.FIELDINSTANCE &&
				CombatDataRemoteManager.GetInstance().MapMode != CombatMapMode.TESTOPERATE)
				return 0;

			if (!CharactorHelper.IsValid(m_context))
				return 0;
			if (m_context.staticData.RoleType != CharactorDataDefine.EACTORROLETYPE.HERO_ROLE)
				return 0;
			// Example: m_BattleTime 1000 and DeadAddStartTime 200 give 6000. With DeadAddLoopTime
			// 600 and DeadAddTime 3, the result is 10 * 3 = 30. Integer division drops any partial
			// loop, and Max keeps a negative result at 0.
			int time = 7200 - TSingleton<LevelInfoManager>.GetInstance().m_BattleTime.ValueInt - LevelInfoManager.GetInstance().DeadAddStartTime;
			time = Mathf.Max(0, time);
			return (time / TSingleton<LevelInfoManager>.GetInstance().DeadAddLoopTime) * TSingleton<LevelInfoManager>.GetInstance().DeadAddTime;
		}

		protected virtual void _OnAnimKeyEvent(xGameData.Animation.AnimationKeyInfo keyInfo)
		{
			if (null == m_context)
				return;

			if (keyInfo.KeyType == AnimationKeyDefine.KeyType.AUDIO)
			{
				m_context.PlayAudio(keyInfo.KeyAction);
			}
			else if (keyInfo.KeyType == AnimationKeyDefine.KeyType.EFFECT && !m_context.IsReliving)
			{
				FXParam target = TPoolClass<FXParam>.AutoCreate();
				target.targetTrans = m_context.transform;
				target.audioSource = m_context.audio;
				target.iScale = m_context.staticData.EffectScale;
				target.iQuality = (int)TSingleton<QualityManager>.GetInstance().QualitySetter;
				target.onAttachToParent = m_context.GetAttachSfxHandler();
				// IsMian is true when the owner of this character is the main hero's master.
				target.IsMian = LevelInfoManager.GetInstance().GetMainHeroMasterID() == m_context.OwnerID ? true : false;
				target.TargetType = (int)m_context.staticData.RoleType;
				target.teamId = m_context.TeamID;
				target.skinId = m_context.SkinID;

				float fEffectTime = 1f;
				FXActor curActor = TSingleton<FXController>.GetInstance().PlayEffect(keyInfo.KeyAction, target, out fEffectTime);

			}
		}
		#endregion
		
	}
}
