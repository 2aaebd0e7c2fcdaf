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
	// Token: 0x02000988 RID: 2440
	public class RoleSightController : TPoolClass<RoleSightController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		// Token: 0x0600AEBF RID: 44735 RVA: 0x00662E80 File Offset: 0x00661280
		public RoleSightController()
		{
		}

		// Token: 0x0600AEC0 RID: 44736 RVA: 0x00662EA8 File Offset: 0x006612A8
		public void Save(BinaryWriter bw)
		{
		}

		// Token: 0x0600AEC1 RID: 44737 RVA: 0x00662EAC File Offset: 0x006612AC
		public bool Load(BinaryReader br)
		{
			return true;
		}

		// Token: 0x1700428C RID: 17036
		// (get) Token: 0x0600AEC2 RID: 44738 RVA: 0x00662EB0 File Offset: 0x006612B0
		// (set) Token: 0x0600AEC3 RID: 44739 RVA: 0x00662EB8 File Offset: 0x006612B8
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

		// Token: 0x0600AEC4 RID: 44740 RVA: 0x00662EF0 File Offset: 0x006612F0
		private int RoleSightActorFilterFun(ObjInSceneNode arg)
		{
			DynamicCharactor dynamicCharactor = arg.GetDynamicCharactor();
			if (dynamicCharactor == null)
			{
				return 0;
			}
			if (dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID)
			{
				return 0;
			}
			if (!dynamicCharactor.Alive.Value)
			{
				return 0;
			}
			// Squared distance avoids a square root. SIGHT_DISTANCESQR must stay equal to
			// SIGHT_DISTANCE squared (10 becomes 100).
			Vector3 toActor = dynamicCharactor.transform.position - this.Context.transform.position;
			if (toActor.sqrMagnitude > this.SIGHT_DISTANCESQR)
			{
				return 0;
			}
			RoleInSight roleInSight = TPoolClass<RoleInSight>.AutoCreate();
			roleInSight.TeamID = dynamicCharactor.TeamID;
			roleInSight.IntanceID = dynamicCharactor.InstanceID;
			roleInSight.RoleType = (int)dynamicCharactor.staticData.RoleType;
			// Each pass refreshes the exposure to 0.5 s, matching the 0.5 s scan period in Update,
			// so an enemy that stays near keeps its entry.
			roleInSight.fElapseTime = 0.5f;
			TSingleton<RoleInOneSightMgr>.GetInstance().AddRoleInSight(dynamicCharactor.InstanceID, roleInSight);
			return 1;
		}

		// Token: 0x0600AEC5 RID: 44741 RVA: 0x00662FC0 File Offset: 0x006613C0
		public int Update(float fElpaseTime)
		{
			// m_DamageTime keeps rising between scans. Damage sets it to -5, so after a hit a hero
			// or active building stops revealing for about 5 s.
			this.m_LoopTime += fElpaseTime;
			this.m_DamageTime += fElpaseTime;
			if ((double)this.m_LoopTime < 0.5)
			{
				return 0;
			}
			// The loop timer resets before the context and damage checks, so a scan that is
			// skipped still waits another 0.5 s.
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

		// Token: 0x0600AEC6 RID: 44742 RVA: 0x00663080 File Offset: 0x00661480
		public int FixedUpdate(float fElpaseTime)
		{
			return 0;
		}

		// Token: 0x1700428E RID: 17038
		// (get) Token: 0x0600AEC7 RID: 44743 RVA: 0x00663084 File Offset: 0x00661484
		// (set) Token: 0x0600AEC8 RID: 44744 RVA: 0x0066308C File Offset: 0x0066148C
		public bool Enable { get; set; }

		// Token: 0x0600AEC9 RID: 44745 RVA: 0x00663098 File Offset: 0x00661498
		public void onCVisible(bool bCVisible)
		{
		}

		// Token: 0x0600AECA RID: 44746 RVA: 0x0066309C File Offset: 0x0066149C
		public void Reset()
		{
		}

		// Token: 0x0600AECB RID: 44747 RVA: 0x006630A0 File Offset: 0x006614A0
		public void Dispose(bool bShouldRecycle)
		{
			this.Context = null;
			if (bShouldRecycle)
			{
				TPoolClass<RoleSightController>.Recycle(this);
			}
		}

		// Token: 0x0600AECC RID: 44748 RVA: 0x006630BC File Offset: 0x006614BC
		public void Clear()
		{
			this.targeList.Clear();
			this.m_DamageTime = 0f;
			this.m_LoopTime = 0f;
		}

		// Token: 0x0600AECD RID: 44749 RVA: 0x006630E8 File Offset: 0x006614E8
		private bool _CheckDamageTime()
		{
			if (!CharactorHelper.IsValid(this.Context))
			{
				return false;
			}
			// Heroes and non-idle buildings reveal nothing while m_DamageTime is above zero. It
			// starts at 5, so they wait for damage to set it to -5 and then reveal for the next 5
			// s or so, until the value climbs back past zero.
			if ((this.Context.staticData.RoleType == EACTORROLETYPE.HERO || (this.Context.staticData.RoleType == EACTORROLETYPE.BUILDING && this.Context.staticData.SubRoleType != EACTORACTIONTYPE.IDLE)) && this.m_DamageTime > 0f)
			{
				return false;
			}
			return true;
		}

		// Token: 0x0600AECE RID: 44750 RVA: 0x006631E8 File Offset: 0x006615E8
		private void _OnSetContext(DynamicCharactor context)
		{
			if (!CharactorHelper.IsValid(context))
			{
				return;
			}
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new EventHandler<EventArgs>(this._OnDeadEvent));
			TSingleton<LevelEventManager>.GetInstance().AddEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new EventHandler<EventArgs>(this._OnDamageEvent));
		}

		// Token: 0x0600AECF RID: 44751 RVA: 0x00663240 File Offset: 0x00661640
		protected virtual void _OnRemoveContext(DynamicCharactor context)
		{
			if (!CharactorHelper.IsValid(context))
			{
				return;
			}
			// Uses m_context, which the setter still holds at this point. The damage listener is
			// removed only for roles matching the _CheckDamageTime test, but _OnSetContext adds it
			// for every valid context.
			TSingleton<RoleInOneSightMgr>.GetInstance().RemoveCharactor(this.m_context.InstanceID);
			TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_DEAD, new EventHandler<EventArgs>(this._OnDeadEvent));
			// A new delegate is built here for removal. It matches the one added earlier because
			// both use the same method on the same instance.
			if (context.staticData.RoleType == EACTORROLETYPE.HERO || (context.staticData.RoleType == EACTORROLETYPE.BUILDING && context.staticData.SubRoleType != EACTORACTIONTYPE.IDLE))
			{
				TSingleton<LevelEventManager>.GetInstance().RemoveEventListener(LevelEventDefine.ELE_ACTOR_EVENT_DAMAGE, new EventHandler<EventArgs>(this._OnDamageEvent));
			}
		}

		// Token: 0x0600AED0 RID: 44752 RVA: 0x00663338 File Offset: 0x00661738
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
			// Any dead unit's exposure entry is dropped, not only units this controller revealed.
			TSingleton<RoleInOneSightMgr>.GetInstance().RemoveCharactor(dynamicCharactor.InstanceID);
		}

		// Token: 0x0600AED1 RID: 44753 RVA: 0x0066337C File Offset: 0x0066177C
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
			// Handles only damage where this controller's unit is the attacker or the defender.
			if (this.Context.InstanceID != damageInfo.iAttackID && this.Context.InstanceID != damageInfo.iDefencerID)
			{
				return;
			}
			if (dynamicCharactor.TeamID == TSingleton<LevelInfoManager>.GetInstance().EnmyTeamID && this.Context.staticData.RoleType == EACTORROLETYPE.TOWER)
			{
				SkillEffectData skillEffectData;
				if (!TSingleton<SkillEffectDataManager>.GetInstance().GetData(damageInfo.iSourceID, out skillEffectData))
				{
					return;
				}
				DynamicCharactor attackerActor = DynamicCharactorMgr.GetInstance().FindCharactor(damageInfo.iAttackID);
				// A player-team attacker exposes the damaged enemy for the skill's ExposeTime,
				// given in milliseconds (1500 becomes 1.5 s). A skill whose ExposeTime is 0 or
				// below exposes nothing.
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
			if (this.m_context.staticData.RoleType == EACTORROLETYPE.HERO || (this.m_context.staticData.RoleType == EACTORROLETYPE.BUILDING && this.m_context.staticData.SubRoleType != EACTORACTIONTYPE.IDLE))
			{
				// Starts the damage window for roles limited by _CheckDamageTime.
				this.m_DamageTime = -5f;
			}
		}

		// Token: 0x04005B7A RID: 23418
		private DynamicCharactor m_context;

		// Token: 0x04005B7B RID: 23419
		private float m_LoopTime;

		// Token: 0x04005B7C RID: 23420
		private List<DynamicCharactor> targeList = new List<DynamicCharactor>();

		// Token: 0x04005B7D RID: 23421
		private float SIGHT_DISTANCESQR = 100f;

		// Token: 0x04005B7E RID: 23422
		private float SIGHT_DISTANCE = 10f;

		// Token: 0x04005B7F RID: 23423
		private SceneMgr.TActorFilterFun m_ActorFun;

		// Token: 0x04005B80 RID: 23424
		private float m_DamageTime = 5f;
	}
}
