/*
 * Receives one friend's detailed profile and hands it to the friend system. Read fills a
 * FriendData in this order: id, server id, status, icon, two length-prefixed names and honor.
 * Three ints follow for wins, total and rank, then four ladder ints. Invoke passes that object on.
 */
using System;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.RemoteScript.Struct.SocialRev
{
    class NotifyFriendSpecificInfoRev : AutoIReceriver<NotifyFriendSpecificInfoRev>, IReceriver
    {
        /// <summary>
        /// The same FriendData object, created once with the receiver, is refilled by each Read and
        /// is what the friend system receives. Fields this packet does not carry, such as level,
        /// are never set here.
        /// </summary>
        private FriendData m_data = new FriendData();

        public NotifyFriendSpecificInfoRev() { }

        public bool Read(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructRev mRev)
        {
            try
            {
                m_data.CharID = mRev.ReadInt();
                m_data.BelongServerID = mRev.ReadShort();
                m_data.CurrentStatus = (FriendStatus)mRev.ReadByte();
                m_data.CharIcon = mRev.ReadInt();
                int friendNameLength = mRev.ReadShort();
                m_data.FriendName = mRev.ReadFixedString(friendNameLength);
                int serverNameLength = mRev.ReadShort();
                m_data.BelongServer = mRev.ReadFixedString(serverNameLength);
                m_data.HonorValue = mRev.ReadShort();
                m_data.WinTimes = mRev.ReadInt();
                m_data.TotalTimes = mRev.ReadInt();
                m_data.Rank = mRev.ReadInt();

                m_data.ladderValue = mRev.ReadInt();
                m_data.ladderWinTime = mRev.ReadInt();
                m_data.ladderTotalTime = mRev.ReadInt();
                m_data.ladderRank = mRev.ReadInt();
            }
            catch (Exception ex)
            {
               ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;
        }

        public void Invoke()
        {
			FriendSystem.Instance.NotifyFriendSpecificInfo(m_data);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
