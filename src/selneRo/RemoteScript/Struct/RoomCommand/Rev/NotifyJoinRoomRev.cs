/*
 * Decodes the room snapshot sent on joining and hands it to RoomManager. Read unpacks a 16-bit
 * mask holding four bits for each of four seats, then a list of members with their seat numbers.
 * It adds a placeholder member for each seat the mask marks as empty. Invoke reports an error or
 * forwards the room id, name and member list, then clears all four work lists.
 */
namespace selneRo.RemoteScript.Struct.RoomCommand.Rev
{
    using selneRo.GameLogic.Others;
    using selneRo.GameLogic.UILogic;
    using selneRo.Project.Assets.Scripts.DataManager.Error;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using System;
    using System.Collections.Generic;
    using xGameUtility;

    internal class NotifyJoinRoomRev : AutoIReceriver<NotifyJoinRoomRev>, IReceriver
    {
        private int m_iErrorID;
        private uint m_iRoomID;
        private byte m_byteMemberCount;
        private string m_strRoomName = string.Empty;
        /// <summary>
        /// The three per-seat lists are indexed by seat number 0 to 3. The decode loop adds one
        /// entry to each per pass, so they have equal length after it.
        /// </summary>
        private List<RoomMember> m_listMembers = new List<RoomMember>();
        private List<RoomMember.PostionSate> m_listState = new List<RoomMember.PostionSate>();
        private List<RoomMember.MemberState> m_listMemState = new List<RoomMember.MemberState>();
        private List<bool> m_listHasMemeber = new List<bool>();

        /// <summary>
        /// Seats per room. The mask loop, the count check and the placeholder loop all depend on
        /// it.
        /// </summary>
        private static int m_siRoomMemberCount = 4;

        public NotifyJoinRoomRev()
        {
        }

        public bool Read(BaseStructRev mRev)
        {
            this.m_listMembers.Clear();
            this.m_listState.Clear();
            this.m_listMemState.Clear();
            this.m_listHasMemeber.Clear();
            try
            {
                this.m_iRoomID = mRev.ReadUnInt();
                // Each seat uses one nibble, lowest seat first. Bit 0 is the position state, bit 1
                // marks whether a member sits there, bit 2 is the ready bit stored as value plus
                // 1, and bit 3 is skipped. For 0x0025, seat 0 gets nibble 5: state 1, no member,
                // MemberState 2. Seat 1 gets nibble 2: state 0, a member, MemberState 1.
                int seatBits = (int)mRev.ReadShort();
                for (int i = 0; i < NotifyJoinRoomRev.m_siRoomMemberCount; i++)
                {
                    this.m_listState.Add((RoomMember.PostionSate)(seatBits & 1));
                    seatBits = seatBits >> 1;
                    this.m_listHasMemeber.Add((seatBits & 1) == 1);
                    seatBits = seatBits >> 1;
                    int readyBit = seatBits & 1;
                    this.m_listMemState.Add((RoomMember.MemberState)(readyBit + 1));
                    seatBits = seatBits >> 1;
                    seatBits = seatBits >> 1;
                }
                // This byte is read only to advance past it.
                byte unusedHeaderByte = mRev.ReadByte();
                this.m_byteMemberCount = mRev.ReadByte();
                for (int j = 0; j < this.m_byteMemberCount; j++)
                {
                    RoomMember item = new RoomMember();
                    item.Position = mRev.ReadByte();
                    item.MemberID.Value = mRev.ReadUnInt();
                    byte unusedMemberByte = mRev.ReadByte();
                    item.MemberName = mRev.ReadBString();
                    // A seat number of 4 or more from the wire is kept. That member's position and
                    // ready states stay at their defaults instead of throwing.
                    if (this.m_listState.Count > item.Position)
                    {
                        item.PositionState.Value = this.m_listState[(int)item.Position];
                    }
                    if (this.m_listMemState.Count > item.Position)
                    {
                        item.MemberReadyState.Value = this.m_listMemState[(int)item.Position];
                    }
                    this.m_listMembers.Add(item);
                }
                // With four or more decoded members, no placeholders are added.
                int count = NotifyJoinRoomRev.m_siRoomMemberCount - this.m_listMembers.Count;
                if (count <= 0)
                {
                    return true;
                }
                for (int k = 0; k < NotifyJoinRoomRev.m_siRoomMemberCount; k++)
                {
                    // Placeholders depend only on the has-member bit, not on which seats the
                    // decoded members named.
                    if (!this.m_listHasMemeber[k])
                    {
                        RoomMember member2 = new RoomMember();
                        member2.Position = k;
                        member2.PositionState.Value = this.m_listState[k];
                        member2.MemberReadyState.Value = this.m_listMemState[k];
                        this.m_listMembers.Add(member2);
                    }
                }
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            if (this.m_iErrorID != 0)
            {
                ErrorData data;
                if (ErrorManager.GetInstance().GetData(this.m_iErrorID, out data))
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, data.ErrorDesc);
                }
            }
            else
            {
                RoomManager.GetInstance().OnServerNotifyJoinRoom(this.m_iRoomID, this.m_strRoomName, this.m_listMembers);
            }
            this.m_listMembers.Clear();
            this.m_listMemState.Clear();
            this.m_listState.Clear();
            this.m_listHasMemeber.Clear();
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
