/*
 * Holds leaderboard lists per honor type and fetches them from the server in pages of
 * KING_UNIT_COUNT entries. RequestKingList records a start index, 0 for a fresh load or otherwise
 * the current list length, and sends the 1-based rank range. OnServerNotifyKingList reads that
 * stored index back to decide whether the reply replaces or extends the list. Entries are
 * de-duplicated by player ID, and subscribers are told after each non-empty reply.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.HonorSystem {
    public class KingHonorMgr: System.IDisposable {
        private const int KING_UNIT_COUNT = 20;
        public event UnityEngine.Events.UnityAction<HonorTypeDefine> onKingListChanged {
            add {
                mOnKingListChangedCallback = (UnityEngine.Events.UnityAction<HonorTypeDefine >)Delegate.Combine(mOnKingListChangedCallback, value);
            }
            remove {
                if(mOnKingListChangedCallback != null) {
                    mOnKingListChangedCallback = (UnityEngine.Events.UnityAction<HonorTypeDefine >)Delegate.Remove(mOnKingListChangedCallback, value);
                }
            }
        }

        public List<PlayerHonorInfo> GetKingList(HonorTypeDefine type) {
            if(!mKingDict.ContainsKey(type)) {
                mKingDict.Add(type, new List<PlayerHonorInfo>());
            }
            return mKingDict[type];
        }

        /// <summary>
        /// Unlike GetKingList, this does not create the type's list; it returns null when there is
        /// no list or no entry with that ID.
        /// </summary>
        public PlayerHonorInfo GetKingInfo(HonorTypeDefine type, int charId) {
            if(mKingDict != null && mKingDict.ContainsKey(type)) {
                return mKingDict[type].Find(find =>
                {
                    return find.PlayerID == charId;
                });
            }
            return null;
        }

        private void OnNotifyKingListChanged(HonorTypeDefine type) {
            if(mOnKingListChangedCallback != null) {
                Delegate[] delegates = mOnKingListChangedCallback.GetInvocationList();
                for(int i = 0, imax = delegates.Length; i < imax; i++) {
                    (delegates[i] as UnityEngine.Events.UnityAction<HonorTypeDefine >).Invoke(type);
                }
            }
        }

        /// <summary>
        /// Example: with 20 entries held and bFresh false, the stored index becomes 20 and ranks 21
        /// to 40 are requested. With bFresh true, ranks 1 to 20 are requested. The type is sent as
        /// a byte.
        /// </summary>
        public void RequestKingList(HonorTypeDefine type, bool bFresh) {
            SetKingIndex(type, bFresh);
            int beginIndex = GetKingIndex(type);
            int endIndex = beginIndex + KING_UNIT_COUNT;
            TSingleton<NetManager>.GetInstance().SendToHonorProtcol((short)EHonorSubProtcol.HonorSubProtcol_GetKingRank, new object[] { (byte)type,(beginIndex + 1), endIndex});
        }

        /// <summary>
        /// Null or empty replies change nothing and raise no event. A reply counts as fresh when
        /// the index stored by the latest request is 0. That also covers a non-fresh request made
        /// while the list was still empty.
        /// </summary>
        internal void OnServerNotifyKingList(HonorTypeDefine type, List<PlayerHonorInfo> list) {
            if(list == null || list.Count == 0) {
                return;
            }
            bool bFresh = GetKingIndex(type) == 0;
            UpdateKingList(type, bFresh, list);
        }

        /// <summary>
        /// Stores the list length rather than the highest rank, so the next page starts right after
        /// the entries kept after de-duplication.
        /// </summary>
        private void SetKingIndex(HonorTypeDefine type, bool bFresh) {
            if(this.mKingIndexDict != null) {
                if(!mKingIndexDict.ContainsKey(type)) {
                    mKingIndexDict.Add(type, 0);
                }
                if(bFresh) {
                    mKingIndexDict[type] = 0;
                } else {
                    List<PlayerHonorInfo> list = GetKingList(type);
                    if(list != null) {
                        mKingIndexDict[type] = list.Count;
                    }
                }
            }
        }

        /// <summary>
        /// Types never requested read as 0, meaning fresh.
        /// </summary>
        private int GetKingIndex(HonorTypeDefine type) {
            if(this.mKingIndexDict != null && mKingIndexDict.ContainsKey(type)) {
                return mKingIndexDict[type];
            }
            return 0;
        }

        /// <summary>
        /// A fresh reply clears the list first. Each entry is then appended unless it is null or
        /// its PlayerID is already present, so a repeated page adds nothing. The event fires even
        /// when every entry was skipped.
        /// </summary>
        private void UpdateKingList(HonorTypeDefine type, bool bFresh, List<PlayerHonorInfo> list) {
            if(list == null || list.Count <= 0) {
                return;
            }
            if(mKingDict.ContainsKey(type)) {
                if(bFresh) {
                    mKingDict[type].Clear();
                }
            } else
                mKingDict.Add(type, new List<PlayerHonorInfo>());
            for(int i = 0, imax = list.Count; i < imax; i++) {
                PlayerHonorInfo info = list[i];
                if(info == null || mKingDict[type].Exists(data =>{
                    return data.PlayerID == info.PlayerID;
                })) {
                    continue;
                }
                mKingDict[type].Add(info);
            }
            OnNotifyKingListChanged(type);
        }

        /// <summary>
        /// Clears lists, page indexes and subscribers, so the next request for any type is handled
        /// as fresh.
        /// </summary>
        public void Dispose() {
            mKingDict.Clear();
            mKingIndexDict.Clear();
            mOnKingListChangedCallback = null;
        }

        private UnityEngine.Events.UnityAction<HonorTypeDefine > mOnKingListChangedCallback;
        private Dictionary<HonorTypeDefine, List<PlayerHonorInfo>> mKingDict = new Dictionary<HonorTypeDefine, List<PlayerHonorInfo>>();
        private Dictionary<HonorTypeDefine, int> mKingIndexDict = new Dictionary<HonorTypeDefine, int>();
    }
}
