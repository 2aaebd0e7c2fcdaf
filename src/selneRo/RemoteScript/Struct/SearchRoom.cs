/*
 * Looks up a room by number. SearchRoomSend takes a boxed int room id from Init and writes it as
 * one int. SearchRoomRev reads back a room id and a password flag byte, and its Invoke reports
 * both to RoomSystem.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 查找指定房间号的房间
    /// </summary>
    class SearchRoomSend : AutoISender<SearchRoomSend>, ISender
    {
        private int mRoomID;

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(mRoomID);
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
            // The first argument must be a boxed int. A null or empty array makes Init return
            // false.
            this.mRoomID = (int)datas[0];

            return true;
        }
    }

    /// <summary>
    /// 服务器返回指定房间查询结果
    /// </summary>
    class SearchRoomRev : AutoIReceriver<SearchRoomRev>, IReceriver
    {
        private int mRoomId;
        /// <summary>
        /// True only when the flag byte equals 1.
        /// </summary>
        private bool mNeedPassword;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                // Read fills the fields and Invoke reports them, so Invoke uses the values from
                // the most recent Read.
                mRoomId = mRev.ReadInt();
                mNeedPassword = mRev.ReadByte() == 1;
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
            TSingleton<RoomSystem>.GetInstance().OnServerNotifySearchRoomResult(mRoomId, mNeedPassword);
        }

        public bool ShouldInvoke() { return true; }
    }
}
