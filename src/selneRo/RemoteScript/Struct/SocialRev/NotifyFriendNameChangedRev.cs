/*
 * Receives a friend's renamed details and forwards them to the friend system. Read takes, in
 * order, the friend id, the server id, the new name, and two length-prefixed strings for the
 * linked social account name and icon. Invoke passes all five values on.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.RemoteScript.Struct.SocialRev
{
    class NotifyFriendNameChangedRev : AutoIReceriver<NotifyFriendNameChangedRev>, IReceriver
    {
        private int _iFriendID;
        private int _iServerID;
        private string _strNewName;
        private string _faceBookName;
        private string _faceBookIcon;

        public NotifyFriendNameChangedRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                _iFriendID = mRev.ReadInt();
                // The server id arrives as a short and is widened into an int field.
                _iServerID = mRev.ReadShort();
                // The new name is read with ReadBString. The two fields after it instead read an
                // explicit short length and then call ReadFixedString.
                _strNewName = mRev.ReadBString();
                int iFaceBookLen = mRev.ReadShort();
                _faceBookName = mRev.ReadFixedString(iFaceBookLen);
                int iFaceBookIconLen = mRev.ReadShort();
                _faceBookIcon = mRev.ReadFixedString(iFaceBookIconLen);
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
            FriendSystem.Instance.NotifyFriendNameChanged(_iFriendID, _iServerID, _strNewName, _faceBookName, _faceBookIcon);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
