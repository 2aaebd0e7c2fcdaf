/*
 * Models the ban slots for both teams: the constructor creates maxTeamBanHeroNum slots per team
 * and keeps them in a flat list and in per-team dictionaries keyed by slot index. When a team's
 * ban turn begins, any unfinished current slot is closed as an empty confirmed ban, and the
 * current slot moves to that team's lowest unconfirmed slot. OnSelectBanHero and OnConfirmBanHero
 * act on that current slot, while SetBan writes a slot directly by team and index. A confirmed
 * slot ignores hero changes until Reset.
 */
using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using UnityEngine.Events;


namespace selneRo.GameLogic.GameHallLogic.SelectHero
{
    public class BannedHeroInfo
    {
        private int mMaxTeamBanNum;
        /// <summary>
        /// Holds the slots interleaved as friend 0, enemy 0, friend 1, enemy 1 and so on, giving 2
        /// × max entries.
        /// </summary>
        private List<BannedHeroSlot> mBannedList = new List<BannedHeroSlot>();
        /// <summary>
        /// The slot whose ban is in progress; null until the first OnTeamBeginBan and after Reset.
        /// </summary>
        private BannedHeroSlot mCurBanSlot;
        private Dictionary<int, BannedHeroSlot> mSelfTeamBanHeros = new Dictionary<int, BannedHeroSlot>();
        private Dictionary<int, BannedHeroSlot> mEnemyTeamBanHeros = new Dictionary<int, BannedHeroSlot>();

        public BannedHeroInfo(int maxTeamBanHeroNum)
        {
            mMaxTeamBanNum = maxTeamBanHeroNum;

            for (int i = 0; i < mMaxTeamBanNum; i++)
            {
                _AddSlot(TeamType.FriendTeam, i);

                _AddSlot(TeamType.EnemyTeam, i);
            }
        }

        /// <summary>
        /// Calls CheckLastBan first, so an open current slot is closed as an empty ban and counted.
        /// For example, with three confirmed slots and an open current slot, the result is 4.
        /// </summary>
        public int BannedHeroSum()
        {
            int sum = 0;

            CheckLastBan();
            foreach(var slot in mBannedList)
            {
                if (slot.IsConfirmed)
                {
                    sum++;
                }
            }

            return sum; 
        }

        public void Reset()
        {
            for (int i = 0; i < mBannedList.Count; i++ )
            {
                mBannedList[i].Reset();
            }

            mCurBanSlot = null;
        }

        public BannedHeroSlot GetBanSlot(TeamType teamType, int slotIndex)
        {
            return mBannedList.Find((slot) =>
            {
                return slot.teamType == teamType && slot.SlotIndex == slotIndex;
            });
        }

        public bool IsBannedHero(int heroRoleId)
        {
            BannedHeroSlot slot = mBannedList.Find((s) =>
            {
                return s.SelectHeroID == heroRoleId && s.IsConfirmed;
            });

            return slot != null; 
        }

        /// <summary>
        /// Unlike BannedHeroSum, this skips empty bans (hero 0) and leaves an open current slot
        /// untouched. For the same example, the result is 3 if all three confirmed slots hold
        /// heroes.
        /// </summary>
        public int GetCurrentBanHeroNum()
        {
            int bannedCount = 0;
            for (int i = 0; i < mBannedList.Count; i++)
            {
                if (mBannedList[i].SelectHeroID > 0 && mBannedList[i].IsConfirmed)
                {
                    bannedCount++;
                }
            }

            return bannedCount;
        }

        internal void CheckLastBan()
        {
            BannedHeroSlot curBanSlot = mCurBanSlot;
            if (curBanSlot != null && !curBanSlot.IsConfirmed)
            {
                // The hero is cleared before confirming because SetSelectHeroID is ignored once a
                // slot is confirmed.
                curBanSlot.SetSelectHeroID(0);
                curBanSlot.SetConfirmState(true);
            }
        }

        #region internal
        internal void OnTeamBeginBan(TeamType teamType)
        {
            //end last ban selection
            DevDebug.Log(teamType);
            BannedHeroSlot curBanSlot = mCurBanSlot;
            if (curBanSlot != null && !curBanSlot.IsConfirmed)
            {
                curBanSlot.SetSelectHeroID(0);
                curBanSlot.SetConfirmState(true);
            }

            // Any team other than FriendTeam uses the enemy slots.
            var banHeroDic = teamType == TeamType.FriendTeam ? mSelfTeamBanHeros : mEnemyTeamBanHeros;

            //try find next ban hero slot
            for (int i = 0; i < mMaxTeamBanNum; i++)
            {
                if (banHeroDic.ContainsKey(i) && !banHeroDic[i].IsConfirmed)
                {
                    mCurBanSlot = banHeroDic[i];
                    DevDebug.Log("mCurBanSlot" + mCurBanSlot.IsConfirmed);
                    break;
                }
            }
        }

