/*
 * Holds one friend's profile in private fields behind internal setters, and each setter stores a
 * new value and reports a DataChangeType only when the value differs. Listeners go into one
 * combined UnityAction delegate through AddProperitesChangedCallback and
 * RemoveProperitesChangedCallback, and _NotifyProperitesChanged walks that delegate's invocation
 * list for every change. Copy refreshes the profile from another FriendData through the same
 * setters, which gives one event per changed field and then a final hero-list event. The chat info
 * manager is created on first read and stays outside both Copy and Dispose. FaceBookFriendData is
 * a separate two-field holder with no notifications.
 */
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.DataManager.Friend
{
    /// <summary>
    /// Friend profile that raises a change event only when a setter receives a value different from
    /// the current one.
    /// </summary>
    public class FriendData : DynamicItemData, IDisposable
    {
        /// <summary>
        /// Identifies which property changed; listeners switch on it to decide what to refresh.
        /// </summary>
        public enum DataChangeType
        {
            /// <summary>
            /// No setter in this class raises this value, so listeners never receive it from here.
            /// </summary>
            DCT_None = 0,
            DCT_CharID = 1,
            /// <summary>
            /// BelongServerID and BelongServer are separate slots, so a listener must handle both
            /// to follow server changes.
            /// </summary>
            DCT_BelongServerID = 2,
            DCT_BelongServer = 3,
            DCT_Name = 4,
            DCT_Level = 5,
            DCT_CharIcon = 6,
            DCT_RelationCode = 7,
            DCT_State = 8,
            DCT_CooperateCombatCount = 9,
            DCT_CombatPower = 10,
            DCT_HonorValue = 11,
            DCT_HeadFrame = 12,
            DCT_RankFrame = 13,
            DCT_WinTimes = 14,
            DCT_TotalTimes = 15,
            DCT_UpdateFreqUseHero = 16,
            DCT_Rank = 17,
            DCT_CountryID = 18,
            /// <summary>
            /// One past the last real change type, CountryID at 18, and no setter raises it either.
            /// </summary>
            DCT_Max = 19,
            /// <summary>
            /// The spelling the chat friend item uses.
            /// </summary>
            Status = DCT_State,
        }
        private int m_iCharID;
        private int m_iBelongServerID;
        private string m_strBelongServer = string.Empty;
        private string m_strFriendName = string.Empty;
        private int m_iLevel;
        /// <summary>
        /// Stored as an int, the same type as the CharIcon property that reads and writes it.
        /// </summary>
        private int m_byteCharIcon;
        private byte m_byteRelationCode;
        /// <summary>
        /// Because of this default, setting Offline on a fresh profile raises no DCT_State event.
        /// </summary>
        private FriendStatus m_eCurrentStatus = FriendStatus.Offline;
        private int m_iCooperateCombatCount;

        private int m_iHonorValue;
        /// <summary>
        /// Internal so that code in the same assembly can fill the list directly, and that raises
        /// no event; Copy replaces its whole contents.
        /// </summary>
        internal List<int> m_listFrequentlyUseHeros = new List<int>();
        private int m_iHeadFrame;
        private int m_iCountryID;
        private int m_iRankFrame;
        private int m_iWinTimes;
        private int m_iTotalTimes;
        private int mRank;
        private byte m_byIsChecked;

        /// <summary>
        /// Combined delegate holding every listener added through AddProperitesChangedCallback.
        /// </summary>
        private UnityAction<DataChangeType> m_ProperitesChangedCallback;
        /// <summary>
        /// Filled lazily by ChatInfoMgr; Copy does not carry it over and Dispose does not clear it.
        /// </summary>
        private FriendChatInfoMgr mChatInfoMgr;

        /// <summary>
        /// Leaves the strings empty, the status Offline and every number 0, with no listeners
        /// attached.
        /// </summary>
        public FriendData()
        {
        }

        /// <summary>
        /// Copy runs through the setters, but the new object has no listeners yet, so no events
        /// fire.
        /// </summary>
        public FriendData(FriendData src)
        {
            this.Copy(src);
        }

        public int CharID
        {
            get { return this.m_iCharID; }
            internal set
            {
                // Writing the value already held does nothing, so resending unchanged server data
                // raises no event; the other change-raising setters follow the same pattern.
                if (this.m_iCharID != value)
                {
                    this.m_iCharID = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_CharID);
                }
            }
        }

        public int BelongServerID
        {
            get { return this.m_iBelongServerID; }
            internal set
            {
                if (this.m_iBelongServerID != value)
                {
                    this.m_iBelongServerID = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_BelongServerID);
                }
            }
        }

        public string BelongServer
        {
            get { return this.m_strBelongServer; }
            internal set
            {
                // String != compares contents, so an equal string from another instance raises
                // nothing, but null against the initial empty string counts as a change.
                if (this.m_strBelongServer != value)
                {
                    this.m_strBelongServer = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_BelongServer);
                }
            }
        }

        public string FriendName
        {
            get { return this.m_strFriendName; }
            internal set
            {
                if (this.m_strFriendName != value)
                {
                    this.m_strFriendName = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_Name);
                }
            }
        }

        public int Level
        {
            get { return this.m_iLevel; }
            internal set
            {
                if (this.m_iLevel != value)
                {
                    this.m_iLevel = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_Level);
                }
            }
        }

        public int CharIcon
        {
            get { return this.m_byteCharIcon; }
            internal set
            {
                if (this.m_byteCharIcon != value)
                {
                    this.m_byteCharIcon = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_CharIcon);
                }
            }
        }

        public byte RelationCode
        {
            get { return this.m_byteRelationCode; }
            internal set
            {
                if (this.m_byteRelationCode != value)
                {
                    this.m_byteRelationCode = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_RelationCode);
                }
            }
        }

        public FriendStatus CurrentStatus
        {
            get { return this.m_eCurrentStatus; }
            internal set
            {
                // DCT_State has the same value as the Status alias, so a listener that tests for
                // either one matches this change.
                if (this.m_eCurrentStatus != value)
                {
                    this.m_eCurrentStatus = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_State);
                }
            }
        }

        public int CooperateCombatCount
        {
            get { return this.m_iCooperateCombatCount; }
            internal set
            {
                if (this.m_iCooperateCombatCount != value)
                {
                    this.m_iCooperateCombatCount = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_CooperateCombatCount);
                }
            }
        }


        public int HonorValue
        {
            get { return this.m_iHonorValue; }
            internal set
            {
                if (this.m_iHonorValue != value)
                {
                    this.m_iHonorValue = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_HonorValue);
                }
            }
        }

        public int HeadFrame
        {
            get { return this.m_iHeadFrame; }
            internal set
            {
                if (this.m_iHeadFrame != value)
                {
                    this.m_iHeadFrame = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_HeadFrame);
                }
            }
        }

        public int CountryID
        {
            get { return this.m_iCountryID; }
            internal set
            {
                if (this.m_iCountryID != value)
                {
                    this.m_iCountryID = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_CountryID);
                }
            }
        }

        public int RankFrame
        {
            get { return this.m_iRankFrame; }
            internal set
            {
                if (this.m_iRankFrame != value)
                {
                    this.m_iRankFrame = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_RankFrame);
                }
            }
        }

        public int WinTimes
        {
            get { return this.m_iWinTimes; }
            internal set
            {
                if (this.m_iWinTimes != value)
                {
                    this.m_iWinTimes = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_WinTimes);
                }
            }
        }

        public int TotalTimes
        {
            get { return this.m_iTotalTimes; }
            internal set
            {
                if (this.m_iTotalTimes != value)
                {
                    this.m_iTotalTimes = value;
                    this._NotifyProperitesChanged(DataChangeType.DCT_TotalTimes);
                }
            }
        }

        public int Rank
        {
            get { return mRank; }
            internal set
            {
                if (mRank != value)
                {
                    mRank = value;

                    _NotifyProperitesChanged(DataChangeType.DCT_Rank);
                }
            }
        }

        /// <summary>
        /// The auto-properties from here on raise no change event when they are set.
        /// </summary>
        public int GodValue { get; internal set; }

        public int GodWinTime { get; internal set; }

        public int GodTotalTime { get; internal set; }

        public int GodRank { get; internal set; }

        /// <summary>
        /// The ladder and corps values are copied by Copy but change silently, so listeners must
        /// re-read them after a Copy.
        /// </summary>
        public int ladderValue { get; internal set; }

        public int ladderWinTime { get; internal set; }

        public int ladderTotalTime { get; internal set; }

        public int ladderRank { get; internal set; }
        public int corpsServerID { get; internal set; }

        public int corpsIconID { get; internal set; }

        public string FaceBookName { get; internal set; }

        public string FaceBookIcon { get; internal set; }

        public int obID { get; internal set; }

        /// <summary>
        /// Read-only view; the list changes only through Copy or internal code.
        /// </summary>
        public IList<int> FreqUseHeroList
        {
            // The wrapper is built over the live list, so a caller that holds it sees later Copy
            // or Dispose changes.
            get { return this.m_listFrequentlyUseHeros.AsReadOnly(); }
        }

        public byte IsChecked
        {
            get
            {
                return this.m_byIsChecked;
            }
            set
            {
                // Public and without an event, unlike the other setters, and Copy does not
                // transfer it.
                this.m_byIsChecked = value;
            }
        }

        /// <summary>
        /// Created on first access, so reading the property always returns a non-null manager.
        /// </summary>
        public FriendChatInfoMgr ChatInfoMgr
        {
            get
            {
                if (this.mChatInfoMgr == null)
                {
                    this.mChatInfoMgr = new FriendChatInfoMgr();
                }
                return this.mChatInfoMgr;
            }
        }

        /// <summary>
        /// Drops all listeners so a disposed profile no longer calls into UI code.
        /// </summary>
        public void Dispose()
        {
            this.m_listFrequentlyUseHeros.Clear();
            // Once this runs, later setter calls still store their values but tell no one.
            this.m_ProperitesChangedCallback = null;
        }

        /// <summary>
        /// Adding the same delegate twice makes it run twice on each change.
        /// </summary>
        public void AddProperitesChangedCallback(UnityAction<DataChangeType> callback)
        {
            // The first listener is stored as is and later ones are chained after it, so listeners
            // run in the order they were added.
            if (null == this.m_ProperitesChangedCallback)
            {
                this.m_ProperitesChangedCallback = callback;
            }
            else
            {
                this.m_ProperitesChangedCallback += callback;
            }
        }

        public void RemoveProperitesChangedCallback(UnityAction<DataChangeType> callback)
        {
            if (null != this.m_ProperitesChangedCallback)
            {
                // Delegate removal takes out the last matching entry, ignores a delegate that was
                // never added, and leaves null once the last one is gone.
                this.m_ProperitesChangedCallback -= callback;
            }
        }

        /// <summary>
        /// Setters fire one event per field whose value differs. BelongServerID, HeadFrame,
        /// CountryID, RankFrame, IsChecked, FaceBookName, FaceBookIcon and obID are not copied.
        /// </summary>
        internal void Copy(FriendData src)
        {
            // Each setter notifies at once, so a listener called for DCT_CharID still sees the old
            // name, level and the other fields that come later.
            this.CharID = src.CharID;
            this.BelongServer = src.BelongServer;
            this.FriendName = src.FriendName;
            this.Level = src.Level;
            this.CharIcon = src.CharIcon;
            this.RelationCode = src.RelationCode;
            this.CurrentStatus = src.CurrentStatus;
            this.CooperateCombatCount = src.CooperateCombatCount;
            this.GodValue = src.GodValue;
            this.HonorValue = src.HonorValue;
            this.WinTimes = src.WinTimes;
            this.TotalTimes = src.TotalTimes;
            this.Rank = src.Rank;
            this.corpsServerID = src.corpsServerID;
            this.corpsIconID = src.corpsIconID;
            GodValue = src.GodValue;
            GodWinTime = src.GodWinTime;
            GodTotalTime = src.GodTotalTime;
            GodRank = src.GodRank;
            ladderValue = src.ladderValue;
            ladderTotalTime = src.ladderTotalTime;
            ladderWinTime = src.ladderWinTime;
            ladderRank = src.ladderRank;
            // The list is refilled item by item, so this profile never shares the source's list
            // and later edits to either stay separate.
            this.m_listFrequentlyUseHeros.Clear();
            for (int i = 0; i < src.m_listFrequentlyUseHeros.Count; i++)
            {
                this.m_listFrequentlyUseHeros.Add(src.m_listFrequentlyUseHeros[i]);
            }
            // Always raised, even when the hero list is unchanged, so listeners refresh it after
            // every copy.
            this._NotifyProperitesChanged(DataChangeType.DCT_UpdateFreqUseHero);
        }

        /// <summary>
        /// Calls each listener in turn; an exception from one stops the rest.
        /// </summary>
        private void _NotifyProperitesChanged(DataChangeType type)
        {
            if (null != this.m_ProperitesChangedCallback)
            {
                // GetInvocationList returns a snapshot array, so a listener that removes itself
                // during the call does not change the current pass.
                foreach (var callback in this.m_ProperitesChangedCallback.GetInvocationList())
                {
                    ((UnityAction<DataChangeType>)callback).Invoke(type);
                }
            }
        }
    }
	/// <summary>
	/// A plain pair of public fields with no change notification; in the code here it has no link
	/// to FriendData's FaceBookName or FaceBookIcon.
	/// </summary>
	public class FaceBookFriendData
	{
		public string Name;
		public string Icon;
    }
}
