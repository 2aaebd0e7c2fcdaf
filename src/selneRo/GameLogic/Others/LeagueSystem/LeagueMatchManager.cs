/*
 * Keeps the client's cache of league match state and sends league requests to the server as corps
 * sub-protocol packets through NetManager. Each Request method only sends a packet; the matching
 * internal OnServer handler then writes into the match, leader, sign-up warning time or
 * published-corps dictionaries and raises a callback or a UI event. Match entries come from
 * UpdateMatchInfoOfDic, and later player and state notifications change those same objects in
 * place. Static match rows are read from the Match XML table by InitData, and GetMatchData returns
 * nothing until that has run. Dispose empties every cache and drops both private callbacks.
 */
using selneRo.DataManager.League;
using selneRo.DataManager.Others;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace selneRo.GameLogic.Others.LeagueSystem
{
    public class LeagueMatchManager : IDisposable
    {
        private int mTempRequestCaptainSignUpMatchID;
        /// <summary>
        /// Keyed by matchID. An entry is added only when the ID is new, so the first
        /// LeagueMatchInfo object for an ID stays in the dictionary and is mutated by later
        /// notifications.
        /// </summary>
        private Dictionary<int, LeagueMatchInfo> mMatchDic = new Dictionary<int, LeagueMatchInfo>();
        /// <summary>
        /// Leader character ID per match. It is the first player of the latest player list, or 0
        /// after an invite was refused.
        /// </summary>
        private Dictionary<int, int> mMatchLeaderDict = new Dictionary<int, int>();
        /// <summary>
        /// Latest warning time the server sent for each match; every new notification for a match
        /// overwrites the old value.
        /// </summary>
        private Dictionary<int, int> mNotifySignUpTimeDict = new Dictionary<int, int>();
        public UnityAction<int> onPublishedLeagueCorpsListChanged;

        /// <summary>
        /// Published corps per league ID. The same List object is cleared and refilled on each
        /// refresh, so a caller holding the list sees the new contents.
        /// </summary>
        private Dictionary<int, List<CorpsInfo>> mPublishedLeagueCorpsDict = new Dictionary<int, List<CorpsInfo>>(); 

        #region Callback
        private UnityAction<int, byte> mMatchPlayerChangedCallback;
        private UnityAction<int> mMatchConfigInfoChangedCallback;
        /// <summary>
        /// Handlers are combined into one multicast delegate. Adding the same handler twice makes
        /// it run twice, and each remove takes off one copy.
        /// </summary>
        public event UnityAction<int, byte> onMatchPlayersChanged
        {
            add
            {
                mMatchPlayerChangedCallback = (UnityAction<int, byte>)Delegate.Combine(mMatchPlayerChangedCallback, value);
            }
            remove
            {
                if (mMatchPlayerChangedCallback != null)
                {
                    mMatchPlayerChangedCallback = (UnityAction<int, byte>)Delegate.Remove(mMatchPlayerChangedCallback, value);
                }
            }
        }

        #endregion

        #region override

        public int currentMatchID
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the internal dictionary itself rather than a copy, so changes made through it
        /// alter this cache.
        /// </summary>
        public IDictionary<int, LeagueMatchInfo> matchDic
        {
            get
            {
                return mMatchDic;
            }
        }



        /// <summary>
        /// Returns null when no info for the ID has been received yet.
        /// </summary>
        public LeagueMatchInfo GetMatchInfoByMatchID(int matchId)
        {
            if (mMatchDic.ContainsKey(matchId))
                return mMatchDic[matchId];
            return null;
        }

        /// <summary>
        /// Returns null for an unknown match; otherwise returns the array held by the cached info.
        /// </summary>
        public int[] GetMatchPlayersByMatchID(int matchId)
        {
            if (mMatchDic.ContainsKey(matchId))
                return mMatchDic[matchId].matchPlayers;
            return null;
        }


        /// <summary>
        /// Linear scan of the cached player array. It returns false both for an unknown match and
        /// for a match with no players.
        /// </summary>
        public bool IsJoinedMatchTeam(int matchId, int charId)
        {
            var players = GetMatchPlayersByMatchID(matchId);
            if (players != null)
            {
                for (int i = 0, max = players.Length; i < max; i++)
                {
                    if (players[i] == charId) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 0 stands for no recorded leader, and is also the value stored after a refused invite.
        /// </summary>
        public int GetMatchLeaderID(int matchId)
        {
            if (mMatchLeaderDict.ContainsKey(matchId))
                return mMatchLeaderDict[matchId];
            return 0;
        }

        /// <summary>
        /// 0 when no warning time has arrived for the match.
        /// </summary>
        public int GetWarnSignUpTime(int matchId)
        {
            if (mNotifySignUpTimeDict.ContainsKey(matchId))
                return mNotifySignUpTimeDict[matchId];
            return 0;
        }

        /// <summary>
        /// Returns null when nothing has been received for the league, which callers can tell apart
        /// from an empty list.
        /// </summary>
        public List<CorpsInfo> GetPublishedLeagueCorpsList(int leagueId)
        {
            if (mPublishedLeagueCorpsDict.ContainsKey(leagueId))
                return mPublishedLeagueCorpsDict[leagueId];
            return null;
        }
        #endregion

        #region Http Request


        /// <summary>
        /// A null list is ignored: the old contents stay and no event fires. An empty list clears
        /// the stored list and still raises the change event.
        /// </summary>
        internal void AddPublishedLeagueCorps(int leagueId, List<CorpsInfo> list)
        {
            if (list == null) return;
            if (mPublishedLeagueCorpsDict.ContainsKey(leagueId))
            {
                mPublishedLeagueCorpsDict[leagueId].Clear();
            }
            else
            {
                mPublishedLeagueCorpsDict.Add(leagueId, new List<CorpsInfo>());
            }
            mPublishedLeagueCorpsDict[leagueId].AddRange(list);
            RaisePublishedLeagueCorpsListChanged(leagueId);
        }

        /// <summary>
        /// 邀请或踢人
        /// </summary>
        public void SetMatchPlayer(int matchId, bool isInviteOrKick,int charId, int serverId)
        {
            if (isInviteOrKick)
            {
                int uselessValue = 0;//占位置
                // When inviting, the first packet names the local character from UserData and the
                // second names the invited character. Both packets carry flag 1, and the server ID
                // is narrowed to a short.
                TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_SetMatchPlayer, matchId, ((isInviteOrKick) ? (byte)1 : (byte)0), TSingleton<UserData>.GetInstance().charId, (short)TSingleton<UserData>.GetInstance().serverId, uselessValue);
                TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_SetMatchPlayer, matchId, ((isInviteOrKick) ? (byte)1 : (byte)0), charId, (short)serverId, uselessValue);
            }
            else
            {
                int uselessValue = 0;//占位置
                // A kick sends a single packet with flag 0 for the target character only.
                TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_SetMatchPlayer, matchId, ((isInviteOrKick) ? (byte)1 : (byte)0), charId, (short)serverId, uselessValue);
            }
        }

        public void RequestMatchPlayers(int matchId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_SearchMatchPlayerState, matchId);
        }


        //预约比赛
        public void RequesAppointMatch(int matchId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol(29, matchId);
        }

        //请求战团比赛具体匹配信息
        public void RequesCorpsMatchInfo(int matchId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_FindCorpsLeagueInfo, matchId);
        }

        //请求战盟联赛配置信息
        public void RequesLeagueConfigInfo()
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_GetLeagueConfigInfo, null);
        }

        /// <summary>
        /// Each received info goes through UpdateMatchInfoOfDic, so a list of N matches raises N
        /// match-info-changed callbacks. A null list does nothing.
        /// </summary>
        internal void OnServerNotifyLeagueConfigInfo(List<LeagueMatchInfo> list)
        {
            if (list != null)
            {
                for (int i = 0, max = list.Count; i < max; i++)
                {
                    UpdateMatchInfoOfDic(list[i]);
                }
            }
            
        }

        internal void OnServerNotifyMatchPlayers(int matchId, int[] matchPlayers, byte type)
        {
            // The info is looked up through the LeagueSystem singleton's match manager rather than
            // through this instance's dictionary directly.
            LeagueMatchInfo info = TSingleton<LeagueSystem>.GetInstance().matchMgr.GetMatchInfoByMatchID(matchId);
            if (info != null)
            {
                info.UpdateMatchPlayers(matchPlayers);
                // A null or empty player list leaves the previous leader in place. For example,
                // players {1001, 1002} make 1001 the leader.
                if (matchPlayers != null && matchPlayers.Length > 0)
                {
                    SetMatchLeader(matchId, matchPlayers[0]);
                }
                // Listeners are told about the change whenever the match is known, even when the
                // list was empty.
                OnNotifyMatchPlayerChanged(matchId, type);
            }
        }

        //战盟应邀对战
        public void DealInviteMatch(int matchId, bool isAgreeOrRefuse)
        {
            // The byte sent is 1 to agree and 0 to refuse.
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_DealMatchInvite, matchId, (byte)(isAgreeOrRefuse?1:0));
        }

        internal void OnServerNotifyDealInviteMatchResult(int result, int matchId, bool isAgreeOrRefuse)
        {
            // A result of 0 means success. Any other value is passed to ShowErrorMessage as an
            // error code and changes no state.
            if (result == 0)
            {
                MatchInviteParam param;
                param = new MatchInviteParam();
                param.matchID = matchId;
                param.isAgreeOrRefuse = isAgreeOrRefuse;
                if (!isAgreeOrRefuse)
                {
                    // A refusal resets the stored leader to 0.
                    SetMatchLeader(matchId, 0);
                }
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_NotifyDealInviteLeagueMatchResult, param);
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        //请求开始匹配战盟联赛
        public void RequestMatch(int matchId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_RequestMatch, matchId);
        }

        internal void OnServerNotifyRequestMatchResult(int result, int matchId)
        {
            // On success the cached match is marked Fighting at once, without waiting for the
            // matching-state broadcast. Unknown IDs are ignored.
            if (result == 0)
            {
                LeagueMatchInfo matchInfo = GetMatchInfoByMatchID(matchId);
                if (matchInfo != null)
                {
                    matchInfo.matchState = MatchState.Fighting;
                }
            }
            else
            {
                TSingleton<UILogicManager>.GetInstance().ShowErrorMessage(result);
            }
        }

        internal void OnServerBroadMatchingState(int state, int matchId)
        {
            LeagueMatchInfo matchInfo = GetMatchInfoByMatchID(matchId);
            if (matchInfo != null)
            {
                // State 1 maps to Fighting and 0 maps to Free; any other value leaves the cached
                // state unchanged.
                if (state == 1)
                {
                    matchInfo.matchState = MatchState.Fighting;
                }
                else if (state == 0)
                {
                    matchInfo.matchState = MatchState.Free;
                }
            }
        }

        internal void OnServerNotifyMatchOver(int reason, int matchId)
        {
            LeagueMatchInfo matchInfo = GetMatchInfoByMatchID(matchId);
            if (matchInfo != null)
            {
                // The cached match returns to Free; unknown IDs are ignored.
                matchInfo.matchState = MatchState.Free;
            }
        }

        public void RequestCaptainSignUpMatch(int matchID)
        {
            mTempRequestCaptainSignUpMatchID = matchID;
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_NotifyCaptainSignUpMatch, matchID);
        }

        /// <summary>
        /// Adds or overwrites the warning time that GetWarnSignUpTime reports.
        /// </summary>
        internal void OnServerNotifyWarnCaptainSignUpTime(int matchId, int time)
        {
            if (mNotifySignUpTimeDict.ContainsKey(matchId))
            {
                mNotifySignUpTimeDict[matchId] = time;
            }
            else
            {
                mNotifySignUpTimeDict.Add(matchId, time);
            }
            
        }

        public void RequestPublishLeagueCorps(int leagueId, int costType)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_PublishLeagueCorps, leagueId, costType);
        }

        public void RequestPublishedLeagueCorpsList(int leagueId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerCorpsProtocol((short)ECorpsSubProtocol.CorpsSubProtocol_PublishedLeagueCorpsList, leagueId);
        }

        internal void OnServerNotifyPublishedLeagueCorpsList(int leagueId, List<CorpsInfo> list)
        {
            AddPublishedLeagueCorps(leagueId, list);
        }

        #endregion

    #region API
        /// <summary>
        /// 联赛服返回联赛队伍信息
        /// </summary>
        internal void UpdateMatchInfoOfDic(LeagueMatchInfo matchInfo)
        {
            if (matchInfo != null)
            {
                // If the ID is already cached, the incoming object is discarded and the existing
                // one is kept. The change callback still fires for that ID.
                if (!mMatchDic.ContainsKey(matchInfo.matchID))
                {
                    mMatchDic.Add(matchInfo.matchID, matchInfo);
                }
                OnNotifyMatchInfoChanged(matchInfo.matchID);
            }
        }

        /// <summary>
        /// Adds or overwrites the leader for the match.
        /// </summary>
        internal void SetMatchLeader(int matchId, int charId)
        {
            if (!mMatchLeaderDict.ContainsKey(matchId))
            {
                mMatchLeaderDict.Add(matchId, charId);
            }
            else
            {
                mMatchLeaderDict[matchId] = charId;
            }
        }

        internal void OnNotifyMatchPlayerChanged(int matchId, byte type)
        {
            if (mMatchPlayerChangedCallback != null)
            {
                mMatchPlayerChangedCallback(matchId, type);
            }
        }

        public void RemoveMatchInfoChangedListener(UnityAction<int> callback)
        {
            if (mMatchConfigInfoChangedCallback != null)
            {
                mMatchConfigInfoChangedCallback = (UnityAction<int>)Delegate.Remove(mMatchConfigInfoChangedCallback, callback);
            }
        }

        public void AddMatchInfoChangedListener(UnityAction<int> callback)
        {
            // Behaves the same as Delegate.Combine, which also returns the callback when the
            // existing delegate is null.
            if (mMatchConfigInfoChangedCallback == null)
            {
                mMatchConfigInfoChangedCallback = callback;
            }
            else
            {
                mMatchConfigInfoChangedCallback = (UnityAction<int>)Delegate.Combine(mMatchConfigInfoChangedCallback, callback);
            }
        }

        private void OnNotifyMatchInfoChanged(int matchId)
        {
            if (mMatchConfigInfoChangedCallback != null)
            {
                mMatchConfigInfoChangedCallback(matchId);
            }
        }

        /// <summary>
        /// This is a public field rather than an event, so any caller can replace the whole handler
        /// chain by assigning to it.
        /// </summary>
        internal void RaisePublishedLeagueCorpsListChanged(int leagueId)
        {
            if (onPublishedLeagueCorpsListChanged != null)
            {
                onPublishedLeagueCorpsListChanged(leagueId);
            }

        }
        #endregion

        #region 配置表
        /// <summary>
        /// LeagueSystem.matchMgr calls this once, right after creating the manager.
        /// </summary>
        internal void InitData()
        {
            InitMatchData();
        }

        private void InitMatchData()
        {
            // Loads the table only while the list is null. The predicate accepts every row.
            if (mMatchDataList == null)
            {
                mMatchDataList = TSingleton<XmlDataManager>.GetInstance().GetDataListByFunc<LeagueMatchData>(XmlFileName.Match, (data) =>
                {
                    return true;
                });
            }
        }

        /// <summary>
        /// Linear search that returns the first row with the ID. It returns null when the table is
        /// not loaded or the ID is absent.
        /// </summary>
        public LeagueMatchData GetMatchData(int matchId)
        {
            if (mMatchDataList != null)
            {
                return mMatchDataList.Find(data =>
                {
                    return data.matchID == matchId;
                });
            }
            return null;
        }

        private List<LeagueMatchData> mMatchDataList;

        #endregion


        /// <summary>
        /// Setting mMatchDataList to null means GetMatchData returns null until InitData runs
        /// again. currentMatchID and onPublishedLeagueCorpsListChanged are left as they are.
        /// </summary>
        public void Dispose()
        {
            mMatchDic.Clear();
            mMatchPlayerChangedCallback = null;
            mMatchConfigInfoChangedCallback = null;
            mMatchDataList = null;
            mMatchLeaderDict.Clear();
            mNotifySignUpTimeDict.Clear();
            mPublishedLeagueCorpsDict.Clear();
        }

    }
}
