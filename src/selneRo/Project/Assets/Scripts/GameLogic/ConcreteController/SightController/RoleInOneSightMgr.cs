/*
 * Keeps a single registry of characters revealed to the player's side, keyed by instance id, each
 * with a remaining time. RoleSightController fills it from area scans and tower damage. Update
 * counts the times down in batches of at least 0.2 s and recycles entries that run out. IsInSight
 * combines team, role, liveness, VisibleMask and this registry to decide whether a character is
 * shown.
 */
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
	public class RoleInSight : TPoolClass<RoleInSight>, IClear
	{
		public void Clear()
		{
		}

		public int TeamID;

		public int IntanceID;

		public int RoleType;

		/// <summary>
		/// Remaining reveal time in seconds. The entry is removed once it reaches zero or below.
		/// </summary>
		public float fElapseTime;
	}

	public class RoleInOneSightMgr : TSingleton<RoleInOneSightMgr>, IDisposable
	{
		public RoleInOneSightMgr()
		{
			this.RoleInSightListAll.Clear();
		}

		public void Update(float fElapseTime)
		{
			// Time builds up until at least 0.2 s have passed, and the whole amount is then taken
			// off every entry. For example, an entry at 0.5 with 0.21 s per batch falls to 0.29,
			// then 0.08, then -0.13, and is removed on the third batch.
			this.m_fElapseTime += fElapseTime;
			if (this.m_fElapseTime < 0.2f)
			{
				return;
			}
			// Keys are collected first because the dictionary cannot change while it is being
			// enumerated.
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

		/// <summary>
		/// The registry takes ownership of SightRole. A new id stores it; a known id copies its
		/// time into the existing entry and recycles it, so the caller must not keep using it.
		/// </summary>
		public void AddRoleInSight(int intanceid, RoleInSight SightRole)
		{
			RoleInSight roleInSight;
			this.RoleInSightListAll.TryGetValue(intanceid, out roleInSight);
			if (roleInSight == null)
			{
				this.RoleInSightListAll.Add(intanceid, SightRole);
			}
			else
			{
				// The new time replaces the old one even if it is shorter, so a 0.5 s scan refresh
				// can cut a longer exposure time.
				roleInSight.fElapseTime = SightRole.fElapseTime;
				TPoolClass<RoleInSight>.Recycle(SightRole);
			}
		}

		public void RemoveCharactor(int intanceid)
		{
			if (this.RoleInSightListAll.ContainsKey(intanceid))
			{
				TPoolClass<RoleInSight>.Recycle(this.RoleInSightListAll[intanceid]);
				this.RoleInSightListAll.Remove(intanceid);
			}
		}

		/// <summary>
		/// Unknown ids are hidden and friends of the current team are shown. VIEW roles are hidden,
		/// and every role other than TOWER and BUILDING is shown; only towers and buildings reach
		/// the checks below.
		/// </summary>
		public bool IsInSight(int intanceid)
		{
			DynamicCharactor dynamicCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(intanceid);
			if (dynamicCharactor == null)
			{
				return false;
			}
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
			// A dead tower or building, or one with a nonzero VisibleMask, is hidden even while it
			// is in the registry.
			if (dynamicCharactor != null && (!dynamicCharactor.Alive.Value || dynamicCharactor.VisibleMask != 0))
			{
				return false;
			}
			// When FogOfWar is true, every living unmasked tower or building is shown; otherwise
			// only those in the registry are.
			return TSingleton<LevelInfoManager>.GetInstance().FogOfWar || this.RoleInSightListAll.ContainsKey(intanceid);
		}

		public void Dispose()
		{
			this.RoleInSightListAll.Clear();
		}

		public float m_fElapseTime;

		private Dictionary<int, RoleInSight> RoleInSightListAll = new Dictionary<int, RoleInSight>();

		private List<int> removelst = new List<int>();
	}
}
