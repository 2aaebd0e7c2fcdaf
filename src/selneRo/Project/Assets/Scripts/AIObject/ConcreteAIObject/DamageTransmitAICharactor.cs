/*
 * Drives a projectile that chains damage from one target to the next. OnAddToSecne reads the
 * damage-transmit parameters, places the object at the caster's dummy point, aims it at the first
 * target and subscribes to target-change level events. Reset removes that subscription. Each
 * FixUpdate runs either a PvE or a PvP path. The PvE path flies to the target, waits, hits it
 * through _CmplEffect and picks the next nearby actor from a fixed cyclic table of numbers. The
 * PvP path only follows targets delivered by _ChangeTarget events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameData.SkillEffect;
using xGameEngine.Charactor;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
	internal class DamageTransmitAICharactor : AICharactor
	{
		/// <summary>
		/// Set by each matching target event. In the PvP path, the first arrival after a change
		/// only clears it, and later arrivals stop the object.
		/// </summary>
		private bool m_ChangeTarget = true;

		/// <summary>
		/// Set when a target event carries iAIState 1; while it is set, the PvP path resets on the
		/// next arrival.
		/// </summary>
		private bool m_Destory;

		private Transform m_traceTarget;

		/// <summary>
		/// Seconds spent waiting at the current target in the PvE path. It grows in fixed steps and
		/// goes back to zero when a hit fires.
		/// </summary>
		private float m_ballStayTime;

		/// <summary>
		/// Number of hits landed in the PvE path. It ends the chain after maxTransmitCount + 1 hits
		/// and scales damage in _CmplEffect.
		/// </summary>
		protected int m_reachCount;

		/// <summary>
		/// Scratch list for candidate next targets, cleared before and after each search.
		/// </summary>
		private List<DynamicCharactor> actorList = new List<DynamicCharactor>();

		/// <summary>
		/// Instance IDs of actors already hit, used to exclude repeats when m_isAttackSameTarget is
		/// false.
		/// </summary>
		private List<int> m_targetlist = new List<int>();

		/// <summary>
		/// When 1, the chain goes back to the caster if no candidate remains and ends on reaching
		/// it.
		/// </summary>
		private int m_endeffecttype;

		private float m_Speed = 1f;

		private bool m_isAttackSameTarget = true;

		/// <summary>
		/// Wait at each target before the hit, in seconds. OnAddToSecne sets it to 0 when
		/// maxTransmitCount is at least 1, and to 0.3 otherwise.
		/// </summary>
		protected float M_STOPTIME = 0.3f;

		protected DynamicCharactor m_targetActor;

		protected DamageTransParam m_skillParam;

		/// <summary>
		/// Drops target and parameter references and clears both lists. The base is passed false,
		/// so the only pool return is the one into this class's typed pool.
		/// </summary>
		public override void Dispose(bool bShouldRecycle)
		{
			m_traceTarget = null;
			actorList.Clear();
			m_targetlist.Clear();
			m_targetActor = null;
			m_skillParam = null;
			base.Dispose(false);
			if (bShouldRecycle)
			{
				TPoolClass<DamageTransmitAICharactor>.Recycle(this);
			}
		}

		/// <summary>
		/// Returns false if base setup fails, if the first parameter is not a
		/// DamgeTransAIAddToSceneParam carrying damage parameters, or if the first target is
		/// invalid or dead. On success it zeroes the hit count and hit list, clears the destroy
		/// flag and starts listening for target events.
		/// </summary>
		public override bool OnAddToSecne(object[] paramters)
		{
			if (!base.OnAddToSecne(paramters))
			{
				return false;
			}
			if (paramters == null)
			{
				return false;
			}
			if (paramters.Length < 1)
			{
				return false;
			}
			DamgeTransAIAddToSceneParam damgeTransAIAddToSceneParam = paramters[0] as DamgeTransAIAddToSceneParam;
			if (damgeTransAIAddToSceneParam == null)
			{
				return false;
			}
			m_skillParam = damgeTransAIAddToSceneParam.damageParam;
			if (m_skillParam == null)
			{
				return false;
			}
			// Gravity is off, so the object moves only by the steering in the update paths.
			EnableGravity(false);
			if (damgeTransAIAddToSceneParam.skillParam != null)
			{
				// The skill parameter is replaced only when one is supplied; otherwise m_param is
				// left as it was.
				m_param = damgeTransAIAddToSceneParam.skillParam;
			}
			AICharactorData staticData = base.staticData;
			m_Speed = staticData.Speed;
			m_targetActor = m_skillParam.firstTarget;
			m_isAttackSameTarget = m_skillParam.isAttackSametarget;
			m_endeffecttype = m_skillParam.endeffect;
			if (!CharactorHelper.IsValid(m_targetActor) || !m_targetActor.Alive.Value)
			{
				DevDebug.LogError("Skill effect target is dead. ");
				return false;
			}
			// The object homes on the target's Dummy_middle transform, not on its root position.
			m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
			Transform transform;
			if (CharactorHelper.IsValid(m_context))
			{
				transform = m_context.findUserTransform(staticData.ObjectDummy);
				base.transform.position = transform.position;
			}
			// Example: maxTransmitCount 3 gives no wait, so each arrival hits at once.
			// maxTransmitCount 0 waits 0.3 s before its single hit.
			if (m_skillParam.maxTransmitCount >= 1)
			{
				M_STOPTIME = 0f;
			}
			else
			{
				M_STOPTIME = 0.3f;
			}
			// Faces the first target at spawn, so the projectile starts pointed along its path.
			Vector3 toTarget = m_traceTarget.position - base.transform.position;
			toTarget.Normalize();
			base.transform.forward = toTarget;
			m_reachCount = 0;
			m_targetlist.Clear();
			m_Destory = false;
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _ChangeTarget);
			return true;
		}

		/// <summary>
		/// Shared by every instance, so the draw sequence carries on across projectiles instead of
		/// restarting for each object.
		/// </summary>
		private static int randomIndex = 0;

		/// <summary>
		/// Fixed table of 54 values that _RandomRange_0_to_n cycles through in place of a random
		/// source.
		/// </summary>
		private static int[] simulateRandom = new int[54]
		{
			4,
			9,
			5,
			4,
			8,
			7,
			7,
			10,
			9,
			2,
			7,
			8,
			4,
			7,
			6,
			2,
			9,
			10,
			10,
			10,
			7,
			3,
			3,
			10,
			8,
			9,
			5,
			0,
			2,
			1,
			8,
			1,
			3,
			5,
			2,
			6,
			9,
			3,
			0,
			7,
			8,
			9,
			10,
			9,
			0,
			3,
			3,
			8,
			2,
			6,
			10,
			2,
			2,
			8
		};

		/// <summary>
		/// Does nothing once finished. The PvP path runs only outside PVE combat, and only when the
		/// caster is missing, has no static data, or has a server hero test role ID. Every other
		/// case runs the PvE path.
		/// </summary>
		public override void FixUpdate(float fTime, float fElapseTime)
		{
			if (base.State == EAIObjectState.EAIOS_FINISHED)
			{
				return;
			}
			base.FixUpdate(fTime, fElapseTime);
			if (TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVE || (m_context != null && m_context.staticData != null && !UseHeroSkillHelper.IsServerHeroTestID(m_context.staticData.RoleID)))
			{
				PveFixUpdate(fTime, fElapseTime);
			}
			else
			{
				PvpFixUpdate(fTime, fElapseTime);
			}
		}

		private void randomss()
		{
			Dictionary<int, int> drawCounts = new Dictionary<int, int>();
			int triesLeft = 1000;
			while (triesLeft-- > 0)
			{
				int drawnIndex = UnityEngine.Random.Range(0, 10);
				drawnIndex = _RandomRange_0_to_n(drawnIndex);
				if (!drawCounts.ContainsKey(drawnIndex))
				{
					drawCounts.Add(drawnIndex, 0);
					continue;
				}
				Dictionary<int, int> dictionary2 = drawCounts;
				int key;
				int key2 = (key = drawnIndex);
				key = dictionary2[key];
				dictionary2[key2] = key + 1;
			}
			for (int i = 0; i < drawCounts.Count; i++)
			{
			}
			Reset();
		}

		/// <summary>
		/// Unsubscribes from target events before the base reset, so a finished object no longer
		/// reacts to _ChangeTarget.
		/// </summary>
		public override void Reset()
		{
			m_traceTarget = null;
			m_targetActor = null;
			m_skillParam = null;
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_AIOBJECT_TARGET, _ChangeTarget);
			base.Reset();
		}

		/// <summary>
		/// Returns a value in 0..n taken from the fixed table. An n of 0 or below gives 0 without
		/// moving through the table, and an n above 10 is capped to 10. The stored value is reduced
		/// modulo n + 1, so a stored 7 with n = 3 gives 7 % 4 = 3. The shared index moves by one
		/// and wraps to 0 after the last entry.
		/// </summary>
		private static int _RandomRange_0_to_n(int n)
		{
			if (n <= 0)
			{
				return 0;
			}
			if (n > 10)
			{
				n = 10;
			}
			int tableValue = simulateRandom[randomIndex];
			tableValue %= n + 1;
			randomIndex++;
			if (randomIndex >= simulateRandom.Length)
			{
				randomIndex = 0;
			}
			return tableValue;
		}

		/// <summary>
		/// Acts only when the event's raiser is this object's caster and the event's AI role ID
		/// matches this object's role.
		/// </summary>
		private void _ChangeTarget(object sender, EventArgs e)
		{
			if (base.State == EAIObjectState.EAIOS_FINISHED)
			{
				return;
			}
			AIObjectTargetEvent aIObjectTargetEvent = e as AIObjectTargetEvent;
			if (null == aIObjectTargetEvent)
			{
				return;
			}
			if (m_context.InstanceID != aIObjectTargetEvent.iRaiserID)
			{
				return;
			}
			if (base.staticData.RoleID != aIObjectTargetEvent.iAIRoleID)
			{
				return;
			}
			// Both flags are set even when the new target turns out invalid; in that case the
			// current target is kept.
			m_Destory = (aIObjectTargetEvent.iAIState == 1);
			m_ChangeTarget = true;
			DynamicCharactor dynamicCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(aIObjectTargetEvent.iTargetID);
			if (!CharactorHelper.IsValid(dynamicCharactor) || !dynamicCharactor.Alive.Value)
			{
				return;
			}
			m_targetActor = dynamicCharactor;
			m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
		}

		/// <summary>
		/// PvP movement: flies toward the current trace point and handles only arrival, stopping
		/// and reset. No hit is applied on this path.
		/// </summary>
		private void PvpFixUpdate(float fTime, float fElapseTime)
		{
			if (null == m_traceTarget || null == CollisionDummytransform)
			{
				Reset();
				return;
			}
			float distanceToTarget = Vector3.Distance(m_traceTarget.position, CollisionDummytransform.position);
			// Arrival means being within one fixed step of travel. For example, speed 10 and
			// fixedDeltaTime 0.02 arrive within 0.2 units, and the object then snaps onto the
			// target.
			if (distanceToTarget <= m_Speed * UnityEngine.Time.fixedDeltaTime)
			{
				base.transform.position = m_traceTarget.position;
				if (m_ChangeTarget)
				{
					m_ChangeTarget = false;
				}
				else
				{
					SetVelocity(Vector3.zero);
				}
				if (m_Destory)
				{
					Reset();
				}
			}
			else
			{
				Vector3 toTarget = m_traceTarget.position - base.transform.position;
				Move(toTarget.normalized * m_Speed * fElapseTime);
			}
		}

		/// <summary>
		/// PvE chain: fly to the target, wait M_STOPTIME, hit it, then pick the next target or end.
		/// </summary>
		private void PveFixUpdate(float fTime, float fElapseTime)
		{
			if (null == m_traceTarget || null == CollisionDummytransform)
			{
				Reset();
				return;
			}
			float distanceToTarget = Vector3.Distance(m_traceTarget.position, CollisionDummytransform.position);
			if (distanceToTarget <= m_Speed * UnityEngine.Time.fixedDeltaTime)
			{
				base.transform.position = m_traceTarget.position;
				// With M_STOPTIME 0.3 and fixedDeltaTime 0.02, about 15 arrival steps pass before
				// the hit. With M_STOPTIME 0, the first arrival step hits.
				if (m_ballStayTime < M_STOPTIME)
				{
					SetVelocity(Vector3.zero);
					m_ballStayTime += UnityEngine.Time.fixedDeltaTime;
				}
				else
				{
					m_ballStayTime = 0f;
					SetVelocity(Vector3.zero);
					// The hit is counted before _CmplEffect, so damage scaling sees the current
					// hit number.
					m_reachCount++;
					SkillParam skillParam = SkillParam.AutoCreate();
					skillParam.raiser = m_context;
					skillParam.SkillSourceType = m_param.SkillSourceType;
					skillParam.listTarget.Add(m_targetActor);
					_CmplEffect(skillParam);
					// Example: maxTransmitCount 2 ends after the third hit. With end effect 1, the
					// chain also ends once it has hit the caster.
					if (m_reachCount >= m_skillParam.maxTransmitCount + 1 || (m_endeffecttype == 1 && m_targetActor == m_context))
					{
						Reset();
					}
					else
					{
						actorList.Clear();
						// A candidate must be alive, have VisibleMask 0 and not be the current
						// target. It must pass the team rule unless attackFriendlyArmy is set, and
						// the caster itself passes that rule. It must not be an earlier target
						// when repeats are off, and must not be the caster unless fristAttackHero
						// is 2. It must also match the collision role mask, have state 3025 set
						// and lie within transmitRadius of the collision dummy.
						DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor actor)
						{
							if (!actor.Alive.Value)
							{
								return false;
							}
							if (actor.VisibleMask != 0)
							{
								return false;
							}
							if (actor.InstanceID == m_targetActor.InstanceID)
							{
								return false;
							}
							if (!m_skillParam.attackFriendlyArmy && actor.TeamID == m_context.TeamID && actor.InstanceID != m_context.InstanceID)
							{
								return false;
							}
							if (!m_isAttackSameTarget && m_targetlist.Contains(actor.InstanceID))
							{
								return false;
							}
							if (actor.InstanceID == m_context.InstanceID && m_skillParam.fristAttackHero != 2)
							{
								return false;
							}
							if (!UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, staticData.CollisionMask))
							{
								return false;
							}
							bool canBeTargeted = false;
							actor.GetState(3025, out canBeTargeted);
							if (!canBeTargeted)
							{
								return false;
							}
							float actorDistance = Vector3.Distance(actor.transform.position, CollisionDummytransform.position);
							if (actorDistance > m_skillParam.transmitRadius)
							{
								return false;
							}
							return true;
						}, actorList);
						if (actorList.Count > 0 && m_skillParam.maxTransmitCount >= m_reachCount)
						{
							// Sorting by InstanceID makes the pick depend only on the candidate
							// set and the table position, not on the order the manager returns
							// actors.
							actorList.Sort((DynamicCharactor src, DynamicCharactor dest) => src.InstanceID.CompareTo(dest.InstanceID));
							int drawnActorIndex = _RandomRange_0_to_n(actorList.Count - 1);
							// With fristAttackHero 1, the first human player in ID order is
							// chosen; if there is none, the table-drawn candidate is used.
							if (m_skillParam.fristAttackHero == 1)
							{
								for (int i = 0; i < actorList.Count; i++)
								{
									if (actorList[i].staticData.RoleType == CharactorDataDefine.EACTORROLETYPE.EART_HUMAN_PLAYER)
									{
										m_targetActor = actorList[i];
										break;
									}
									m_targetActor = actorList[drawnActorIndex];
								}
							}
							else
							{
								m_targetActor = actorList[drawnActorIndex];
							}
							if (CharactorHelper.IsValid(m_targetActor))
							{
								m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
							}
						}
						else if (m_endeffecttype == 1 && m_targetActor != m_context && m_context.Alive.Value)
						{
							// No candidate is left here. With end effect 1, the projectile heads
							// back to the caster, and the hit there ends the chain.
							if (CharactorHelper.IsValid(m_context))
							{
								m_targetActor = m_context;
							}
							if (CharactorHelper.IsValid(m_targetActor))
							{
								m_traceTarget = m_targetActor.findUserTransform("Dummy_middle");
							}
						}
						else
						{
							// Nobody is in range and there is no return to the caster, so the
							// chain ends.
							Reset();
						}
						actorList.Clear();
					}
				}
			}
			else
			{
				Vector3 toTarget = m_traceTarget.position - base.transform.position;
				// Turns to face the target each step, then moves toward it by speed times elapsed
				// time.
				base.transform.rotation = Quaternion.LookRotation(toTarget.normalized);
				Move(toTarget.normalized * m_Speed * fElapseTime);
			}
		}

		/// <summary>
		/// Applies the hit to m_targetActor. A failed shield check returns false without recording
		/// the target. Otherwise the base effect runs and the target is recorded. Damage is
		/// requested only for a positive base value against someone other than the caster.
		/// </summary>
		protected override bool _CmplEffect(SkillParam param)
		{
			if (!TSingleton<SkillEffectInvoker>.GetInstance().CheckShildByID(m_context, m_targetActor, m_param.SkillIntanceID))
			{
				return false;
			}
			base._CmplEffect(param);
			m_targetlist.Add(m_targetActor.InstanceID);
			float damageValue = m_skillParam.damageValue;
			if (damageValue > 0f && m_targetActor != m_context)
			{
				// Damage compounds for each earlier hit. Base 100 with rate 20 on the third hit
				// (m_reachCount 3) gives 100 × 1.2 × 1.2 = 144.
				for (int i = 0; i < m_reachCount - 1; i++)
				{
					damageValue *= 1f + m_skillParam.damageIncreaseRate / 100f;
				}
				DamageInfo damageInfo = TEventArgs<DamageInfo>.AutoCreate();
				damageInfo.iAttackID = m_context.InstanceID;
				int actorLevel = 1;
				m_context.DynamicData.GetValue(2004, out actorLevel);
				damageInfo.iAttackTeamID = m_context.TeamID;
				damageInfo.eAttackerType = (int)m_context.staticData.RoleType;
				damageInfo.iDefencerID = m_targetActor.InstanceID;
				actorLevel = 1;
				m_targetActor.DynamicData.GetValue(2004, out actorLevel);
				damageInfo.iDefencerTeamID = m_targetActor.TeamID;
				damageInfo.eDefencerType = (int)m_targetActor.staticData.RoleType;
				damageInfo.eSourceType = EDamageSourceType.EDST_SKILL;
				damageInfo.iSourceID = m_skillParam.skillEffectId;
				damageInfo.iSourceSkillID = m_param.SkillSourceType;
				// The fractional part is dropped when converting to int.
				damageInfo.iDamage = (int)damageValue;
				damageInfo.eSourceIDType = EDamageType.AP_DAMAGE;
				TSingleton<CombatStrategy>.GetInstance().RequestDamage(damageInfo);
				return true;
			}
			return false;
		}
	}
}
