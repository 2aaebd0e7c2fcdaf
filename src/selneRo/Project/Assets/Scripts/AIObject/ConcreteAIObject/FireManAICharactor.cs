/*
 * Runs a skill object that spawns where its birth model says, waits, then applies configured skill
 * effects to enemies in range. OnAddToSecne sets the spawn point, facing direction, travel budget
 * and scan delay from the summon parameters. FixUpdate spends the distance budget as the object
 * moves and ends the object when distance or lifetime runs out. After the delay, FixUpdate gathers
 * targets and calls _CmplEffect. Reset runs a final rectangle hit for CornerSector shapes, and
 * FireManAICharactorPool hands out initialized instances.
 */
using UnityEngine;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameData.Charactor.ConcreteCharactor.AICharactor;
using xGameEngine.MemCache.GameObjectCachePool;
using xGameData.Charactor;
using selneRo.Project.Assets.Scripts.DataManager.AIObject;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.GameLogic.Skill;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.Skill.SkillEffect.Invokers;
using xGameData.SkillEffect;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.AIObject.ConcreteAIObject
{
	internal class FireManAICharactor : AICharactor
	{
		/// <summary>
		/// Remaining travel distance. FixUpdate subtracts each step's movement and ends the object
		/// at 0 or below.
		/// </summary>
		private float m_fMaxDistance = 100f;

		private Vector3 m_lastPos = default(Vector3);

		/// <summary>
		/// Seconds until targets are gathered, converted from the summon LifeTime in milliseconds.
		/// </summary>
		private float m_CDLookTime = 1f;

		/// <summary>
		/// Scratch list of effect IDs read from the static extra data.
		/// </summary>
		private List<int> m_list = new List<int>();

		/// <summary>
		/// Horizontal direction used for facing and for the CornerSector rectangle.
		/// </summary>
		private Vector3 m_dir = Vector3.zero;

		private List<DynamicCharactor> m_tempList = new List<DynamicCharactor>();

		private SkillParam m_skillParam;

		/// <summary>
		/// Set by _CmplEffect so FixUpdate applies effects only once; Reset clears it.
		/// </summary>
		private bool m_effectend;

		private bool m_EffectStart;

		/// <summary>
		/// Upper bound on targets per application, taken from MaxCollisionCount.
		/// </summary>
		private int m_MaxCount;

		/// <summary>
		/// Clears the parameter and scratch lists. The base is passed false, so recycling happens
		/// only into this class's pool.
		/// </summary>
		public override void Dispose(bool bShouldRecycle)
		{
			m_skillParam = null;
			m_list.Clear();
			m_tempList.Clear();
			base.Dispose(false);
			if (bShouldRecycle)
			{
				TPoolClass<FireManAICharactor>.Recycle(this);
			}
		}

		public override bool OnAddToSecne(object[] paramter)
		{
			if (!base.OnAddToSecne(paramter))
			{
				return false;
			}
			if (paramter == null)
			{
				return false;
			}
			if (paramter.Length < 1)
			{
				return false;
			}
			SummonInstAIAddToSceneParam summonInstAIAddToSceneParam = paramter[0] as SummonInstAIAddToSceneParam;
			if (summonInstAIAddToSceneParam == null)
			{
				return false;
			}
			InitAIParam(summonInstAIAddToSceneParam);
			m_skillParam = summonInstAIAddToSceneParam.skillParam;
			if (null == m_skillParam)
			{
				return false;
			}
			// Example: LifeTime 1500 gives a 1.5 s delay before the first scan.
			m_CDLookTime = (float)summonInstAIAddToSceneParam.LifeTime / 1000f;
			m_MaxCount = staticData.MaxCollisionCount;
			AICharactorData aICharactorData = staticData;
			if (m_context != null)
			{
				// The birth model picks the spawn point. It is the caster's skill transform, the
				// skill target location, that target location raised or lowered to the caster's
				// dummy-point height, or else the caster's own position.
				if (aICharactorData.BrithModel == AICharactorData.WhereBrithModel.POINT_SCENE)
				{
					base.transform.position = m_context.Skilltransform.position;
				}
				else if (aICharactorData.BrithModel == AICharactorData.WhereBrithModel.POINTTARGET_SCENE)
				{
					base.transform.position = m_skillParam.Targetloc;
				}
				else if (aICharactorData.BrithModel == AICharactorData.WhereBrithModel.POINT_SCENE_ANGLE)
				{
					if (CharactorHelper.IsValid(m_context))
					{
						Vector3 casterDummyPoint = m_context.findTracePoint(aICharactorData.ObjectDummy);
						m_skillParam.Targetloc.y = casterDummyPoint.y;
					}
					base.transform.position = m_skillParam.Targetloc;
				}
				else
				{
					base.transform.position = m_context.transform.position;
				}
			}
			m_lastPos = base.transform.position;
			m_fMaxDistance = aICharactorData.MaxDistance;
			m_fLifeTime = aICharactorData.LifeTime;
			base.transform.gameObject.layer = LayerMask.NameToLayer("Ignore_Physics");
			m_EffectStart = false;
			if (null != m_context.transform && m_context.Skilltransform != null)
			{
				m_dir = m_context.transform.forward;
				// Except for heroes in the tavern, the direction uses only the yaw of the caster's
				// skill transform, giving a flat forward vector.
				if (m_context.AIType != CharactorDataDefine.EACTORAITYPE.ECT_HERO_IN_TAVERN)
				{
					m_dir = Quaternion.AngleAxis(m_context.Skilltransform.rotation.eulerAngles.y, Vector3.up) * new Vector3(0f, 0f, 1f);
				}
				if (aICharactorData.BrithModel == AICharactorData.WhereBrithModel.POINT_SCENE_ANGLE)
				{
					// The angle birth model overrides this with a yaw of EffectAngle degrees; for
					// example, 90 gives +X.
					m_dir = Quaternion.AngleAxis(m_skillParam.EffectAngle, Vector3.up) * new Vector3(0f, 0f, 1f);
					base.transform.forward = m_dir;
				}
				else if (aICharactorData.BrithModel == AICharactorData.WhereBrithModel.POINT_START)
				{
					// POINT_START also keeps the rotation in m_Rotation.
					base.transform.rotation = Quaternion.LookRotation(m_dir);
					m_Rotation = base.transform.rotation;
				}
			}
			return true;
		}

		/// <summary>
		/// The CornerSector end hit runs while m_skillParam is still set, because
		/// _DeadColiderEffect reads it. The flag and the parameter are cleared afterward.
		/// </summary>
		public override void Reset()
		{
			if (m_skillParam != null)
			{
				SetSkillParamSkillID(m_skillParam.SkillSourceType, m_skillParam.SkillIntanceID);
				_DeadColiderEffect();
			}
			m_effectend = false;
			m_skillParam = null;
			base.Reset();
		}

		public override void FixUpdate(float fTime, float fElapseTime)
		{
			if (base.State == EAIObjectState.EAIOS_FINISHED)
			{
				return;
			}
			base.FixUpdate(fTime, fElapseTime);
			// Distance is measured from the last recorded position, so only actual movement spends
			// the budget.
			m_fMaxDistance -= Vector3.Distance(m_lastPos, base.transform.position);
			m_lastPos = base.transform.position;
			m_CDLookTime -= fElapseTime;
			if (m_fMaxDistance <= 0f || m_fLifeTime <= 0f)
			{
				Reset();
				return;
			}
			// Until m_EffectStart is true, velocity is zeroed each step, holding the object in
			// place.
			if (!m_EffectStart)
			{
				SetVelocity(Vector3.zero);
			}
			// Once the delay has passed, targets are gathered again every step, but effects apply
			// only while m_effectend is false.
			if (m_CDLookTime <= 0f)
			{
				m_skillParam.listTarget.Clear();
				DynamicCharactorMgr.GetInstance().GetActorByFilterFun(delegate(DynamicCharactor actor)
				{
					if (null == actor)
					{
						return false;
					}
					if (null == m_context)
					{
						return false;
					}
					if (!actor.Alive.Value)
					{
						return false;
					}
					if (actor.TeamID == m_context.TeamID)
					{
						return false;
					}
					if (staticData.CollidType == AICharactorData.CollidRangeType.CornerSector)
					{
					}
					else if (!xGameObjectUtility.DistanceInScopeWithBound(actor.transform.position, actor.colliderRaidus, CollisionDummytransform.position, base.colliderRaidus, staticData.Collsion))
					{
						return false;
					}
					if (UseHeroSkillHelper.CheckAffectRoleType(actor.staticData.RoleType, staticData.CollisionMask))
					{
						return true;
					}
					return false;
				}, m_skillParam.listTarget);
				if (!m_effectend)
				{
					_CmplEffect(m_skillParam);
				}
			}
		}

		/// <summary>
		/// CornerSector only: collects actors in a rectangle running from the caster along m_dir
		/// for colliderRaidus, with CollidExtraRange also passed in, and applies effects to them.
		/// </summary>
		protected void _DeadColiderEffect()
		{
			if (!CharactorHelper.IsValid(m_context))
			{
				return;
			}
			if (staticData.CollidType == AICharactorData.CollidRangeType.CornerSector)
			{
				Vector3 rectEnd = m_dir * base.colliderRaidus + m_context.transform.position;
				m_skillParam.listTarget.Clear();
				Vector3 position = m_context.transform.position;
				UseHeroSkillHelper.FindActorInRect(position.x, m_context.transform.position.z, rectEnd.x, rectEnd.z, staticData.CollidExtraRange, base.colliderRaidus, m_skillParam.listTarget);
				_CmplEffect(m_skillParam);
			}
		}

		/// <summary>
		/// Applies every effect ID in the static extra data to each of up to m_MaxCount targets.
		/// Each target gets its own SkillParam copying the caster, locations and skill IDs. IDs
		/// with no effect data are skipped.
		/// </summary>
		protected override bool _CmplEffect(SkillParam param)
		{
			m_list.Clear();
			int targetCount = Mathf.Min(m_MaxCount, param.listTarget.Count);
			staticData.GetKeyExtraDataByFun(delegate
			{
				return true;
			}, m_list);
			// A lone target on a moving object is added again so it is hit twice. For example, one
			// target A with MaxCount 3 gives the list A, A and two applications.
			if (targetCount == 1 && staticData.MoveType != AICharactorData.AIMoveModel.STATIC)
			{
				param.listTarget.Add(param.listTarget[0]);
				targetCount++;
			}
			for (int i = 0; i < targetCount; i++)
			{
				SkillParam skillParam = SkillParam.AutoCreate();
				skillParam.raiser = param.raiser;
				skillParam.loc = m_skillParam.loc;
				skillParam.Targetloc = m_skillParam.Targetloc;
				skillParam.listTarget.Add(param.listTarget[i]);
				skillParam.SkillSourceType = m_skillParam.SkillSourceType;
				skillParam.SkillIntanceID = m_skillParam.SkillIntanceID;
				for (int j = 0; j < m_list.Count; j++)
				{
					SkillEffectData data;
					if (TSingleton<SkillEffectDataManager>.GetInstance().GetData(m_list[j], out data) && data != null)
					{
						TSingleton<SkillEffectInvoker>.GetInstance().InvokeEffect(m_list[j], skillParam);
					}
				}
			}
			m_list.Clear();
			m_effectend = true;
			return true;
		}
	}
	/// <summary>
	/// Takes a pooled instance and initializes it with the static data, game object and cache pool
	/// before returning it.
	/// </summary>
	internal class FireManAICharactorPool : TPoolClass<FireManAICharactor>
	{
		public static FireManAICharactor AutoCreate(AICharactorData staticData, GameObject gameObject, GameObjectCachPool gameObjectPool)
		{
			FireManAICharactor obj = TPoolClass<FireManAICharactor>.AutoCreate();
			obj.Init(staticData, gameObject, gameObjectPool);
			return obj;
		}
	}
}
