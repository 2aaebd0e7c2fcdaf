/*
 * Reveals characters near a given character to the player's side by writing entries into
 * RoleInOneSightMgr. Every 0.5 s, Update scans within 10 units and registers each living character
 * outside the player team for 0.5 s. Heroes and non-idle buildings are gated by m_DamageTime and
 * scan only during the 5 s after damage involving them. Setting Context subscribes to death and
 * damage events; clearing it unsubscribes and drops the character's own registry entry. Damage to
 * a tower can also register the damaged character for the skill's exposure time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Helper;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelUtility;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;
using EACTORACTIONTYPE = xGameData.Charactor.CharactorDataDefine.EACTORACTIONTYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController
{
	public class RoleSightController : TPoolClass<RoleSightController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		public RoleSightController()
		{
		}

		public void Save(BinaryWriter bw)
		{
		}

		public bool Load(BinaryReader br)
		{
			return true;
		}

		public DynamicCharactor Context
		{
			get
			{
				return this.m_context;
			}
			set
			{
				if (this.m_context != null)
				{
					this._OnRemoveContext(this.m_context);
				}
				this.m_context = value;
				if (this.m_context != null)
				{
					this._OnSetContext(this.m_context);
				}
			}
		}

		/// <summary>
		/// Each match gets a fresh pooled record, and RoleInOneSightMgr takes ownership of it. The
		/// filter returns 1 after registering and 0 for every rejected object.
		/// </summary>
		private int RoleSightActorFilterFun(ObjInSceneNode arg)
		{
			DynamicCharactor dynamicCharactor = arg.GetDynamicCharactor();
			if (dynamicCharactor == null)
			{
				return 0;
			}
			// Compared with the player team, not the context's team.
			if (dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
			{
				return 0;
			}
			if (!dynamicCharactor.Alive.Value)
			{
				return 0;
			}
			Vector3 toActor = dynamicCharactor.transform.position - this.Context.transform.position;
			// SIGHT_DISTANCESQR must stay the square of SIGHT_DISTANCE (10 gives 100), or the
			// filter and the search radius disagree.
			if (toActor.sqrMagnitude > this.SIGHT_DISTANCESQR)
			{
				return 0;
			}
			RoleInSight roleInSight = TPoolClass<RoleInSight>.AutoCreate();
			roleInSight.TeamID = dynamicCharactor.TeamID;
			roleInSight.IntanceID = dynamicCharactor.InstanceID;
			roleInSight.RoleType = (int)dynamicCharactor.staticData.RoleType;
			roleInSight.fElapseTime = 0.5f;
			TSingleton<RoleInOneSightMgr>.GetInstance().AddRoleInSight(dynamicCharactor.InstanceID, roleInSight);
			return 1;
		}

		public int Update(float fElpaseTime)
		{
			// m_DamageTime grows on every call, including calls that end before a scan.
			this.m_LoopTime += fElpaseTime;
			this.m_DamageTime += fElpaseTime;
			if ((double)this.m_LoopTime < 0.5)
			{
				return 0;
			}
			// The timer is reset even when Context is null, so a skipped scan still waits the next
			// 0.5 s.
			this.m_LoopTime = 0f;
			this.targeList.Clear();
			if (this.Context == null)
			{
				return 0;
			}
			if (!this._CheckDamageTime())
			{
				return 0;
			}
			if (this.m_ActorFun == null)
			{
				this.m_ActorFun = new SceneMgr.TActorFilterFun(this.RoleSightActorFilterFun);
			}
			TSingleton<SceneMgr>.GetInstance().ProcessNearObj(this.Context.transform.position, null, this.SIGHT_DISTANCE, this.m_ActorFun);
			return 0;
		}

		public int FixedUpdate(float fElpaseTime)
		{
			return 0;
		}

		public bool Enable { get; set; }

		public void onCVisible(bool bCVisible)
		{
		}

		public void Reset()
		{
		}

		public void Dispose(bool bShouldRecycle)
		{
			this.Context = null;
			if (bShouldRecycle)
			{
				TPoolClass<RoleSightController>.Recycle(this);
			}
		}

		public void Clear()
		{
			this.targeList.Clear();
			// With m_DamageTime at 0, the first Update pushes it above 0, so a hero or non-idle
			// building does not scan until it is next involved in damage.
			this.m_DamageTime = 0f;
			this.m_LoopTime = 0f;
		}

		/// <summary>
		/// Heroes, and buildings whose SubRoleType is not IDLE, may scan only while m_DamageTime is
		/// at or below 0. Damage sets it to -5, and updates add elapsed time, so scanning stops
		/// about 5 s after the last hit. All other roles scan whenever the context is valid.
		/// </summary>
		private bool _CheckDamageTime()
		{
			if (!CharactorHelper.IsValid(this.Context))
			{
				return false;
			}
			if ((this.Context.staticData.RoleType == EACTORROLETYPE.HERO || (this.Context.staticData.RoleType == EACTORROLETYPE.BUILDING && this.Context.staticData.SubRoleType != EACTORACTIONTYPE.IDLE)) && this.m_DamageTime > 0f)
			{
				return false;
			}
			return true;
		}

		private void _OnSetContext(DynamicCharactor context)
		{
			if (!CharactorHelper.IsValid(context))
			{
				return;
			}
			// Both listeners are added for every valid context; nothing here stops a second
			// subscription while one is already in place.
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new EventHandler<EventArgs>(this._OnDeadEvent));
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new EventHandler<EventArgs>(this._OnDamageEvent));
		}

		protected virtual void _OnRemoveContext(DynamicCharactor context)
		{
			if (!CharactorHelper.IsValid(context))
			{
				return;
			}
			// Uses m_context, which the setter still holds at this point. The damage listener is
			// removed for every valid context, as _OnSetContext adds it for every one.
			TSingleton<RoleInOneSightMgr>.GetInstance().RemoveCharactor(this.m_context.InstanceID);
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new EventHandler<EventArgs>(this._OnDeadEvent));
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new EventHandler<EventArgs>(this._OnDamageEvent));
		}

		/// <summary>
		/// Any dead character is dropped from the registry, not just this controller's own, as long
		/// as this controller has a context. Repeated removals of the same id do nothing, because
		/// RemoveCharactor checks the key first.
		/// </summary>
		protected void _OnDeadEvent(object sender, EventArgs e)
		{
			DynamicCharactor dynamicCharactor = sender as DynamicCharactor;
			if (dynamicCharactor == null)
			{
				return;
			}
			DeadEventArgs deadEventArgs = e as DeadEventArgs;
			if (deadEventArgs == null)
			{
				return;
			}
			if (this.m_context == null)
			{
				return;
			}
			TSingleton<RoleInOneSightMgr>.GetInstance().RemoveCharactor(dynamicCharactor.InstanceID);
		}

		protected void _OnDamageEvent(object sender, EventArgs e)
		{
			DynamicCharactor dynamicCharactor = sender as DynamicCharactor;
			if (!CharactorHelper.IsValid(dynamicCharactor) || !CharactorHelper.IsValid(this.Context))
			{
				return;
			}
			DamageInfo damageInfo = e as DamageInfo;
			if (damageInfo == null)
			{
				return;
			}
			// Only damage in which the context is the attacker or the defender is handled.
			if (this.Context.InstanceID != damageInfo.iAttackID && this.Context.InstanceID != damageInfo.iDefencerID)
			{
				return;
			}
			// When the context is a tower, the sender is on the enemy team and the attacker is on
			// the player team, the sender is exposed for the skill effect's ExposeTime. For
			// example, 3000 gives an entry of 3 s.
			if (dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID && this.Context.staticData.RoleType == EACTORROLETYPE.TOWER)
			{
				SkillEffectData skillEffectData;
				if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(damageInfo.iSourceID, out skillEffectData))
				{
					return;
				}
				DynamicCharactor attackerActor = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iAttackID);
				if (attackerActor != null && attackerActor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID && skillEffectData.ExposeTime > 0)
				{
					RoleInSight roleInSight = TPoolClass<RoleInSight>.AutoCreate();
					roleInSight.TeamID = dynamicCharactor.TeamID;
					roleInSight.IntanceID = dynamicCharactor.InstanceID;
					roleInSight.RoleType = (int)dynamicCharactor.staticData.RoleType;
					roleInSight.fElapseTime = (float)skillEffectData.ExposeTime / 1000f;
					TSingleton<RoleInOneSightMgr>.GetInstance().AddRoleInSight(dynamicCharactor.InstanceID, roleInSight);
				}
			}
			// Opens the 5 s scan window that _CheckDamageTime allows for heroes and non-idle
			// buildings.
			if (this.m_context.staticData.RoleType == EACTORROLETYPE.HERO || (this.m_context.staticData.RoleType == EACTORROLETYPE.BUILDING && this.m_context.staticData.SubRoleType != EACTORACTIONTYPE.IDLE))
			{
				this.m_DamageTime = -5f;
			}
		}

		private DynamicCharactor m_context;

		private float m_LoopTime;

		private List<DynamicCharactor> targeList = new List<DynamicCharactor>();

		private float SIGHT_DISTANCESQR = 100f;

		private float SIGHT_DISTANCE = 10f;

		private SceneMgr.TActorFilterFun m_ActorFun;

		/// <summary>
		/// Starts above 0, so a hero or non-idle building does not scan until damage first resets
		/// this value.
		/// </summary>
		private float m_DamageTime = 5f;
	}
}
