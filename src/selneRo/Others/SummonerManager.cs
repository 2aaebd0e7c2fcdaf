/*
 * Tracks the Summoner objects for players in a session, with the local player's account held in
 * m_MyAccount. Lookups by account id, name or MAC share one pattern. The index method returns the
 * first match, or -1 if there is none. When bDel is set, it removes the match and returns -2, so
 * the wrapper returns null both when nothing is found and after a deletion. addSummoner uses this
 * to drop any entry with the same account before appending.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo;
using selneRo.Others;

namespace selneRo.Others
{
	public class SummonerManager
	{
		public int m_MyAccount;
		public List<Summoner> m_PlayerList = new List<Summoner>();
		public bool bHost = false;
	
		public SummonerManager ()
		{
		}
		
		/// <summary>
		/// A partial clear keeps only entries whose AccountId equals m_MyAccount and resets their
		/// IsReady flag. Walking backwards keeps the remaining indexes valid across RemoveAt.
		/// </summary>
		public void Clear(bool bAll)
		{
			bHost = false;
			if( bAll )
			{
				m_PlayerList.Clear();
				return;
			}

			for (int i = m_PlayerList.Count - 1; i >= 0; --i)
			{
				if( m_PlayerList[i].AccountId != m_MyAccount)
				{
					m_PlayerList.RemoveAt(i);
				}
				else
				{
					m_PlayerList[i].IsReady = false;
				}
			}
		}
		
		public void addSummoner(Summoner pSummoner, bool bAutoCheck)
		{
			findPlayer(pSummoner.AccountId, true);
			m_PlayerList.Add(pSummoner);
		}
		
		public Summoner findPlayer(int nAccountId, bool bDel)
		{
			int pos = findPlayerIndex(nAccountId, bDel);
			if( pos >= 0 )
			{
				return m_PlayerList[pos];
			}
			return null;
		}
		
		public int findPlayerIndex(int nAccountId, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].AccountId == nAccountId)
				{
					if( bDel )
					{
						m_PlayerList.RemoveAt(i);
						return -2;
					}
					return i;
				}
			}
			return -1;
		}
		
		public Summoner findPlayerByName(string strName, bool bDel)
		{
			int pos = findPlayerIndexByName(strName, bDel);
			if( pos >= 0 )
			{
				return m_PlayerList[pos];
			}
			return null;
		}
		
		public int findPlayerIndexByName(string strName, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].Name == strName)
				{
					if( bDel )
					{
						m_PlayerList.RemoveAt(i);
						return -2;
					}
					return i;
				}
			}
			return -1;
		}
		
		public Summoner findPlayerByMac(string strMac, bool bDel)
		{
			// A null or empty MAC is rejected here, so it can never match players whose Mac is
			// also null or empty.
			if( strMac == null || strMac.Length == 0 )
			{
				return null;
			}
			
			int pos = findPlayerIndexByMac(strMac, bDel);
			if( pos >= 0 )
			{
				return m_PlayerList[pos];
			}
			return null;
		}
		
		public int findPlayerIndexByMac(string strMac, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].Mac == strMac)
				{
					if( bDel )
					{
						m_PlayerList.RemoveAt(i);
						return -2;
					}
					return i;
				}
			}
			return -1;
		}

	}
}
