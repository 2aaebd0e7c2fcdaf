/*
 * Keeps the client-side state of corps and mirrors server replies into it. Each public Request
 * method sends one opcode through NetManager, and the matching internal OnServer handler merges
 * the reply into cached lists, then fires listener callbacks or UI events. The cached lists
 * (browse list, rank list, apply list, BJ league list) are keyed by corps or character ID, so
 * repeated replies update entries in place instead of duplicating them. The player's own corps is
 * held both as mMyCorpsInfo and as an entry in mCorpsList, linked by myCorpsID, and most handlers
 * keep the two in step. Tunable numbers come from a Lua package loaded once in the constructor,
 * with hard-coded fallbacks when it fails to load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using UnityEngine.Events;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
namespace selneRo.GameLogic.Others.CorpsSystem
{
    /// <summary>
    /// Process-wide singleton through TSingleton. Dispose empties the caches and listener fields
    /// but leaves the Lua state and the own-corps fields as they are.
    /// </summary>
    public class CorpsSystem : TSingleton<CorpsSystem>, IDisposable
    {
        #region  EventListener

        /// <summary>
        /// Raised by NotifyBJLeagueCorpsList after each merge. Unlike the other notifications it is
        /// a public event, so subscribers attach with += directly instead of through an Add method.
        /// </summary>
        public event UnityAction onBJLeagueCorpsListChanged;

        #endregion

        #region 属性

        /// <summary>
        /// Package path handed to UniluaManager in the constructor and repeated in the Lua error
        /// logs.
        /// </summary>
        private static string LUA_FILE_PATH = "Corps/Corps";

        /// <summary>
        /// Name of a Lua global read through GetParam; minHonorLimited falls back to 300 when the
        /// script is missing.
        /// </summary>
        public static string MinHonorToActiveCorps = "MinHonorToActiveCorps";
        /// <summary>
        /// Lua global for the join cooldown in seconds. It is read when a join reply succeeds
        /// without a positive corps ID; the default is 300.
        /// </summary>
        public static string Param_JoinCDTime = "JoinCorpsCDTime";
        /// <summary>
        /// Lua global for the cooldown after leaving. The default is 24 * 3600 = 86400 seconds.
        /// </summary>
        public static string Param_LeaveCDTime = "LeaveCorpsCDTime";
        public readonly int MyCorpsNoExistErrorCode = 197;    //我的军团军团不存在错误码
        public int minHonorLimited
        {
            // Nothing is cached: each read goes to Lua, and 300 is used only when the Lua state
            // failed to load.
            get{ return this.GetParam(MinHonorToActiveCorps, 300); }
        }
        public int MaxHonorLevel
        {
            // Count of entries in the honor level table, and each read calls into Lua again. With
            // no Lua state the fallback table gives 7.
            get { return GetMinHonorLevel().Length; }
        }
        //军团列表
        public IList<CorpsInfo> CorpsList
        {
            get
            {
                // Reading this property reorders mCorpsList itself: first sort by recommendation,
                // then move the applied-to corps to index 0. The order matters, because sorting
                // afterwards would move that corps back down.
                SortCorpsList();
                TopApplyCorps();
                // A read-only wrapper over the live list, so later merges show through to a caller
                // that still holds it.
                return mCorpsList.AsReadOnly();
            }
        }

        //军团排行列表
        public IList<CorpsInfo> corpsRankList
        {
            get { return mCorpsRankList.AsReadOnly(); }
        }

        //是否加入军团
        public bool isJoinCorps
        {
            // Zero is the initial value and -1 is set after leaving or disbanding, so both count
            // as not joined.
            get { return myCorpsID > 0; }
        }

        //我的军团信息
        public CorpsInfo myCorpsInfo
        {
            get { return mMyCorpsInfo; }
        }

        //我的军团成员类型
        public CorpsDefine.MemberStatus myStatus
        {
            get
            {
                // Refreshes the cached status from the player's own entry in my corps when one is
                // found. Otherwise the last status found is returned unchanged, starting from
                // None.
                if (mMyCorpsInfo != null)
                {
                    var member = mMyCorpsInfo.GetMemberInfo(TSingleton<UserData>.GetInstance().charId);

                    if (member != null)
                    {
                        mMyStatus = member.status;
                    }
                }
                return mMyStatus;
            }
        }

        public int myCorpsIconID
        {
            get
            {
                // Zero means no icon has been chosen yet, so the icon is taken lazily from my
                // corps info. A nonzero value set earlier wins over the corps' own icon.
                if (mMyCorpsIconID == 0 && myCorpsInfo != null)
                {
                    mMyCorpsIconID = myCorpsInfo.iconID;
                }
                return mMyCorpsIconID;
            }

            internal set { mMyCorpsIconID = value; }
        }

        /// <summary>
        /// Set to true by UpdateApplyList when a new applicant arrives. Set to false by ReadApply,
        /// or by RemoveApply when the list becomes empty.
        /// </summary>
        public TSimpleNotifier<bool> hasNewApply = new TSimpleNotifier<bool>(false);

        /// <summary>
        /// Positive only while the player is in a corps; see isJoinCorps for the meaning of 0 and
        /// -1.
        /// </summary>
        public int myCorpsID{ get; internal set;}

        /// <summary>
        /// The corps the player last applied to. TopApplyCorps pins it to the top of CorpsList
        /// until a join reply clears this back to 0.
        /// </summary>
        public int requestJoinCorpsID{ get; internal set;}
      
        //军团申请列表
        public IList<CorpsApplyMemberInfo> applyList
        {
            get { return mApplyList.AsReadOnly(); }
        }

        //可以加入军团的时间
        public long canJoinCorpsTime { get; internal set; }

        /// <summary>
        /// Created on first access. Dispose disposes it only if it was ever created.
        /// </summary>
        public CorpsInviteMgr inviteMgr
        {
            get
            {
                if(mInviteMgr == null)
                {
                    mInviteMgr = new CorpsInviteMgr();
                }
                return mInviteMgr;
            }
        }

        /// <summary>
        /// Returns the live mutable list, unlike the other list properties, which wrap their lists
        /// as read-only.
        /// </summary>
        public List<CorpsInfo> BJLeagueCorpsList
        {
            get { return mBJLeagueCorpsList; }
        }

        #endregion

        #region 字段

        /// <summary>
        /// Together with the next two fields, this stages a modify request until
        /// OnServerNotifyModifyCorpsInfoResult confirms it.
        /// </summary>
        private string mMyCorpsTempDesc;
        private CorpsDefine.CorpsType mMyCorpsTempType;
        private int mMyCorpsMinHonor;
        /// <summary>
        /// The last name passed to RequestBJLeagueCorpsList; a different name clears the previous
        /// results.
        /// </summary>
        private string mTempSearchBJName = string.Empty;
        private CorpsInfo mMyCorpsInfo;
        private int mMyCorpsIconID;
        /// <summary>
        /// The single reused object that GetMyMemberInfo returns.
        /// </summary>
        private CorpsMemberInfo mMyMemberInfo;

        //军团列表
        private List<CorpsInfo> list = new List<CorpsInfo>();
        /// <summary>
        /// Page to request next. RequestCorpsList(true) resets it to 1, and each non-empty reply
        /// advances it.
        /// </summary>
        private int mNextCorpsListPage = 1;

        //军团排行列表
        private int mNextCorpsRankListPage = 1;

        /// <summary>
        /// Last status found by myStatus; it is kept as is when no own member entry is found.
        /// </summary>
        private CorpsDefine.MemberStatus mMyStatus = CorpsDefine.MemberStatus.None;
        //军团列表
        private List<CorpsInfo> mCorpsList = new List<CorpsInfo>();

        //军团申请列表
        private List<CorpsApplyMemberInfo> mApplyList = new List<CorpsApplyMemberInfo>();

        //军团排行列表
        private List<CorpsInfo> mCorpsRankList = new List<CorpsInfo>();

        /// <summary>
        /// Results of the BJ name search, merged by corps ID.
        /// </summary>
        private List<CorpsInfo> mBJLeagueCorpsList = new List<CorpsInfo>();

        /// <summary>
        /// Each callback field holds a multicast delegate built by its matching Add and Remove
        /// methods.
        /// </summary>
        private UnityAction mCorpsListChangedCallback;
        private UnityAction<CorpsInfo> mCorpsInfoChangedCallback;
        private UnityAction<CorpsMemberInfo> mCorpsMemberInfoCallback;
        private UnityAction<int> mCorpsMemberListChangedCallback;
        private UnityAction mApplyListChangedCallback;
        private UnityAction mCorpsRankListChangedCallback;

        private CorpsChatInfoMgr mChatInfoMgr;

        /// <summary>
        /// Names of the Lua globals read by GetMinHonorLevel and GetCreateCorpsCost.
        /// </summary>
        private string Lua_Func_GetMinHonorLevel = "GetMinHonorLevel";
        private string Lua_Func_GetCreateCorpsCost = "GetCreateCorpsCost";

        private CorpsInviteMgr mInviteMgr;
        private xGameLuaMgr mLuaState;

        #endregion

        public CorpsSystem()
        {
            // Loaded once for the singleton. Every Lua-backed getter checks mLuaState for null and
            // falls back to defaults.
            mLuaState = UniluaManager.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (mLuaState == null)
            {
                DevDebug.LogError(string.Format("加载脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                // The object still works without a script, and myCorpsID keeps its default of 0.
                return;
            }
            myCorpsID = 0;
        }

        #region 请求操作

        //请求军团列表
        public  void RequestCorpsList(bool bReset)
        {
            // A reset restarts paging only; the cache itself is cleared when the page-1 reply
            // arrives.
            if (bReset)
            {
                mNextCorpsListPage = 1;
            }
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetCorpsList, mNextCorpsListPage);
        }

        internal void OnSeverNotifyCorpsList(List<CorpsInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The corps list is null!");
                return;
            }
            // mNextCorpsListPage is still 1 for the first reply after a reset, so the cached list
            // is rebuilt from scratch; later pages append.
            if (mNextCorpsListPage == 1)
            {
                mCorpsList.Clear();
            }
            // An empty page does not advance the counter, so the next request asks for the same
            // page again. For example, after pages 1 and 2 return data the next request is page 3,
            // and if page 3 is empty it stays at 3.
            if (list.Count > 0)
            {
                mNextCorpsListPage += 1;
            }
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                // Merged by corps ID; this also refreshes my corps info when the ID matches
                // myCorpsID.
                UpdateCorpsInfo(list[i]);
            }
            OnNotifyCorpsListChanged();
        }

        //请求推荐军团列表
        public void RequestRecommendCorps()
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetRecommendCorps, null);
        }

        /// <summary>
        /// Recommended corps go into the same mCorpsList as the paged list and never clear it.
        /// </summary>
        internal  void OnNotifyRecommendCorps (List<CorpsInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The corps list is null!");
                return;
            }

            for (int i = 0, count = list.Count; i < count; ++i)
            {
                UpdateCorpsInfo(list[i]);
            }
            OnNotifyCorpsListChanged();
        }

        //请求军团简要信息
        public  void RequestCorpsBaseInfo(int corpsId)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetBaseInfo, corpsId);
        }

        internal  void OnServerNotifyCorpsBaseInfo(CorpsInfo corps)
        {
            // The cache is updated before listeners are notified, so a listener that calls
            // GetCorpsByCorpsID sees the new data.
            UpdateCorpsInfo(corps);
            OnNotifyCorpsInfoChanged(corps);
        }

        //请求军团成员列表
        public  void RequestCorpsMemberList(int corpsId)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetMemberList, corpsId);
        }

        internal void OnServerNotifyCorpsMemberList(int corpsId, List<CorpsMemberInfo> list)
        {
            // Each member is merged into both my corps info (when this is my corps) and the list
            // entry. The member-list event fires once, after all members are merged.
            for (int i = 0, count = list.Count; i < count; ++i)
            {
                UpdateCorpsMemberInfo(corpsId, list[i]);
            }
            OnNotifyCorpsMemberListChanged(corpsId);
        }

        //请求创建军团
        public  void RequestCreateCorps(string name, string desc, CorpsDefine.CorpsType type, int minHonorScore, int MenoyType)
        {
            // Builds my corps info before the server answers. OnServerNotifyCreateResult fills in
            // the IDs on success or drops the object on failure. The icon comes from
            // myCorpsIconID, which must be set before this call.
            mMyCorpsInfo = new CorpsInfo();
            mMyCorpsInfo.name = name;
            mMyCorpsInfo.description = desc;
            mMyCorpsInfo.type = type;
            mMyCorpsInfo.minHonor = minHonorScore;

            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Create, myCorpsIconID, name, desc, (byte)type, minHonorScore, MenoyType);
        }

        internal void OnServerNotifyCreateResult(int result, int corpsId, int serverId)
        {
            // Result 0 is success; any other value is passed to the UI event unchanged.
            if (result == 0)
            {
                if (mMyCorpsInfo != null)
                {
                    mMyCorpsInfo.corpsID = corpsId;
                    mMyCorpsInfo.serverID = serverId;
                    mMyCorpsInfo.iconID = myCorpsIconID;
                    // myCorpsID is set here, but the new corps is not added to mCorpsList. It only
                    // appears there once a later UpdateCorpsInfo receives it.
                    myCorpsID = corpsId;
                    if (AfreecaMgr.GetInstance().enabled && AfreecaMgr.GetInstance().myInfo != null)
                    {
                        mMyCorpsInfo.BJName = AfreecaMgr.GetInstance().myInfo.name;
                    }
                }
            }
            else
            {
                // On failure: clears my corps info, removes any list entry with the current
                // myCorpsID, and sets myCorpsID to -1.
                SetMyCorpsInfo(null);
            }

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyCreateCorpsResult, result);
        }

        //请求搜索军团
        public  void RequestSearchCorps(string name)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Search, name);
        }

        internal  void OnServerNotifySearchCorpsResult(int result, CorpsInfo corps)
        {
            // The UI event carries only the ID, and listeners look the corps up with
            // GetCorpsByCorpsID.
            UpdateCorpsInfo(corps);
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySearchCorpsResult, corps.corpsID);
        }

        //请求加入军团
        public  void RequestJoinCorps(int corpsId)
        {
            // Stored before sending, so TopApplyCorps can pin this corps while the request is
            // pending.
            requestJoinCorpsID = corpsId;
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Join, corpsId);
        }

        internal void OnServerNotifyJoinCorpsResult(int result, int corpsId)
        {
            if (result == 0)
            {
                // A positive ID means the player is now in the corps. The player's own member
                // entry is added to the cached corps, which then becomes my corps. If that corps
                // is not in mCorpsList, only myCorpsID changes.
                if (corpsId > 0)
                {
                    requestJoinCorpsID = 0;
                    myCorpsID = corpsId;

                    var corpsInfo = GetCorpsByCorpsID(corpsId);
                    if (corpsInfo != null)
                    {
                        // GetMyMemberInfo returns one shared object, refreshed from UserData and
                        // given Member status.
                        corpsInfo.AddMember(GetMyMemberInfo(CorpsDefine.MemberStatus.Member));
                        SetMyCorpsInfo(corpsInfo);
                    }
                }
                else
                {
                    // A success without a positive ID does not join. Instead the join cooldown
                    // starts (300 seconds unless Lua says otherwise), and requestJoinCorpsID stays
                    // set, so that corps stays pinned.
                    var time = this.GetParam(CorpsSystem.Param_JoinCDTime, 300);
                    this.UpdateCanJoinCDTime(time);
                }
            }
            else
            {
                // A failed request unpins the corps.
                requestJoinCorpsID = 0;
            }

            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyJoinCorpsResult, result);
        }

        //请求上传图标
        public  void RequestUploadIcon(byte[] iconData)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.UploadIcon, iconData);
        }

        //请求修改成员状态
        public  void RequestModifyMemberStatus(int charId, int serverId, CorpsDefine.StatusModifyType type)
        {
            // serverId is sent as a short and the modify type as a byte.
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.ModifyMemberStatus, charId, (short)serverId, (byte)type);
        }

        internal void OnServerNotifyModifyMemberStatusResult(int result, int charId, CorpsDefine.StatusModifyType type, CorpsDefine.MemberStatus newStatus)
        {
            // Looks the member up in my corps only. The new status is applied whatever result
            // says, and listeners receive null when the member is not cached.
            var member = GetCorpsMemberInfo(myCorpsID, charId);
            if (member != null)
            {
                member.status = newStatus;
            }

            OnNotifyCorpsMemberInfoChanged(member);
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyModifyMemberStatusResult, charId);
        }

        //请求修改军团信息
        public  void RequestModifyCorpsInfo(string desc, CorpsDefine.CorpsType type, int minHonor)
        {
            // Staged until the reply comes back; the cached info changes only when the result is
            // 0.
            mMyCorpsTempDesc = desc;
            mMyCorpsTempType = type;
            mMyCorpsMinHonor = minHonor;

            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.ModifyCorpsInfo, myCorpsIconID, desc, (byte)type, minHonor);
        }

        internal void OnServerNotifyModifyCorpsInfoResult(int result)
        {
            if (result == 0)
            {
                if (myCorpsInfo != null)
                {
                    myCorpsInfo.description = mMyCorpsTempDesc;
                    myCorpsInfo.type = mMyCorpsTempType;
                    myCorpsInfo.minHonor = mMyCorpsMinHonor;
                    myCorpsInfo.iconID = myCorpsIconID;
                }
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyModifyCorpsInfoResult, result);
            }
            else
            {
                // Failures go to the shared error message instead of the modify event.
                UILogicManager.GetInstance().ShowErrorMessage(result);
            }
        }

        //请求踢出成员
        public  void RequestKickMember(int charId, int serverId)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Kick, charId, (short)serverId);
        }

        internal void OnServerNotifyKickResult(int charId)
        {
            // The member is removed through myCorpsInfo only after it is found there. The
            // list-changed and UI events fire either way.
            var member = GetCorpsMemberInfo(myCorpsID, charId);
            if (member != null)
            {
                myCorpsInfo.RemoveMember(charId);
            }
            OnNotifyCorpsMemberListChanged(myCorpsID);
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyKickMemberResult, charId);
        }

        //请求脱离军团
        public  void RequestLeaveCorps()
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Leave, null);
        }

        internal void OnServerNotifyLeaveCorpsResult(int result)
        {
            if (result == 0)
            {
                // Clears my corps first, then starts the leave cooldown. With the default of 86400
                // seconds, canJoinCorpsTime becomes now + 86400.
                SetMyCorpsInfo(null);
                var time = this.GetParam(CorpsSystem.Param_LeaveCDTime, 24 * 3600);
                this.UpdateCanJoinCDTime(time);
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRemoveMember, TSingleton<UserData>.GetInstance().charId);
            }
            else
            {
                ErrorData errorData;
                // The error text comes from ErrorManager by code, and a code without an entry
                // shows nothing.
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                if (errorData != null)
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
            }
        }

        //接收军团信息更新
        internal void OnServerNotifyCorpsInfoUpdate(CorpsInfo corps)
        {
            UpdateCorpsInfo(corps);
            OnNotifyCorpsInfoChanged(corps);
        }

        //接收军团成员加入
        internal void OnServerNotifyAddMember(int corpId, CorpsMemberInfo member)
        {
            UpdateCorpsMemberInfo(corpId, member);
            OnNotifyCorpsMemberListChanged(corpId);
        }

        //接收军团成员脱离军团
        internal  void OnServerNotifyRemoveMember(int corpsId, int charId)
        {
            // Removes the member from both the list entry and my corps info. When the removed
            // character is the player, my corps is dropped entirely.
            RemoveCorpsMember(corpsId, charId);
            if (charId == TSingleton<UserData>.GetInstance().charId)
            {
                SetMyCorpsInfo(null);
            }
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRemoveMember, charId);
        }

        //接收军团成员信息更新
        internal  void OnServerNotifyMemberInfoUpdate(int corpsId, List<CorpsMemberInfo> list)
        {
            // My corps is updated through mMyCorpsInfo and then pushed into its list entry by
            // UpdateCorpsInfo; other corps update only their list entry. Members not already
            // cached are skipped, not added.
            if (corpsId == myCorpsID)
            {
                if (myCorpsInfo != null)
                {
                    for (int i = 0, count = list.Count; i < count; ++i)
                    {
                        var info = list[i];
                        if (info != null)
                        {
                            var member = myCorpsInfo.GetMemberInfo(info.charID);
                            if (member != null)
                            {
                                member.UpdateMemberInfo(info);
                                OnNotifyCorpsMemberInfoChanged(member);
                            }
                        }
                    }
                    UpdateCorpsInfo(myCorpsInfo);
                }
            }
            else
            {
                var corpsInfo = GetCorpsByCorpsID(corpsId);
                if (corpsInfo != null)
                {
                    for (int i = 0, count = list.Count; i < count; ++i)
                    {
                        var info = list[i];
                        if (info != null)
                        {
                            var member = corpsInfo.GetMemberInfo(info.charID);
                            if (member != null)
                            {
                                member.UpdateMemberInfo(info);
                                OnNotifyCorpsMemberInfoChanged(member);
                            }
                        }
                    }
                }
            }
        }

        public  void RequestDisbandCorps()
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.Disband, null);
        }

        internal void OnServerNotifyDisbandCorpsResult(int result)
        {
            if (result == 0)
            {
                // Order matters here: the UI event is raised with myCorpsID before
                // SetMyCorpsInfo(null) sets it to -1.
                ClearApplyList();
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDisbandCorps, myCorpsID);
                SetMyCorpsInfo(null);
            }
            else
            {
                ErrorData errorData;
                TSingleton<ErrorManager>.GetInstance().GetData(result, out errorData);
                if (errorData != null)
                {
                    UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, errorData.ErrorDesc);
                }
            }
        }

        internal void OnServerNotifyCorpsDisband(int corpsId)
        {
            // A disband pushed by the server. My corps is cleared without comparing corpsId
            // against myCorpsID.
            SetMyCorpsInfo(null);
            UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDisbandCorps, corpsId);
        }

        public  void RequestJoinCorpsApplyList()
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.JoinApplyList, null);
        }

        internal void OnServerNotifyApplyList(List<CorpsApplyMemberInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The apply list is null!");
                return;
            }

            // Merged by character ID; any applicant not already listed raises hasNewApply.
            for (int i = 0,count = list.Count; i<count; ++i)
            {
                UpdateApplyList(list[i]);
            }
            
            OnNotifyApplyListChanged();
        }

        internal void OnServerNotifyJoinApply(CorpsApplyMemberInfo apply)
        {
            if (apply == null)
            {
                DevDebug.LogError("The apply is null!");
                return;
            }
            UpdateApplyList(apply);
            OnNotifyApplyListChanged();
        }

        public  void ReadApply()
        {
            // The server notice, the local flag and each item's isRead are updated together.
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.ReadApply, TSingleton<UserData>.GetInstance().charId);
            hasNewApply.Value = false;
            ReadApplyList();
        }

        public  void DealApply(int charId, int serverId, CorpsDefine.DealRequstType type)
        {
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.DealApply, charId, (short)serverId, (byte)type);
        }

        internal void OnServerNotifyDealApplyResult(int result, int charId, CorpsDefine.DealRequstType type)
        {
            // The applicant leaves the list whatever the result is; only a success raises the UI
            // event.
            RemoveApply(charId);
            if (result == 0)
            {
                UILogicManager.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDealCorpsApplyResult, type);
            }
        }

        #endregion

        //请求军团排行列表
        public  void RequestCorpsRankList(bool bReset)
        {
            // A reset changes only the page counter; the rank cache is cleared when a page-1 reply
            // arrives.
            if (bReset)
            {
                mNextCorpsRankListPage = 1;
            }
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetCorpsRankList, mNextCorpsRankListPage);
        }

        internal void OnSeverNotifyCorpsRankList(int curPage, int maxPage, List<CorpsInfo> list)
        {
            if (list == null)
            {
                DevDebug.LogError("The corps list is null!");
                return;
            }
            // Unlike the browse list, paging here follows the server's curPage and maxPage.
            if (curPage == 1)
            {
                mCorpsRankList.Clear();
            }
            // The counter stops at the last page. With curPage 3 and maxPage 3 it stays at 3, so a
            // further request fetches page 3 again, and the merge by ID updates those entries in
            // place.
            if (list.Count > 0 && curPage < maxPage)
            {
                DevDebug.Log("cur corps rank page =" + curPage);
                mNextCorpsRankListPage = curPage + 1;
            }

            for (int i = 0, count = list.Count; i < count; ++i)
            {
                UpdateCorpsRankList(list[i]);
            }
            OnNotifyCorpsRankListChanged();
        }

        public void RequestBJLeagueCorpsList( string bjName)
        {
            // A new name starts a fresh result set, while the same name again merges into the
            // existing results.
            if(mTempSearchBJName != bjName)
            {
                mTempSearchBJName = bjName;
                mBJLeagueCorpsList.Clear();
            }
            NetManager.GetInstance().SendToServerCorpsProtocol(CorpsDefine.CorpsOpCode.GetCorpsListByBJID, bjName);
        }

        internal void NotifyBJLeagueCorpsList(List<CorpsInfo> list)
        {
            for(int i =0; i < list.Count; ++i)
            {
                var tempCorpsId = list[i].corpsID;
                // Matched by corps ID. A matching entry is replaced by the new object rather than
                // updated field by field.
                var tempIdx = mBJLeagueCorpsList.FindIndex(x => x.corpsID == tempCorpsId);

                if(tempIdx >= 0)
                {
                    mBJLeagueCorpsList[tempIdx] = list[i];
                }
                else
                {
                    mBJLeagueCorpsList.Add(list[i]);
                }
            }
            OnNotifyBJLeagueCorpsListChanged();
        }

        #region 事件监听

        public void AddCorpsListChangedListener(UnityAction callback)
        {
            // Listeners combine into one multicast delegate, so adding the same callback twice
            // makes it run twice. Removal takes off one occurrence.
            if (mCorpsListChangedCallback == null)
            {
                mCorpsListChangedCallback = callback;
            }
            else
            {
                mCorpsListChangedCallback += callback;
            }
        }

        public void RemoveCorpsListChangedListener(UnityAction callback)
        {
            if (mCorpsListChangedCallback != null)
            {
                mCorpsListChangedCallback -= callback;
            }
        }

        /// <summary>
        /// Runs after each change to mCorpsList made by the server handlers; callbacks run
        /// synchronously inside the handler.
        /// </summary>
        void OnNotifyCorpsListChanged()
        {
            if (mCorpsListChangedCallback != null)
            {
                mCorpsListChangedCallback();
            }
        }

        public void AddCorpsInfoChangedListener(UnityAction<CorpsInfo> callback)
        {
            if (mCorpsInfoChangedCallback == null)
            {
                mCorpsInfoChangedCallback = callback;
            }
            else
            {
                mCorpsInfoChangedCallback += callback;
            }
        }

        public void RemoveCorpsInfoChangedListener(UnityAction<CorpsInfo> callback)
        {
            if (mCorpsInfoChangedCallback != null)
            {
                mCorpsInfoChangedCallback -= callback;
            }
        }

        internal void OnNotifyCorpsInfoChanged(CorpsInfo info)
        {
            if (mCorpsInfoChangedCallback != null)
            {
                mCorpsInfoChangedCallback(info);
            }
        }

        public void AddCorpsMemberListChangedListener(UnityAction<int> callback)
        {
            if (mCorpsMemberListChangedCallback == null)
            {
                mCorpsMemberListChangedCallback = callback;
            }
            else
            {
                mCorpsMemberListChangedCallback += callback;
            }
        }

        public void RemoveCorpsMemberListChangedListener(UnityAction<int> callback)
        {
            if (mCorpsMemberListChangedCallback != null)
            {
                mCorpsMemberListChangedCallback -= callback;
            }
        }

        /// <summary>
        /// Carries the corps ID, because one callback serves every corps and listeners must filter
        /// by it.
        /// </summary>
        void OnNotifyCorpsMemberListChanged(int corpsId)
        {
            if (mCorpsMemberListChangedCallback != null)
            {
                mCorpsMemberListChangedCallback(corpsId);
            }
        }

        /// <summary>
        /// 军团成员信息发生变化
        /// 
        /// </summary>
        /// <param name="callback"></param>
        public void AddCorpsMemberInfoChangedListener(UnityAction<CorpsMemberInfo> callback)
        {
            if (mCorpsMemberInfoCallback == null)
            {
                mCorpsMemberInfoCallback = callback;
            }
            else
            {
                mCorpsMemberInfoCallback += callback;
            }
        }

        public void RemoveCorpsMemberInfoChangedListener(UnityAction<CorpsMemberInfo> callback)
        {
            if (mCorpsMemberInfoCallback != null)
            {
                mCorpsMemberInfoCallback -= callback;
            }
        }

        /// <summary>
        /// Called only when an existing member is updated; newly added members are announced
        /// through the member-list event instead.
        /// </summary>
        void OnNotifyCorpsMemberInfoChanged(CorpsMemberInfo member)
        {
            if (mCorpsMemberInfoCallback != null)
            {
                mCorpsMemberInfoCallback(member);
            }
        }

        public void AddApplyListChangedListener(UnityAction callback)
        {
            if (mApplyListChangedCallback == null)
            {
                mApplyListChangedCallback = callback;
            }
            else
            {
                mApplyListChangedCallback += callback;
            }
        }

        public void RemoveApplyListChangedListener(UnityAction callback)
        {
            if (mApplyListChangedCallback != null)
            {
                mApplyListChangedCallback -= callback;
            }
        }

        void OnNotifyApplyListChanged()
        {
            if (mApplyListChangedCallback != null)
            {
                mApplyListChangedCallback();
            }
        }

        public void AddCorpsRankListChangedListener(UnityAction callback)
        {
            if (mCorpsRankListChangedCallback == null)
            {
                mCorpsRankListChangedCallback = callback;
            }
            else
            {
                mCorpsRankListChangedCallback += callback;
            }
        }

        public void RemoveCorpsRankListChangedListener(UnityAction callback)
        {
            if (mCorpsRankListChangedCallback != null)
            {
                mCorpsRankListChangedCallback -= callback;
            }
        }

        void OnNotifyCorpsRankListChanged()
        {
            if (mCorpsRankListChangedCallback != null)
            {
                mCorpsRankListChangedCallback();
            }
        }

        /// <summary>
        /// Raises the public event; the null check covers the case with no subscribers.
        /// </summary>
        void OnNotifyBJLeagueCorpsListChanged()
        {
            if (onBJLeagueCorpsListChanged != null)
            {
                onBJLeagueCorpsListChanged();
            }
        }
        #endregion

        #region Funcs
        //军团逻辑数据

        public void UpdateCorpsInfo(CorpsInfo info)
        {
            // mCorpsList is set at construction and never reassigned, so this returns early only
            // on null info.
            if (info == null || mCorpsList == null)
            {
                DevDebug.LogError("The corps info is null!");
                return;
            }

            // Existing entries are updated in place, so objects already handed out see the change.
            // An unknown ID appends the given object itself.
            var corps = mCorpsList.Find(data => data.corpsID == info.corpsID);
            if (corps != null)
            {
                corps.UpdateCorpsInfo(info);
            }
            else
            {
                mCorpsList.Add(info);
            }

            // My corps is mirrored here. The first time, a fresh CorpsInfo is filled by
            // CopyCorpsInfo; after that it is updated in place, separate from the list entry.
            if (myCorpsID > 0 && info.corpsID == myCorpsID)
            {
                if (mMyCorpsInfo == null)
                {
                    mMyCorpsInfo = new CorpsInfo();
                    mMyCorpsInfo.CopyCorpsInfo(info);
                }
                else
                {
                    mMyCorpsInfo.UpdateCorpsInfo(info);
                }
            }
        }

        internal void UpdateCorpsRankList(CorpsInfo corps)
        {
            if (corps == null || mCorpsList == null)
            {
                DevDebug.LogError("The corps info is null!");
                return;
            }

            // Rank entries are keyed by corps ID and kept in their own list, so rank replies never
            // touch the browse list.
            var tempCorpsInfo = mCorpsRankList.Find(data => data.corpsID == corps.corpsID);
            if (tempCorpsInfo != null)
            {
                tempCorpsInfo.UpdateCorpsInfo(corps);
            }
            else
            {
                mCorpsRankList.Add(corps);
            }
        }

        public CorpsInfo GetCorpsByCorpsID(int corpsId)
        {
            // Searches mCorpsList only, so a corps seen only in the rank or BJ lists is not found.
            return mCorpsList.Find(data => data.corpsID == corpsId);
        }

        public void UpdateCorpsMemberInfo(int corpsId, CorpsMemberInfo member)
        {
            if (member == null)
            {
                DevDebug.LogError("The member is null!");
                return;
            }

            //更新军团成员信息
            if (myCorpsID > 0 && myCorpsID == corpsId && mMyCorpsInfo != null)
            {
                // My corps is handled first: the member is updated or added in mMyCorpsInfo,
                // independently of the list entry below.
                var tempMember = mMyCorpsInfo.GetMemberInfo(member.charID);
                if (tempMember != null)
                {
                    tempMember.UpdateMemberInfo(member);
                }
                else
                {
                    mMyCorpsInfo.AddMember(member);
                }
            }

            var corpsInfo = GetCorpsByCorpsID(corpsId);
            // If the corps is not in mCorpsList, this logs and stops, even though my corps info
            // may already have been updated above.
            if (corpsInfo == null)
            {
                DevDebug.LogError("The corps is not exist");
                return;
            }
            var memberInfo = corpsInfo.GetMemberInfo(member.charID);
            if (memberInfo != null)
            {
                memberInfo.UpdateMemberInfo(member);
                // Only an update notifies here; additions rely on the caller firing the
                // member-list event.
                OnNotifyCorpsMemberInfoChanged(member);
            }
            else
            {
                corpsInfo.AddMember(member);
            }
        }

        public void RemoveCorpsMember(int corpsId, int charId)
        {
            var corpsInfo = GetCorpsByCorpsID(corpsId);
            if (corpsInfo != null)
            {
                corpsInfo.RemoveMember(charId);
            }

            // My corps info may be a separate object from the list entry (see UpdateCorpsInfo), so
            // both are touched.
            if (corpsId == myCorpsID && myCorpsInfo != null)
            {
                myCorpsInfo.RemoveMember(charId);
            }
            OnNotifyCorpsMemberListChanged(corpsId);
        }

        //刷新我的军团信息
        internal void SetMyCorpsInfo(CorpsInfo corps)
        {
            // A non-null corps becomes my corps, myCorpsID follows its ID, and UpdateCorpsInfo
            // adds it to mCorpsList or merges it there.
            if (corps != null)
            {
                mMyCorpsInfo = corps;
                if (mMyCorpsInfo != null)
                {
                    myCorpsID = mMyCorpsInfo.corpsID;
                    UpdateCorpsInfo(mMyCorpsInfo);
                }
            }

            if (corps == null)
            {
                mMyCorpsInfo = null;
                // The lookup uses the old myCorpsID, so it must run before myCorpsID is set to -1
                // below.
                var tempIndex = mCorpsList.FindIndex(data => data.corpsID == myCorpsID);
                if (tempIndex >= 0)
                {
                    mCorpsList.RemoveAt(tempIndex);
                }
                myCorpsID = -1;
            }
        }

        public CorpsMemberInfo GetMyMemberInfo(CorpsDefine.MemberStatus status)
        {
            // One object is reused across calls. Each call overwrites every field from UserData
            // and the given status, so a caller that kept an earlier result sees it change.
            if (mMyMemberInfo == null)
            {
                mMyMemberInfo = new CorpsMemberInfo();
                mMyMemberInfo.charID = TSingleton<UserData>.GetInstance().charId;
                mMyMemberInfo.serverID = TSingleton<UserData>.GetInstance().serverId;
                mMyMemberInfo.icon = TSingleton<UserData>.GetInstance().charHead;
                mMyMemberInfo.headFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
                mMyMemberInfo.honor = TSingleton<UserData>.GetInstance().charHonorValue;
                mMyMemberInfo.state = CorpsDefine.MemberState.Spare;
                mMyMemberInfo.status = status;
            }
            else
            {
                mMyMemberInfo.charID = TSingleton<UserData>.GetInstance().charId;
                mMyMemberInfo.serverID = TSingleton<UserData>.GetInstance().serverId;
                mMyMemberInfo.icon = TSingleton<UserData>.GetInstance().charHead;
                mMyMemberInfo.headFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
                mMyMemberInfo.honor = TSingleton<UserData>.GetInstance().charHonorValue;
                mMyMemberInfo.state = CorpsDefine.MemberState.Spare;
                mMyMemberInfo.status = status;
            }
            return mMyMemberInfo;
        }

        public CorpsMemberInfo GetCorpsMemberInfo(int corpsId, int charId)
        {
            // My corps is read from mMyCorpsInfo and other corps from mCorpsList; the list entry
            // for my corps is not consulted.
            if (corpsId == myCorpsID)
            {
                if (myCorpsInfo != null)
                {
                    return myCorpsInfo.GetMemberInfo(charId);
                }
            }
            else
            {
                var corpsInfo = GetCorpsByCorpsID(corpsId);
                if (corpsInfo != null)
                {
                    return corpsInfo.GetMemberInfo(charId);
                }
            }
            return null;
        }

        public void SortCorpsList()
        {
            mCorpsList.Sort(SortRecommendCorps);
        }

        /// <summary>
        /// Sorts ascending by commendRank, with ties broken by isCaptainOnline through CompareTo;
        /// for example, ranks 2 and 1 put rank 1 first. A null on either side counts as equal.
        /// </summary>
        public static int SortRecommendCorps(CorpsInfo corpsA, CorpsInfo corpsB)
        {
            if (corpsA == null || corpsB == null)
            {
                return 0;
            }
            var result = corpsA.commendRank.CompareTo(corpsB.commendRank);
            if (result == 0)
            {
                result = corpsA.isCaptainOnline.CompareTo(corpsB.isCaptainOnline);
            }
            return result;
        }

        //置顶已申请的军团
        public void TopApplyCorps()
        {
            if (requestJoinCorpsID > 0)
            {
                var tmpIndex = mCorpsList.FindIndex(data => data.corpsID == requestJoinCorpsID);
                // Index 0 is already on top and -1 means absent, so only a positive index moves.
                if (tmpIndex > 0)
                {
                    var corps = mCorpsList[tmpIndex];
                    mCorpsList.RemoveAt(tmpIndex);
                    mCorpsList.Insert(0, corps);
                }
            }
        }

        public void UpdateApplyList(CorpsApplyMemberInfo apply)
        {
            if (apply == null)
            {
                DevDebug.LogError("The apply is null!");
                return;
            }
            var temp = mApplyList.Find(data => data.charID == apply.charID);
            if (temp == null)
            {
                mApplyList.Add(apply);
                // Only a first-time applicant raises the flag; updates to a known applicant leave
                // it alone.
                if (!hasNewApply.Value) hasNewApply.Value = true;
            }
            else
            {
                temp.UpdateApplyMemberInfo(apply);
            }
        }

        public void RemoveApply(int charId)
        {
            var tmpIndex = mApplyList.FindIndex(data => data.charID == charId);
            if (tmpIndex >= 0)
            {
                mApplyList.RemoveAt(tmpIndex);
                // The flag clears when the last applicant leaves. The notification fires only when
                // something was actually removed.
                if (mApplyList.Count == 0 && hasNewApply.Value) hasNewApply.Value = false;
                OnNotifyApplyListChanged();
            }
        }

        public void ClearApplyList()
        {
            mApplyList.Clear();
            OnNotifyApplyListChanged();
        }

        public void ReadApplyList()
        {
            for (int i = 0, count = mApplyList.Count; i < count; i++)
            {
                mApplyList[i].isRead = true;
            }
        }

        ///刷新加入军团倒计时时间
        public void UpdateCanJoinCDTime(int cdTime)
        {
            // The epoch from the code is converted with the current local-time rules, and its
            // difference from DateTime.Now gives whole seconds elapsed. For example, cdTime 300
            // sets canJoinCorpsTime to that count plus 300.
            DateTime epoch = TimeZone.CurrentTimeZone.ToLocalTime(new DateTime(1970, 1, 1));
            DateTime curTime = DateTime.Now;
            TimeSpan timeSpan = curTime - epoch;
            canJoinCorpsTime = (long)timeSpan.TotalSeconds + cdTime;
        }

        public int GetCreateCorpsCost(int Mode)
        {
            // 999 is returned when the Lua state is missing, and it is kept when the Lua call
            // throws.
            int result = 999;
            if(mLuaState == null)
            {
                return 999;
            }
            try
            {
                mLuaState.GetGlobal(Lua_Func_GetCreateCorpsCost);
                mLuaState.PushInteger(Mode);
                result = mLuaState.ToInteger(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                // The exception is logged and not rethrown, so callers always get a number.
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Func_GetCreateCorpsCost, e));
            }
            return result;
        }

        public int[] GetMinHonorLevel()
        {
            string tempParam = string.Empty;
            int[] levelArray = null;

            if(mLuaState == null)
            {
                // Fallback table used without Lua; MaxHonorLevel is then 7.
                return new int[] { 200, 300, 500, 1000, 2000, 3000, 4000 };
            }

            try
            {
                mLuaState.GetGlobal(Lua_Func_GetMinHonorLevel);
                tempParam = mLuaState.ToString(1);
                mLuaState.Pop(1);
            }
            catch (Exception e)
            {
                DevDebug.LogError(string.Format("Invoke lua {0} function {1} failed {2}", LUA_FILE_PATH, Lua_Func_GetMinHonorLevel, e));
            }

            // The Lua value is a '|' separated list: "100|200|300" becomes {100, 200, 300}, and
            // any piece that does not parse stays 0. If the Lua call throws, tempParam stays empty
            // and the result is a single 0.
            string[] arrays = tempParam.Split('|');
            if (arrays != null && arrays.Length > 0)
            {
                levelArray = new int[arrays.Length];
                for (int i = 0, count = arrays.Length; i < count; ++i)
                {
                    int parsedLevel = 0;
                    if (int.TryParse(arrays[i], out parsedLevel))
                    {
                        levelArray[i] = parsedLevel;
                    }
                }
            }
            return levelArray;
        }

        public int GetParam(string param, int defaultValue)
        {
            int result = defaultValue;
            if(mLuaState == null)
            {
                return defaultValue;
            }
            // The default is used only when the state is missing; otherwise the global's integer
            // value is returned.
            mLuaState.GetGlobal(param);
            result = mLuaState.ToInteger(1);
            mLuaState.Pop(1);

            return result;
        }
        #endregion

        #region 释放相关

        public void Dispose()
        {
            // Empties the caches and drops the listener fields. myCorpsID, mMyCorpsInfo and the
            // Lua state are left as they are.
            mCorpsList.Clear();
            mApplyList.Clear();
            mCorpsRankList.Clear();
            mCorpsListChangedCallback = null;
            mCorpsInfoChangedCallback = null;
            mCorpsMemberInfoCallback = null;
            mApplyListChangedCallback = null;
            mCorpsRankListChangedCallback = null;
            mBJLeagueCorpsList.Clear();
            if(mInviteMgr != null)
            {
                mInviteMgr.Dispose();
            }
        }

        #endregion

        /// <summary>
        /// Fills the browse list without a server. Each call adds one corps to the accumulated list
        /// field and replays the whole list through OnSeverNotifyCorpsList, where merging by ID
        /// keeps earlier entries from duplicating; each call also advances the page counter.
        /// </summary>
        public void TestInitCorpsList(int corpsId, int serverId, string corpsName, int corpsIconID, int type, int level, int teamScore, string desc)
        {
            var corpsInfo = new CorpsInfo();
            corpsInfo.corpsID = corpsId;
            corpsInfo.iconID = corpsIconID;
            corpsInfo.name = corpsName;
            corpsInfo.maxMemberNum = 150;
            corpsInfo.type = (CorpsDefine.CorpsType)type;
            corpsInfo.level = level;
            corpsInfo.teamScore = teamScore;
            corpsInfo.description = desc;
            list.Add(corpsInfo);
            OnSeverNotifyCorpsList(list);
        }

        public void TestCreatMember(int corpsId,int charId, string name, int iconId, int headFrameId, int status, int honor, int state)
        {
            // Only affects a corps already in mCorpsList, and no event is raised.
            var corps = GetCorpsByCorpsID(corpsId);
            if (corps != null)
            {
                var member = new CorpsMemberInfo();
                member.charID = charId;
                member.name = name;
                member.icon = iconId;
                member.headFrameID = headFrameId;
                member.honor = honor;
                member.status = (CorpsDefine.MemberStatus)status;
                member.state = (CorpsDefine.MemberState)state;
                corps.AddMember(member);
            }
        }

        public void TestJoinCorps(int corpsId)
        {
            // Simulates a successful join reply; my corps info is set only if the corps is already
            // in mCorpsList.
            OnServerNotifyJoinCorpsResult(0, corpsId);
        }
    }
}
