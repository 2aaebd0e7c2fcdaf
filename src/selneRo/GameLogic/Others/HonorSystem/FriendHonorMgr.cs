/*
 * Keeps one list of honor entries per honor type for the player's friends and the local player,
 * and raises onListChanged when a list gains entries or is rebuilt. CreateFriendHonor rebuilds a
 * list from the friend system. The two local-player methods add or refresh that player's entry,
 * and server pushes merge entries by player ID. Refreshing an existing entry in place raises no
 * list event, so listeners depend on each entry's own change callbacks for field updates.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.HonorSystem {
    public class FriendHonorMgr: System.IDisposable {
        /// <summary>
        /// Combining with a null delegate yields the added handler, so the first subscription needs
        /// no special case.
        /// </summary>
        public event UnityEngine.Events.UnityAction<HonorTypeDefine> onListChanged {
            add {
                mOnFriendHonorListChangedCallback = (UnityEngine.Events.UnityAction<HonorTypeDefine>)Delegate.Combine (mOnFriendHonorListChangedCallback, value);
            }
            remove {
                if (mOnFriendHonorListChangedCallback != null) {
                    mOnFriendHonorListChangedCallback = (UnityEngine.Events.UnityAction<HonorTypeDefine>)Delegate.Remove (mOnFriendHonorListChangedCallback, value);
                }
            }
        }

        /// <summary>
        /// Creates and stores an empty list on the first request, so callers never get null and
        /// always share the same live list.
        /// </summary>
        public List<PlayerHonorInfo> GetFriendHonorList(HonorTypeDefine type) {
            if(!mFriendDict.ContainsKey(type)) {
                mFriendDict.Add(type, new List<PlayerHonorInfo>());
            }
            return mFriendDict[type];
        }

        /// <summary>
        /// A linear search by PlayerID returns the first match or null. Going through
        /// GetFriendHonorList also registers an empty list for the type.
        /// </summary>
        public PlayerHonorInfo GetFriendHonorInfo(HonorTypeDefine type, int charId) {
            List<PlayerHonorInfo> list = GetFriendHonorList(type);
            if (list != null) {
                return list.Find(data =>
                {
                    return data.PlayerID == charId;
                });
            }
            return null;
        }

        /// <summary>
        /// Handlers run from a snapshot of the invocation list, in subscription order.
        /// </summary>
        private void OnNotifyFriendHonorListChanged(HonorTypeDefine type) {
            if(mOnFriendHonorListChangedCallback != null) {
                Delegate[] delegates = mOnFriendHonorListChangedCallback.GetInvocationList();
                for (int i = 0, imax = delegates.Length; i < imax; i++) {
                    (delegates[i] as UnityEngine.Events.UnityAction<HonorTypeDefine>).Invoke(type);
                }
            }
        }

        /// <summary>
        /// Skips a null batch and null entries, and raises no list event even when entries are
        /// added.
        /// </summary>
        internal void OnServerNotifyUpdateHonorInfo(HonorTypeDefine type, List<PlayerHonorInfo> list) {
            if(list == null) {
                return;
            }
            for (int i = 0, imax = list.Count; i < imax; i++) {
                PlayerHonorInfo info = list[i];
                if(info != null) {
                    UpdateFriendHonorInfo(type, info);
                }
            }
        }

        public void InitMyHonorInfo(HonorTypeDefine type) {
            List<PlayerHonorInfo> list = GetFriendHonorList(type);
            // If the local player has no entry, a new one filled from UserData is appended and the
            // list event fires. Otherwise the existing entry is refreshed in place with no list
            // event.
            PlayerHonorInfo me = GetFriendHonorInfo(type, TSingleton<UserData>.GetInstance().charId);
            if (me == null) {
                // 新建
                PlayerHonorInfo info = new PlayerHonorInfo();
                info.CopyFromUserData(type);
                if (list != null) {
                    list.Add(info);
                    OnNotifyFriendHonorListChanged(type);
                }
            } else {
                me.CopyFromUserData(type);
            }
        }
        public void UpdateMyHonorFromeCharBattleInfo(HonorTypeDefine type) {
            List<PlayerHonorInfo> list = GetFriendHonorList(type);
            // Same flow as InitMyHonorInfo, but it also fills wins, losses and PVP counts from the
            // character battle information.
            PlayerHonorInfo me = GetFriendHonorInfo(type, TSingleton<UserData>.GetInstance().charId);
            if(me == null) {
                // 新建
                PlayerHonorInfo info = new PlayerHonorInfo();
                info.UpdateFromUserData(TSingleton<CharactorInfoSystem.CharInfoSystem>.GetInstance().CharBattleInformation, type);
                if(list != null) {
                    list.Add(info);
                    OnNotifyFriendHonorListChanged(type);
                }
            } else {
                me.UpdateFromUserData(TSingleton<CharactorInfoSystem.CharInfoSystem>.GetInstance().CharBattleInformation, type);
            }
        }

        /// <summary>
        /// The local entry is fetched before Clear so it survives and ends up first. Each friend
        /// then gets a new entry, and one event fires at the end, so entry objects from an earlier
        /// rebuild are no longer in the list.
        /// </summary>
        public void CreateFriendHonor(HonorTypeDefine type) {
            List<FriendData> friends = FriendSystem.Instance.FriendList;
            if(!mFriendDict.ContainsKey(type)) {
                mFriendDict.Add(type, new List<PlayerHonorInfo>());
            }
            {
                List<PlayerHonorInfo> list = GetFriendHonorList(type);
                if(list != null) {
                    PlayerHonorInfo me = GetFriendHonorInfo(type, TSingleton<UserData>.GetInstance().charId);
                    if(list != null) {
                        list.Clear();
                    }
                    if(me != null) {
                        list.Add(me);
                    }
                }
            }

            for (int i = 0, imax = friends.Count; i < imax; i++) {
                PlayerHonorInfo info = new PlayerHonorInfo();
                info.CopyFromFriendData(friends[i], type);
                List<PlayerHonorInfo> list = GetFriendHonorList(type);
                list.Add(info);
            }
            OnNotifyFriendHonorListChanged(type);
        }

        /// <summary>
        /// Only refreshes an existing entry; a friend without one is not added.
        /// </summary>
        public void UpdateHonorInfoFromFriendData(HonorTypeDefine type, FriendData friend) {
            if(friend == null) {
                return;
            }
            PlayerHonorInfo info = GetFriendHonorInfo(type, friend.CharID);
            if(info != null) {
                info.CopyFromFriendData(friend, type);
            }
        }

        /// <summary>
        /// For a known player ID, the old object is replaced at the same index rather than copied
        /// into, so callbacks registered on the old object stop seeing that player. Indexing
        /// mFriendDict[type] cannot fail because GetFriendHonorInfo has already created the key.
        /// </summary>
        private void UpdateFriendHonorInfo(HonorTypeDefine type, PlayerHonorInfo info) {
            if(info != null) {
                PlayerHonorInfo exist = GetFriendHonorInfo(type, info.PlayerID);
                if(exist == null) {
                    mFriendDict[type].Add(info);
                } else {
                    // 数据无区别，使用赋值操作
                    List<PlayerHonorInfo> list = mFriendDict[type];
                    list[list.IndexOf(exist)] = info;
                }
            }
        }

        /// <summary>
        /// Drops every list and every subscriber; the entries themselves are not disposed.
        /// </summary>
        public void Dispose() {
            mFriendDict.Clear();
            mOnFriendHonorListChangedCallback = null;
        }

        private UnityEngine.Events.UnityAction<HonorTypeDefine > mOnFriendHonorListChangedCallback;
        private Dictionary<HonorTypeDefine, List<PlayerHonorInfo>> mFriendDict = new Dictionary<HonorTypeDefine, List<PlayerHonorInfo>>();
    }
}
