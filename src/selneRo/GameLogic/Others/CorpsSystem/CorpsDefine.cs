/*
 * Defines the client-side model of a player team: int-backed enums, the team record with its
 * member list, member and applicant records, and a manager for team invites. Server data is merged
 * into existing objects by ID rather than replacing them, so code holding references keeps seeing
 * current values. CorpsInfo sorts its members each time the list is read: by online state, then
 * honor, then character ID. CorpsInviteMgr sends invite requests and answers through NetManager.
 * It updates its lists and fires its callbacks when the matching server notifications arrive.
 */
namespace selneRo.GameLogic.Others.CorpsSystem
{
    using System;
    using System.Collections.Generic;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    public partial class CorpsDefine
    {
        public enum RequestCorpsType : int
        {
            Apply = 0,  //申请加入战队
            Invite = 1, //邀请加入战队
        }
        public enum CorpsType : int
        {
            All = 0,            //任何人可加入
            NeedConfirm = 1,    //需要验证
        }

        //战队成员状态
        public enum MemberStatus : int
        {
            /// <summary>
            /// The member sort does not use this role value.
            /// </summary>
            Member = 0,     //队员
            Co_Captain = 1, //副队长
            Captain = 2,    //队长
            None = 3,       //佣兵
        }

        //成员当前状态
        public enum MemberState : int
        {
            /// <summary>
            /// Numeric order drives the member sort: Spare (0) lists before InGame (1), which lists
            /// before Offline (3). There is no value 2.
            /// </summary>
            Spare = 0,  //空闲
            InGame = 1, //比赛中
            Offline = 3,    //离线
        }

        //申请战队操作类型
        public enum DealRequstType : int
        {
            /// <summary>
            /// DealInvite casts this to byte, so these numbers are what goes over the wire.
            /// </summary>
            Refuse = 0, //拒绝
            Agree = 1,  //同意 
        }

        //职责变更类型
        public enum StatusModifyType : int
        {
            Degrade = 0,    //降职
            Upgrade = 1,    //升职
        }
    }

    public class CorpsInfo : IDisposable
    {
        /// <summary>
        /// Never reassigned. When members are added through AddMember, each charID appears at most
        /// once.
        /// </summary>
        private List<CorpsMemberInfo> mMemberList = new List<CorpsMemberInfo>();

        /// <summary>
        /// 战队ID
        /// </summary>
        public int corpsID { get; internal set; }

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int serverID { get; internal set; }

        /// <summary>
        /// 战队名次（综合评分）
        /// </summary>
        public int rank { get; internal set; }

        /// <summary>
        /// 战队名称
        /// </summary>
        public string name { get; internal set; }

        /// <summary>
        /// 战队图标
        /// </summary>
        public int iconID { get; internal set; }

        /// <summary>
        /// 战队等级
        /// </summary>
        public int level { get; internal set; }

        /// <summary>
        /// 积分
        /// </summary>
        public int teamScore { get; internal set; }

        /// <summary>
        /// 战队最大人数
        /// </summary>
        public int maxMemberNum { get; internal set; }

        /// <summary>
        /// 是否需要验证加入
        /// </summary>
        public CorpsDefine.CorpsType type { get; internal set; }

        /// <summary>
        /// 最低入队指挥官荣誉度
        /// </summary>
        public int minHonor { get; internal set; }

        /// <summary>
        /// 宣言
        /// </summary>
        public string description { get; internal set; }

        /// <summary>
        /// 战队人数
        /// </summary>
        public int memberNum { get; internal set; }

        /// <summary>
        /// 副队长人数
        /// </summary>
        public int cocaptainNum { get; internal set; }

        /// <summary>
        /// 最大副队长数量
        /// </summary>
        public int maxCocaptainNum { get; internal set; }

        /// <summary>
        /// 推荐性
        /// </summary>
        public int commendRank { get; internal set; }
        
        /// <summary>
        /// 头衔
        /// </summary>
        public string tag { get; internal set; }

        /// <summary>
        /// 队长是否在线
        /// </summary>
        public bool isCaptainOnline { get; internal set; }

        /// <summary>
        /// BJ名称
        /// </summary>
        public string BJName { get; internal set; }

        /// <summary>
        /// 参加联赛门票
        /// </summary>
        public int ticketCount { get; internal set; }

        /// <summary>
        /// 战队宣布参赛联赛ID
        /// </summary>
        public int publishLeageuID { get; internal set; }

