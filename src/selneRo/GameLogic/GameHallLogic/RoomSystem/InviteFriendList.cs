/*
 * Tracks the invite state of each invitable friend. Server notices look up a friend by FriendID
 * and move it between Normal, WaitReply and EnterRoom; CustomRoom.UpdateSeat feeds seat changes in
 * through OnServerNotifyRoomMemberUpdated.
 */
using System.Collections.Generic;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class InviteFriendList
    {
        private List<RoomFriend> mList = null;
        public List<RoomFriend> List
        {
            get
            {
                if (null == mList)
                {
                    mList = new List<RoomFriend>();
                }
                return mList;
            }
        }

        /// <summary>
        /// Here and in the other handlers, an id with no matching friend changes nothing.
        /// </summary>
        internal void OnServerNotifySendMsgSuccess(int friendId)
        {
            RoomFriend item = this.List.Find((RoomFriend item2) => item2.FriendID == friendId);
            if (item != null)
            {
                item.CurrentState.Value = FriendInviteState.WaitReply;
                return;
            }
        }

        internal void OnServerNotifyRefuseInvite(int friendId)
        {
            RoomFriend item = this.List.Find((RoomFriend item2) => item2.FriendID == friendId);
            if (item != null)
            {
                item.CurrentState.Value = FriendInviteState.Normal;
                return;
            }
        }

        /// <summary>
        /// Uses the seat's previous occupant to tell an entry from an exit. An empty seat gaining a
        /// player marks that player EnterRoom, and a seat losing player 1001 marks 1001 Normal. A
        /// seat that passes straight from one player to another triggers neither.
        /// </summary>
        internal void OnServerNotifyRoomMemberUpdated(RoomSeat roomSeat)
        {
            if (roomSeat != null)
            {
                if (roomSeat.LastPlayerID == 0 && roomSeat.RoomPlayer != null)
                {
                    this.OnServerNotifyPlayerEnterRoom(roomSeat.RoomPlayer.CharID);
                }
                if (roomSeat.LastPlayerID > 0 && roomSeat.RoomPlayer == null)
                {
                    this.OnServerNotifyPlayerQuitRoom(roomSeat.LastPlayerID);
                }
            }
        }

        private void OnServerNotifyPlayerEnterRoom(int playerId)
        {
            RoomFriend item = this.List.Find((RoomFriend item2) => item2.FriendID == playerId);
            if (item != null)
            {
                item.CurrentState.Value = FriendInviteState.EnterRoom;
                return;
            }
        }

        private void OnServerNotifyPlayerQuitRoom(int playerId)
        {
            RoomFriend item = this.List.Find((RoomFriend item2) => item2.FriendID == playerId);
            if (item != null)
            {
                item.CurrentState.Value = FriendInviteState.Normal;
                return;
            }
        }

        public void Dispose()
        {
        }
    }
}