        public Dictionary<int, BannedHeroSlot> GetBanInfo(TeamType ttp)
        {
            return ttp == TeamType.FriendTeam ? mSelfTeamBanHeros : mEnemyTeamBanHeros; 
        }

        /// <summary>
        /// The index must be a key in the team's dictionary (0 to max − 1), otherwise the indexer
        /// throws. If the slot is already confirmed, the hero stays as it was, yet the event below
        /// still carries the given heroId.
        /// </summary>
        internal void SetBan(TeamType teamType, int index, int heroId)
        {
            var banHeroDic = teamType == TeamType.FriendTeam ? mSelfTeamBanHeros : mEnemyTeamBanHeros;

            banHeroDic[index].SetSelectHeroID(heroId);
            banHeroDic[index].SetConfirmState(true);

            DevDebug.Log(teamType);
            DevDebug.Log(index);
            DevDebug.Log(heroId);

            if (heroId > 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBannedHero, heroId);
            }
        }

        /// <summary>
        /// Has no effect once the current slot is confirmed.
        /// </summary>
        internal void OnSelectBanHero(int heroRoleId)
        {
            if (mCurBanSlot != null)
            {
                mCurBanSlot.SetSelectHeroID(heroRoleId);
            }
        }
        /// <summary>
        /// The event carries the slot's hero even when it is 0.
        /// </summary>
        internal void OnConfirmBanHero()
        {
            if (mCurBanSlot != null)
            {
                mCurBanSlot.SetConfirmState(true);
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyBannedHero, mCurBanSlot.SelectHeroID);
            }
        }

        internal bool GetCurrentConfirmState()
        {
            // Returns false when there is no current slot.
            return mCurBanSlot != null ? mCurBanSlot.IsConfirmed : false;
        }
        #endregion

        /// <summary>
        /// The ContainsKey guards keep the first slot for a repeated index in the dictionary,
        /// though the list still receives every slot.
        /// </summary>
        private void _AddSlot(TeamType teamType, int slotIndex)
        {
            var banHero = new BannedHeroSlot(teamType, slotIndex);
            mBannedList.Add(banHero);

            if (teamType == TeamType.FriendTeam)
            {
                if (!mSelfTeamBanHeros.ContainsKey(slotIndex))
                {
                    mSelfTeamBanHeros.Add(slotIndex, banHero);
                }
            }
            else if (teamType == TeamType.EnemyTeam)
            {
                if (!mEnemyTeamBanHeros.ContainsKey(slotIndex))
                {
                    mEnemyTeamBanHeros.Add(slotIndex, banHero);
                }
            }
        }
    }

    /// <summary>
    /// One ban slot for a team and index. It holds a hero id, 0 meaning none, and a confirm flag,
    /// each with listeners.
    /// </summary>
    public class BannedHeroSlot
    {
        TSimpleNotifier<int> mSelectHeroID = new TSimpleNotifier<int>(0);
        TSimpleNotifier<bool> mConfirmState = new TSimpleNotifier<bool>(false); 

        public TeamType teamType { get; private set; }
        public int SlotIndex { get; private set; }
        public int SelectHeroID
        {
            get { return mSelectHeroID.Value; }
        }
        public bool IsConfirmed
        {
            get { return mConfirmState.Value; }
        }

        public BannedHeroSlot(TeamType teamType, int slotIndex)
        {
            this.teamType = teamType;
            this.SlotIndex = slotIndex;
        }

        public void AddSelectHeroIDListener(UnityAction<int, int> listener)
        {
            if (listener == null)
            {
                return;
            }

            mSelectHeroID.AddListener(listener);
        }

        public void RemoveSelectHeroIDListener(UnityAction<int, int> listener)
        {
            if (listener == null)
            {
                return;
            }

            mSelectHeroID.RemoveListener(listener);
        }

        public void AddConfirmStateListener(UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            mConfirmState.AddListener(listener);
        }

        public void RemoveConfirmStateListener(UnityAction<bool, bool> listener)
        {
            if (listener == null)
            {
                return;
            }

            mConfirmState.RemoveListener(listener);
        }

        #region internal
        /// <summary>
        /// Confirming locks the hero; later changes are dropped until Reset.
        /// </summary>
        internal void SetSelectHeroID(int heroRoleId)
        {
            if (IsConfirmed)
            {
                return;
            }

            mSelectHeroID.Value = heroRoleId;
        }

        internal void SetConfirmState(bool confirm)
        {
            mConfirmState.Value = confirm;
        }

        /// <summary>
        /// The hero is written straight to the notifier, so the confirm lock does not block this
        /// reset.
        /// </summary>
        internal void Reset()
        {
            mSelectHeroID.Value = 0;
            mConfirmState.Value = false;
        }
        #endregion
    }
}
