/*
 * Caches leaderboard pages fetched from the honor server and tells listeners when they change.
 * HeroFightSystem keeps one ranked list and one own-player row per hero id, PlayerFightSystem does
 * the same for a single player ranking, and PlayerFightInfo is the row type of that ranking. A
 * Request method stores whether the list starts over, then sends a range of RANK_COUNT ranks. The
 * matching OnServerNotify method takes the local player's row out as "my" info, drops it from the
 * page when it does not sit next to another returned rank, and merges the rest by rank. The reply
 * handler reads the reset choice saved at request time, so a second request sent before the reply
 * overwrites that choice.
 */
using UnityEngine;
using System.Collections.Generic;
using xGameUtility;

using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.GameLogic.Others.Rank
{
    public class HeroFightSystem : TSingleton<HeroFightSystem>, System.IDisposable
    {
        /// <summary>
        /// Each request covers RANK_COUNT consecutive ranks, from the computed start rank to start
        /// + 19.
        /// </summary>
        const int START_RANK = 1;
        const int RANK_COUNT = 20;
        /// <summary>
        /// Keyed by hero id; holds the local player's own row for that hero's ranking, which can
        /// sit outside the cached page.
        /// </summary>
        Dictionary<int, HeroFightInfo> mMyHeroDict = new Dictionary<int, HeroFightInfo>();
        /// <summary>
        /// Keyed by hero id; rows are kept in the order they were merged, not sorted by rank.
        /// </summary>
        Dictionary<int, List<HeroFightInfo>> mHeroKingDict = new Dictionary<int, List<HeroFightInfo>>();
        /// <summary>
        /// True when the latest RequestHeroKingList for that hero asked to start over;
        /// UpdateHeroKingList treats a hero with no entry here as a reset.
        /// </summary>
        Dictionary<int, bool> mHeroListStateDict = new Dictionary<int, bool>();

        UnityEngine.Events.UnityAction<int> mOnMyHeroInfoChanged;
        /// <summary>
        /// Handlers receive the hero id whose own-player row was replaced; remove does nothing
        /// while no handler is attached.
        /// </summary>
        public event UnityEngine.Events.UnityAction<int> onMyHeroInfoChanged
        {
            add
            {
                mOnMyHeroInfoChanged = (UnityEngine.Events.UnityAction<int>)System.Delegate.Combine(mOnMyHeroInfoChanged, value);
            }
            remove
            {
                if (mOnMyHeroInfoChanged != null)
                {
                    mOnMyHeroInfoChanged = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(mOnMyHeroInfoChanged, value);
                }
            }
        }

        UnityEngine.Events.UnityAction<int> mOnHeroListChanged;
        /// <summary>
        /// Raised with the hero id after each merged reply, even when the reply added no rows.
        /// </summary>
        public event UnityEngine.Events.UnityAction<int> onHeroKingListChanged
        {
            add
            {
                mOnHeroListChanged = (UnityEngine.Events.UnityAction<int>)System.Delegate.Combine(mOnHeroListChanged, value);
            }
            remove
            {
                if (mOnHeroListChanged != null)
                {
                    mOnHeroListChanged = (UnityEngine.Events.UnityAction<int>)System.Delegate.Remove(mOnHeroListChanged, value);
                }
            }
        }

        /// <summary>
        /// Handlers are invoked only when at least one is attached.
        /// </summary>
        void OnNotifyMyHeroInfoChanged(int heroId)
        {
            if (mOnMyHeroInfoChanged != null)
            {
                mOnMyHeroInfoChanged(heroId);
            }
        }

        void OnNotifyHeroKingListChanged(int heroId)
        {
            if (mOnHeroListChanged != null)
            {
                mOnHeroListChanged(heroId);
            }
        }

        /// <summary>
        /// A reset starts at rank 1; otherwise the start is the cached row count, which
        /// GetHeroKingList reports as 0 for an unseen hero. Example: with 20 rows cached the
        /// request asks for ranks 20 to 39, and with an empty cache it asks for 0 to 19.
        /// </summary>
        public void RequestHeroKingList(int heroId , bool bReset)
        {
            int min = START_RANK;

            if (bReset)
            {
                min = START_RANK;
            }
            else
            {
                List<HeroFightInfo> listInfo = GetHeroKingList(heroId);
                min = listInfo != null ? listInfo.Count : START_RANK;
            }
            // The flag is stored before sending so that the reply handler knows whether to clear
            // the cached rows.
            UpdateHeroListState(heroId,bReset);
            NetManager.GetInstance().SendToHonorProtcol((int)HonorProtocol.RANKING_GET_HERO_VALUE, heroId, min, min+RANK_COUNT-1);
        }

        /// <summary>
        /// Replies with a hero id of 0 or below, or with a null list, change nothing and raise no
        /// event.
        /// </summary>
        internal void OnServerNotifyHeroKingList(int heroId , List<HeroFightInfo> list)
        {
            if (heroId > 0)
            {
                if (list == null)
                {
                    return;
                }
                // The local player's row is matched by character id; it always replaces the
                // own-row record, but it stays in the page only when ShouldRemoveData returns
                // false.
                int myHeroInfoIndex = list.FindIndex(x => x.charID == UserData.GetInstance().charId);
                if (myHeroInfoIndex >= 0)
                {
                    UpdateMyHeroInfo(heroId,list[myHeroInfoIndex]);

                    if (ShouldRemoveData(list, myHeroInfoIndex))
                    {
                        list.RemoveAt(myHeroInfoIndex);
                    }
                }
                UpdateHeroKingList(heroId,list);
            }
        }

        /// <summary>
        /// Returns true for an unranked row (rank 0 or below) and for a row whose previous rank is
        /// absent from the same reply; a rank-1 row and an out-of-range index give false. Example:
        /// a reply of ranks 21 to 40 plus the player at 57 drops the player because 56 is missing,
        /// while a player at 30 stays because 29 is present.
        /// </summary>
        bool ShouldRemoveData(List<HeroFightInfo> list , int index)
        {
            if (list == null || index >= list.Count)
            {
                return false;
            }
            if (list[index].rank <= 0)
            {
                return true;
            }

            int priorRank = list[index].rank - 1;
            if (priorRank <= 0)
            {
                return false;
            }
            return !list.Exists(x => x.rank == priorRank);
        }

        /// <summary>
        /// Returns null when no row has been stored for that hero.
        /// </summary>
        public HeroFightInfo GetMyHeroInfo(int heroId)
        {
            if (mMyHeroDict.ContainsKey(heroId))
            {
                return mMyHeroDict[heroId];
            }
            return null;
        }
        /// <summary>
        /// Ignores hero ids of 0 or below; otherwise adds or replaces the row and raises
        /// onMyHeroInfoChanged.
        /// </summary>
        internal void UpdateMyHeroInfo(int heroId , HeroFightInfo info)
        {
            if (heroId > 0)
            {
                if (mMyHeroDict.ContainsKey(heroId))
                {
                    mMyHeroDict[heroId] = info;
                }
                else
                {
                    mMyHeroDict.Add(heroId, info);
                }
                OnNotifyMyHeroInfoChanged(heroId);
            }
        }

        /// <summary>
        /// Never returns null: a missing hero gets a new empty list that is stored and returned, so
        /// callers hold the cached list itself and see later merges.
        /// </summary>
        public List<HeroFightInfo> GetHeroKingList(int heroId)
        {
            if (!mHeroKingDict.ContainsKey(heroId))
            {
                mHeroKingDict.Add(heroId, new List<HeroFightInfo>());
            }
            if (mHeroKingDict.ContainsKey(heroId))
            {
                return mHeroKingDict[heroId];
            }
            return null;
        }
        internal void UpdateHeroKingList(int heroId, List<HeroFightInfo> list)
        {
            if (heroId > 0)
            {
                if (list == null)
                {
                    return;
                }
                if (!mHeroKingDict.ContainsKey(heroId))
                {
                    mHeroKingDict.Add(heroId, new List<HeroFightInfo>());
                }
                List<HeroFightInfo> listInfo = mHeroKingDict[heroId];
                // Clearing happens when the latest request was a reset or when no request was
                // recorded for this hero.
                bool bReset =(!mHeroListStateDict.ContainsKey(heroId)) || mHeroListStateDict[heroId];
                if (bReset)
                {
                    listInfo.Clear();
                }
                // Rows are merged by rank: a row whose rank is already cached replaces that entry,
                // others are appended in reply order, and null rows are skipped. Example: with
                // ranks 1 to 20 cached, a non-reset reply of ranks 20 to 39 replaces rank 20 and
                // appends 21 to 39, which leaves 39 rows.
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    HeroFightInfo info = list[i];
                    if (info != null)
                    {
                        int index = listInfo.FindIndex(x => x.rank == info.rank);
                        if (index >= 0)
                        {
                            listInfo[index] = info;
                        }
                        else
                        {
                            listInfo.Add(info);
                        }
                    }
                }
            
                OnNotifyHeroKingListChanged(heroId);
            }
        }

        void UpdateHeroListState(int heroId , bool bReset)
        {
            if (mHeroListStateDict.ContainsKey(heroId))
            {
                mHeroListStateDict[heroId] = bReset;
            }
            else
            {
                mHeroListStateDict.Add(heroId, bReset);
            }
        }

        /// <summary>
        /// Drops every handler and empties the own-row and ranked-list caches.
        /// </summary>
        public void Dispose()
        {
            mOnMyHeroInfoChanged = null;
            mOnHeroListChanged = null;

            mMyHeroDict.Clear();
            mHeroKingDict.Clear();
        
        }

    }

    /// <summary>
    /// One row of the player ranking; setters are internal, so only this assembly fills it in.
    /// </summary>
    public class PlayerFightInfo
    {
        public const int MAX_KING_HERO_COUNT = 3;

        /// <summary>
        /// Always has MAX_KING_HERO_COUNT slots; the kingHeros setter copies into this array
        /// instead of replacing it.
        /// </summary>
        int[] mKingHeros = new int[MAX_KING_HERO_COUNT];
        
        public int charID
        {
            get;
            internal set;
        }
        public int serverID
        {
            get;
            internal set;
        }
        public string charName
        {
            get;
            internal set;
        }
        public int charIconID
        {
            get;
            internal set;
        }
        public int charFrameID
        {
            get;
            internal set;
        }
        public int countryID
        {
            get;
            internal set;
        }
        public int rank
        {
            get;
            internal set;
        }
        public int fight
        {
            get;
            internal set;
        }
        /// <summary>
        /// The getter returns the backing array itself. The setter ignores null, pads a shorter
        /// array with 0 and cuts a longer one: {5,7} gives {5,7,0} and {1,2,3,4} gives {1,2,3}.
        /// </summary>
        public int[] kingHeros
        {
            get
            {
                return mKingHeros;
            }
            internal set
            {
                if (value != null)
                {
                    for (int i = 0; i < MAX_KING_HERO_COUNT; ++i)
                    {
                        if (value.Length > i)
                        {
                            mKingHeros[i] = value[i];
                        }
                        else
                        {
                            mKingHeros[i] = 0;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Follows the same request and merge flow as HeroFightSystem, but with one list and no hero
    /// key, so the reset choice and the own row are single fields.
    /// </summary>
    public class PlayerFightSystem : TSingleton<PlayerFightSystem>, System.IDisposable
    {
        const int START_RANK = 1;
        const int RANK_COUNT = 20;

        /// <summary>
        /// Set by RequestKingFightList and read by UpdateFightKingList to decide whether the cached
        /// list is cleared before merging.
        /// </summary>
        bool mIsReset = false;

        UnityEngine.Events.UnityAction mOnKingListChanged;
        /// <summary>
        /// Raised after myFightInfo is replaced; its delegate is stored in mOnMyFightInfoChanged,
        /// declared below, while the field above backs onKingListChanged.
        /// </summary>
        public event UnityEngine.Events.UnityAction onMyFightInfoChanged
        {
            add
            {
                mOnMyFightInfoChanged = (UnityEngine.Events.UnityAction)System.Delegate.Combine(mOnMyFightInfoChanged, value);
            }
            remove
            {
                if (mOnMyFightInfoChanged != null)
                {
                    mOnMyFightInfoChanged = (UnityEngine.Events.UnityAction)System.Delegate.Remove(mOnMyFightInfoChanged, value);
                }
            }
        }
        UnityEngine.Events.UnityAction mOnMyFightInfoChanged;
        public event UnityEngine.Events.UnityAction onKingListChanged
        {
            add
            {
                mOnKingListChanged = (UnityEngine.Events.UnityAction)System.Delegate.Combine(mOnKingListChanged, value);
            }
            remove
            {
                if (mOnKingListChanged != null)
                {
                    mOnKingListChanged = (UnityEngine.Events.UnityAction)System.Delegate.Remove(mOnKingListChanged, value);
                }
            }
        }

        void OnNotifyMyFightInfoChanged()
        {
            if (mOnMyFightInfoChanged != null)
            {
                mOnMyFightInfoChanged();
            }
        }
        void OnNotifyKingListChanged()
        {
            if (mOnKingListChanged != null)
            {
                mOnKingListChanged();
            }
        }

        /// <summary>
        /// The start is rank 1 on a reset and otherwise the cached row count, so 20 cached rows
        /// request ranks 20 to 39 and an empty cache requests 0 to 19.
        /// </summary>
        public void RequestKingFightList(bool bReset)
        {
            mIsReset = bReset;
            int min = START_RANK;
            if (mIsReset)
            {
                min = START_RANK;
            }
            else
            {
                min = mFightKingList.Count;
            }
            NetManager.GetInstance().SendToHonorProtcol((int)HonorProtocol.RANKING_GET_USER_VALUE, min , min+RANK_COUNT-1);
        }

        /// <summary>
        /// The player's row becomes myFightInfo and is dropped from the page by the same adjacency
        /// rule as the hero list before the rest is merged.
        /// </summary>
        internal void OnServerNotifyPlayerFightList(List<PlayerFightInfo> list)
        {
            if (list == null)
            {
                return;
            }
            int myFightInfoIndex = list.FindIndex(x => x.charID == UserData.GetInstance().charId);
            if (myFightInfoIndex >= 0)
            {
                UpdateMyFightInfo(list[myFightInfoIndex]);

                if (ShouldRemoveData(list, myFightInfoIndex))
                {
                    list.RemoveAt(myFightInfoIndex);
                }
            }
            UpdateFightKingList(list);
        }

        /// <summary>
        /// Uses the same rule as the hero version: unranked rows and rows whose previous rank is
        /// missing from the reply give true, and rank 1 gives false.
        /// </summary>
        bool ShouldRemoveData(List<PlayerFightInfo> list, int index)
        {
            if (list == null || index >= list.Count)
            {
                return false;
            }
            if (list[index].rank <= 0)
            {
                return true;
            }

            int priorRank = list[index].rank - 1;
            if (priorRank <= 0)
            {
                return false;
            }
            return !list.Exists(x => x.rank == priorRank);
        }
        public PlayerFightInfo myFightInfo
        {
            get;
            internal set;
        }
        /// <summary>
        /// Unlike UpdateMyHeroInfo, a null row is ignored and raises no event.
        /// </summary>
        internal void UpdateMyFightInfo(PlayerFightInfo info)
        {
            if (info == null)
            {
                return;
            }
            myFightInfo = info;
            OnNotifyMyFightInfoChanged();
        }

        List<PlayerFightInfo> mFightKingList = new List<PlayerFightInfo>();
        public List<PlayerFightInfo> fightKingList
        {
            get
            {
                return mFightKingList;
            }
        }
        /// <summary>
        /// With mIsReset set the list is cleared first; rows are then merged by rank, new ranks are
        /// appended in reply order, and onKingListChanged fires even when the reply adds nothing.
        /// </summary>
        internal void UpdateFightKingList(List<PlayerFightInfo> list)
        {
            if (list == null)
            {
                return;
            }
            if (mIsReset)
            {
                mFightKingList.Clear();
            }
            for (int i = 0, imax = list.Count; i < imax; ++i)
            {
                PlayerFightInfo info = list[i];
                if (info != null)
                {
                    int index = mFightKingList.FindIndex(x => x.rank == info.rank);
                    if (index >= 0)
                    {
                        mFightKingList[index] = info;
                    }
                    else
                    {
                        mFightKingList.Add(info);
                    }
                }
            }
            OnNotifyKingListChanged();
        }

        /// <summary>
        /// Empties the cached list and drops both handlers.
        /// </summary>
        public void Dispose()
        {
            mFightKingList.Clear();
            mOnKingListChanged = null;
            mOnMyFightInfoChanged = null;
        }
    }
}
