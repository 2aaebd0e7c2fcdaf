/*
 * Models a team room whose member slots are addressed by position. RoomInof builds four empty
 * slots at positions 0 to 3, and AddMember copies incoming member data into the slot with the same
 * position instead of swapping the object. Each RoomMember exposes its id, ready state and slot
 * state as notifiers, so changes inside a slot reach that slot's observers. The room's list-change
 * callback runs only when a slot object is appended. Callers read members through a read-only view
 * of the list.
 */
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using xGameUtility;

namespace selneRo.GameLogic.Others
{
    /// <summary>
    /// 队伍成员
    /// </summary>
    public class RoomMember :System.IDisposable
    {
        /// <summary>
        /// New members start as MmeberState_Cancle, while RemoveMemberByPos sets a cleared slot to
        /// MemberState_None.
        /// </summary>
        public enum MemberState
        {
            MemberState_None,               // 无
            MmeberState_Cancle,             // 取消
            MemberState_Ready,              // 准备

        }
        public enum PostionSate
        {
            PositionState_Open,             //队伍位置开放
            PositionState_Close,            //队伍位置关闭
        }
        public enum InvitedType
        {
            Invited_InvitedResult = 1,      //邀请结果
            Invited_BeInvited = 2,          //被邀请
        }

        /// <summary>
        /// 成员ID
        /// </summary>
        TSimpleNotifier<uint> m_iMemberID = new TSimpleNotifier<uint>(0);
        public TSimpleNotifier<uint> MemberID
        {
            get { return m_iMemberID; }
        }

        /// <summary>
        /// 成员名称
        /// </summary>
        string m_strMemberName = string.Empty;
        public string MemberName
        {
            get { return m_strMemberName; }
            internal set { m_strMemberName = value; }
        }
        
        /// <summary>
        /// 位置
        /// </summary>
        int m_iPosition = -1;
        /// <summary>
        /// Starts at -1 until a position is assigned; RoomInof finds slots by this value.
        /// </summary>
        public int Position
        {
            get { return m_iPosition; }
            internal set { m_iPosition = value; }
        }
        /// <summary>
        /// 成员准备状态
        /// </summary>
        TSimpleNotifier<MemberState> m_eMemberState = new TSimpleNotifier<MemberState>(MemberState.MmeberState_Cancle);
        public TSimpleNotifier<MemberState> MemberReadyState
        {
            get { return m_eMemberState; }
        }
        /// <summary>
        /// 成员加入状态
        /// </summary>
        TSimpleNotifier<PostionSate> m_ePosState = new TSimpleNotifier<PostionSate>(PostionSate.PositionState_Open);
        public TSimpleNotifier<PostionSate> PositionState
        {
            get { return m_ePosState; }
        }
        public void Dispose()
        {
            
        }
    }

    public class RoomInof : System.IDisposable
    {
        /// <summary>
        /// 房间最大成员数目
        /// </summary>
        const int maxMemberNum = 4;

        /// <summary>
        /// 房间名称
        /// </summary>
        string m_strRoomName = string.Empty;
        /// <summary>
        /// 队伍ID
        /// </summary>
        uint  m_iRoomID;
        /// <summary>
        /// 组队成员
        /// </summary>
        List<RoomMember> m_listMembers = new List<RoomMember>();
        /// <summary>
        /// 组队状态
        /// </summary>
        int m_iState;
        //主要是GUI层回调 有变化时 进行更新其他状态
        UnityAction<IList<RoomMember>> m_acMemberChangedCallback;
        /// <summary>
        /// Pre-fills maxMemberNum slots at positions 0 to 3 with member id 0, so lookups at those
        /// positions find a slot without adding one; no callback can be registered yet, so nothing
        /// is notified.
        /// </summary>
        public RoomInof()
        {
            for (int i=0;i < maxMemberNum ;i++)
            {
                RoomMember member = new RoomMember();
                member.Position = i;
                member.MemberID.Value = 0;
                m_listMembers.Add(member);

            }

        }
        /// <summary>
        /// Drops the callback, then disposes and removes every slot; after this, position lookups
        /// return null and GetMemberByPos appends a fresh slot.
        /// </summary>
        public void Dispose()
        {
            m_acMemberChangedCallback = null;
            for (int i=0;i < m_listMembers.Count;i++)
            {
                m_listMembers[i].Dispose();
            }
            m_listMembers.Clear();
        }
        #region 
        /// <summary>
        /// Handlers are combined in the order they are added; adding the same handler twice makes
        /// it run twice, and each removal takes off one copy.
        /// </summary>
        public void AddMemberChangedCallback(UnityAction<IList<RoomMember>> callback)
        {
            if (m_acMemberChangedCallback == null)
            {
                m_acMemberChangedCallback = callback;
            }
            else
            {
                m_acMemberChangedCallback = (UnityAction<IList<RoomMember>>)System.Delegate.Combine(m_acMemberChangedCallback, callback);
            }
        }

