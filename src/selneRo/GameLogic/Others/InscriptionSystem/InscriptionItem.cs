/*
 * Models owned inscription items and the pages they are equipped on. An InscriptionItem pairs an
 * instance ID with an item type ID and records the pages it is on, in a committed list and a
 * temporary list. InscriptionPage holds ten slots of instance IDs, with 0 meaning empty. On every
 * slot change it resolves the item through the inscription system, or through its league gem
 * manager when isLeague is set, so the item's page lists and EquipCount follow the slots.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    /// <summary>
    /// Groups items that share one type ID; the Duration passed at construction comes from
    /// whichever item started the group.
    /// </summary>
    public class SameInscriptionItem : IDisposable
    {
        public List<InscriptionItem> SameItemList = new List<InscriptionItem>();
        public SameInscriptionItem(int ItemId, int duration)
        {
            ItemID = ItemId;
            Duration = duration;
        }

        public int ItemID
        {
            get;
            private set;
        }

        public int Duration
        {
            get;
            private set;
        }

        public void AddItem(InscriptionItem Item)
        {
            SameItemList.Add(Item);
        }

        public void Dispose()
        {
            SameItemList.Clear();
        }
    }
	
    /// <summary>
    /// One owned copy of an item type: InstanceID identifies the copy, ID the type, and the page
    /// lists record every page the copy sits on.
    /// </summary>
    public class InscriptionItem
    {
        /// <summary>
        /// Duration and PropItem come from the prop table entry for id; when that lookup returns
        /// null, Duration stays 0 and PropItem stays null.
        /// </summary>
        public InscriptionItem(int InstanceID, int id)
        {
            this.InstanceID = InstanceID;
            ID = id;
            BattleProp data = TSingleton<BattlePropManager>.GetInstance().GetData(id);
            if (data != null)
            {
                Duration = data.DurationLimited;
                PropItem = data;
            }
        }

        public int ID
        {
            get;
            private set;
        }

        public int InstanceID
        {
            get;
            set;
        }

        public int Duration
        {
            get;
            set;
        }

        public BattleProp PropItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Counts the pages in the committed list, rising and falling with it, and RemoveEquipPage
        /// never takes it below zero.
        /// </summary>
        public int EquipCount
        {
            get;
            set;
        }
        
        public IList<int>  EquipPageIDList
        { 
            get { return mListEquipPageID.AsReadOnly(); }
        }

        /// <summary>
        /// Pages the item is tentatively on; AddEquipPage also adds here, but AddTempEquipPage can
        /// add a page alone, so this list may hold more pages than EquipPageIDList.
        /// </summary>
        public IList<int>  TempEquipPageIDList
        { 
            get { return mListTempEquipPageID.AsReadOnly(); }
        }

        /// <summary>
        /// Sets the instance ID to 0, the value pages treat as an empty slot; the page lists and
        /// EquipCount are left untouched.
        /// </summary>
        public void RemoveInscriptionItem() 
        {
            InstanceID = 0;
        }

        public void ModifyDuration(int newDuration)
        {
            Duration = newDuration;
        }

        /// <summary>
        /// Takes over identity, duration and cached prop from newItem but keeps this item's own
        /// page lists and EquipCount.
        /// </summary>
        public void CopyNewInscriptionItem(InscriptionItem newItem)
        {
            InstanceID = newItem.InstanceID;
            ID = newItem.ID;
            Duration = newItem.Duration;
            PropItem = newItem.PropItem;
        }

        /// <summary>
        /// A page already in the list is ignored, so calling this twice for one page raises
        /// EquipCount only once.
        /// </summary>
        public void AddEquipPage(int PageID)
        {
            if (!mListEquipPageID.Contains(PageID))
            {
                mListEquipPageID.Add(PageID);
                AddTempEquipPage(PageID);
                EquipCount += 1;
            }
        }

        /// <summary>
        /// Removing a page also drops it from the temporary list; an unknown page changes nothing.
        /// </summary>
        public void RemoveEquipPage(int PageID)
        {
            if (mListEquipPageID.Contains(PageID))
            {
                mListEquipPageID.Remove(PageID);
                RemoveTempEquipPage(PageID);
                if (EquipCount > 0)
                {
                    EquipCount -= 1;
                }
            }
        }

        public void AddTempEquipPage(int PageID)
        {
            if (!mListTempEquipPageID.Contains(PageID))
            {
                mListTempEquipPageID.Add(PageID);
            }
        }

        public void RemoveTempEquipPage(int PageID)
        {
            if (mListTempEquipPageID.Contains(PageID))
            {
                mListTempEquipPageID.Remove(PageID);
            }
        }

        /// <summary>
        /// Looks the prop up again on each read, unlike PropItem, which keeps the entry found at
        /// construction.
        /// </summary>
        public BattleProp ItemData
        {
            get { return TSingleton<BattlePropManager>.GetInstance().GetData(ID); }
        }

        private List<int> mListEquipPageID = new List<int>();
        private List<int> mListTempEquipPageID = new List<int>();
    }
	
    /// <summary>
    /// Each of the ten slots holds an instance ID or 0, and isLeague decides whether those IDs are
    /// resolved against league gems or the regular inscription system.
    /// </summary>
    public class InscriptionPage : IDisposable
    {
        [NonSerialized]
        public const int INSCRIPTION_COUNT = 10;

        private int[] _EquipInscriptions = new int[INSCRIPTION_COUNT];

        public InscriptionPage()
        {
            PageID = 0;
        }

        public InscriptionPage(int id)
        {
            PageID = id;
        }

        public int PageID
        {
            get;
            private set;
        }

        public string Name
        {
            get;
            set;
        }

        public bool isLeague
        {
            get;
            internal set;
        }

        public int[] EquipInscriptions
        {
            get { return _EquipInscriptions; }
        }

        /// <summary>
        /// Detaches this page from every item in its slots but leaves the slot values as they are;
        /// slots whose ID resolves to no item are skipped.
        /// </summary>
        public void DisbandEquipGemBind()
        {
            if (EquipInscriptions != null)
            {
                for (int i = 0, len = EquipInscriptions.Length; i < len; i++)
                {
                    int insID = EquipInscriptions[i];
                    InscriptionItem item = null;
                    if (isLeague)
                    {
                        item = TSingleton<InscriptionSystem>.GetInstance().leagueGemMgr.GetOwnGemItem(insID);
                    }
                    else
                    {
                        item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(insID);
                    }
                    if (item != null)
                    {
                        item.RemoveEquipPage(PageID);
                    }
                }
            }
        }

        /// <summary>
        /// A non-zero ID attaches this page to that item; 0 detaches this page from the item
        /// currently in the slot when that item's EquipCount is above 0. An index of ten or more
        /// changes nothing. For example, with slot 2 holding 7, ModifyEquipInscription(2, 0)
        /// removes this page from item 7 and stores 0.
        /// </summary>
        public void ModifyEquipInscription(int index, int instanceID)
        {
            if (index < _EquipInscriptions.Length)
            {
                if (instanceID != 0)
                {
                    InscriptionItem data = null;
                    if (isLeague)
                    {
                        data = TSingleton<InscriptionSystem>.GetInstance().leagueGemMgr.GetOwnGemItem(instanceID);
                    }
                    else
                    {
                        data = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(instanceID);
                    }
                    if (data != null)
                    {
                        data.AddEquipPage(PageID);
                    }
                }
                else
                {
                    InscriptionItem item = null;
                    if (isLeague)
                    {
                        item = TSingleton<InscriptionSystem>.GetInstance().leagueGemMgr.GetOwnGemItem(_EquipInscriptions[index]);
                    }
                    else
                    {
                        item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(_EquipInscriptions[index]);
                    }

                    if (item != null && item.EquipCount > 0)
                    {
                        item.RemoveEquipPage(PageID);
                    }
                }
                // The slot is written even when the ID resolved to no item.
                _EquipInscriptions[index] = instanceID;
            }
        }

        /// <summary>
        /// Each entry goes through ModifyEquipInscription so item bookkeeping follows the new
        /// setting; entries past the tenth are ignored, and a shorter array leaves the later slots
        /// as they were.
        /// </summary>
        public void CopyInscriptionPageSetting(int[] newSetting)
        {
            if (null == newSetting)
            {
                return;
            }
            for (int i = 0; i < newSetting.Length; i++)
            {
                ModifyEquipInscription(i, newSetting[i]);
            }
        }

        public void ModifyInscriptionPageName(string name)
        {
            Name = name;
        }
      
        /// <summary>
        /// Counts slots holding a positive instance ID; for example, slots 5, 0 and 9 plus seven
        /// zeros give 2.
        /// </summary>
        public int GetInscriptionNum()
        {
            int equippedCount = 0;
            for (int i = 0; i < (EquipInscriptions.Length); ++i)
            {
                if (EquipInscriptions[i] > 0)
                {
                    equippedCount++;
                }
            }
            return equippedCount;
        }

        /// <summary>
        /// Always resolves through the regular inscription system, not league gems. Returns 1000
        /// when no slot resolves to a prop; otherwise the smallest SpellLevel wins, so levels 3, 5
        /// and 4 give 3.
        /// </summary>
        public int GetLowestLevel()
        {
            int level = 1000;
            for (int i = 0; i < (EquipInscriptions.Length); ++i)
            {
                int insID = EquipInscriptions[i];
                if (insID > 0)
                {
                    InscriptionItem item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(insID);
                    if (null != item)
                    {
                        int itemID = item.ID;
                        BattleProp tmpProp = TSingleton<BattlePropManager>.GetInstance().GetData(itemID);
                        if (null != tmpProp)
                        {
                            if (level > tmpProp.SpellLevel)
                            {
                                level = tmpProp.SpellLevel;
                            }
                        }
                    }
                }
            }
            return level;
        }

        /// <summary>
        /// One list is reused by every call: it is cleared and refilled each time, so a result kept
        /// from an earlier call changes when the method runs again.
        /// </summary>
        List<CharInscription> mListCharInscription = new List<CharInscription>();
        public List<CharInscription> GetCharInscriptionList()
        {
            mListCharInscription.Clear();
            for (int i = 0; i < (EquipInscriptions.Length); ++i)
            {
                int insID = EquipInscriptions[i];
                if (insID > 0)
                {
                    // Slots whose item cannot be found are skipped, so the result may be shorter
                    // than GetInscriptionNum.
                    InscriptionItem item = TSingleton<InscriptionSystem>.GetInstance().GetInscriptionItemByInstanceID(insID);
                    if (null != item)
                    {
                        CharInscription tmp = new CharInscription();
                        tmp.ItemID = item.ID;
                        tmp.Duration = item.Duration;
                        mListCharInscription.Add(tmp);
                    }
                }
            }
            return mListCharInscription;
        }

        public void Dispose()
        {
            mListCharInscription.Clear();
        }
    }
}
