/*
 * Receives one change to a friend's state as three ints: player id, update type and value. Invoke
 * casts the type to FriendSystem.FriendStateUpdateType and passes all three to the friend system.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;

namespace selneRo.RemoteScript.Struct.SocialRev
{
    class UpdateFriendStateInfoRev : AutoIReceriver<UpdateFriendStateInfoRev>, IReceriver
    {
        private int m_iPlayerID;
        private int m_iValue;
        private int m_iType;

        public UpdateFriendStateInfoRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                m_iPlayerID = mRev.ReadInt();
                // On the wire, the type comes before the value, although the fields are declared
                // in the other order.
                m_iType = mRev.ReadInt();
                m_iValue = mRev.ReadInt();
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
            // Casting an int to an enum does not check it, so unknown type codes reach the friend
            // system unchanged.
            FriendSystem.Instance.NotifyFriendStateChanged(m_iPlayerID, (FriendSystem.FriendStateUpdateType)m_iType, m_iValue);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
