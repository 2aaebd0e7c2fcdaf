/*
 * Keeps the client's list of rooms, the id of the room the local player is in, and the player's
 * own ready state, and turns UI requests into room protocol messages sent through NetManager. Most
 * request methods first check that the player's room is known locally, then send and change
 * nothing; local state changes only when the server answers through the internal OnServerNotify
 * methods. Those handlers create room entries on demand, add or remove members, update ready and
 * seat states and swap seats. Three multicast callbacks tell listeners about room list changes, a
 * created room and invitations. PlayerRoomID is set by create and join notifications, and
 * CurrentRoom looks it up in the list.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine.Events;

namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// Implements IDisposable so Dispose can drop every listener and room entry in one call.
    /// </summary>
    public class RoomManager : TSingleton<RoomManager>,IDisposable
    {
        /// <summary>
        /// RequstReady sends these values as a byte, so their order sets the wire values:
        /// RoomOp_None is 0, RoomOpCancle 1 and RoomOp_Ready 2.
        /// </summary>
        public enum RoomOperation
        {
            RoomOp_None,
            RoomOpCancle,
            RoomOp_Ready,
        }
        /// <summary>
        /// Chooses in OnServerNotifyUpdateRoomInfo whether a member is added or removed;
        /// RoomMemberOp_None changes nothing.
        /// </summary>
        public enum RoomMemberOperation
        {
            RoomMemberOp_None,
            RoomMemberOp_Add,
            RoomMemberOp_Delete,
        }

        /// <summary>
        /// Callers look a room up with _FindRoomInfo before calling _AddRoom, so each room id
        /// appears once as long as that order is kept.
        /// </summary>
        private List<RoomInof> m_listRoomInfo = new List<RoomInof>();
        UnityAction<IList<RoomInof>> m_acRoomListChangedCallback;
        UnityAction m_acCreateRoomSuccessCallback;
        UnityAction<uint,string> m_acBeInvitedCallback;
        /// <summary>
        /// Starts at 0 and is not cleared by OnServerNotifyQuitRoom; once that room's entry is
        /// removed, CurrentRoom returns null because the id no longer matches any entry.
        /// </summary>
        uint m_iPlayerRoomID;
        public uint PlayerRoomID {
            get { return m_iPlayerRoomID; }
            // Written only by the create and join notification handlers.
            private set
            {
                if (m_iPlayerRoomID != value)
                {
                    m_iPlayerRoomID = value;
                }
            }
        }

        /// <summary>
        /// Exposed through PlayerReadyState; OnServerNotifyMemberReady sets it for the player's own
        /// seat and OnServerNotifyQuitRoom resets it to the cancel state.
        /// </summary>
        TSimpleNotifier<RoomMember.MemberState> m_iPlayerReadyState = new TSimpleNotifier<RoomMember.MemberState>(RoomMember.MemberState.MmeberState_Cancle);

        public TSimpleNotifier<RoomMember.MemberState> PlayerReadyState
        {
            get { return m_iPlayerReadyState; }
        }

        /// <summary>
        /// Linear search by PlayerRoomID; null before any create or join notification, or after the
        /// player's room has been removed.
        /// </summary>
        public RoomInof CurrentRoom
        {
            get
            {
                for (int i = 0; i < m_listRoomInfo.Count; i++)
                {
                    if(m_listRoomInfo[i].RoomID == PlayerRoomID)
                    {
                        return m_listRoomInfo[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Each room is disposed before the list is cleared; PlayerRoomID and the ready notifier
        /// keep their values.
        /// </summary>
        public void Dispose()
        {
            m_acRoomListChangedCallback = null;
            m_acCreateRoomSuccessCallback = null;
            m_acBeInvitedCallback = null;
            for (int i = 0; i < m_listRoomInfo.Count; i++)
            {
                m_listRoomInfo[i].Dispose();
            }
            m_listRoomInfo.Clear();
        }
        /// <summary>
        /// Both branches leave the callback in the invocation list; registering the same callback
        /// twice makes it run twice per notification.
        /// </summary>
        public void AddCreateRoomSuccessCallback(UnityAction callback)
        {
            if (m_acCreateRoomSuccessCallback == null)
            {
                m_acCreateRoomSuccessCallback = callback;

            }
            else
            {
                m_acCreateRoomSuccessCallback += callback;
            }
        }
        /// <summary>
        /// Removing a callback that is not registered changes nothing; removing the last one leaves
        /// the field null, which the _Notify methods check before invoking.
        /// </summary>
        public void RemoveCreateRoomSuccessCallback(UnityAction callback)
        {
            if (m_acCreateRoomSuccessCallback != null)
            {
                m_acCreateRoomSuccessCallback -= callback;
            }
        }
        public void AddBeInvitedToRoomCallback(UnityAction<uint, string> callback)
        {
            if (m_acBeInvitedCallback == null)
            {
                m_acBeInvitedCallback = callback;

            }
            else
            {
                m_acBeInvitedCallback += callback;
            }
        }
        public void RemoveBeInvitedToRoomCallback(UnityAction<uint,string> callback)
        {
            if (m_acBeInvitedCallback != null)
            {
                m_acBeInvitedCallback -= callback;
            }
        }
        public void AddRoomListChangedCallback(UnityAction<IList<RoomInof>> callback)
        {
            if (m_acRoomListChangedCallback == null)
            {
                m_acRoomListChangedCallback = callback;
                
            }
            else
            {
                m_acRoomListChangedCallback += callback;
            }
        }
        public void RemoveRoomListChangedCallback(UnityAction<IList<RoomInof>> callback)
        {
            if (m_acRoomListChangedCallback != null)
            {
                m_acRoomListChangedCallback -= callback;
            }
        }

        

        /// <summary>
        /// Only sends the request; the room entry appears when the server answers through
        /// OnServerNotifyCreateRoom.
        /// </summary>
        public void RequestCreateRoom(int iMemberID)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_CREATE_ROOM, iMemberID);
        }

        /// <summary>
        /// Returns false without sending when iRoomID is not in the local list; true means only
        /// that the message was sent.
        /// </summary>
        public bool RequestInviteFrindToRoom(uint iRoomID,int iFriendID)
        {
            RoomInof rinfo = _FindRoomInfo(iRoomID);
            if(rinfo == null)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_INVITE, iRoomID, iFriendID);
            return true;
        }
        /// <summary>
        /// No local lookup here, since the room joined need not be known yet; the result is always
        /// true.
        /// </summary>
        public bool RequestJoinRoom(uint iRoomID)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_JOIN_ROOM, iRoomID);

            return true;
        }
        /// <summary>
        /// Sends the player's own character id as the leaving member; the room is removed locally
        /// only when OnServerNotifyQuitRoom arrives.
        /// </summary>
        public bool RequestQuitRoom()
        {
            RoomInof rinfo = _FindRoomInfo(m_iPlayerRoomID);
            if (rinfo == null)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_QUIT_ROOM, m_iPlayerRoomID,(uint)UserData.GetInstance().charId);
            return true;
        }

        /// <summary>
        /// Sends the same quit message as RequestQuitRoom but with the given member id; false when
        /// the player's room is not known.
        /// </summary>
        public bool RequestKickoutRoomMember(uint iMemberID)
        {
            RoomInof rinfo = _FindRoomInfo(m_iPlayerRoomID);
            if (rinfo == null)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_QUIT_ROOM, m_iPlayerRoomID, iMemberID);
            return true;
        }

        /// <summary>
        /// Sends nothing when the player's room is not known; opType goes out as a byte, for
        /// example RoomOp_Ready as 2.
        /// </summary>
        public void RequstReady(RoomOperation opType)
        {
            RoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (room != null)
            {
                NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_READY, (byte)opType);
            }
        }
        /// <summary>
        /// Position and state are cast to bytes, which in an unchecked context wraps, so a position
        /// of 256 would be sent as 0.
        /// </summary>
        public void RequestChangePositoinState(int iPos, RoomMember.PostionSate eState)
        {
            RoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (room != null)
            {
                NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_CHANGE_POSITON_STATE, (byte)iPos, (byte)eState);
            }
        }

        /// <summary>
        /// Only the host may ask; both seats must exist and neither may be closed, otherwise an
        /// error is logged or a message shown and nothing is sent. The local swap happens later in
        /// OnServerNotifyChangePostion.
        /// </summary>
        public void RequestChangePostion(int iSrcPos, int iDestPos)
        {
            if (!UserIsRoomHost())
            {
                return;
            }
            RoomInof room = CurrentRoom;
            if (room == null)
            {
                return;
            }
            RoomMember srcMember = room.FindMemberByPosition(iSrcPos);
            RoomMember destMember = room.FindMemberByPosition(iDestPos);
            if(srcMember == null || destMember == null)
            {
                DevDebug.LogError("无法交换位置");
                return;
            }
            if(srcMember.PositionState.Value == RoomMember.PostionSate.PositionState_Close 
                || destMember.PositionState.Value ==  RoomMember.PostionSate.PositionState_Close)
            {
                UILogicManager.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage,"位置已关闭，无法交换位置");
                return;
            }
            // CurrentRoom is read again here; it is the room checked above, since nothing in
            // between changes PlayerRoomID.
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROROOL_CHANGE_POSITON, CurrentRoom.RoomID, (byte)iSrcPos, (byte)iDestPos);
        }

        /// <summary>
        /// Callers must make sure CurrentRoom is not null, since its RoomID is read without a
        /// check.
        /// </summary>
        public void RequestStartGame()
        {
            NetManager.GetInstance().SendToServerRoomProtcal(ROOM_PROTCAL.ROOM_PROTCAL_START_GAME, CurrentRoom.RoomID);
        }
        /// <summary>
        /// A read-only wrapper over the live list, so callers see later adds and removes but cannot
        /// change the list.
        /// </summary>
        public IList<RoomInof> GetCurrentRoomList()
        {
            return m_listRoomInfo.AsReadOnly();
        }

        /// <summary>
        /// The host is whoever sits at position 0 with the player's character id; false when the
        /// player has no known room.
        /// </summary>
        public bool UserIsRoomHost()
        {
            RoomInof room = CurrentRoom;
            if(room == null)
            {
                return false;
            }
            for (int i = 0; i < room.Memebers.Count; i++)
            {
                if(room.Memebers[i].Position == 0 && room.Memebers[i].MemberID.Value == UserData.GetInstance().charId)
                    {
                    return true;
                }
            }
            return false;
        }
        #region 服务器通知
        /// <summary>
        /// A repeated notification for a known room only renames it. Otherwise the room is added,
        /// PlayerRoomID set, and a one-member list with the player at seat 0 passed through
        /// OnServerNotifyJoinRoom before the create callbacks run.
        /// </summary>
        internal void OnServerNotifyCreateRoom(uint iRoomID, string strRoomName)
        {

            RoomInof roominfo = _FindRoomInfo(iRoomID);
            if (roominfo != null)
            {
                roominfo.RoomName = strRoomName;
                return;
            }
            PlayerRoomID = iRoomID;
            RoomInof newRoom = _AddRoom(iRoomID, strRoomName);
            List<RoomMember> listAllMemeber = new List<RoomMember>();
            RoomMember me = new RoomMember();
            me.Position = 0;
            me.MemberID.Value = (uint)UserData.GetInstance().charId;
            me.MemberName = UserData.GetInstance().charName;
            listAllMemeber.Add(me);
            // The room was just added, so OnServerNotifyJoinRoom finds it and only adds the
            // member; seat 0 makes UserIsRoomHost return true.
            OnServerNotifyJoinRoom(iRoomID, strRoomName, listAllMemeber);
            _NotifyCreateRoomSuccess();
            if(GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle)
            {
            }
        }
        /// <summary>
        /// Only forwards to the invite listeners; no room entry is created until a join
        /// notification arrives.
        /// </summary>
        internal void OnServerNotifyBeInvitedToRoom(uint iRoomID, string strInvitorName)
        {
            _NotifyBeInvitedToRoom(iRoomID,strInvitorName);
        }

        /// <summary>
        /// Adds the room if unknown, which fires the room-list callbacks, then adds each member; a
        /// member carrying the player's character id sets PlayerRoomID. Outside battle the combat
        /// map mode becomes the remote room mode.
        /// </summary>
        internal void OnServerNotifyJoinRoom(uint iRoomID, string strRoomName, List<RoomMember> listMembers)
        {
            RoomInof roominfo = _FindRoomInfo(iRoomID);
            if (roominfo == null)
            {
                roominfo = _AddRoom(iRoomID, strRoomName);
            }
            if(roominfo == null)
            {
                return;
            }
            for (int i = 0; i < listMembers.Count; i++)
            {
                if (listMembers[i].MemberID.Value == UserData.GetInstance().charId)
                {
                    PlayerRoomID = iRoomID;
                }
                roominfo.AddMember(listMembers[i]);
            }
            if (GameStateMgr.GetInstance().CurrentState != GameState.GameState_Battle)
            {
                CombatDataRemoteManager.GetInstance().MapMode = CombatMapMode.RemoteRoomMode;
            }
        }

        /// <summary>
        /// An unknown room id gets an entry with an empty name, which a later create notification
        /// can rename. Deletion goes by position, so MemberID and MemberName are not used for it.
        /// </summary>
        internal void OnServerNotifyUpdateRoomInfo(uint RoomID, RoomMemberOperation Op, uint MemberID, int Pos, string MemberName)
        {
            RoomInof roominfo = _FindRoomInfo(RoomID);
            if (roominfo == null)
            {
                roominfo = _AddRoom(RoomID,string.Empty);
                if(roominfo == null)
                {
                    return;
                }
            }
            if(Op == RoomMemberOperation.RoomMemberOp_Add)
            {
                RoomMember member = new RoomMember();
                member.MemberID.Value = MemberID;
                member.MemberName = MemberName;
                member.Position = Pos;
                roominfo.AddMember(member);
            }
            else if(Op == RoomMemberOperation.RoomMemberOp_Delete)
            {
                roominfo.RemoveMemberByPos(Pos);
            }
        }

        /// <summary>
        /// An unknown room id gets an empty-named entry first. The int state is cast straight to
        /// MemberState and stored on the member at pos, if one sits there.
        /// </summary>
        internal void OnServerNotifyMemberReady(uint RoomID, int pos, int state)
        {
     
            RoomInof roominfo = _FindRoomInfo(RoomID);
            if (roominfo == null)
            {
                roominfo = _AddRoom(RoomID, string.Empty);
                if (roominfo == null)
                {
                    return;
                }
            }
            RoomMember member = roominfo.GetMemberByPos(pos);
            if(member != null)
            {
                member.MemberReadyState.Value = (RoomMember.MemberState)state;
            }
            // The player's own ready notifier is updated only when the seat in the notified room
            // holds the player.
            IList<RoomMember> members = roominfo.Memebers;
            for (int i = 0; i < members.Count; i++)
            {
                if (pos == members[i].Position && members[i].MemberID.Value == UserData.GetInstance().charId)
                {
                    m_iPlayerReadyState.Value = (RoomMember.MemberState)state;
                }
            }
        }

        /// <summary>
        /// Applies only to the player's current room; a position with no member is ignored.
        /// </summary>
        internal void OnServerNotifyOpRoomSate(int pos, RoomMember.PostionSate state)
        {
            RoomInof roominfo = _FindRoomInfo(m_iPlayerRoomID);
            if(roominfo != null)
            {
                RoomMember member = roominfo.GetMemberByPos(pos);
                if (member != null)
                {
                    member.PositionState.Value = state;
                }
            }
        }

        /// <summary>
        /// Whether or not the room was known, the game state switches to PvP mode and the player's
        /// ready state returns to cancel.
        /// </summary>
        internal void OnServerNotifyQuitRoom(uint RoomID)
        {
            RoomInof roomininof = _FindRoomInfo(RoomID);
            if(roomininof != null)
            {
                _RemoveRoom(roomininof);
            }
            GameStateMgr.GetInstance().ChangeState(GameState.GameState_PVPMode);
            m_iPlayerReadyState.Value = RoomMember.MemberState.MmeberState_Cancle;
        }

        /// <summary>
        /// Swaps the contents of the two member objects instead of their Position values, so each
        /// object keeps its seat. If seat 0 holds A and seat 3 holds B, afterwards the seat-0
        /// object carries B's id, name, ready state and seat state, and UserIsRoomHost follows B.
        /// </summary>
        internal void OnServerNotifyChangePostion(int iSrcPos, int iDestPos)
        {
            RoomInof room = CurrentRoom;
            if (room == null)
            {
                return;
            }
            RoomMember srcMember = room.FindMemberByPosition(iSrcPos);
            RoomMember destMember = room.FindMemberByPosition(iDestPos);
            if (srcMember == null || destMember == null)
            {
                DevDebug.LogError("无法交换位置");
                return;
            }
            //交换成员信息
            uint iMemberID = srcMember.MemberID.Value;
            string iMemberName = srcMember.MemberName;
            RoomMember.MemberState state = srcMember.MemberReadyState.Value;
            RoomMember.PostionSate pstate = srcMember.PositionState.Value;
            srcMember.MemberName = destMember.MemberName;
            srcMember.MemberID.Value = destMember.MemberID.Value;
            srcMember.MemberReadyState.Value = destMember.MemberReadyState.Value;
            srcMember.PositionState.Value = destMember.PositionState.Value;
            destMember.MemberName = iMemberName;
            destMember.MemberID.Value = iMemberID;
            destMember.MemberReadyState.Value = state;
            destMember.PositionState.Value = pstate;

        }
        #endregion
        #region 内部通用方法

        /// <summary>
        /// No duplicate check; the room-list callbacks run before the caller adds any members, so
        /// listeners first see the room empty.
        /// </summary>
        private RoomInof _AddRoom(uint iRoomID, string strRoomName)
        {
            RoomInof roominfo = new RoomInof();
            roominfo.RoomID = iRoomID;
            roominfo.RoomName = strRoomName;
            m_listRoomInfo.Add(roominfo);
            _NotifyRoomListChanged();
            return roominfo;
        }

        /// <summary>
        /// The room is disposed even if it is not in the list, but the callbacks run only when
        /// Remove actually took it out.
        /// </summary>
        private void _RemoveRoom(RoomInof room)
        {
            room.Dispose();
            if (m_listRoomInfo.Remove(room))
            {
                _NotifyRoomListChanged();
            }
        }

        /// <summary>
        /// Invokes a snapshot of the invocation list, so callbacks added or removed while it runs
        /// do not change this pass; an exception in one callback stops the rest.
        /// </summary>
        private void _NotifyCreateRoomSuccess()
        {
            if (m_acCreateRoomSuccessCallback != null)
            {
                Delegate[] dels = m_acCreateRoomSuccessCallback.GetInvocationList();
                for (int i = 0; i < dels.Length; i++)
                {
                    ((UnityAction)dels[i])();
                }
            }
        }
        private void _NotifyBeInvitedToRoom(uint iRoomID,string strInvitorName)
        {
            if (m_acBeInvitedCallback != null)
            {
                Delegate[] dels = m_acBeInvitedCallback.GetInvocationList();
                for (int i = 0; i < dels.Length; i++)
                {
                    ((UnityAction<uint, string>)dels[i])(iRoomID,strInvitorName);
                }
            }
        }
        private void _NotifyRoomListChanged()
        {
            if (m_acRoomListChangedCallback != null)
            {
                Delegate[] dels = m_acRoomListChangedCallback.GetInvocationList();
                // One read-only wrapper is shared by every listener in this pass.
                IList<RoomInof> roomsInfo = m_listRoomInfo.AsReadOnly();
                for (int i = 0; i < dels.Length; i++)
                {
                    ((UnityAction<IList<RoomInof>>)dels[i])(roomsInfo);
                }
                
            }
        }
        /// <summary>
        /// Returns the first room with the id, or null when none matches.
        /// </summary>
        private RoomInof _FindRoomInfo(uint iRoomID)
        {
            return m_listRoomInfo.Find((RoomInof room) => {
                return room.RoomID == iRoomID;
            });
        }

        #endregion
    }
}
