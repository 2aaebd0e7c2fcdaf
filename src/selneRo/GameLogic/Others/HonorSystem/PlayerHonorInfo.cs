/*
 * Models one player's honor record for a given honor type, together with the battle statistics
 * attached to it. PlayerHonorInfo is filled from one of three sources: a friend record, the local
 * user data alone, or the local user data plus the character battle information. Each source
 * branches on honor type and derives the level from the score through PlayerHonorDataManager.
 * Score, level, rank, win and loss setters raise a change callback only when the value actually
 * changes, while identity fields and the HonorStatics counters change silently. Each
 * PlayerHonorInfo owns its HonorStatics objects and disposes them with itself.
 */
using System;
using System.Collections.Generic;
using selneRo.DataManager.HonorData;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using xGameUtility;

namespace selneRo.GameLogic.Others.HonorSystem {
    /// <summary>
    /// Counters have internal setters, so only this assembly writes them, and none of them notify
    /// anyone when changed.
    /// </summary>
    public class HonorStatics: System.IDisposable {
        public int PVPTimes {
            get {
                return m_iPVPTimes;
            }
            internal set {
                m_iPVPTimes = value;
            }
        }

        public int PVPWinTimes {
            get {
                return m_iPVPWinTimes;
            }
            internal set {
                m_iPVPWinTimes = value;
            }
        }

        public int KillHeroTimes {
            get {
                return m_iKillHeroTimes;
            }
            internal set {
                m_iKillHeroTimes = value;
            }
        }

        public int DieTimes {
            get {
                return m_iDieTimes;
            }
            internal set {
                m_iDieTimes = value;
            }
        }

        public int KillSoldierTimes {
            get {
                return m_iKillSoldierTimes;
            }
            internal set {
                m_iKillSoldierTimes = value;
            }
        }

        public int DestroyTowerTimes {
            get {
                return m_iDestroyTowerTimes;
            }
            internal set {
                m_iDestroyTowerTimes = value;
            }
        }

        public int DestroyBaseTimes {
            get {
                return m_iDestroyBaseTimes;
            }
            internal set {
                m_iDestroyBaseTimes = value;
            }
        }

        public int BattleGold {
            get {
                return m_iBattleGold;
            }
            internal set {
                m_iBattleGold = value;
            }
        }

        public int MaxKillHeroTimes {
            get {
                return m_iMaxKillHeroTimes;
            }
            internal set {
                m_iMaxKillHeroTimes = value;
            }
        }

        /// <summary>
        /// The setter can swap in another list object; Dispose clears whichever list is current at
        /// that time.
        /// </summary>
        public List<int> ExtraList {
            get {
                return m_ExtraList;
            }
            internal set {
                m_ExtraList = value;
            }
        }

        /// <summary>
        /// Only empties ExtraList; the counters keep their values.
        /// </summary>
        public void Dispose() {
            m_ExtraList.Clear();
        }

        public void Print() { }

        private int m_iPVPTimes, m_iPVPWinTimes,
                    m_iKillHeroTimes, m_iDieTimes, m_iKillSoldierTimes,
                    m_iDestroyTowerTimes, m_iDestroyBaseTimes, m_iBattleGold, m_iMaxKillHeroTimes;

        internal List<int> m_ExtraList = new List<int>();
    }

    /// <summary>
    /// The same type serves friend entries, the local player's entry and leaderboard rows, and the
    /// managers identify each instance by PlayerID.
    /// </summary>
    public class PlayerHonorInfo: System.IDisposable {
        public int PlayerID {
            get {
                return m_iPlayerID;
            }
            internal set {
                m_iPlayerID = value;
            }
        }

        public int ServerID {
            get {
                return m_iServerID;
            }
            internal set {
                m_iServerID = value;
            }
        }

        /// <summary>
        /// As with the other notifying setters, assigning the current value does nothing, and a
        /// change passes the new value to the callback.
        /// </summary>
        public int HonorLevel {
            get {
                return m_iHonorLevel;
            }
            internal set {
                if(m_iHonorLevel != value) {
                    m_iHonorLevel = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_Level, value);
                }
            }
        }

