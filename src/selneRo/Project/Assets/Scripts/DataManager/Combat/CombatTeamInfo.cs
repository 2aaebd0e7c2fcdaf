/*
 * Holds one combat team's characters, keeps them unique by charId and sorted by CharRank, and
 * reports the team's loading state from each character's LoadingProgress.
 */
using System;
using System.Collections.Generic;
namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
	public class CombatTeamInfo
	{
		public int teamid;

		public int Mainteamid;

		private List<CombatCharInfo> _teamCharList = new List<CombatCharInfo>();

		/// <summary>
		/// Returns a read-only wrapper, so additions must go through setCharInfo, which keeps the
		/// list unique and sorted.
		/// </summary>
		public IList<CombatCharInfo> teamCharList
		{
			get
			{
				return this._teamCharList.AsReadOnly();
			}
		}

		/// <summary>
		/// A member counts as loaded at 100 or more, and an empty team counts as loaded.
		/// </summary>
		public bool IsAllLoadingComplete
		{
			get
			{
				for (int i = 0; i < this._teamCharList.Count; i++)
				{
					if (this._teamCharList[i].LoadingProgress < 100)
					{
						return false;
					}
				}
				return true;
			}
		}

		/// <summary>
		/// This is a truncating integer average that needs at least one member; for example,
		/// progress values of 100 and 55 give 155 / 2 = 77.
		/// </summary>
		public int GetLoadingProgress
		{
			get
			{
				int progressSum = 0;
				for (int i = 0; i < this._teamCharList.Count; i++)
				{
					progressSum += this._teamCharList[i].LoadingProgress;
				}
				return progressSum / this._teamCharList.Count;
			}
		}

		public CombatCharInfo GetCombatChar(int charId)
		{
			for (int i = 0; i < this._teamCharList.Count; i++)
			{
				if (this._teamCharList[i].charId == charId)
				{
					return this._teamCharList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// A charId that is already present is ignored, and the first entry is kept. Otherwise the
		/// character is added and the list is re-sorted by ascending CharRank; List.Sort is not
		/// stable, so members with equal ranks may swap places.
		/// </summary>
		public void setCharInfo(CombatCharInfo mData)
		{
			for (int i = 0; i < this._teamCharList.Count; i++)
			{
				if (this._teamCharList[i].charId == mData.charId)
				{
					return;
				}
			}
			this._teamCharList.Add(mData);
			this._teamCharList.Sort((CombatCharInfo item1, CombatCharInfo item2) => item1.CharRank.CompareTo(item2.CharRank));
		}
	}
}
