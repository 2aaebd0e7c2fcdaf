/*
 * Applies a single-seat change from the server directly to the current room inside Read, and
 * Invoke does nothing. Each message names a team and a server-numbered position, which is
 * converted to a client position. It also carries a flag saying whether a player record follows.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using xGameUtility;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// 服务器通知单个房间席位玩家变化（服务器通过有人进入、离开、踢人等事件来判断）
    /// </summary>
    class NotifyRoomSeatUpdateRev : AutoIReceriver<NotifyRoomSeatUpdateRev>, IReceriver
    {
        public bool Read(Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                int teamID = mRev.ReadByte();
                int serverPosition = mRev.ReadByte();
                int clientPosition = RoomHelper.ConvertToClientRoomPositon(serverPosition);
                // Only a byte equal to 1 means a player record follows. Any other value skips the
                // player fields, so UpdateSeat receives the seat with a null player.
                bool hasPlayer = mRev.ReadByte() == 1;

                RoomSeat roomSeat = new RoomSeat(teamID, clientPosition);
                RoomPlayer roomPlayer = null;
                if (hasPlayer)
                {
                    roomPlayer = new RoomPlayer();
                    roomPlayer.CharID = mRev.ReadInt();
                    roomPlayer.CharName = mRev.ReadBString();
                    roomPlayer.ServerID = mRev.ReadShort();
                    roomPlayer.CharHead = mRev.ReadInt();
                    roomPlayer.HeadFrame = mRev.ReadInt();
                    roomPlayer.corpsIconID = mRev.ReadInt();
                    roomPlayer.corpsServerID = mRev.ReadShort();
                    roomPlayer.CountryID = mRev.ReadInt();

                    // This message carries no ready byte. ReadyState is set, to true, only when
                    // RoomHelper identifies the player as the room host.
                    if (RoomHelper.PlayerIsRoomHost(roomPlayer.CharID))
                    {
                        // only for host set ready default
                        roomPlayer.ReadyState.Value = true;
                    }
                }

                roomSeat.UpdateSeatPlayerInfo(roomPlayer);
                TSingleton<RoomSystem>.GetInstance().CurrentRoom.UpdateSeat(roomSeat);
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
            // RoomSystem表现已经修改
        }

        public bool ShouldInvoke() { return true; }
    }
}