        public int WinTimes {
            get {
                return m_iWinTimes;
            }
            internal set {
                if(m_iWinTimes != value) {
                    m_iWinTimes = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_WinTimes, value);
                }
            }
        }

        public int LoseTimes {
            get {
                return m_iLoseTimes;
            }
            internal set {
                if(m_iLoseTimes != value) {
                    m_iLoseTimes = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_LoseTimes, value);
                }
            }
        }

        public int Honor {
            get {
                return m_iHonor;
            }
            internal set {
                if(m_iHonor != value) {
                    m_iHonor = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_Honor, value);
                }
            }
        }

        public int HonorRank {
            get {
                return m_iHonorRank;
            }
            internal set {
                if(m_iHonorRank != value) {
                    m_iHonorRank = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_Rank, value);
                }
            }
        }

        /// <summary>
        /// A plain auto-property with a public setter and no notification, unlike the score fields
        /// around it.
        /// </summary>
        public int SortRank { get; set; }

        public string PlayerName {
            get {
                return m_strPlayerName;
            }
            internal set {
                m_strPlayerName = value;
            }
        }

        public int RankFrameID { get; internal set; }

        public int CountryID { get; internal set; }

        public int HeadFrameID { get; internal set; }

        public int IconID { get; internal set; }

        /// <summary>
        /// Looked up again on every access from the current HonorLevel, so it follows level changes
        /// without caching.
        /// </summary>
        public PlayerHonorData HonorData {
            get {
                return TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelData(HonorLevel);
            }
        }

        //神级信息
        //根据得分来确定数据
        public PlayerHonorData GodData {
            get {
                return TSingleton<PlayerHonorDataManager>.GetInstance().GetGodDataByValue(Honor);
            }
        }

        public int HonorRandChangedValue {
            get {
                return m_iHonorRankChangeValue;
            }
            internal set {
                if(m_iHonorRankChangeValue != value) {
                    m_iHonorRankChangeValue = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_RankChangeValue, value);
                }
            }
        }

        /// <summary>
        /// Only replacing the whole object notifies, and it passes the player ID instead of a
        /// value. Writes to the counters of the current object, as the fill methods make, notify
        /// nothing.
        /// </summary>
        public HonorStatics RoleStatics {
            get {
                return m_Statics;
            }
            internal set {
                if(m_Statics != value) {
                    m_Statics = value;
                    _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_HeroStatics, m_iPlayerID);
                }
            }
        }

        /// <summary>
        /// Identity fields are copied for every type, but score fields only for LOL, God and
        /// Ladder; any other type, such as Ladder_5v5, leaves score, level, rank and counts
        /// untouched. Losses are total minus wins: 30 games with 18 wins gives 12 losses.
        /// HonorLevel is assigned before Honor, so a level listener still reads the previous score.
        /// A null friendData throws, since it is dereferenced at once.
        /// </summary>
        public void CopyFromFriendData(FriendData friendData, HonorTypeDefine type) {
            // copy
            PlayerID = friendData.CharID;
            ServerID = friendData.BelongServerID;
            PlayerName = friendData.FriendName;
            RankFrameID = friendData.RankFrame;
            IconID = friendData.CharIcon;
            HeadFrameID = friendData.HeadFrame;
            CountryID = friendData.CountryID;
            if(type == HonorTypeDefine.LOL) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(friendData.HonorValue);
                WinTimes = friendData.WinTimes;
                LoseTimes = friendData.TotalTimes - friendData.WinTimes;
                Honor = friendData.HonorValue;
                RoleStatics.PVPTimes = friendData.TotalTimes;
                RoleStatics.PVPWinTimes = friendData.WinTimes;
                HonorRank = friendData.Rank;
            } else if(type == HonorTypeDefine.God) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodLevelByValue(friendData.GodValue);
                WinTimes = friendData.GodWinTime;
                LoseTimes = friendData.GodTotalTime - friendData.GodWinTime;
                Honor = friendData.GodValue;
                RoleStatics.PVPTimes = friendData.GodTotalTime;
                RoleStatics.PVPWinTimes = friendData.GodWinTime;
                // This is the only fill path that sets HonorRank; the two user-data paths leave it
                // unchanged.
                HonorRank = friendData.GodRank;
            } else if(type == HonorTypeDefine.Ladder) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLadderLevelByValue(friendData.ladderValue);
                WinTimes = friendData.ladderWinTime;
                LoseTimes = friendData.ladderTotalTime - friendData.ladderWinTime;
                Honor = friendData.ladderValue;
                RoleStatics.PVPTimes = friendData.ladderTotalTime;
                RoleStatics.PVPWinTimes = friendData.ladderWinTime;
                HonorRank = friendData.ladderRank;
            }
        }

        /// <summary>
        /// A null battle-info argument returns before any field is touched. Identity always comes
        /// from UserData. For LOL, God and Ladder the counts come from the battle info, while
        /// Ladder_5v5 takes counts and score from UserData and uses the battle info only for the
        /// null check.
        /// </summary>
        public void UpdateFromUserData(CharactorInfoSystem.CharBattleInfo charBattleInfo, HonorTypeDefine type) {
            if(charBattleInfo == null) {
                return;
            }
            PlayerID = TSingleton<UserData>.GetInstance().charId;
            ServerID = TSingleton<UserData>.GetInstance().serverId;
            PlayerName = TSingleton<UserData>.GetInstance().charName;
            RankFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value;
            IconID = TSingleton<UserData>.GetInstance().charHead;
            HeadFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            CountryID = TSingleton<UserData>.GetInstance().charCountry;
            if(type == HonorTypeDefine.LOL) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(TSingleton<UserData>.GetInstance().charHonorValue);
                WinTimes = charBattleInfo.WinTimes;
                // WinTimes was just set from charBattleInfo.WinTimes, so this is the battle info's
                // total minus its wins.
                LoseTimes = charBattleInfo.TotalTimes - WinTimes;
                Honor = TSingleton<UserData>.GetInstance().charHonorValue;
                RoleStatics.PVPTimes = charBattleInfo.TotalTimes;
                RoleStatics.PVPWinTimes = charBattleInfo.WinTimes;
            } else if(type == HonorTypeDefine.God) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodLevelByValue(TSingleton<UserData>.GetInstance().charGodValue);
                WinTimes = charBattleInfo.GodWinTime;
                LoseTimes = charBattleInfo.GodTotalTime - charBattleInfo.GodWinTime;
                Honor = TSingleton<UserData>.GetInstance().charGodValue;
                RoleStatics.PVPTimes = charBattleInfo.GodTotalTime;
                RoleStatics.PVPWinTimes = charBattleInfo.GodWinTime;
            } else if(type == HonorTypeDefine.Ladder) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLadderLevelByValue(TSingleton<UserData>.GetInstance().charLadderValue);
                WinTimes = charBattleInfo.ladderWinNum;
                LoseTimes = charBattleInfo.ladderTotalNum - charBattleInfo.ladderWinNum;
                Honor = TSingleton<UserData>.GetInstance().charLadderValue;
                RoleStatics.PVPTimes = charBattleInfo.ladderTotalNum;
                RoleStatics.PVPWinTimes = charBattleInfo.ladderWinNum;
            } else if (type == HonorTypeDefine.Ladder_5v5) {
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLadderLevelByValue(TSingleton<UserData>.GetInstance().charLadder5v5Value);
                WinTimes = TSingleton<UserData>.GetInstance().ladder5v5WinCount;
                LoseTimes = TSingleton<UserData>.GetInstance().ladder5v5TotalCount - WinTimes;
                Honor = TSingleton<UserData>.GetInstance().charLadder5v5Value;
                RoleStatics.PVPTimes = TSingleton<UserData>.GetInstance().ladder5v5TotalCount;
                RoleStatics.PVPWinTimes = TSingleton<UserData>.GetInstance().ladder5v5WinCount;
            }
        }

        /// <summary>
        /// A lighter refresh that needs no battle info: it sets identity, score and level, but
        /// leaves wins, losses, rank and the statistics as they were. Honor is set before
        /// HonorLevel here, the reverse of the other two fill methods. LOL uses the honor-value
        /// level table, God the god table, and both ladder types the ladder table.
        /// </summary>
        public void CopyFromUserData(HonorTypeDefine type) {
            PlayerID = TSingleton<UserData>.GetInstance().charId;
            ServerID = TSingleton<UserData>.GetInstance().serverId;
            if(type == HonorTypeDefine.LOL) {
                Honor = TSingleton<UserData>.GetInstance().charHonorValue;
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelByHonorValue(TSingleton<UserData>.GetInstance().charHonorValue);
            } else if(type == HonorTypeDefine.God) {
                Honor = TSingleton<UserData>.GetInstance().charGodValue;
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodLevelByValue(TSingleton<UserData>.GetInstance().charGodValue);
            } else if(type == HonorTypeDefine.Ladder) {
                Honor = TSingleton<UserData>.GetInstance().charLadderValue;
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLadderLevelByValue(TSingleton<UserData>.GetInstance().charLadderValue);
            } else if (type == HonorTypeDefine.Ladder_5v5) {
                Honor = TSingleton<UserData>.GetInstance().charLadder5v5Value;
                // Reads back the Honor just assigned, which is the same 5v5 value read from
                // UserData.
                HonorLevel = TSingleton<PlayerHonorDataManager>.GetInstance().GetLadderLevelByValue(Honor);
            }
            PlayerName = TSingleton<UserData>.GetInstance().charName;
            RankFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingRankFrame.Value;
            IconID = TSingleton<UserData>.GetInstance().charHead;
            HeadFrameID = TSingleton<UserData>.GetInstance().ShapeFrameData.UsingHeadFrame.Value;
            CountryID = TSingleton<UserData>.GetInstance().charCountry;
        }

        /// <summary>
        /// Listeners are dropped first so disposal raises nothing. Then the main statistics and
        /// every per-hero statistics object are disposed before the map is emptied.
        /// </summary>
        public void Dispose() {
            m_infoChangedCallback = null;
            m_Statics.Dispose();
            foreach(KeyValuePair<int, HonorStatics> pair in m_dicHeroStatics) {
                pair.Value.Dispose();
            }
            m_dicHeroStatics.Clear();
        }

        /// <summary>
        /// The null branch gives the same result Delegate.Combine would. Adding the same handler
        /// twice makes it run twice per change.
        /// </summary>
        public void AddInfoChangedCallback(UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int > callback) {
            if(m_infoChangedCallback == null)
                m_infoChangedCallback = callback;
            else
                m_infoChangedCallback = (UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int >)Delegate.Combine(m_infoChangedCallback, callback);
        }

        public void RemoveInfoChangedCallback(UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int > callback) {
            if(m_infoChangedCallback != null)
                m_infoChangedCallback = (UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int >)Delegate.Remove(m_infoChangedCallback, callback);
        }

        /// <summary>
        /// Returns null for a hero with no recorded statistics.
        /// </summary>
        public HonorStatics GetHeroHonorInfoByHeroID(int iHeroID) {
            if(m_dicHeroStatics.ContainsKey(iHeroID))
                return m_dicHeroStatics[iHeroID];
            return null;
        }

        /// <summary>
        /// Despite its name, the argument is the source: its private fields are read and written
        /// into this object through the setters, so each differing field raises its own
        /// notification. Identity, name, frames and statistics are not copied.
        /// </summary>
        internal void Copy(PlayerHonorInfo dest) {
            HonorLevel = dest.m_iHonorLevel;
            WinTimes = dest.m_iWinTimes;
            LoseTimes = dest.m_iLoseTimes;
            Honor = dest.m_iHonor;
            HonorRank = dest.m_iHonorRank;
            HonorRandChangedValue = dest.m_iHonorRankChangeValue;
        }

        /// <summary>
        /// Inserts or replaces the hero's statistics and always notifies with the hero ID as the
        /// value, even when the same object is stored again.
        /// </summary>
        internal void UpdateHonorHeroInfo(int iHeroID, HonorStatics statics) {
            if(m_dicHeroStatics.ContainsKey(iHeroID))
                m_dicHeroStatics[iHeroID] = statics;
            else
                m_dicHeroStatics.Add(iHeroID, statics);
            _NotifyInfoChanged(PlayerHonorInfoChangeType.PHonorInfoChanged_HeroStatics, iHeroID);
        }

        /// <summary>
        /// Calls each handler from a snapshot of the invocation list, so a handler that adds or
        /// removes callbacks affects only later notifications. An exception in one handler stops
        /// the rest.
        /// </summary>
        private void _NotifyInfoChanged(PlayerHonorInfoChangeType type, int value) {
            if(m_infoChangedCallback != null) {
                Delegate[] ds = m_infoChangedCallback.GetInvocationList();
                for(int i = 0; i < ds.Length; ++i) {
                    ((UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int >)ds[i])(type, value);
                }
            }
        }

        private int m_iPlayerID, m_iServerID, m_iHonorLevel, m_iWinTimes, m_iLoseTimes, m_iHonor,
                    m_iHonorRank, m_iHonorRankChangeValue;
        private string m_strPlayerName = string.Empty;//玩家名称
        /// <summary>
        /// Created with the object, so RoleStatics is non-null from the start and the fill methods
        /// can write its counters directly.
        /// </summary>
        private HonorStatics m_Statics = new HonorStatics();
        /// <summary>
        /// Filled only through UpdateHonorHeroInfo and disposed together with this object.
        /// </summary>
        private Dictionary<int, HonorStatics> m_dicHeroStatics = new Dictionary<int, HonorStatics>();//英雄统计
        private UnityEngine.Events.UnityAction<PlayerHonorInfoChangeType, int > m_infoChangedCallback;
    }
}
