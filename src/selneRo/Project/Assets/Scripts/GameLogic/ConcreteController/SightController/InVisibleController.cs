using System.Collections.Generic;
using System.IO;
using UnityEngine;
using selneRo.GameLogic.Others.SceneMgr;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Projec.Assets.Scripts.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;
using xGameUtility;
using xGameUtility.Helper;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController
{
	// Token: 0x02000986 RID: 2438
	public class InVisibleController : TPoolClass<InVisibleController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		// Token: 0x0600AEAC RID: 44716 RVA: 0x00662BC0 File Offset: 0x00660FC0
		public InVisibleController()
		{
		}

		// Token: 0x0600AEAD RID: 44717 RVA: 0x00662BCC File Offset: 0x00660FCC
		public void Save(BinaryWriter bw)
		{
		}

		// Token: 0x0600AEAE RID: 44718 RVA: 0x00662BD0 File Offset: 0x00660FD0
		public bool Load(BinaryReader br)
		{
			return true;
		}

		// Token: 0x17004289 RID: 17033
		// (get) Token: 0x0600AEAF RID: 44719 RVA: 0x00662BD4 File Offset: 0x00660FD4
		// (set) Token: 0x0600AEB0 RID: 44720 RVA: 0x00662BDC File Offset: 0x00660FDC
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

		// Token: 0x0600AEB1 RID: 44721 RVA: 0x00662C14 File Offset: 0x00661014
		public int Update(float fElpaseTime)
		{
			return 0;
		}

		// Token: 0x0600AEB2 RID: 44722 RVA: 0x00662C18 File Offset: 0x00661018
		private int ActorFilterFun(ObjInSceneNode obj)
		{
			// Runs once for each object near the context. A return of 2 marks an enemy infantry or
			// tank unit whose attack range, bounds included, reaches this unit. A hit only sets
			// m_bLocalVisible; what the return values mean to ProcessNearObj is not shown here.
			DynamicCharactor dynamicCharactor = obj.GetDynamicCharactor();
			if (dynamicCharactor == null)
			{
				return 0;
			}
			if (dynamicCharactor.TeamID == this.Context.TeamID)
			{
				return 0;
			}
			if (!dynamicCharactor.Alive.Value)
			{
				return 0;
			}
			// Only infantry and tank roles can reveal this unit; heroes, towers and other roles
			// are ignored.
			if (dynamicCharactor.staticData.RoleType != EACTORROLETYPE.INFANTRY && dynamicCharactor.staticData.RoleType != EACTORROLETYPE.TANK)
			{
				return 0;
			}
			this.m_attackdis = dynamicCharactor.GetCharactorAttackRange(TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate);
			if (!xGameObjectUtility.DistanceInScopeWithBound(dynamicCharactor.transform.position, dynamicCharactor.colliderRaidus, this.Context.transform.position, this.Context.colliderRaidus, this.m_attackdis))
			{
				return 0;
			}
			this.m_bLocalVisible = true;
			return 2;
		}

		// Token: 0x0600AEB3 RID: 44723 RVA: 0x00662CFC File Offset: 0x006610FC
		public int FixedUpdate(float fElpaseTime)
		{
			// Throttled to one scan every LOOPTIME (0.2 s). The timer reloads before the
			// null-context check, so a missing context still waits a full period.
			this.m_LoopTime -= fElpaseTime;
			if (this.m_LoopTime > 0f)
			{
				return 0;
			}
			this.m_LoopTime = this.LOOPTIME;
			if (this.Context == null)
			{
				return 0;
			}
			this.m_bLocalVisible = false;
			// The delegate is created once and cached so repeated scans do not allocate.
			if (this.m_ActorFilter == null)
			{
				this.m_ActorFilter = new SceneMgr.TActorFilterFun(this.ActorFilterFun);
			}
			// Searches within 50 units. An enemy whose attack range plus bounds is larger than
			// that is not found by this query.
			TSingleton<SceneMgr>.GetInstance().ProcessNearObj(this.Context.transform.position, null, 50f, this.m_ActorFilter);
			// 4 applies while any qualifying enemy is in range, and 255 otherwise. The meaning of
			// these mask values is set by SetActorInVisible.
			if (this.m_bLocalVisible)
			{
				this.Context.SetActorInVisible(4);
			}
			else
			{
				this.Context.SetActorInVisible(255);
			}
			return 0;
		}

		// Token: 0x1700428B RID: 17035
		// (get) Token: 0x0600AEB4 RID: 44724 RVA: 0x00662DF4 File Offset: 0x006611F4
		// (set) Token: 0x0600AEB5 RID: 44725 RVA: 0x00662DFC File Offset: 0x006611FC
		public bool Enable { get; set; }

		// Token: 0x0600AEB6 RID: 44726 RVA: 0x00662E08 File Offset: 0x00661208
		public void onCVisible(bool bCVisible)
		{
		}

		// Token: 0x0600AEB7 RID: 44727 RVA: 0x00662E0C File Offset: 0x0066120C
		public void Reset()
		{
			this.targeList.Clear();
		}

		// Token: 0x0600AEB8 RID: 44728 RVA: 0x00662E1C File Offset: 0x0066121C
		public void Dispose(bool bShouldRecycle)
		{
			// Setting Context to null runs _OnRemoveContext for the old context before the
			// instance goes back to the pool.
			this.Context = null;
			if (bShouldRecycle)
			{
				TPoolClass<InVisibleController>.Recycle(this);
			}
		}

		// Token: 0x0600AEB9 RID: 44729 RVA: 0x00662E38 File Offset: 0x00661238
		public void Clear()
		{
			this.targeList.Clear();
		}

		// Token: 0x0600AEBA RID: 44730 RVA: 0x00662E48 File Offset: 0x00661248
		private void _OnSetContext(DynamicCharactor context)
		{
			if (context == null)
			{
				return;
			}
		}

		// Token: 0x0600AEBB RID: 44731 RVA: 0x00662E54 File Offset: 0x00661254
		protected virtual void _OnRemoveContext(DynamicCharactor context)
		{
			if (context == null)
			{
				return;
			}
		}

		// Token: 0x04005B6F RID: 23407
		private float LOOPTIME = 0.2f;

		// Token: 0x04005B70 RID: 23408
		private SceneMgr.TActorFilterFun m_ActorFilter;

		// Token: 0x04005B71 RID: 23409
		private bool m_bLocalVisible;

		// Token: 0x04005B72 RID: 23410
		private DynamicCharactor m_context;

		// Token: 0x04005B73 RID: 23411
		private float m_LoopTime;

		// Token: 0x04005B74 RID: 23412
		private List<DynamicCharactor> targeList = new List<DynamicCharactor>();

		// Token: 0x04005B75 RID: 23413
		private float m_attackdis;
	}
}
