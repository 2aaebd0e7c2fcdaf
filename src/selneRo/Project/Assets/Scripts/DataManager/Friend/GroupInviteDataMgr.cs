using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;

namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    /// <summary>
    /// The team being formed on the group invite screen: who leads it, the chosen mode, the invite
    /// state of each friend and the members the server has reported.
    /// </summary>
    public class GroupInviteDataMgr : TSingleton<GroupInviteDataMgr>, IDisposable
    {
        public enum eInviteState
        {
            None = 0,
            /// <summary>
            /// 邀请已发出, waiting for the friend's answer
            /// </summary>
            InviteState_Waiting = 1,
            /// <summary>
            /// 已进入队伍
            /// </summary>
            InviteState_In = 2,
            /// <summary>
            /// 拒绝邀请
            /// </summary>
            InviteState_Refuse = 3,

            Inviting = InviteState_Waiting,
            Invited = InviteState_In,
        }

        public struct InviteFriendStateInfo
        {
            public int friendId;
            public eInviteState state;
        }

        /// <summary>
        /// A team member as the server reports him; used for members who are not friends.
        /// </summary>
        public class InTeamPlayerInfo
        {
            public int charId;
            public int serverId;
            public int honor;
            public int mode;
            public string name;
            public int headId;
            public bool isReady;
            public int headFrame;
            public int corpsServerID;
            public int corpsIconID;
            public int countryID;
        }

        private Dictionary<int, InviteFriendStateInfo> mDictInviteState = new Dictionary<int, InviteFriendStateInfo>();
        private Dictionary<int, InTeamPlayerInfo> mDictInTeamPlayerInfo = new Dictionary<int, InTeamPlayerInfo>();

        /// <summary>
        /// True when this player formed the team, false when he joined someone else's.
        /// </summary>
        public bool isOwner { get; set; }

        public CombatMapMode CurSelGroupMode { get; set; }

        /// <summary>
        /// Set when the team's match starts, so the match wait screen knows it waits as a team.
        /// </summary>
        public bool IsStartGroup2v2 { get; set; }

        /// <summary>
        /// The member the last ready notice was about.
        /// </summary>
        public int CurClickReadyCharId { get; set; }

        /// <summary>
        /// Expected wait of the match the team started, in seconds.
        /// </summary>
        public int WaitTime { get; set; }

        public Dictionary<int, InTeamPlayerInfo> DictInTeamPlayerInfo
        {
            get { return mDictInTeamPlayerInfo; }
        }

        public void SetInviteFriendState(InviteFriendStateInfo info)
        {
            mDictInviteState[info.friendId] = info;
        }

        /// <summary>
        /// A friend never invited is in state None.
        /// </summary>
        public InviteFriendStateInfo GetStateInfoFromCharId(int charId)
        {
            InviteFriendStateInfo info;
            if (!mDictInviteState.TryGetValue(charId, out info))
            {
                info.friendId = charId;
                info.state = eInviteState.None;
            }
            return info;
        }

        /// <summary>
        /// Forgets the team: invite states, members, the ready member and the team-match flag.
        /// </summary>
        public void ClearData()
        {
            mDictInviteState.Clear();
            mDictInTeamPlayerInfo.Clear();
            CurClickReadyCharId = 0;
            IsStartGroup2v2 = false;
        }

        public void Dispose()
        {
            ClearData();
            isOwner = false;
            WaitTime = 0;
        }
    }
}