        public void RemoveMemberChangedCallback(UnityAction<IList<RoomMember>> callback)
        {
            if (m_acMemberChangedCallback == null)
            {
                return;
            }
            m_acMemberChangedCallback = (UnityAction<IList<RoomMember>>)System.Delegate.Remove(m_acMemberChangedCallback, callback);
            
        }
        #endregion
        #region 属性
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

        /// <summary>
        /// 队伍成员
        /// </summary>
        public IList<RoomMember> Memebers
        {
            // AsReadOnly wraps the live list, so the view shows later additions but cannot be
            // modified through it.
            get { return m_listMembers.AsReadOnly(); }
        }
        #endregion

        #region 
        internal RoomMember FindMemberByPosition(int pos)
        {
            return  _FindMemberByPosition(pos);
        }
      
        /// <summary>
        /// If a slot already has this position, the member's fields are copied into it, the slot
        /// object is kept and no list-change callback runs. Only a new position appends the given
        /// object and notifies. Example: position 2 updates the pre-built slot, while position 5
        /// grows the list to five entries.
        /// </summary>
        internal void AddMember(RoomMember member)
        {
            RoomMember temp = _FindMemberByPosition(member.Position);
            if (temp != null)
            {
                temp.PositionState.Value = member.PositionState.Value;
                temp.MemberReadyState.Value = member.MemberReadyState.Value;
                temp.MemberName = member.MemberName;
                temp.MemberID.Value = member.MemberID.Value;
            }
            else
            {
                m_listMembers.Add(member);
                _NotifyMemberListChange();
            }

        }
        /// <summary>
        /// Clears the name, ready state and id but keeps the slot and its PositionState; an unknown
        /// position is ignored.
        /// </summary>
        internal void RemoveMemberByPos(int pos)
        {
            RoomMember temp = _FindMemberByPosition(pos);
            if (temp == null)
            {
                return;
            }
            temp.MemberName = string.Empty;
            temp.MemberReadyState.Value = RoomMember.MemberState.MemberState_None;
            temp.MemberID.Value = 0;
        }
        /// <summary>
        /// Never returns null: a missing position gets a new slot with id 0, and adding it fires
        /// the list-change callback.
        /// </summary>
        internal RoomMember GetMemberByPos(int pos)
        {
            RoomMember temp = _FindMemberByPosition(pos);
            if (temp == null)
            {
                temp = _AddMember(pos, 0);
            }
            return temp;
        }
       
        #endregion

        #region 
        RoomMember _AddMember(int pos,uint MemberID)
        {
             RoomMember member =new RoomMember();
             member.Position = pos;
             member.MemberID.Value = MemberID;
             m_listMembers.Add(member);
             _NotifyMemberListChange();
             return member;

        }
        RoomMember _FindMemberByID(uint iMemberID)
        {
            return m_listMembers.Find((member) => { return member.MemberID.Value == iMemberID; });
        }
        RoomMember _FindMemberByPosition(int iPos)
        {
            return m_listMembers.Find((member) => {return member.Position == iPos; });
        }
        /// <summary>
        /// Each attached handler is called in turn with the same read-only view of the list.
        /// </summary>
        void _NotifyMemberListChange()
        {
            if (m_acMemberChangedCallback != null)
            {
                Delegate[] acDelegate = m_acMemberChangedCallback.GetInvocationList();
                IList<RoomMember> members = m_listMembers.AsReadOnly();
                for (int i = 0; i < acDelegate.Length; ++i)
                {
                    ((UnityAction<IList<RoomMember>>)(acDelegate[i]))(members);
                }
            }
        }
        #endregion
    }
}
