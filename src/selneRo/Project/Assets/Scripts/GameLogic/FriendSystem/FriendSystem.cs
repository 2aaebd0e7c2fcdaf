/*
 * Holds the player's social data in one instance, created on first use: friends, incoming
 * applications, the last search result and friends with a delete not yet confirmed. Request
 * methods send social protocol commands through NetManager. The internal methods apply server data
 * by replacing or patching these lists, matching entries by CharID alone. After a change they
 * raise a UI event or call the information callback so screens can redraw. Dispose empties the
 * state but keeps the instance and its delete listener, so the same object serves the next
 * session.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.Project.Assets.Scripts.GameLogic.FriendSystem
{
    /// <summary>
    /// The friend list, the incoming applications and the last search result, as the social server
    /// sends them. Screens read the lists, listen to the UI events raised here and get each changed
    /// friend through the information callback.
    /// </summary>
    public class FriendSystem : IDisposable
    {
        /// <summary>
        /// A player as the social requests name him: character id and home server.
        /// </summary>
        public struct PlayerID
        {
            /// <summary>
            /// CharID is the only field any lookup here compares; ServerID is carried but never
            /// used for matching.
            /// </summary>
            public int CharID;
            public int ServerID;

            public PlayerID(int charId, int serverId)
            {
                CharID = charId;
                ServerID = serverId;
            }
        }

        /// <summary>
        /// What one friend state update changes; the value sent with it is the new value.
        /// </summary>
        public enum FriendStateUpdateType
        {
            /// <summary>
            /// A type outside these six changes nothing in NotifyFriendStateChanged, but the
            /// information callback still fires.
            /// </summary>
            Level = 1,
            CharIcon = 2,
            HonorValue = 3,
            HeadFrame = 4,
            CountryID = 5,
            Status = 6,
        }

        /// <summary>
        /// Set on the first read of Instance and never cleared, not even by Dispose.
        /// </summary>
        private static FriendSystem _instance;
        public static FriendSystem Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new FriendSystem();
                }
                return _instance;
            }
        }

        /// <summary>
        /// AddFriend keeps one entry per CharID, but UpdateFriendList copies the given list as it
        /// is.
        /// </summary>
        private List<FriendData> m_listFriend = new List<FriendData>();
        /// <summary>
        /// AddNewApplyData skips any CharID already here, so each applicant appears once.
        /// </summary>
        private List<FriendData> m_listApply = new List<FriendData>();
        private List<FriendData> m_listSearch = new List<FriendData>();
        /// <summary>
        /// Friends this player asked to delete and the server has not yet confirmed.
        /// </summary>
        private List<int> m_listPreDelete = new List<int>();
        /// <summary>
        /// Reset to the list's count after every add or remove of applications, and to 0 by
        /// Dispose.
        /// </summary>
        private TSimpleNotifier<int> m_iApplyCount = new TSimpleNotifier<int>(0);
        /// <summary>
        /// Multicast delegate that is null while nobody listens; _NotifyFriendInformation checks
        /// for that.
        /// </summary>
        private UnityAction<FriendData> m_acFriendInformationCallBack;

        /// <summary>
        /// How many times the friend limit has been extended.
        /// </summary>
        public int expendFriendTime;

        /// <summary>
        /// The listener is added here and never removed, so it lives as long as the instance.
        /// </summary>
        public FriendSystem()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_RequestDeleteFriend, _OnRequestDeleteFriend);
        }

        /// <summary>
        /// These properties return the live lists, not copies, so a caller that edits them changes
        /// this state directly.
        /// </summary>
        public List<FriendData> FriendList
        {
            get { return m_listFriend; }
        }

        public List<FriendData> ApplyList
        {
            get { return m_listApply; }
        }

        public List<FriendData> SearchList
        {
            get { return m_listSearch; }
        }

        public List<int> PreDeleteList
        {
            get { return m_listPreDelete; }
        }

        /// <summary>
        /// Number of applications waiting for an answer; it drives the red dot of the social tab.
        /// </summary>
        public TSimpleNotifier<int> ApplyCount
        {
            get { return m_iApplyCount; }
        }

        /// <summary>
        /// Linear search by CharID that returns null when the friend is not held; every notify
        /// method treats null as "ignore".
        /// </summary>
        public FriendData GetFriendData(int charId)
        {
            return m_listFriend.Find(friend => friend.CharID == charId);
        }

        /// <summary>
        /// Callbacks combine with +=, so several screens can listen at once; removing one that was
        /// never added leaves the delegate unchanged.
        /// </summary>
        public void AddFriendInformationCallBack(UnityAction<FriendData> callback)
        {
            m_acFriendInformationCallBack += callback;
        }

        public void RemoveFriendInformationCallBack(UnityAction<FriendData> callback)
        {
            m_acFriendInformationCallBack -= callback;
        }

        #region request
        /// <summary>
        /// Asks the social server for the whole friend list; UpdateFriendList receives it.
        /// </summary>
        public void RequestNewFriendDataList()
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol(SocketSocialCmd.SOCIAL_POST_FRIEND_LIST);
        }

        /// <summary>
        /// Used when a state arrives for a friend not held here: the list is fetched again.
        /// </summary>
        public void RefreshFriendList()
        {
            RequestNewFriendDataList();
        }

        public void RequestFriendSpecificInfo(int charId, int serverId)
        {
            // serverId is cast to short for the packet, so it must fit in 16 bits to arrive
            // unchanged.
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol((short)ESocialSubProtcol.SOCIAL_SUB_NOTIFY_FRIEND_SPEC, charId, (short)serverId);
        }

        /// <summary>
        /// The UI event must carry a boxed PlayerID, or the cast throws. A repeated request for the
        /// same friend still leaves one entry, and RemoveFriend clears it.
        /// </summary>
        private void _OnRequestDeleteFriend(object param)
        {
            PlayerID id = (PlayerID)param;
            if (!m_listPreDelete.Contains(id.CharID))
            {
                m_listPreDelete.Add(id.CharID);
            }
        }
        #endregion

        #region server notify
        /// <summary>
        /// Replaces the whole list, and a null list leaves it empty. No UI event is raised, and the
        /// replaced entries are not disposed.
        /// </summary>
        internal void UpdateFriendList(List<FriendData> list)
        {
            m_listFriend.Clear();
            if (list != null)
            {
                m_listFriend.AddRange(list);
            }
        }

        /// <summary>
        /// Upsert by CharID: a held friend is replaced at the same index, and a new one is
        /// appended. The list-updated event fires in both cases.
        /// </summary>
        internal void AddFriend(FriendData data)
        {
            if (data == null)
            {
                return;
            }
            int index = m_listFriend.FindIndex(friend => friend.CharID == data.CharID);
            if (index >= 0)
            {
                m_listFriend[index] = data;
            }
            else
            {
                m_listFriend.Add(data);
            }
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyFriendListUpdated, null);
        }

        internal void RemoveFriend(int charId)
        {
            // The pending delete is cleared first, so it ends even when the friend is no longer in
            // the list.
            m_listPreDelete.Remove(charId);
            FriendData friend = GetFriendData(charId);
            if (friend == null)
            {
                return;
            }
            m_listFriend.Remove(friend);
            // Disposed only after leaving the list, so no lookup can return a disposed entry.
            friend.Dispose();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyDeleteFriend, charId);
        }

        /// <summary>
        /// Applications already held are kept; new ones are appended.
        /// </summary>
        internal void AddNewApplyData(List<FriendData> list)
        {
            // Example: held A(1), B(2) and incoming B(2), C(3) give A, the old B, then C, and a
            // count of 3. The count and the event update even for a null list.
            if (list != null)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    FriendData data = list[i];
                    if (!m_listApply.Exists(apply => apply.CharID == data.CharID))
                    {
                        m_listApply.Add(data);
                    }
                }
            }
            m_iApplyCount.Value = m_listApply.Count;
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyApplyListUpdated, null);
        }

        internal void RemoveApply(int charId)
        {
            // RemoveAll returns the number removed; when charId is not held, the count is
            // unchanged and no event is raised.
            if (m_listApply.RemoveAll(apply => apply.CharID == charId) > 0)
            {
                m_iApplyCount.Value = m_listApply.Count;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRemoveApply, charId);
                // the screens that list the requests redraw on the list's update
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyApplyListUpdated, null);
            }
        }

        internal void UpdateSearchList(List<FriendData> list)
        {
            // The search-updated event fires even when list is null and the result is now empty.
            m_listSearch.Clear();
            if (list != null)
            {
                m_listSearch.AddRange(list);
            }
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifySearchListUpdated, null);
        }

        /// <summary>
        /// Raises no event, so open screens keep showing the old results until they redraw.
        /// </summary>
        internal void ClearSearchList()
        {
            m_listSearch.Clear();
        }

        internal void OnServerNotifyFriendState(int charId, FriendStatus status)
        {
            // A state for a friend not in the list is dropped here without a fetch.
            FriendData friend = GetFriendData(charId);
            if (friend == null)
            {
                return;
            }
            friend.CurrentStatus = status;
            _NotifyFriendInformation(friend);
        }

        internal void NotifyFriendStateChanged(int charId, FriendStateUpdateType type, int value)
        {
            FriendData friend = GetFriendData(charId);
            if (friend == null)
            {
                return;
            }
            switch (type)
            {
                case FriendStateUpdateType.Level:
                    friend.Level = value;
                    break;
                case FriendStateUpdateType.CharIcon:
                    friend.CharIcon = value;
                    break;
                case FriendStateUpdateType.HonorValue:
                    friend.HonorValue = value;
                    break;
                case FriendStateUpdateType.HeadFrame:
                    friend.HeadFrame = value;
                    break;
                case FriendStateUpdateType.CountryID:
                    friend.CountryID = value;
                    break;
                case FriendStateUpdateType.Status:
                    // The int is cast to FriendStatus without a range check, so any value is
                    // stored as is.
                    friend.CurrentStatus = (FriendStatus)value;
                    break;
            }
            _NotifyFriendInformation(friend);
        }

        /// <summary>
        /// Copies the detail record (state, icon, name, honor and the battle statistics) into the
        /// friend held here.
        /// </summary>
        internal void NotifyFriendSpecificInfo(FriendData data)
        {
            // Only the listed fields are copied; level, head frame, country and the FaceBook
            // fields keep their old values.
            if (data == null)
            {
                return;
            }
            FriendData friend = GetFriendData(data.CharID);
            if (friend == null)
            {
                return;
            }
            friend.CurrentStatus = data.CurrentStatus;
            friend.CharIcon = data.CharIcon;
            friend.FriendName = data.FriendName;
            friend.BelongServer = data.BelongServer;
            friend.HonorValue = data.HonorValue;
            friend.WinTimes = data.WinTimes;
            friend.TotalTimes = data.TotalTimes;
            friend.Rank = data.Rank;
            friend.ladderValue = data.ladderValue;
            friend.ladderWinTime = data.ladderWinTime;
            friend.ladderTotalTime = data.ladderTotalTime;
            friend.ladderRank = data.ladderRank;
            _NotifyFriendInformation(friend);
        }

        /// <summary>
        /// serverId is not used; the friend is matched on charId alone.
        /// </summary>
        internal void NotifyFriendNameChanged(int charId, int serverId, string name, string faceBookName, string faceBookIcon)
        {
            FriendData friend = GetFriendData(charId);
            if (friend == null)
            {
                return;
            }
            friend.FriendName = name;
            friend.FaceBookName = faceBookName;
            friend.FaceBookIcon = faceBookIcon;
            _NotifyFriendInformation(friend);
        }

        /// <summary>
        /// Marks held friends by setting IsChecked to 1 and skips ids not in the list. No event or
        /// callback fires.
        /// </summary>
        internal void _OnServerNotifyCheckedFriends(List<int> listFriendId)
        {
            if (listFriendId == null)
            {
                return;
            }
            for (int i = 0; i < listFriendId.Count; i++)
            {
                FriendData friend = GetFriendData(listFriendId[i]);
                if (friend != null)
                {
                    friend.IsChecked = 1;
                }
            }
        }
        #endregion

        private void _NotifyFriendInformation(FriendData friend)
        {
            // Guards the call when no callback is registered.
            if (m_acFriendInformationCallBack != null)
            {
                m_acFriendInformationCallBack(friend);
            }
        }

        /// <summary>
        /// Empties everything at logout; the instance stays and fills again after the next login.
        /// </summary>
        public void Dispose()
        {
            // Friend entries are disposed before the lists are cleared; applications and search
            // results are only cleared, not disposed.
            for (int i = 0; i < m_listFriend.Count; i++)
            {
                m_listFriend[i].Dispose();
            }
            m_listFriend.Clear();
            m_listApply.Clear();
            m_listSearch.Clear();
            m_listPreDelete.Clear();
            // Sets the notifier's Value to 0 so the application count matches the now empty list;
            // callbacks and the delete listener stay registered.
            m_iApplyCount.Value = 0;
            expendFriendTime = 0;
        }
    }
}
