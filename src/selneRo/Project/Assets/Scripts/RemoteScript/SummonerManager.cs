using UnityEngine;
using System;

#if UNITY_EDITOR
using Convert = System.Convert;
#endif

using System.Collections.Generic;

using React;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
	/** 玩家对象管理 */
	public class SummonerManager
	{
		public List<Summoner> m_PlayerList = new List<Summoner>();
		// 自己玩家ID
		public int m_MyAccount = 0;

		public bool bHost = false;

		public void Clear(bool bAll)
		{
			bHost = false;
			if (bAll)
			{
				m_PlayerList.Clear();

			}
			else
			{
				for (int i = m_PlayerList.Count - 1; i >= 0; --i)
				{
					if (m_PlayerList[i].AccountId != this.m_MyAccount)
					{
						m_PlayerList.RemoveAt(i);
					}
					else
					{
						m_PlayerList[i].IsReady = false;
					}
				}
			}
		}

		public void addSummoner(Summoner pSummoner, bool bAutoCheck)
		{
			TDebug.Log("addSummoner:=" + pSummoner.Mac);
			findPlayer(pSummoner.AccountId, true);
			m_PlayerList.Add(pSummoner);
		}

		public Summoner findPlayer(int nAccountId, bool bDel)
		{
			int i = findPlayerIndex(nAccountId, bDel);
			if (i >= 0)
			{
				return m_PlayerList[i];
			}
			return null;
		}

		public int findPlayerIndex(int nAccountId, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].AccountId == nAccountId)
				{
					if (bDel)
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
			int i = findPlayerIndexByName(strName, bDel);
			if (i >= 0) { return m_PlayerList[i]; }
			return null;
		}

		public int findPlayerIndexByName(string strName, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].Name == strName)
				{
					if (bDel)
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
			int i = findPlayerIndexByMac(strMac, bDel);
			if (i >= 0) { return m_PlayerList[i]; }
			return null;
		}

		public int findPlayerIndexByMac(string strMac, bool bDel)
		{
			for (int i = 0; i < m_PlayerList.Count; ++i)
			{
				if (m_PlayerList[i].Mac == strMac)
				{
					if (bDel)
					{
						m_PlayerList.RemoveAt(i);
						return -2;
					}
					return i;
				}
			}
			return -1;
		}
	};
}