        /// <summary>
        /// 战队宣告参与的联赛结束时间
        /// </summary>
        public int publisheLeagueEndTime { get; internal set; }

        /// <summary>
        /// Sorts on every read and returns a read-only wrapper over the same list. Later adds and
        /// removals show through it, but callers cannot change it.
        /// </summary>
        public IList<CorpsMemberInfo> memberIList
        {
            get
            {
                SortCorpsMember();
                return mMemberList.AsReadOnly();
            }
        }

        /// <summary>
        /// Sorted like memberIList but returned as the mutable list itself. Merges read another
        /// team's members through this, which sorts that team's list too.
        /// </summary>
        internal List<CorpsMemberInfo> memberList
        {
            get
            {
                SortCorpsMember();
                return mMemberList;
            }
        }

        /// <summary>
        /// 更新部分战队信息
        /// </summary>
        /// <param name="corps"></param>
        public void UpdateCorpsInfo(CorpsInfo corps)
        {
            // Null input logs an error and leaves this object unchanged.
            if (corps == null)
            {
                DevDebug.LogError("The corps info is null");
                return;
            }

            // Works as a partial update: an empty name or a non-positive serverID keeps the old
            // value. corpsID, tag, commendRank, isCaptainOnline, ticketCount and the league fields
            // are not copied here.
            if (!string.IsNullOrEmpty(corps.name))
            {
                this.name = corps.name;
            }

            if (corps.serverID > 0)
            {
                this.serverID = corps.serverID;
            }

            this.iconID = corps.iconID;
            this.level = corps.level;
            this.teamScore = corps.teamScore;
            this.maxMemberNum = corps.maxMemberNum;
            this.type = corps.type;
            this.minHonor = corps.minHonor;
            this.description = corps.description;
            this.memberNum = corps.memberNum;
            this.cocaptainNum = corps.cocaptainNum;
            this.maxCocaptainNum = corps.maxCocaptainNum;
            this.rank = corps.rank;
            this.BJName = corps.BJName;

            // Members are merged, not replaced: anyone missing from the incoming list stays in
            // this team's list until RemoveMember drops them.
            UpdateMemberList(corps.memberList);
        }

        public void CopyCorpsInfo(CorpsInfo corps)
        {
            if (corps == null)
            {
                DevDebug.LogError("The corps info is null");
                return;
            }

            // Unlike UpdateCorpsInfo, this copies corpsID and takes name and serverID
            // unconditionally, even when they are empty or zero.
            this.corpsID = corps.corpsID;
            this.serverID = corps.serverID;
            this.name = corps.name;
            this.iconID = corps.iconID;
            this.level = corps.level;
            this.teamScore = corps.teamScore;
            this.maxMemberNum = corps.maxMemberNum;
            this.type = corps.type;
            this.minHonor = corps.minHonor;
            this.description = corps.description;
            this.memberNum = corps.memberNum;
            this.cocaptainNum = corps.cocaptainNum;
            this.maxCocaptainNum = corps.maxCocaptainNum;
            this.rank = corps.rank;
            this.BJName = corps.BJName;

            // Uses the same merge as UpdateCorpsInfo, so existing members of this object are kept.
            UpdateMemberList(corps.memberList);
        }

        /// <summary>
        /// 更新队员信息列表
        /// </summary>
        /// <param name="list"></param>
        internal void UpdateMemberList(List<CorpsMemberInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The list is null for update member");
                return;
            }

            // The count is taken once, and each entry goes through AddMember, which appends or
            // updates by charID.
            for (int i = 0, icnt = list.Count; i < icnt; ++i)
            {
                AddMember(list[i]);
            }
        }

        /// <summary>
        /// 添加新队员
        /// </summary>
        /// <param name="member"></param>
        public void AddMember(CorpsMemberInfo member)
        {
            if (member == null)
            {
                DevDebug.LogError("The member is null!");
                return;
            }

            if (mMemberList != null)
            {
                // Matches by charID only. A new member is stored by reference, so later changes to
                // the passed object show in this list. An existing member copies fields through
                // UpdateMemberInfo, which keeps its charID, serverID and joinCorpsTime as they
                // were.
                CorpsMemberInfo target = mMemberList.Find((data) =>
                {
                    return data.charID == member.charID;
                });

                if (target == null)
                {
                    mMemberList.Add(member);
                }
                else
                {
                    target.UpdateMemberInfo(member);
                }
            }

        }

        public void RemoveMember(int charId)
        {
            int index = mMemberList.FindIndex((data) =>
            {
                return data.charID == charId;
            });

            // An unknown charId is a no-op.
            if (index >= 0)
            {
                mMemberList.RemoveAt(index);
            }
        }

