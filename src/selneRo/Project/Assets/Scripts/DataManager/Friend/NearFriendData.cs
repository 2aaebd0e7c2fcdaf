/*
 * Keeps a list of at most four friend entries, unique by Id, which the singleton fills through
 * AddNearFriendInfo and searches by position or by character ID. When nothing matches, both
 * lookups return a copy of a shared sentinel whose Id is -1.
 */
using System;
using selneRo;
using xGameUtility;
using System.Collections.Generic;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;

namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
	public class NearFriendData : TSingleton<NearFriendData>,IDisposable
	{
		public NearFriendData()
		{

		}

		List<NearFriendInfo> m_listNearFriend = new List<NearFriendInfo>();

		public struct NearFriendInfo
		{
			public int Id;
			public int serverId;
			public int IconId;
			public int Level;
			public int Honor;
			public string name;
			public int HeadFrame;
		}
		public struct GprsLocation
		{
			public int longitude;
			public int latitude;
		}
		/// <summary>
		/// The sentinel returned on a miss. Only Id is ever set, so its other fields stay at their
		/// defaults. Because the struct is returned by value, callers get a copy.
		/// </summary>
		NearFriendInfo tmpInfo = new NearFriendInfo();
		public void Dispose()
		{
			m_listNearFriend.Clear();
		}

		public NearFriendData.NearFriendInfo GetNearFriendInfoFromIdx(int idx)
		{
			if (idx < m_listNearFriend.Count)
			{
				return m_listNearFriend[idx];
			}
			tmpInfo.Id = -1;
			return tmpInfo;
		}
		public NearFriendData.NearFriendInfo GetNearFriendInfoFromCharId(int charId)
		{
			for (int i = 0; i < m_listNearFriend.Count; i++)
			{
				if (m_listNearFriend[i].Id == charId)
				{
					return m_listNearFriend[i];
				}
			}
			tmpInfo.Id = -1;
			return tmpInfo;
		}
		/// <summary>
		/// Entries past the fourth, and entries whose Id is already listed, are dropped without
		/// notice.
		/// </summary>
		public void AddNearFriendInfo(NearFriendInfo info)
		{
			if (m_listNearFriend.Count < 4)
			{
				if (GetNearFriendInfoFromCharId(info.Id).Id == -1)
				{
					m_listNearFriend.Add(info);
				}
			}
		}
		public void ClearData()
		{
			m_listNearFriend.Clear();
		}
	}
}
