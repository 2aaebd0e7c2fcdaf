/*
 * Carries ready-state changes in a room. ReadyStateSend writes no payload, so the message alone is
 * the request. ReadyStateRev reads a team byte and a server seat-position byte, converts the
 * position to client numbering, and tells the current room which seat is ready.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 广播设置准备状态
    /// </summary>
    class ReadyStateRev : AutoIReceriver<ReadyStateRev>, IReceriver
    {
        private int mTeamId;
        private int mPosition;

        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                mTeamId = mRev.ReadByte();
                int serverPosition = mRev.ReadByte();
                // The position is converted here so that Invoke and the room use only client
                // positions, matching JoinRoomRev and NotifyRoomSeatUpdateRev.
                mPosition = RoomHelper.ConvertToClientRoomPositon(serverPosition);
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
            TSingleton<RoomSystem>.GetInstance().CurrentRoom.NotifyPlayerReady(mTeamId, mPosition);
        }

        public bool ShouldInvoke() { return true; }
    }

    /// <summary>
    /// 客户端设置准备状态
    /// </summary>
    class ReadyStateSend : AutoISender<ReadyStateSend>, ISender
    {
        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            return true;
        }

        public bool ShouldSend(object[] datas)
        {
            return true;
        }

        public bool Init(object[] datas)
        {
            return true;
        }
    }
}