        /// <summary>
        /// 获取队员信息
        /// </summary>
        /// <param name="charId"></param>
        /// <returns></returns>
        public CorpsMemberInfo GetMemberInfo(int charId)
        {
            // Returns null when no member has that charId. This lookup does not sort the list.
            return mMemberList.Find((data) =>
            {
                return data.charID == charId;
            });
        }

        //排序(状态 -> 荣誉度 -> Id)
        private void SortCorpsMember()
        {
            // Sorts ascending by state, then descending by honor, then ascending by charID.
            // Example: (Spare, honor 50, id 7), (InGame, honor 100, id 3) and (Spare, honor 80, id
            // 9) sort to id 9, id 7, id 3. With unique charIDs, no two members compare equal, so
            // the order is fully determined.
            mMemberList.Sort((m1, m2) =>
            {
                return m1.state <= m2.state ? (m1.state >= m2.state ? (m1.honor >= m2.honor ? (m1.honor <= m2.honor ? (m1.charID <= m2.charID ? (m1.charID >= m2.charID ? 0 : -1) : 1) : -1) : 1) : -1) : 1;
            });
        }

        public void Dispose()
        {
            // Only empties the member list; the scalar fields keep their values.
            mMemberList.Clear();
        }
    }

    public class CorpsMemberInfo
    {
        /// <summary>
        /// ticketList exposes this list as-is, so callers and UpdateMemberInfo change this same
        /// list.
        /// </summary>
        private List<Others.LeagueSystem.LeagueTicketInfo> mTicketList = new List<Others.LeagueSystem.LeagueTicketInfo>();

        /// <summary>
        /// 角色ID
        /// </summary>
        public int charID { get; internal set; }

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int serverID { get; internal set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string name { get; internal set; }

        /// <summary>
        /// 头像
        /// </summary>
        public int icon { get; internal set; }

        /// <summary>
        /// 头像框
        /// </summary>
        public int headFrameID { get; internal set; }

        /// <summary>
        /// 荣誉度
        /// </summary>
        public int honor { get; internal set; }

        /// <summary>
        /// 职责
        /// </summary>
        public CorpsDefine.MemberStatus status { get; internal set; }

        /// <summary>
        /// 玩家状态
        /// </summary>
        public CorpsDefine.MemberState state { get; internal set; }

        /// <summary>
        /// 国籍
        /// </summary>
        public int country { get; internal set; }

        /// <summary>
        /// 入队时间
        /// </summary>
        public int joinCorpsTime { get; internal set; }

        /// <summary>
        /// 门票列表
        /// </summary>
        public List<Others.LeagueSystem.LeagueTicketInfo> ticketList
        {
            get { return mTicketList; }
        }

        /// <summary>
        /// 队员聊天頻道資訊管理器
        /// </summary>
        public GameLogic.GameHallLogic.ChatSystem.CorpsChatInfoMgr ChatInfoMgr { get; internal set; }

        /// <summary>
        /// 查找门票信息
        /// </summary>
        /// <param name="matchId"></param>
        /// <returns></returns>
        public Others.LeagueSystem.LeagueTicketInfo GetTicketInfo(int matchId)
        {
            // Returns the first ticket whose matchID matches, or null.
            return ticketList.Find(info =>
            {
                return info.matchID == matchId;
            });
        }
        /// <summary>
        /// 是否有门票
        /// </summary>
        /// <param name="matchId"></param>
        /// <returns></returns>
        public bool HasTicket(int matchId)
        {
            Others.LeagueSystem.LeagueTicketInfo info = GetTicketInfo(matchId);
            // A ticket entry with a count of zero or less counts as having no ticket.
            return info != null && info.ticketCount > 0;
        }

        //更新队员信息
        internal void UpdateMemberInfo(CorpsMemberInfo member)
        {
            if (member == null)
            {
                DevDebug.LogError("The member is null!");
                return;
            }

            // Copying from itself would clear ticketList and then add back from that same, now
            // empty list, losing every ticket.
            if (member == this)
            {
                return;
            }

            // charID, serverID, joinCorpsTime and ChatInfoMgr are not copied; they stay as first
            // set.
            this.name = member.name;
            this.icon = member.icon;
            this.headFrameID = member.headFrameID;
            this.honor = member.honor;
            this.status = member.status;
            this.state = member.state;
            this.country = member.country;

            //更新门票数据
            this.ticketList.Clear();
            // Copies the ticket references, so both member objects share the same LeagueTicketInfo
            // instances afterward.
            this.ticketList.AddRange(member.ticketList);
        }
    }

    public class CorpsApplyMemberInfo
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int charID { get; internal set; }

        /// <summary>
        /// 服务器ID
        /// </summary>
        public int serverID { get; internal set; }

        /// <summary>
        /// 角色名称
        /// </summary>
        public string name { get; internal set; }

        /// <summary>
        /// 头像
        /// </summary>
        public int icon { get; internal set; }

        /// <summary>
        /// 头像框
        /// </summary>
        public int headFrameID { get; internal set; }

        /// <summary>
        /// 荣誉度
        /// </summary>
        public int honor { get; internal set; }

        /// <summary>
        /// 申请时间
        /// </summary>
        public int applyTime { get; internal set; }

        /// <summary>
        /// 是否已读
        /// </summary>
        public bool isRead { get; internal set; }

        /// <summary>
        /// 国籍
        /// </summary>
        public int countryID { get; internal set; }

        /// <summary>
        /// Copies every field except charID and serverID. Null input logs an error and changes
        /// nothing.
        /// </summary>
        internal void UpdateApplyMemberInfo(CorpsApplyMemberInfo apply)
        {
            if (apply == null)
            {
                DevDebug.LogError("The apply is null!");
                return;
            }

            this.name = apply.name;
            this.icon = apply.icon;
            this.headFrameID = apply.headFrameID;
            this.honor = apply.honor;
            this.applyTime = apply.applyTime;
            this.isRead = apply.isRead;
            this.countryID = apply.countryID;
        }
    }

    /// <summary>
    /// Keeps the invitations this player has received, one per corpsID, and the charIDs the server
    /// has confirmed as invited by this player. It also holds the callbacks and a new-invite flag.
    /// </summary>
    public class CorpsInviteMgr : IDisposable
    {
        private UnityEngine.Events.UnityAction mInviteListChangedCallback;
        private UnityEngine.Events.UnityAction<int> mSendInviteResultCallback;

        /// <summary>
        /// Only grows: entries are added on server confirmation and never removed here, and Dispose
        /// does not clear it.
        /// </summary>
        private List<int> mSendInviteList = new List<int>();
        private List<CorpsInviteInfo> mCorpsInviteList = new List<CorpsInviteInfo>();
        //是否有新邀请
        private TSimpleNotifier<bool> mHasNewInvite = new TSimpleNotifier<bool>(false);

        /// <summary>
        /// 监听邀请列表改变回调
        /// </summary>
        public event UnityEngine.Events.UnityAction onInviteListChanged
        {
            add { mInviteListChangedCallback += value; }
            remove { if (mInviteListChangedCallback != null) { mInviteListChangedCallback -= value; } }
        }

        /// <summary>
        /// 监听发送邀请消息返回回调
        /// </summary>
        public event UnityEngine.Events.UnityAction<int> onSendInviteResult
        {
            add { mSendInviteResultCallback += value; }
            remove { if (mSendInviteResultCallback != null) { mSendInviteResultCallback -= value; } }
        }

        /// <summary>
        /// 所有被邀请信息
        /// </summary>
        public List<CorpsInviteInfo> inviteList
        {
            // Returns the live list. The most recently updated invite is last, because
            // UpdateInviteList moves a refreshed invite to the end.
            get { return mCorpsInviteList; }
        }

        public TSimpleNotifier<bool> hasNewInvite
        {
            get { return mHasNewInvite; }
        }

        /// <summary>
        /// 邀请玩家加入战队
        /// </summary>
        public void InviteJoinCorps(int charId, int serverId)
        {
            // Only sends the request; nothing is recorded until OnServerNotifyInviteJoinResult.
            // serverId is narrowed to Int16, so values outside -32768 to 32767 wrap.
            NetManager.GetInstance().SendToServerCorpsProtocol((byte)CorpsProtocol.CG_INVITE_JOIN, charId, (Int16)serverId);
        }

        internal void OnServerNotifyInviteJoinResult(int charId)
        {
            // The charID is recorded before the callback runs, so handlers already see
            // IsInSendInviteList return true.
            UpdateSendInviteList(charId);
            OnNotifySendInviteResult(charId);
        }

        /// <summary>
        /// 收到战队邀请
        /// </summary>
        internal void OnServerNotifyInviteJoin(CorpsInviteInfo invite)
        {
            // Merges the single invite, which also raises the new-invite flag, and then notifies
            // listeners once.
            UpdateInviteList(invite);
            OnNotifyInviteListChanged();
        }

        /// <summary>
        /// 请求邀请列表
        /// </summary>
        public void RequestInviteList()
        {
            NetManager.GetInstance().SendToSeverMainProtcol((byte)MainProtocol.C_CorpsInviteList, null);
        }

        /// <summary>
        /// 收到邀请列表
        /// </summary>
        internal void OnServerNotifyInviteList(List<CorpsInviteInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The invite list is null!");
                return;
            }

            // Merged into the existing list, not replaced, so invites absent from this batch
            // remain. Listeners are notified once after the loop, even for an empty batch.
            for (int i = 0, icnt = list.Count; i < icnt; ++i)
            {
                UpdateInviteList(list[i]);
            }

            OnNotifyInviteListChanged();
        }

        /// <summary>
        /// 处理邀请
        /// </summary>
        public void DealInvite(int corpsId, CorpsDefine.DealRequstType type)
        {
            // The answer comes back through OnServerNotifyDealInviteResult.
            NetManager.GetInstance().SendToServerCorpsProtocol((byte)CorpsProtocol.CG_DEAL_INVITE, corpsId, (byte)type);
        }

        internal void OnServerNotifyDealInviteResult(int result, int corpsId)
        {
            // The invite is dropped whatever the result. Only result 0 counts as joining, and it
            // stores this corpsId as the player's own in CorpsSystem.
            RemoveInvite(corpsId);
            if (result == 0)
            {
                TSingleton<CorpsSystem>.GetInstance().myCorpsID = corpsId;
            }
        }

        /// <summary>
        /// 显示最新邀请
        /// </summary>
        public void ReadInvite()
        {
            // Clears the new-invite flag without touching the invite list.
            if (hasNewInvite.Value)
            {
                hasNewInvite.Value = false;
            }
        }

        /// <summary>
        /// 更新邀请列表
        /// </summary>
        /// <param name="invite"></param>
        public void UpdateInviteList(CorpsInviteInfo invite)
        {
            // Replaces any invite from the same team by removing the old one and appending the new
            // one at the end. Unlike RemoveInvite, this does not fire onInviteListChanged; the
            // server notification handlers do that.
            int index = mCorpsInviteList.FindIndex(data =>
            {
                return data.corpsID == invite.corpsID;
            });

            if (index >= 0)
            {
                mCorpsInviteList.RemoveAt(index);
            }

            mCorpsInviteList.Add(invite);

            // Any update sets the flag, even one that only refreshes an existing invite.
            if (!hasNewInvite.Value)
            {
                hasNewInvite.Value = true;
            }
        }

        /// <summary>
        /// 移除邀请
        /// </summary>
        /// <param name="corpsId"></param>
        public void RemoveInvite(int corpsId)
        {
            int index = mCorpsInviteList.FindIndex(data =>
            {
                return data.corpsID == corpsId;
            });

            if (index >= 0)
            {
                mCorpsInviteList.RemoveAt(index);

                // Emptying the list also clears the flag, so no unread marker remains with nothing
                // to read.
                if (mCorpsInviteList.Count == 0 && hasNewInvite.Value)
                {
                    hasNewInvite.Value = false;
                }

                // Listeners hear only about actual removals; an unknown corpsId changes nothing
                // and fires nothing.
                OnNotifyInviteListChanged();
            }
        }

        internal void UpdateSendInviteList(int charId)
        {
            // Keeps each charID at most once.
            if (IsInSendInviteList(charId))
            {
                return;
            }
            mSendInviteList.Add(charId);
        }

        public bool IsInSendInviteList(int charId)
        {
            return mSendInviteList != null && mSendInviteList.Exists(data =>
            {
                return data == charId;
            });
        }

        //派发邀请列表变更回调
        private void OnNotifyInviteListChanged()
        {
            // The null check avoids invoking a null delegate when no one has subscribed.
            if (mInviteListChangedCallback != null)
            {
                mInviteListChangedCallback();
            }
        }

        //派发发送邀请结果回调
        private void OnNotifySendInviteResult(int charId)
        {
            if (mSendInviteResultCallback != null)
            {
                mSendInviteResultCallback(charId);
            }
        }

        public void Dispose()
        {
            // mSendInviteList and the hasNewInvite value are left as they are.
            mCorpsInviteList.Clear();
            mInviteListChangedCallback = null;
            mSendInviteResultCallback = null;
        }
    }
}
