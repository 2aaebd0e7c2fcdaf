using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameData.Charactor;
using xGameUtility;
using EACTORROLETYPE = xGameData.Charactor.CharactorDataDefine.EACTORROLETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.SightController
{
	// Token: 0x020009A3 RID: 2467
	public class RoleInSight : TPoolClass<RoleInSight>, IClear
	{
		// Token: 0x0600AF8C RID: 45964 RVA: 0x006A807C File Offset: 0x006A647C
		public void Clear()
		{
		}

		// Token: 0x04005C2E RID: 23598
		public int TeamID;

		// Token: 0x04005C2F RID: 23599
		public int IntanceID;

		// Token: 0x04005C30 RID: 23600
		public int RoleType;

		// Token: 0x04005C31 RID: 23601
		public float fElapseTime;
	}

	// Token: 0x020009A1 RID: 2465
	public class RoleInOneSightMgr : TSingleton<RoleInOneSightMgr>, IDisposable
	{
		// Token: 0x0600AF82 RID: 45954 RVA: 0x006A7F60 File Offset: 0x006A6360
		public RoleInOneSightMgr()
		{
			this.RoleInSightListAll.Clear();
		}

		// Token: 0x0600AF83 RID: 45955 RVA: 0x006A7FB8 File Offset: 0x006A63B8
		public void Update(float fElapseTime)
		{
			// Time builds up until 0.2 s has passed, then the whole amount is taken off each entry
			// at once. An entry with 0.5 s left lasts three batches, around 0.6 s.
			this.m_fElapseTime += fElapseTime;
			if (this.m_fElapseTime < 0.2f)
			{
				return;
			}
			// Expired keys are gathered first and removed after the loop, because removing from a
			// Dictionary while enumerating it throws.
			this.removelst.Clear();
			Dictionary<int, RoleInSight>.Enumerator enumerator = this.RoleInSightListAll.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<int, RoleInSight> keyValuePair = enumerator.Current;
				keyValuePair.Value.fElapseTime -= this.m_fElapseTime;
				if (keyValuePair.Value.fElapseTime <= 0f)
				{
					this.removelst.Add(keyValuePair.Key);
				}
			}
			List<int>.Enumerator removeEnumerator = this.removelst.GetEnumerator();
			while (removeEnumerator.MoveNext())
			{
				TPoolClass<RoleInSight>.Recycle(this.RoleInSightListAll[removeEnumerator.Current]);
				this.RoleInSightListAll.Remove(removeEnumerator.Current);
			}
			this.m_fElapseTime = 0f;
		}

		// Token: 0x0600AF84 RID: 45956 RVA: 0x006A80B8 File Offset: 0x006A64B8
		public void AddRoleInSight(int intanceid, RoleInSight SightRole)
		{
			// When the id is already tracked, the existing entry takes the new remaining time,
			// even if it is shorter, and SightRole goes back to the pool. The caller must not use
			// SightRole after this call.
			RoleInSight roleInSight;
			this.RoleInSightListAll.TryGetValue(intanceid, out roleInSight);
			if (roleInSight == null)
			{
				this.RoleInSightListAll.Add(intanceid, SightRole);
			}
			else
			{
				roleInSight.fElapseTime = SightRole.fElapseTime;
				TPoolClass<RoleInSight>.Recycle(SightRole);
			}
		}

		// Token: 0x0600AF85 RID: 45957 RVA: 0x006A80F8 File Offset: 0x006A64F8
		public void RemoveCharactor(int intanceid)
		{
			if (this.RoleInSightListAll.ContainsKey(intanceid))
			{
				TPoolClass<RoleInSight>.Recycle(this.RoleInSightListAll[intanceid]);
				this.RoleInSightListAll.Remove(intanceid);
			}
		}

		// Token: 0x0600AF86 RID: 45958 RVA: 0x006A8130 File Offset: 0x006A6530
		public bool IsInSight(int intanceid)
		{
			DynamicCharactor dynamicCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(intanceid);
			if (dynamicCharactor == null)
			{
				return false;
			}
			// Friends are always visible, and VIEW roles never are. Other non-tower, non-building
			// roles return true here, so only towers and buildings go on to the exposure check.
			if (LevelInfoManager.IsFriend(dynamicCharactor.TeamID, TSingleton<LevelInfoManager>.GetInstance().CurrentTeamID))
			{
				return true;
			}
			if (dynamicCharactor.staticData.RoleType == EACTORROLETYPE.VIEW)
			{
				return false;
			}
			if (dynamicCharactor.staticData.RoleType != EACTORROLETYPE.TOWER && dynamicCharactor.staticData.RoleType != EACTORROLETYPE.BUILDING)
			{
				return true;
			}
			// A dead or masked tower or building is hidden. Otherwise it shows when fog of war is
			// on or while it has a live exposure entry.
			if (dynamicCharactor != null && (!dynamicCharactor.Alive.Value || dynamicCharactor.VisibleMask != 0))
			{
				return false;
			}
			return TSingleton<LevelInfoManager>.GetInstance().FogOfWar || this.RoleInSightListAll.ContainsKey(intanceid);
		}

		// Token: 0x0600AF87 RID: 45959 RVA: 0x006A81EC File Offset: 0x006A65EC
		public void Dispose()
		{
			this.RoleInSightListAll.Clear();
		}

		// Token: 0x04005C2B RID: 23595
		public float m_fElapseTime;

		// Token: 0x04005C2C RID: 23596
		private Dictionary<int, RoleInSight> RoleInSightListAll = new Dictionary<int, RoleInSight>();

		// Token: 0x04005C2D RID: 23597
		private List<int> removelst = new List<int>();
	}
}
