/*
 * Receives the ids of friends marked as checked and passes them to the friend system. Read builds
 * a new list from a short count and that many int ids. Invoke hands the list over and clears the
 * field.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using System.Collections.Generic;

namespace selneRo.RemoteScript.Struct.SocialRev
{
    class NotifyFriendsCheckedRev : AutoIReceriver<NotifyFriendsCheckedRev>, IReceriver
    {
		/// <summary>
		/// Holds the count read from the wire, which also bounds the read loop.
		/// </summary>
		private int count;
        private List<int> m_listFriendId;
		
        public NotifyFriendsCheckedRev() { }

        public bool Read(BaseStructRev mRev)
        {
            m_listFriendId = new List<int>();
            try
            {
                count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    int friendId = mRev.ReadInt();
                    m_listFriendId.Add(friendId);
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
            FriendSystem.Instance._OnServerNotifyCheckedFriends(m_listFriendId);
            // A later Invoke without a new Read passes null.
            m_listFriendId = null;

        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
