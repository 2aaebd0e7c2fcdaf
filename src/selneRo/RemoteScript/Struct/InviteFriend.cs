/*
 * Pairs the room invitation request with its reply. InviteFriendSend carries one friend id as an
 * int. InviteFriendRev reads an error code and a friend id. On code zero it tells the current
 * room's friend list that the invite to that friend was sent; on any other code it shows the code
 * as an error message.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;
using selneRo.GameLogic.UILogic;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 邀请好友加入房间
    /// </summary>
    class InviteFriendRev : AutoIReceriver<InviteFriendRev>, IReceriver
    {
        private int mErrorCode;
        private int mFriendID;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mErrorCode = mRev.ReadInt();
                // The friend id is read even when the code is nonzero, so every reply must contain
                // both ints.
                mFriendID = mRev.ReadInt();
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (mErrorCode == 0)
            {
                // This dereferences CurrentRoom and its FriendList, so both must exist when the
                // reply is handled.
                TSingleton<RoomSystem>.GetInstance().CurrentRoom.FriendList.OnServerNotifySendMsgSuccess(mFriendID);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(mErrorCode);
            }

        }

        public bool ShouldInvoke() { return true; }
    }

    class InviteFriendSend : AutoISender<InviteFriendSend>, ISender
    {
        private int mFriendID;

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(mFriendID);
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.WriteError(this, e);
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
            if ((datas == null) || datas.Length < 1)
                return false;
            // The first element must be a boxed int, or this unboxing cast throws.
            this.mFriendID = (int)datas[0];

            return true;
        }
    }
}
