/*
 * Defines the room slot model: each NearRoomMember holds one slot's position, name, member id and
 * its ready and open or closed states, with the id and both states held in TSimpleNotifier objects
 * read and set through Value. NearRoomInof owns the slots and starts with four empty ones at
 * positions 0 to 3, always looking slots up by position. AddMember, GetMemberByPos and
 * RemoveMemberByPos either edit an existing slot in place or append a new one. Only appending
 * raises the member list callback, which is chained through AddMemberChangedCallback and
 * RemoveMemberChangedCallback and dropped on Dispose.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others
{
    //房间内成员信息
    public class NearRoomMember: IDisposable
    {
        /// <summary>
        /// A member id of 0 marks an empty slot.
        /// </summary>
        private TSimpleNotifier<uint> m_iMemberID = new TSimpleNotifier<uint>(0);
        private string m_strMemberName = string.Empty;
        /// <summary>
        /// Stays -1 until an owner sets it; the room constructor gives its slots 0 to 3.
        /// </summary>
        private int m_iPosition = -1;
        /// <summary>
        /// A fresh slot starts in the cancel state, while RemoveMemberByPos sets MemberState_None,
        /// so a new slot and an emptied slot differ here.
        /// </summary>
        private TSimpleNotifier<MemberState> m_eMemberState = new TSimpleNotifier<MemberState>(MemberState.MmeberState_Cancle);
        /// <summary>
        /// Slots start open, and emptying a slot never changes this value.
        /// </summary>
        private TSimpleNotifier<PostionSate> m_ePosState = new TSimpleNotifier<PostionSate>(PostionSate.PositionState_Open);
        public enum MemberState
        {
            MemberState_None,
            MmeberState_Cancle,
            MemberState_Ready,
        }

        public enum PostionSate
        {
            PositionState_Open,
            PositionState_Close,
        }

        public void Dispose()
        {
            
        }
        public TSimpleNotifier<uint> MemberID
        {
            get { return m_iMemberID; }
        }

        public string MemberName
        {
            get { return m_strMemberName; }
            internal set { m_strMemberName = value; }
        }

        public int Position
        {
            get { return m_iPosition; }
            internal set { m_iPosition = value; }
        }

        public TSimpleNotifier<MemberState> MemberReadyState
        {
            get { return m_eMemberState; }
        }

        public TSimpleNotifier<PostionSate> PositionState
        {
            get { return m_ePosState; }
        }
    }

    /// <summary>
    /// A room made with four slots, positions 0 to 3, all empty; slots are reset in place rather
    /// than removed.
    /// </summary>
    public class NearRoomInof : IDisposable
    {
        /// <summary>
        /// Used only to size the initial slots; nothing later caps the list at this count.
        /// </summary>
        const int maxMemberNum = 4;
        //房间号ID
        uint m_iRoomID;
        //房间的名字
        string m_strRoomName = string.Empty;
        //成员列表
        List<NearRoomMember> m_listMembers = new List<NearRoomMember>();
        //状态
        int m_iState;
        //成员改变的Callback
        UnityAction<IList<NearRoomMember>> m_acMemberChangedCallback;

        public NearRoomInof()
        {
            //增加具体的位置
            for (int i = 0; i < maxMemberNum; ++i)
            {
                NearRoomMember member = new NearRoomMember();
                member.Position = i;
                member.MemberID.Value = 0;
                m_listMembers.Add(member);
            }
        }

        public void Dispose()
        {
            // The list is left empty, so a later GetMemberByPos would build slots from scratch and
            // notify any callback added afterwards.
            m_acMemberChangedCallback = null;
            for (int i = 0; i < m_listMembers.Count; ++i)
            {
                m_listMembers[i].Dispose();
            }
            m_listMembers.Clear();
        }

        #region notify
        public void AddMemberChangedCallback(UnityAction<IList<NearRoomMember>> callback)
        {
            // Adding the same callback twice chains it twice, so it runs twice per notification.
            if (m_acMemberChangedCallback == null)
            {
                m_acMemberChangedCallback = callback;
            } else
                m_acMemberChangedCallback += callback;
        }

        public void RemoveMemberChangedCallback(UnityAction<IList<NearRoomMember>> callback)
        {
            if (m_acMemberChangedCallback == null)
            {
                return;
            }
            // Removes one occurrence; removing the last one leaves the field null, which the
            // notify method checks for.
            m_acMemberChangedCallback -= callback;
        }
        #endregion

        #region Property
        public uint RoomID
        {
            get { return m_iRoomID; }
            internal set { m_iRoomID = value; }
        }

        public int State
        {
            get { return m_iState; }
            internal set { m_iState = value; }
        }

        public string RoomName
        {
            get { return m_strRoomName; }
            internal set { m_strRoomName = value; }
        }

        public IList<NearRoomMember> Memebers
        {
            // Each read wraps the live list, so callers cannot add or remove slots but can still
            // change the members' values.
            get { return m_listMembers.AsReadOnly(); }
        }
        #endregion

        internal NearRoomMember FindMemberByPosition(int pos)
        {
           // Returns null for an unknown position, unlike GetMemberByPos.
           return  _FindMemberByPosition(pos);
        }

        internal void AddMember(NearRoomMember member )
        {
            // A known position is updated in place and no list change is raised; only a new
            // position adds a slot and notifies.
            NearRoomMember oldMember = _FindMemberByPosition(member.Position);
            if (oldMember != null)
            {
                // The incoming object is not kept; its values are copied into the slot that
                // already has this position.
                oldMember.PositionState.Value = member.PositionState.Value;
                oldMember.MemberReadyState.Value = member.MemberReadyState.Value;
                oldMember.MemberName = member.MemberName;
                oldMember.MemberID.Value = member.MemberID.Value;
                return;
            }

            // The new member object is stored as it is, so the slot count can grow past four.
            m_listMembers.Add(member);
            _NotifyMemberListChange();
        }

        /// <summary>
        /// Empties a slot but keeps its position and open or closed state, so the slot count stays
        /// the same.
        /// </summary>
        internal void RemoveMemberByPos(int pos)
        {
            // An unknown position is ignored, with no slot created and no event raised.
            NearRoomMember member =  _FindMemberByPosition(pos);
            if (member == null)
            {
                return;
            }
            member.MemberName = string.Empty;
            member.MemberReadyState.Value = NearRoomMember.MemberState.MemberState_None;
            member.MemberID.Value = 0;
        }

        /// <summary>
        /// Never returns null: a missing position is created as an empty slot, which grows the list
        /// and notifies listeners.
        /// </summary>
        internal NearRoomMember GetMemberByPos(int pos)
        {
            NearRoomMember ret;
            ret = this._FindMemberByPosition(pos);
            if (ret == null)
            {
                // For example, GetMemberByPos(5) on a new room appends an empty slot at position
                // 5, grows the list to five and fires the callback before returning.
                ret = this._AddMember(pos, 0);
            }
            return ret;
        }

        private NearRoomMember _AddMember(int pos,uint MemberID)
        {
            NearRoomMember member = new NearRoomMember();
            member.Position = pos;
            member.MemberID.Value = MemberID;
            m_listMembers.Add(member);
            _NotifyMemberListChange();
            return member;
        }

        #region Find Member
        private NearRoomMember _FindMemberByID(uint iMemberID)
        {
            return m_listMembers.Find((member) =>
            {
                return member.MemberID.Value == iMemberID;
            });
        }

        private NearRoomMember _FindMemberByPosition(int iPos)
        {
            // Returns the first match; the add paths search by position first, so they never
            // create a second slot for the same position.
            return m_listMembers.Find((member) =>
            {
                return member.Position == iPos;
            });
        }

        #endregion

        private void _NotifyMemberListChange()
        {
            if (m_acMemberChangedCallback != null)
            {
                // The invocation list is a snapshot, so callbacks added or removed while notifying
                // take effect only from the next change.
                Delegate[] callbacks = m_acMemberChangedCallback.GetInvocationList();
                // Every callback gets the same read-only view of the live list, so it sees later
                // changes too.
                IList<NearRoomMember> memberList = this.m_listMembers.AsReadOnly();
                for (int i = 0; i < callbacks.Length; ++i)
                {
                    (callbacks[i] as UnityAction<IList<NearRoomMember>>)(memberList);
                }
            }
        }
    }
}
