/*
 * Reads a batch of friend online-state updates and applies each one to the friend system as soon
 * as it is read. Each entry is a player id followed by a status byte. Invoke does nothing, so all
 * the work happens in Read.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct.SocialRev
{
    class NotifyFriendStateRev : IReceriver
    {
        public NotifyFriendStateRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    int playerID = mRev.ReadInt();
                    FriendData friend = FriendSystem.Instance.GetFriendData(playerID);
                    // An id that is not in the local friend list stops the loop before its status
                    // byte is read. Later entries stay unread, and a full friend list refresh is
                    // requested instead.
                    if (friend == null)
                    {
                        FriendSystem.Instance.RefreshFriendList();
                        break;
                    }

                    FriendStatus status = (FriendStatus)mRev.ReadByte();

                    FriendSystem.Instance.OnServerNotifyFriendState(playerID, status);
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
			
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
