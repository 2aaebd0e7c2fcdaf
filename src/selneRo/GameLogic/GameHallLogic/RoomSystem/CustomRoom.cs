/*
 * Client-side model of one custom room. It keeps a fixed table of seats for two teams and an
 * observer group, fills them from server data, and sends the room's requests to the network
 * manager: change seat, invite, ready, start, quit and kick. SetRoomInfo empties every seat, loads
 * the room and its seats, sets the combat manager's map, player-count and team modes from the room
 * mode, and then rebuilds the invitable-friend list. Seat changes from UpdateSeat,
 * NotifyExchangePosition and Reset all go through RoomSeat.UpdateSeatPlayerInfo. Only UpdateSeat
 * also informs the friend list, so invite states follow players as they enter and leave.
 */
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Utility;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.RoomSystem
{
    public class CustomRoom
    {
        private const int MAX_TEAM_PLAYER_NUM = 5;

        private const int TEAM_1 = 1;

        private const int TEAM_2 = 2;

        private const int MAX_OBSERVER_NUM = 5;

        /// <summary>
        /// Team id of the observer seats; _CheckAllReady leaves these seats out.
        /// </summary>
        private const int TEAM_OB = 3;

        private RoomInfo mRoomInfo = null;

        /// <summary>
        /// Holds the 15 seats built in the constructor, in the order team 1, team 2, observers;
        /// this class never adds or removes seats afterwards, it only changes who sits in them.
        /// </summary>
        private List<RoomSeat> mSeatList = null;

        private InviteFriendList mFriendList = null;

        public RoomInfo RoomInfo
        {
            get { return this.mRoomInfo; }
        }
        public InviteFriendList FriendList
        {
            get
            {
                if (null == this.mFriendList)
                {
                    this.mFriendList = new InviteFriendList();
                }
                return this.mFriendList;
            }
        }

        public CustomRoom()
        {
            // Builds 5 + 5 + 5 seats with positions 0 to 4 in each team; _FindSeat relies on each
            // team/position pair being unique, since List.Find returns the first match.
            this.mSeatList = new List<RoomSeat>();
            for (int i = 0; i < CustomRoom.MAX_TEAM_PLAYER_NUM; i++)
            {
                RoomSeat seat = new RoomSeat(CustomRoom.TEAM_1, i);
                this.mSeatList.Add(seat);
            }
            for (int i = 0; i < CustomRoom.MAX_TEAM_PLAYER_NUM; i++)
            {
                RoomSeat seat = new RoomSeat(CustomRoom.TEAM_2, i);
                this.mSeatList.Add(seat);
            }
            for (int i = 0; i < CustomRoom.MAX_OBSERVER_NUM; i++)
            {
                RoomSeat seat = new RoomSeat(CustomRoom.TEAM_OB, i);
                this.mSeatList.Add(seat);
            }
        }

        /// <summary>
        /// Returns false only when roomInfo is null, but Reset has already emptied the seats by
        /// then, so a null call still clears the room.
        /// </summary>
        public bool SetRoomInfo(RoomInfo roomInfo, List<RoomSeat> seatList)
        {
            this.Reset();
            if (roomInfo == null)
            {
                return false;
            }
            this.UpdateBriefRoomInfo(roomInfo);
            int i;
            // A null seat list leaves every seat empty; incoming seats whose team/position match
            // no local seat are dropped by UpdateSeat.
            if (null != seatList)
            {
                for (i = 0; i < seatList.Count; i++)
                {
                    this.UpdateSeat(seatList[i]);
                }
            }
            // Maps the room mode onto combat settings; for example, mode 2 gives RANK_5v5 with
            // CPN_5. A mode outside 1 to 7 leaves MapMode and PlayerNumberMode as an earlier call
            // left them, while TeamMode below is set in every case.
            int mode = roomInfo.RoomMode;
            switch (mode)
            {
                case 1:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.RANK_3v3;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_3;
                    break;
                case 2:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.RANK_5v5;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_5;
                    break;
                case 3:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.DEATH_3v3;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_6;
                    break;
                case 5:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.KOF_5v5;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_10;
                    break;
                case 4:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.COOP_3v3;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_6;
                    break;
                case 6:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.COOP_5v5;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_10;
                    break;
                case 7:
                    TSingleton<CombatDataRemoteManager>.GetInstance().MapMode = CombatMapMode.CUSTOM_ROOM_5v5;
                    TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = CombatPlayerNumberMode.CPN_10;
                    break;
            }
            TSingleton<CombatDataRemoteManager>.GetInstance().TeamMode = CombatTeamMode.CTM_2;
            // Runs after the seat loop, so the rebuilt list starts each friend in the Normal
            // state, whoever was just seated.
            this.UpdateFriendList();
            return true;
        }

        private void UpdateBriefRoomInfo(RoomInfo roomInfo)
        {
            this.mRoomInfo = roomInfo;
        }

        /// <summary>
        /// Copies the incoming player into the matching local seat object rather than keeping the
        /// incoming seat; a null update or an unknown team/position is ignored.
        /// </summary>
        public void UpdateSeat(RoomSeat data)
        {
            if (data == null)
            {
                return;
            }
            RoomSeat seat = this._FindSeat(data.TeamID, data.SeatPosition);
            if (seat == null)
            {
                return;
            }
            seat.UpdateSeatPlayerInfo(data.RoomPlayer);
            // Must follow the seat update, because the friend list reads the LastPlayerID and
            // RoomPlayer that UpdateSeatPlayerInfo has just set.
            this.FriendList.OnServerNotifyRoomMemberUpdated(seat);
        }

        /// <summary>
        /// Clears the list and refills it from RoomHelper's invitable friends, copying id, name,
        /// server, head icon and country into new RoomFriend objects; a null result leaves the list
        /// empty.
        /// </summary>
        private void UpdateFriendList()
        {
            this.FriendList.List.Clear();
            List<FriendData> list = RoomHelper.GetCanInviteFriendList();
            if (null != list)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    RoomFriend inviteFriend = new RoomFriend();
                    inviteFriend.FriendID = list[i].CharID;
                    inviteFriend.FriendName = list[i].FriendName;
                    inviteFriend.ServerID = list[i].BelongServerID;
                    inviteFriend.FriendHead = list[i].CharIcon;
                    inviteFriend.CountryID = list[i].CountryID;
                    this.FriendList.List.Add(inviteFriend);
                }
            }
        }

        public RoomSeat GetSeat(int teamId, int position)
        {
            return this._FindSeat(teamId, position);
        }

        /// <summary>
        /// Matches the local user's charId against every seat, observers included; returns null
        /// when the user holds no seat.
        /// </summary>
        public RoomSeat GetMySeat()
        {
            return this.mSeatList.Find(delegate(RoomSeat seat)
            {
                return seat.RoomPlayer != null && seat.RoomPlayer.CharID == TSingleton<UserData>.GetInstance().charId;
            });
        }

        public RoomPlayer GetMyRoomPlayer()
        {
            RoomSeat mySeat = this.GetMySeat();
            return (mySeat == null) ? null : mySeat.RoomPlayer;
        }

        /// <summary>
        /// Returns the first seat matching both team and position, or null for a pair that does not
        /// exist, such as team 4 or position 5.
        /// </summary>
        private RoomSeat _FindSeat(int teamId, int position)
        {
            if (null == this.mSeatList)
            {
                return null;
            }
            return this.mSeatList.Find(
                delegate(RoomSeat seat)
                {
                    return seat.TeamID == teamId
                        && seat.SeatPosition == position;
                });
        }

        /// <summary>
        /// Only sends the request; the seats change later, when the server's notice reaches
        /// NotifyExchangePosition.
        /// </summary>
        public void RequestChangePostion(int teamID, int position)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestChangePosition, new object[]
            {
                teamID,
                position
            });
        }

        public void RequestInviteFriend(int friendId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestInviteFriend, new object[]
            {
                friendId
            });
        }

        /// <summary>
        /// Sends the ready request unless the local player is found already ready; a local user
        /// with no seat still sends it.
        /// </summary>
        public void RequestReady()
        {
            if (null == this.mSeatList)
            {
                return;
            }
            bool isReady = false;
            for (int i = 0; i < this.mSeatList.Count; i++)
            {
                if (this.mSeatList[i].RoomPlayer != null && this.mSeatList[i].RoomPlayer.CharID == TSingleton<UserData>.GetInstance().charId && this.mSeatList[i].RoomPlayer.ReadyState.Value)
                {
                    isReady = true;
                    break;
                }
            }
            if (!isReady)
            {
                TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestReady, null);
            }
        }

        public void RequestStartGame()
        {
            bool readyCheckResult = this._CheckAllReady();
            if (readyCheckResult)
            {
                TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestStartGame, null);
            }
        }

        private bool _CheckAllReady()
        {
            if (this.RoomInfo == null || null == this.mSeatList)
            {
                return false;
            }
            List<RoomSeat> checkList = new List<RoomSeat>();
            // This value is the highest seat position checked: a room maximum of 10 gives 10 / 2 -
            // 1 = 4, so positions 0 to 4 of teams 1 and 2 are checked, and a maximum of 6 gives
            // positions 0 to 2.
            int maxPlayerNumPerTeam = RoomHelper.GetRoomMaxPlayerNum(this.RoomInfo.RoomMode) / 2 - 1;
            for (int i = 0; i < this.mSeatList.Count; i++)
            {
                if (this.mSeatList[i].SeatPosition <= maxPlayerNumPerTeam && this.mSeatList[i].TeamID != CustomRoom.TEAM_OB)
                {
                    checkList.Add(this.mSeatList[i]);
                }
            }
            // The empty-seat pass runs first, so the ready pass below can read RoomPlayer without
            // a null check.
            bool isAllReady = true;
            for (int i = 0; i < checkList.Count; i++)
            {
                if (checkList[i].RoomPlayer == null)
                {
                    isAllReady = false;
                    break;
                }
            }
            // An empty checked seat shows one UI message, and an unready player further down shows
            // another; both stop the start request.
            if (!isAllReady)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(533));
                return false;
            }

            isAllReady = true;
            for (int i = 0; i < checkList.Count; i++)
            {
                if (!checkList[i].RoomPlayer.ReadyState.Value)
                {
                    isAllReady = false;
                    break;
                }
            }
            if (!isAllReady)
            {
                TSingleton<UILogicManager>.GetInstance().ShowUIMessage(UIStringHelper.GetUIStringInfo(534));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Sends the local user's own charId; leaving the room on the client happens later, in
        /// NotifyQuit.
        /// </summary>
        public void RequestQuitRoom()
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestQuitRoom, new object[]
            {
                TSingleton<UserData>.GetInstance().charId
            });
        }

        /// <summary>
        /// Uses the same quit-room sub-protocol as RequestQuitRoom, carrying the given player's id
        /// instead of the local user's.
        /// </summary>
        public void RequestKickOutPlayer(int playerId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerRoomProtcal((int)ERoomSubProtcol.RequestQuitRoom, new object[]
             {
                playerId
             });
        }

        /// <summary>
        /// An unknown or empty seat is ignored.
        /// </summary>
        internal void NotifyPlayerReady(int teamId, int position)
        {
            RoomSeat seat = this._FindSeat(teamId, position);
            if (seat != null && seat.RoomPlayer != null)
            {
                seat.RoomPlayer.ReadyState.Value = true;
            }
        }

        /// <summary>
        /// Raises the shared room UI event with 0, where NotifyStartGame passes 1, and then moves
        /// the game to the room-list state.
        /// </summary>
        internal void NotifyQuit()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRoomEvent, 0);
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_RoomList);
        }

        /// <summary>
        /// Swaps two occupants; both players are read before either seat changes, so each seat gets
        /// the other's original player, and an empty destination leaves the source empty. Unlike
        /// UpdateSeat, this does not inform the friend list.
        /// </summary>
        internal void NotifyExchangePosition(int sourceTeamID, int sourcePosition, int destTeamID, int destPosition)
        {
            RoomSeat sourceSeat = this._FindSeat(sourceTeamID, sourcePosition);
            RoomSeat destSeat = this._FindSeat(destTeamID, destPosition);
            if (sourceSeat == null || destSeat == null)
            {
                return;
            }
            RoomPlayer sourcePlayer = sourceSeat.RoomPlayer;
            RoomPlayer destPlayer = destSeat.RoomPlayer;
            sourceSeat.UpdateSeatPlayerInfo(destPlayer);
            destSeat.UpdateSeatPlayerInfo(sourcePlayer);
        }

        internal void NotifyStartGame()
        {
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRoomEvent, 1);
        }

        /// <summary>
        /// Empties every seat through UpdateSeatPlayerInfo, so LastPlayerID is recorded and seat
        /// listeners fire; the friend list and the combat settings are left untouched.
        /// </summary>
        public void Reset()
        {
            this.mRoomInfo = null;
            if (null != this.mSeatList)
            {
                for (int i = 0; i < this.mSeatList.Count; i++)
                {
                    if (this.mSeatList[i] != null)
                    {
                        this.mSeatList[i].UpdateSeatPlayerInfo(null);
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
