/*
 * Covers leaving a room. QuitRoomRev reads no payload, and its Invoke calls NotifyQuit on the
 * current room. QuitRoomSend takes one boxed int player id in Init and writes it as a single int.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 有玩家退出当前房间
    /// </summary>
    class QuitRoomRev : AutoIReceriver<QuitRoomRev>, IReceriver
    {
        /// <summary>
        /// Nothing is read from the message; its arrival alone leads to NotifyQuit.
        /// </summary>
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            return true;
        }

        public void Invoke()
        {
            TSingleton<RoomSystem>.GetInstance().CurrentRoom.NotifyQuit();
        }

        public bool ShouldInvoke() { return true; }
    }

    /// <summary>
    /// 客户端申请退出房间
    /// </summary>
    class QuitRoomSend : AutoISender<QuitRoomSend>, ISender
    {
        private int mPlayerID;

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(mPlayerID);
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
            // Init returns false and keeps the previous id when the array is null or empty.
            this.mPlayerID = (int)datas[0];

            return true;
        }
    }
}
