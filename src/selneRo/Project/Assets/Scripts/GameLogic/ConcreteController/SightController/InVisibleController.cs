/*
 * Marks a character as detected whenever a living enemy infantry or tank unit has it within attack
 * range. FixedUpdate runs a scan every 0.2 s of accumulated time, passing nearby objects to
 * ActorFilterFun. The filter sets a shared flag on any match, and the result is written through
 * SetActorInVisible. Update does nothing, and the context hooks only check for null.
 */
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
	public class InVisibleController : TPoolClass<InVisibleController>, IClear, IDisposable2, IController<DynamicCharactor>
	{
		public InVisibleController()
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

		public int Update(float fElpaseTime)
		{
			return 0;
		}

		/// <summary>
		/// Scan filter: it rejects, with 0, anything that is not a character, is on the context's
		/// team, is dead, or is neither INFANTRY nor TANK. For a match it returns 2 and raises
		/// m_bLocalVisible.
		/// </summary>
		private int ActorFilterFun(ObjInSceneNode obj)
		{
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
			if (dynamicCharactor.staticData.RoleType != EACTORROLETYPE.INFANTRY && dynamicCharactor.staticData.RoleType != EACTORROLETYPE.TANK)
			{
				return 0;
			}
			// The attack range comes from the enemy's own data scaled by
			// ClientAttributeModifyRate. The range check also passes both collider radii.
			this.m_attackdis = dynamicCharactor.GetCharactorAttackRange(TSingleton<GameConfigMgr>.GetInstance().ClientAttributeModifyRate);
			if (!xGameObjectUtility.DistanceInScopeWithBound(dynamicCharactor.transform.position, dynamicCharactor.colliderRaidus, this.Context.transform.position, this.Context.colliderRaidus, this.m_attackdis))
			{
				return 0;
			}
			this.m_bLocalVisible = true;
			return 2;
		}

		public int FixedUpdate(float fElpaseTime)
		{
			// The countdown starts at 0, so the first call scans at once. The timer is rewound
			// before the null check, so even a missing Context waits a full cycle.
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
			// Cleared before each scan because only the filter sets it. The delegate is created
			// once and reused.
			this.m_bLocalVisible = false;
			if (this.m_ActorFilter == null)
			{
				this.m_ActorFilter = new SceneMgr.TActorFilterFun(this.ActorFilterFun);
			}
			// The search radius of 50 limits which enemies are checked, whatever their attack
			// range.
			TSingleton<SceneMgr>.GetInstance().ProcessNearObj(this.Context.transform.position, null, 50f, this.m_ActorFilter);
			// One of the two values is written on every scan, so a result never outlasts one 0.2 s
			// cycle.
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

		public bool Enable { get; set; }

		public void onCVisible(bool bCVisible)
		{
		}

		/// <summary>
		/// Reset and Clear only empty targeList; the timer and flag stay as they are.
		/// </summary>
		public void Reset()
		{
			this.targeList.Clear();
		}

		public void Dispose(bool bShouldRecycle)
		{
			this.Context = null;
			if (bShouldRecycle)
			{
				TPoolClass<InVisibleController>.Recycle(this);
			}
		}

		public void Clear()
		{
			this.targeList.Clear();
		}

		private void _OnSetContext(DynamicCharactor context)
		{
			if (context == null)
			{
				return;
			}
		}

		protected virtual void _OnRemoveContext(DynamicCharactor context)
		{
			if (context == null)
			{
				return;
			}
		}

		private float LOOPTIME = 0.2f;

		private SceneMgr.TActorFilterFun m_ActorFilter;

		private bool m_bLocalVisible;

		private DynamicCharactor m_context;

		private float m_LoopTime;

		private List<DynamicCharactor> targeList = new List<DynamicCharactor>();

		private float m_attackdis;
	}
}
