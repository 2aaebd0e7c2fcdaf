/*
 * Keeps the client's view of nearby rooms: the known rooms, which one the player is in, and the
 * player's ready state. Request methods check this local state where they need to and then send a
 * room protocol packet through NetManager; none of them changes room data directly. The
 * OnServerNotify handlers apply server results to the room list, the members and the player state.
 * Rooms enter the list through _AddRoom and leave it through _RemoveRoom, and both fire the
 * room-list callback with a read-only view. CurrentRoom is found by matching PlayerRoomID, so
 * requests that depend on it do nothing, or return false, until a create or join notice has set
 * that ID.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using selneRo;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// Singleton through TSingleton; Dispose drops every subscriber and every known room.
    /// </summary>
    public class NearRoomManager:TSingleton<NearRoomManager>,System.IDisposable
    {
        /// <summary>
        /// RequstReady casts this value to a byte and sends it as the ready request's payload.
        /// </summary>
        public enum RoomOperation
        {
            RoomOp_None = 0,
            RoomOpCancle,
            RoomOp_Ready
        }

        /// <summary>
        /// Chooses the branch in OnServerNotifyUpdateRoomInfo; RoomMemberOp_None falls through both
        /// branches and changes nothing.
        /// </summary>
        public enum RoomMemberOperation
        {
            RoomMemberOp_None = 0,
            RoomMemberOp_Add,
            RoomMemberOp_Delete
        }


        /// <summary>
        /// These three events are invoked by the matching _Notify helpers, one delegate at a time
        /// over the invocation list.
        /// </summary>
        private event UnityEngine.Events.UnityAction<IList<NearRoomInof> > m_acRoomListChangedCallback;
        private event UnityEngine.Events.UnityAction m_acCreateRoomSuccessCallback;
        private event UnityEngine.Events.UnityAction<uint, string> m_acBeInvitedCallback;

        /// <summary>
        /// Room IDs stay unique because each path checks _FindRoomInfo before calling _AddRoom, and
        /// lookups return the first match.
        /// </summary>
        private List<NearRoomInof> m_listRoomInfo = new List<NearRoomInof>();

        /// <summary>
        /// Starts at 0 and is set by create and join notices; OnServerNotifyQuitRoom leaves it
        /// unchanged.
        /// </summary>
        private uint m_iPlayerRoomID = 0;
        public uint PlayerRoomID { 
            get{
                return m_iPlayerRoomID;
            }
            private set{
                if (m_iPlayerRoomID != value)
                {
                    m_iPlayerRoomID = value;
                }
            }
        }

        /// <summary>
        /// Starts as cancelled, mirrors ready notices for the local character's seat, and is reset
        /// to cancelled on quit.
        /// </summary>
        private TSimpleNotifier<NearRoomMember.MemberState> m_iPlayerReadyState = new TSimpleNotifier<NearRoomMember.MemberState>(NearRoomMember.MemberState.MmeberState_Cancle);

        public TSimpleNotifier<NearRoomMember.MemberState> PlayerReadyState
        {
            get
            {
                return m_iPlayerReadyState;
            }
        }

        /// <summary>
        /// Linear search by PlayerRoomID; returns null when the ID is not in the list, for example
        /// 0 before any join or after that room was removed.
        /// </summary>
        public NearRoomInof CurrentRoom
        {
            get
            {
                for (int i = 0; i < m_listRoomInfo.Count; i++) {
                    if(m_listRoomInfo[i].RoomID == PlayerRoomID)
                    {
                        return m_listRoomInfo[i];
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The list is emptied without firing the room-list callback, because the callbacks were
        /// already nulled above.
        /// </summary>
        public void Dispose()
        {
            m_acRoomListChangedCallback = null;
            m_acCreateRoomSuccessCallback = null;
            m_acBeInvitedCallback = null;

            for (int i = 0; i < m_listRoomInfo.Count; i++) {
                m_listRoomInfo[i].Dispose();
            }
            m_listRoomInfo.Clear();
        }

        /// <summary>
        /// Combining with += allows duplicates, so a callback added twice is invoked twice per
        /// notice.
        /// </summary>
        public void AddCreateRoomSuccessCallback(UnityEngine.Events.UnityAction callback)
        {
            if(null == m_acCreateRoomSuccessCallback)
            {
                m_acCreateRoomSuccessCallback = callback;
                return;
            }

            m_acCreateRoomSuccessCallback += callback;
        }

        /// <summary>
        /// Delegate removal takes out the last matching entry, so a callback added twice needs two
        /// removals.
        /// </summary>
        public void RemoveCreateRoomSuccessCallback(UnityEngine.Events.UnityAction callback)
        {
            if(null != m_acCreateRoomSuccessCallback)
            {
                m_acCreateRoomSuccessCallback -= callback;
            }
        }

        public void AddBeInvitedToRoomCallback(UnityEngine.Events.UnityAction<uint, string>  callback)
        {
            if (null == m_acBeInvitedCallback)
            {
                m_acBeInvitedCallback = callback;
                return;
            }

            m_acBeInvitedCallback += callback;
        }

        public void RemoveBeInvitedToRoomCallback(UnityEngine.Events.UnityAction<uint, string> callback)
        {
            if (null != m_acBeInvitedCallback)
            {
                m_acBeInvitedCallback -= callback;
            }
        }

        public void AddRoomListChangedCallback(UnityEngine.Events.UnityAction<IList<NearRoomInof> > callback)
        {
            if (null == m_acRoomListChangedCallback)
            {
                m_acRoomListChangedCallback = callback;
                return;
            }
            
            m_acRoomListChangedCallback += callback;
        }

        public void RemoveRoomListChangedCallback(UnityEngine.Events.UnityAction<IList<NearRoomInof> > callback)
        {
            if (null != m_acRoomListChangedCallback)
            {
                m_acRoomListChangedCallback -= callback;
            }
        }

        /// <summary>
        /// Only sends the request; the room appears locally once the server calls
        /// OnServerNotifyCreateRoom.
        /// </summary>
        public void RequestCreateRoom(int iMemberID)
        {// send To server
            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_CREATE, iMemberID);
        }

        /// <summary>
        /// Returns false without sending when the room is not known locally; true means only that
        /// the request was sent.
        /// </summary>
        public bool RequestInviteFrindToRoom(uint iRoomID, int iFriendID)
        {
            NearRoomInof room = _FindRoomInfo(iRoomID);
            if(null == room)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal(
                (uint)PROTOCAL_ROOM.PROTOCAL_ROOM_INVITE, iRoomID, iFriendID);

            return true;
        }

        /// <summary>
        /// No local check is made, so any room ID is sent and true is always returned.
        /// </summary>
        public bool RequestJoinRoom(uint iRoomID)
        {
            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_JOIN, iRoomID);
            return true;
        }

        /// <summary>
        /// Quitting sends the local character ID as the leaving member; the result arrives through
        /// OnServerNotifyQuitRoom.
        /// </summary>
        public bool RequestQuitRoom()
        {
            NearRoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (null == room)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_QUITE,
                m_iPlayerRoomID, (uint)UserData.GetInstance().charId);
            return true;
        }

        /// <summary>
        /// Kicking uses the same quit protocol as RequestQuitRoom, but with the target member ID
        /// instead of the player's.
        /// </summary>
        public bool RequestKickoutRoomMember(uint iMemberID)
        {
            NearRoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (null == room)
            {
                return false;
            }
            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_QUITE, m_iPlayerRoomID, iMemberID);
            return true;
        }

        /// <summary>
        /// Sends nothing unless the player's room is known; the payload carries only the operation
        /// byte, not the room ID.
        /// </summary>
        public void RequstReady(RoomOperation opType)
        {
            NearRoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (null != room)
            {
                NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_READY,(byte)opType );
            }
        }

        /// <summary>
        /// Both values are cast to byte, so only 0–255 travel intact; for example, seat 256 would
        /// be sent as 0.
        /// </summary>
        public void RequestChangePositoinState(int iPos, NearRoomMember.PostionSate eState)
        {
            NearRoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (null != room)
            {
                NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_OPRATION_STATE,(byte)iPos, (byte)eState);
            }
        }
        /// <summary>
        /// Client-side gate: the player must be host, both seats must hold members, and neither
        /// seat may be closed. The swap itself is applied only when OnServerNotifyChangePostion
        /// arrives.
        /// </summary>
        public void RequestChangePostion(int iSrcPos, int iDestPos)
        {
            if(!UserIsRoomHost())
            {
                return;
            }
            NearRoomInof room = CurrentRoom;
            if (null == room)
            {
                return;
            }
            NearRoomMember SrcMember = room.FindMemberByPosition(iSrcPos);
            NearRoomMember DestMember = room.FindMemberByPosition(iDestPos);
            if (null == SrcMember || null == DestMember)
            {
                // Logged when either position has no member object in the current room.
                DevDebug.LogError("无法交换位置");
                return;
            }

            if (SrcMember.PositionState.Value == NearRoomMember.PostionSate.PositionState_Close
                || DestMember.PositionState.Value == NearRoomMember.PostionSate.PositionState_Close)
            {
                // Shown to the player as a UI notice when either seat is closed.
                UILogicManager.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyMessage, "位置已关闭，无法交换位置");
                return;
            }

            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_EXCHANGE, CurrentRoom.RoomID, (byte)iSrcPos, (byte)iDestPos);

        }
        /// <summary>
        /// Precondition: the player must be in a known room, since CurrentRoom is dereferenced with
        /// no host or null check.
        /// </summary>
        public void RequestStartGame()
        {
            NetManager.GetInstance().SendToServerRoomProtcal((uint)PROTOCAL_ROOM.PROTOCAL_ROOM_START, CurrentRoom.RoomID);
        }

        /// <summary>
        /// The wrapper is read-only but live, so later changes to the room list show through it.
        /// </summary>
        public IList<NearRoomInof> GetCurrentRoomList()
        {
            return m_listRoomInfo.AsReadOnly();
        }

        /// <summary>
        /// The host is the member at position 0 whose ID equals the local character ID; a member at
        /// position 1 with that ID gives false.
        /// </summary>
        public bool UserIsRoomHost()
        {
            NearRoomInof room = CurrentRoom;
            if (null != room)
            {
                for(int i = 0; i < room.Memebers.Count; i++)
                {
                    if (room.Memebers[i].Position == 0 && room.Memebers[i].MemberID.Value == UserData.GetInstance().charId)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For an already known room this only renames it and returns, with no join and no success
        /// callback.
        /// </summary>
        internal void OnServerNotifyCreateRoom(uint iRoomID, string strRoomName)
        {
            NearRoomInof createdRoom = _FindRoomInfo(iRoomID);
            if (null != createdRoom)
            {
                createdRoom.RoomName = strRoomName;
                return;
            }

            //让创建者自己加入房间
            PlayerRoomID = iRoomID;

            // Adding the room here makes the join call below find it instead of adding it a second
            // time; it also fires the room-list callback once.
            _AddRoom(iRoomID, strRoomName);
            List<NearRoomMember> members = new List<NearRoomMember>();
            // The creator is placed at seat 0, which is the seat UserIsRoomHost treats as host.
            NearRoomMember hoster = new NearRoomMember();
            hoster.Position = 0;
            hoster.MemberID.Value = (uint)UserData.GetInstance().charId;
            hoster.MemberName = UserData.GetInstance().charName;
            members.Add(hoster);
            //让自己加入列表
            OnServerNotifyJoinRoom(iRoomID, strRoomName, members);

            // Fires after the join path has stored the host member, so success callbacks can
            // already read CurrentRoom.
            _NotifyCreateRoomSuccess();
        }

        internal void OnServerNotifyBeInvitedToRoom(uint iRoomID, string strInvitorName)
        {
            _NotifyBeInvitedToRoom(iRoomID, strInvitorName);
        }

        /// <summary>
        /// Adds the room if it is unknown, then adds each listed member; PlayerRoomID moves here
        /// only when one of the listed members is the local character.
        /// </summary>
        internal void OnServerNotifyJoinRoom(uint iRoomID, string strRoomName, List<NearRoomMember> listMembers)
        {
            NearRoomInof join = _FindRoomInfo(iRoomID);
            if (null == join)
            {
                join = _AddRoom(iRoomID, strRoomName);
            }

            if(null == join)
            {
                return;
            }
            

            for(int i = 0; i < listMembers.Count; i++)
            {
                // 如果时自己加入房间，更新自己的房间ID
                if (listMembers[i].MemberID.Value == UserData.GetInstance().charId)
                {
                    PlayerRoomID = iRoomID;
                }
                join.AddMember(listMembers[i]);
            }

            // The map mode is set to PAOMADENG on every join unless the game is in the battle
            // state.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState != GameState.GameState_Battle)
            {
                CombatDataRemoteManager.GetInstance().MapMode = CombatMapMode.PAOMADENG;
            }

        }

        /// <summary>
        /// Member changes for an unknown room create an entry with an empty name before the change
        /// is applied.
        /// </summary>
        internal void OnServerNotifyUpdateRoomInfo(uint RoomID, 
            RoomMemberOperation Op, 
            uint MemberID, 
            int Pos, string MemberName)
        {
            NearRoomInof room = _FindRoomInfo(RoomID);
            if (null == room)
            {
                room = _AddRoom(RoomID, string.Empty);
                if(null == room)
                {
                    return;
                }
            }

            if (Op == RoomMemberOperation.RoomMemberOp_Add)
            {
                // A fresh member object is built from the notice fields; its ready and position
                // states keep whatever defaults NearRoomMember gives them.
                NearRoomMember member = new NearRoomMember();
                member.MemberID.Value = MemberID;
                member.MemberName = MemberName;
                member.Position = Pos;
                room.AddMember(member);
            }
            else if (Op == RoomMemberOperation.RoomMemberOp_Delete)
            {
                // Deletion is by seat, not by member ID.
                room.RemoveMemberByPos(Pos);
            }
        }

        /// <summary>
        /// Notices for unknown rooms create an unnamed entry. The player's own state updates only
        /// when the seat in the notified room matches the local character.
        /// </summary>
        internal void OnServerNotifyMemberReady(uint RoomID, int pos, int state)
        {
            NearRoomInof room = _FindRoomInfo(RoomID);
            if (null == room)
            {
                room = _AddRoom(RoomID, string.Empty);
                if (null == room)
                {
                    return;
                }
            }

            // The int state is cast straight to MemberState, with no range check, and applied to
            // whatever member sits at that seat.
            NearRoomMember member = room.GetMemberByPos(pos);
            if (null != member)
            {
                member.MemberReadyState.Value = (NearRoomMember.MemberState)(state);
            }

            // Scans the whole member list, so several members at the same seat would each be
            // checked against the local character.
            IList<NearRoomMember> members = room.Memebers;
            for (int i = 0; i < members.Count; i++)
            {
                if (pos == members[i].Position
                    && members[i].MemberID.Value == UserData.GetInstance().charId)
                {
                    m_iPlayerReadyState.Value = (NearRoomMember.MemberState)state;
                }
            }
        }

        /// <summary>
        /// Applies to the player's current room, not to a room ID from the notice.
        /// </summary>
        internal void OnServerNotifyOpRoomSate(int pos, NearRoomMember.PostionSate state)
        {
            NearRoomInof room = _FindRoomInfo(m_iPlayerRoomID);
            if (null != room)
            {
                NearRoomMember member = room.GetMemberByPos(pos);
                member.PositionState.Value = state;
            }
        }

        /// <summary>
        /// Game state and ready reset happen even when the room is not known locally.
        /// </summary>
        internal void OnServerNotifyQuitRoom(uint RoomID)
        {
            //删除RoomID房间
            NearRoomInof room = _FindRoomInfo(RoomID);
            if (null != room)
            {
                _RemoveRoom(room);
            }

            //无房间 停留在房间选择界面
            TSingleton<GameStateMgr>.GetInstance().ChangeState(GameState.GameState_PVPMode);


            //退出房间，清楚准备状态
            m_iPlayerReadyState.Value = NearRoomMember.MemberState.MmeberState_Cancle;

        }

        /// <summary>
        /// Swaps the contents of the two member objects (name, ID, ready and position state) while
        /// each object keeps its own Position, so seat-based lookups stay valid.
        /// </summary>
        internal void OnServerNotifyChangePostion(int iSrcPos, int iDestPos)
        {
            NearRoomInof room = CurrentRoom;
            if (null == room)
            {
                return;
            }
            NearRoomMember SrcMember = room.FindMemberByPosition(iSrcPos);
            NearRoomMember DestMember = room.FindMemberByPosition(iDestPos);
            if (null == SrcMember || null == DestMember)
            {
                DevDebug.LogError("无法交换位置");
                return;
            }

            
            // All four source values are copied first because the source fields are overwritten
            // before the destination receives them.
            uint tmpMemberID = SrcMember.MemberID.Value;
            string tmpMemberName = SrcMember.MemberName;
            NearRoomMember.MemberState tmpMemberMemberReadyState = SrcMember.MemberReadyState.Value;
            NearRoomMember.PostionSate tmpMemberMemberPositionState = SrcMember.PositionState.Value;

            SrcMember.MemberName = DestMember.MemberName;
            SrcMember.MemberID.Value = DestMember.MemberID.Value;
            SrcMember.MemberReadyState.Value = DestMember.MemberReadyState.Value;
            SrcMember.PositionState.Value = DestMember.PositionState.Value;

            DestMember.MemberName = tmpMemberName;
            DestMember.MemberID.Value = tmpMemberID;
            DestMember.MemberReadyState.Value = tmpMemberMemberReadyState;
            DestMember.PositionState.Value = tmpMemberMemberPositionState;
        }

        /// <summary>
        /// Does not check for an existing ID; callers look up the room first.
        /// </summary>
        private NearRoomInof _AddRoom(uint iRoomID, string strRoomName)
        {
            NearRoomInof newItem = new NearRoomInof();
            newItem.RoomID = iRoomID;
            newItem.RoomName = strRoomName;
            m_listRoomInfo.Add(newItem);
            _NotifyRoomListChanged();
            return newItem;
        }

        /// <summary>
        /// The room is disposed before it is removed, and the callback fires only if the removal
        /// succeeded.
        /// </summary>
        private void _RemoveRoom(NearRoomInof room)
        {
            room.Dispose();
            if (m_listRoomInfo.Remove(room))
            {
                _NotifyRoomListChanged();
            }
        }

        /// <summary>
        /// Callbacks run in order; an exception from one propagates and the remaining callbacks are
        /// skipped.
        /// </summary>
        private void _NotifyCreateRoomSuccess()
        {
            if (null != m_acCreateRoomSuccessCallback)
            {
                Delegate[] listCallback = m_acCreateRoomSuccessCallback.GetInvocationList();
                for (int i = 0; i < listCallback.Length; i++)
                {
                    ((UnityEngine.Events.UnityAction)listCallback[i]).Invoke();
                }
            }
        }

        private void _NotifyBeInvitedToRoom(uint iRoomID, string strInvitorName)
        {
            if (null != m_acBeInvitedCallback)
            {
                Delegate[] listCallback = m_acBeInvitedCallback.GetInvocationList();
                for (int i = 0; i < listCallback.Length; i++)
                {
                    ((UnityEngine.Events.UnityAction<uint, string>)listCallback[i]).Invoke(iRoomID, strInvitorName);
                }
            }
        }

        /// <summary>
        /// All subscribers receive the same read-only wrapper over the live list.
        /// </summary>
        private void _NotifyRoomListChanged()
        {
            if (null != m_acRoomListChangedCallback)
            {
                Delegate[] listCallback = m_acRoomListChangedCallback.GetInvocationList();
                IList<NearRoomInof> listRoom = m_listRoomInfo.AsReadOnly();
                for (int i = 0; i < listCallback.Length; i++)
                {
                    ((UnityEngine.Events.UnityAction<IList<NearRoomInof>>)listCallback[i]).Invoke(listRoom);
                }
            }
        }

        /// <summary>
        /// Returns the first room with the given ID, or null when there is none.
        /// </summary>
        private NearRoomInof _FindRoomInfo(uint iRoomID)
        {
            return m_listRoomInfo.Find(delegate(NearRoomInof room)
            {
                return room.RoomID == iRoomID;
            }
                );
        }
    }
}
