/*
 * Holds one character's battle statistics and the list of heroes it has used, and pushes changes
 * to registered listeners. Each notifying setter compares against the stored value and calls
 * _NotifyInfoChanged only on a real change, passing a CharBattleInfoType tag and the new value.
 * UpdateUsualHeroList rebuilds the hero list and its HeroID lookup together, then calls
 * _NotifyUseHeroListChanged once. Setters are internal, so values are written from within the
 * assembly, for instance by CharInfoSystem.UpdateBattleInfo copying from a freshly received
 * instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace selneRo.GameLogic.Others.CharactorInfoSystem
{
	public class CharBattleInfo : System.IDisposable {
		private int m_iCharID = 0;
		private int m_iTotalTimes = 0;
		private int m_iWinTimes = 0;
		private int m_iKillHeroNum = 0;
		private int m_iKillSoldierNum = 0;
		private int m_iGameTime = 0;
		private UnityAction<CharBattleInfoType, int> m_acInfoChangedCallback = null;
        private List<int> mUseHeroIDList = new List<int>();
		private List<UsedHeroData> m_listUsedHero = new List<UsedHeroData>();
		private UnityAction<IList<UsedHeroData> >	m_acUseHeroListChangedCallback = null;
		/// <summary>
		/// Lookup by HeroID over the same entries as m_listUsedHero; for duplicate IDs only the
		/// last entry is kept.
		/// </summary>
		private System.Collections.Generic.Dictionary<int,UsedHeroData>	m_dicUseHero = new System.Collections.Generic.Dictionary<int, UsedHeroData>();
		public int CharID{
			get { return m_iCharID; }
			internal set 
			{
				if(m_iCharID != value)
				{
					m_iCharID = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_CharID, value);
				}
			}
		}

		public int TotalTimes{
			get { return m_iTotalTimes; }
			internal set 
			{
				if(m_iTotalTimes != value)
				{
					m_iTotalTimes = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_TotalTimes, value);
				}
			}
		}

		public int WinTimes{
			get { return m_iWinTimes; }
			internal set 
			{
				if(m_iWinTimes != value)
				{
					m_iWinTimes = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_WinTimes, value);
				}
			}
		}

		/// <summary>
		/// Unlike the properties above, these auto-properties and the ladder counts raise no
		/// info-changed callback when set.
		/// </summary>
		public int GodTotalTime { get; internal set; }
		public int GodWinTime { get; internal set; }

		/// <summary>
		/// Sum of both tallies, for example GodTotalTime 3 and TotalTimes 10 give 13.
		/// </summary>
		public int AllTotalTime {
			get{
				return GodTotalTime + this.TotalTimes;
			}
		}

		public int AllWinTime {
			get{
				return GodWinTime + this.WinTimes;
			}
		}

		public int KillHeroNum {
			get{ return m_iKillHeroNum; }
			internal set 
			{
				if(m_iKillHeroNum != value)
				{
					m_iKillHeroNum = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_KillHeroNum, value);
				}
			}
		}

		public int KillSoldierNum {
			get{ return m_iKillSoldierNum; }
			internal set 
			{
				if(m_iKillSoldierNum != value)
				{
					m_iKillSoldierNum = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_KillSoldierNum, value);
				}
			}
		}

		public int GameTime {
			get{ return m_iGameTime; }
			internal set 
			{
				if(m_iGameTime != value)
				{
					m_iGameTime = value;
					_NotifyInfoChanged(CharBattleInfoType.CBattleInfoChanged_GameTime, value);
				}
			}
		}	

		public IList<UsedHeroData>	UseHeroList	{
			get { return m_listUsedHero; }
		}

		public int ladderWinNum {
			get; internal set;
		}

		public int ladderTotalNum {
			get; internal set;
		}

		/// <summary>
		/// The null check is equivalent to plain +=; adding the same callback twice makes it fire
		/// twice per change.
		/// </summary>
		public void AddInfoChangedCallback(UnityAction<CharBattleInfoType, int > callback)
		{
			if(m_acInfoChangedCallback == null)
				m_acInfoChangedCallback = callback;
			else
				m_acInfoChangedCallback += callback;
		}

		/// <summary>
		/// Removing takes out one occurrence of the callback; removing one that was never added
		/// changes nothing.
		/// </summary>
		public void RemoveInfoChangedCallback(UnityAction<CharBattleInfoType, int> callback)
		{
			if(m_acInfoChangedCallback != null)
				m_acInfoChangedCallback -= callback;
		}

		public void AddUseHeroListChangedCallback(UnityAction<IList<UsedHeroData> > listCallback)
		{
			if(m_acUseHeroListChangedCallback == null)
				m_acUseHeroListChangedCallback = listCallback;
			else
				m_acUseHeroListChangedCallback += listCallback;
		}
		
		public void RemoveUseHeroListChangedCallback(UnityAction<IList<UsedHeroData> > listCallback)
		{
			if(m_acUseHeroListChangedCallback != null)
				m_acUseHeroListChangedCallback -= listCallback;
		}
		
		public UsedHeroData GetUseHeroDataByHeroID(int iHeroID)
		{
			// Returns null for an unknown hero; the dictionary is refilled by UpdateUsualHeroList.
			if(m_dicUseHero.ContainsKey(iHeroID))
				return m_dicUseHero[iHeroID];
			return null;
		}

		/// <summary>
		/// A null list is ignored and keeps the previous heroes without notifying; an empty list
		/// clears everything and still notifies. Example: entries with HeroIDs 5, 7, 5 leave three
		/// list entries, while GetUseHeroDataByHeroID(5) returns the third.
		/// </summary>
		internal void UpdateUsualHeroList(IList<UsedHeroData> useHeroList)
		{
			if(useHeroList == null)
				return;
			m_listUsedHero.Clear();
            mUseHeroIDList.Clear();
			m_dicUseHero.Clear();
			for(int i = 0; i < useHeroList.Count; ++i)
			{	
				m_listUsedHero.Add(useHeroList[i]);
                mUseHeroIDList.Add(useHeroList[i].HeroID);
				m_dicUseHero[useHeroList[i].HeroID] = useHeroList[i];
            }
			_NotifyUseHeroListChanged();
		}		
		
		private void _NotifyInfoChanged(CharBattleInfoType type, int value)
		{
			if(m_acInfoChangedCallback != null)
			{
				// Callbacks run in registration order; an exception from one stops the rest from
				// running.
				Delegate[] tmpAction = m_acInfoChangedCallback.GetInvocationList();
				for(int i = 0, imax = tmpAction.Length; i < imax; i++)
				{
					((UnityAction<CharBattleInfoType, int>)tmpAction[i])(type, value);
				}
			}
		}
		
		private void _NotifyUseHeroListChanged()
		{
			if(m_acUseHeroListChangedCallback != null)
			{
				// Listeners get a read-only wrapper, so they cannot change the stored list through
				// this argument.
				IList<UsedHeroData> readOnlyList = m_listUsedHero.AsReadOnly();
				Delegate[] tmpAction = m_acUseHeroListChangedCallback.GetInvocationList();
				for(int i = 0, imax = tmpAction.Length; i < imax; i++)
				{
					((UnityAction<IList<UsedHeroData> >)tmpAction[i])(readOnlyList);
				}
			}
		}

		#region IDisposable implementation
		
		/// <summary>
		/// Drops all listeners and empties the hero list and lookup; the numeric statistics keep
		/// their values.
		/// </summary>
		public void Dispose ()
		{
			this.m_acInfoChangedCallback = null;
			m_acUseHeroListChangedCallback = null;
			m_listUsedHero.Clear();
			m_dicUseHero.Clear();
		}
		#endregion
	}
}
