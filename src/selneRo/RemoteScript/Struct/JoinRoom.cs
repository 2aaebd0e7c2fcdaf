/*
 * Holds the join-room request and the server's room snapshot reply. JoinRoomSend packs five Init
 * arguments: room id, verify flag, player-number mode, password flag and password. JoinRoomRev
 * does all of its work inside Read. A room id of zero triggers a room list refresh. Any other id
 * is followed by room details and seats; these are pushed into the current room, the voice flag is
 * stored in UserData, and the game state switches to the custom room.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 创建一个自己的房间，或者房主找到了符合条件的房间
    /// </summary>
    class JoinRoomRev : AutoIReceriver<JoinRoomRev>, IReceriver
    {
        /// <summary>
        /// This is set only on the non-zero room path. It is false when the trailing options byte
        /// is not read.
        /// </summary>
        bool bVoice;
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int roomId = mRev.ReadInt();
                // A zero id carries no room data, so nothing else is read and RoomSystem is asked
                // to refresh the room list instead.
                if (roomId == 0)
                {
                    TSingleton<RoomSystem>.GetInstance().RequestRefreshRoomList();
                }
                else
                {
                    RoomInfo roomInfo = new RoomInfo();
                    roomInfo.RoomID = roomId;
                    roomInfo.HostID = mRev.ReadInt();
                    roomInfo.RoomMode = mRev.ReadByte();
                    roomInfo.OBMode = mRev.ReadByte();
                    roomInfo.RoomName = mRev.ReadBString();

                    List<RoomSeat> roomSeatList = new List<RoomSeat>();
                    // Every entry carries a player record, so each RoomSeat built here gets a
                    // non-null RoomPlayer. The count is an unsigned byte, which allows 0 to 255
                    // entries.
                    byte playerCount = mRev.ReadByte();
                    for (int i = 0; i < playerCount; ++i)
                    {
                        // 包含玩家信息的数据
                        int teamID = mRev.ReadByte();
                        int serverPosition = mRev.ReadByte();
                        // Positions arrive in server numbering and are converted by RoomHelper.
                        // NotifyRoomSeatUpdateRev and ReadyStateRev apply the same conversion.
                        int clientPosition = RoomHelper.ConvertToClientRoomPositon(serverPosition);
                        RoomSeat roomSeat = new RoomSeat(teamID, clientPosition);

                        RoomPlayer roomPlayer = null;
                        roomPlayer = new RoomPlayer();
                        roomPlayer.CharID = mRev.ReadInt();
                        roomPlayer.CharName = mRev.ReadBString();
                        roomPlayer.ServerID = mRev.ReadShort();
                        roomPlayer.CharHead = mRev.ReadInt();
                        roomPlayer.HeadFrame = mRev.ReadInt();
                        // The ready byte counts as ready only when it equals 1; any other value
                        // reads as not ready.
                        roomPlayer.ReadyState.Value = mRev.ReadByte() == 1;
                        roomPlayer.corpsIconID = mRev.ReadInt();
                        roomPlayer.corpsServerID = mRev.ReadShort();
                        roomPlayer.CountryID = mRev.ReadInt();
          
                        roomSeat.UpdateSeatPlayerInfo(roomPlayer);
                        roomSeatList.Add(roomSeat);
                    }

                    TSingleton<RoomSystem>.GetInstance().CurrentRoom.SetRoomInfo(roomInfo, roomSeatList);
                    // The options byte is read only when CheckEnded(1) returns true; otherwise
                    // voice is set to false.
                    if (mRev.CheckEnded(1))
                    {
                        byte roomOptions = mRev.ReadByte();
                        // Only bit 0x02 of the options byte is used. For options 0x03, 0x03 & 0x02
                        // is 0x02, so voice is on; for 0x01 the result is 0, so voice is off.
                        bVoice = ((roomOptions & 0x02) != 0);
                    }
                    else
                    {
                        bVoice = false;
                    }
                    TSingleton<Project.Assets.Scripts.DataManager.UserData>.GetInstance().RoomYuYinOpen = bVoice;
                    TSingleton<GameStateMgr>.GetInstance().ChangeState(Project.Assets.Scripts.GameStates.GameState.GameState_CustomRoom);
                }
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

        }

        public bool ShouldInvoke() { return true; }
    }

    /// <summary>
    /// 客户端申请加入一个自己的房间，或者搜索到的房间
    /// </summary>
    class JoinRoomSend : AutoISender<JoinRoomSend>, ISender
    {
        private int mRoomID;
        private byte mRequireVerify;
        private byte mRoomMode;
        private byte mHasPassword;
        private string mPassword;

        public bool Write(Project.Assets.Scripts.RemoteScript.BaseStructSend send)
        {
            try
            {
                send.WriteInt(mRoomID);
                send.WriteByte(mRequireVerify);
                send.WriteByte(mRoomMode);
                send.WriteByte(mHasPassword);
                send.WriteBString(mPassword);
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
            if ((datas == null) || datas.Length < 5)
                return false;
            this.mRoomID = (int)datas[0];

            bool requireVerify = (bool)datas[1];
            mRequireVerify = requireVerify == false ? (byte)0 : (byte)1;

            CombatPlayerNumberMode roomMode = (CombatPlayerNumberMode)datas[2];
            // The enum is cast through int to byte. In an unchecked context, a value above 255
            // keeps only its low 8 bits.
            this.mRoomMode = (byte)(int)roomMode;

            bool hasPassword = (bool)datas[3];
            mHasPassword = hasPassword == false ? (byte)0 : (byte)1;

            // The password is written as a BString after the three bytes. The order of writes in
            // Write must match the layout the server expects.
            this.mPassword = (string)datas[4];

            return true;
        }
    }
}
