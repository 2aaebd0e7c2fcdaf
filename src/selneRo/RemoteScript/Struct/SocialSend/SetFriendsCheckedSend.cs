/*
 * Sends a list of friend ids to mark as checked: a short count followed by that many ints.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.RemoteScript.Struct.SocialSend
{
	class SetFriendsCheckedSend:AutoISender<SetFriendsCheckedSend>,ISender
	{
		private short m_listCount;
        private List<int> m_listFriendID;

		public SetFriendsCheckedSend(){}
		public bool Write(BaseStructSend send)
		{
			try
			{
				send.WriteShort(m_listCount);
                // The loop is bounded by the count from Init, not by the list's own length. The
                // caller must therefore pass a count no larger than the list; an index past the
                // end throws, and Write returns false.
                for (int i = 0; i < m_listCount;i++ )
                {
                    send.WriteInt(m_listFriendID[i]);
                }
			}
			catch (Exception ex)
			{
				ConnectProtocoolHelper.WriteError(this,ex);
				return false;
			}
			return true;
		}
		
		public bool ShouldSend(object[] datas)
		{
			return true;
		}
		
		public bool Init(object[] datas)
		{
            if (datas == null || datas.Length < 2)
            {
                return false;
            }

            m_listCount = (short)datas[0];
            m_listFriendID = (List<int>)datas[1];
            return true;
		}
	}
}
