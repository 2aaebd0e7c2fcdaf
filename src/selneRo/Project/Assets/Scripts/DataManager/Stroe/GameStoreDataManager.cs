/*
 * Singleton holding the store catalogue sent by the server, as a flat list of StoreItem records
 * plus the same items grouped by BelongingType. OnServerNotifyUpdateConfig rebuilds both
 * collections from a server message and then notifies the server through NetManager. The query
 * methods filter these collections by sell window, on-sale flag and the remaining purchase count
 * reported by GameStoreStrategy. Lookups are linear and return the first match in catalogue order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager.HeroSkins;
using selneRo.DataManager.Stroe.HeroLevelAttributeData;
using selneRo.Generic.Assets.Scripts.Utility;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.SkillEffect;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameData.Charactor;
using xGameData.SkillEffect;
using xGameUtility;
using xGameUtility.Helper;

namespace selneRo.Project.Assets.Scripts.DataManager.Stroe
{
    public class GameStoreDataManager : TSingleton<GameStoreDataManager>, IDisposable
    {
        /// <summary>
        /// Flat catalogue in the order the server sent it. The array copies keep that order.
        /// </summary>
        private List<StoreItem> m_listDatas = new List<StoreItem>();
        /// <summary>
        /// Same items grouped by BelongingType, rebuilt together with m_listDatas.
        /// </summary>
        private Dictionary<StoreItem.BelongingType, List<StoreItem>> m_typeList = new Dictionary<StoreItem.BelongingType, List<StoreItem>>();

        public GameStoreDataManager()
        {
        }

        public int Count { get { return m_listDatas.Count; } }

        /// <summary>
        /// Only the flat list is cleared. m_typeList keeps its groups, so GetItemTypeList still
        /// returns items until the next server update.
        /// </summary>
        public void Dispose()
        {
            m_listDatas.Clear();
        }

        public StoreItem GetData(int ID)
        {
            return m_listDatas.Find((StoreItem data) => {
                return data.ID == ID;
            });
        }

        /// <summary>
        /// Returns a new list of every item the filter accepts, in catalogue order. A null filter
        /// returns null rather than an empty list.
        /// </summary>
        public List<StoreItem> GetDataListByFunc(StoreItemFilter filter)
        {
            if (null == filter)
                return null;

            List<StoreItem> rev = new List<StoreItem>();
            for (int i = 0; i < m_listDatas.Count; i++)
            {
                if (filter(m_listDatas[i]) == true)
                    rev.Add(m_listDatas[i]);
            }

            return rev;
        }

        public StoreItem GetDataByFunc(StoreItemFilter filter)
        {
            if (null == filter)
                return null;

            for (int i = 0; i < m_listDatas.Count; i++)
            {
                if (filter(m_listDatas[i]) == true)
                    return m_listDatas[i];
            }

            return null;
        }




        /// <summary>
        /// A skin template whose SkinType is 1 is looked up through its hero, as the Hero entry
        /// whose ItemID is the skin's HeroID. If no such entry exists, null is returned without
        /// trying the skin entry. Other skins and types match on their own BelongingType and
        /// ItemID.
        /// </summary>
        public StoreItem GetStoreItemByTmplID(StoreItem.BelongingType itemType, int templateId)
        {
            if( itemType == StoreItem.BelongingType.Skin)
            {
                HeroSkinsData skinData = TSingleton<HeroSkinsDataManager>.GetInstance().GetDataByID(templateId);
                if (null != skinData && skinData.SkinType == 1)
                {
                    return m_listDatas.Find((StoreItem data) =>
                    {
                        return (data.Beloning == StoreItem.BelongingType.Hero && data.ItemID == skinData.HeroID);
                    });
                }
            }
            return m_listDatas.Find((StoreItem data) => {
                return ( data.Beloning == itemType && data.ItemID == templateId);
            });
        }

        /// <summary>
        /// Copies the list into a new array without reordering, so callers get a snapshot in list
        /// order.
        /// </summary>
        public StoreItem[] GetItemsWithSequenceSort(List<StoreItem> arr)
        {
            StoreItem[] rt = new StoreItem[arr.Count];
            arr.CopyTo(rt);
            return rt;
        }

        public StoreItem[] GetItemsWithSequenceSort()
        {
            return GetItemsWithSequenceSort(m_listDatas);
        }

        /// <summary>
        /// Unlike the BelongingType overload, this checks the sell window against local
        /// DateTime.Now and skips the window check when either bound is default(DateTime). It
        /// treats EndTime as exclusive and drops items with no purchases left, but does not look at
        /// the on-sale flag.
        /// </summary>
        public StoreItem[] GetCanBuyStoreItem()
        {
            List<StoreItem> collectedItems = new List<StoreItem>();

            for (int i = 0; i < m_listDatas.Count; i++)
            {
                //过滤到点的道具
                if (m_listDatas[i].SellsType == StoreItem.SellType.RestrictTime)
                {
                    if (m_listDatas[i].BeginTime != default(DateTime)
                        && m_listDatas[i].EndTime != default(DateTime))
                    {
                        if (System.DateTime.Compare(System.DateTime.Now, m_listDatas[i].BeginTime) < 0
                            || System.DateTime.Compare(System.DateTime.Now, m_listDatas[i].EndTime) >= 0)
                        {
                            continue;
                        }
                    }
                }

                //过滤购买次数用完的道具
                int count = 0;
                // If GameStoreStrategy has no count for the item, the call returns false and the
                // item is kept.
                if (GameStoreStrategy.GetStoreItemRemainBuyCount(m_listDatas[i].ID, out count) == true)
                {
                    if (count <= 0)
                        continue;
                }

                collectedItems.Add(m_listDatas[i]);
            }

            return GetItemsWithSequenceSort(collectedItems);
        }

        /// <summary>
        /// Keeps items of the given type that pass IsValidStoreItem; the remaining purchase count
        /// is not checked here. A type with no group gives an empty read-only list rather than
        /// null.
        /// </summary>
        public IList<StoreItem> GetCanBuyStoreItem(StoreItem.BelongingType belongType)
        {
            List<StoreItem> collectedItems = new List<StoreItem>();

            IList<StoreItem> itemTypeList = GetItemTypeList(belongType);
            if(null != itemTypeList)
            {
                for(int i = 0; i < itemTypeList.Count; i++)
                {
                    if(IsValidStoreItem(itemTypeList[i]) == true)
                    {
                        collectedItems.Add(itemTypeList[i]);
                    }
                }
            }

            return collectedItems.AsReadOnly();            
        }

        public bool IsValidStoreItem(StoreItem item)
        {
            if (item == null)
                return false;
            if(IsValidTime(item) == true && IsOnSell(item) == true)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Uses server time, with both BeginTime and EndTime inclusive, so an item is still valid
        /// at exactly EndTime. An item not sold as RestrictTime always passes.
        /// </summary>
        public bool IsValidTime(StoreItem item)
        {
            if (item == null)
                return false;
            //过滤到点的道具
            if (item.SellsType == StoreItem.SellType.RestrictTime)
            {
                DateTime nowTime = ServerTime.CurServerTime;
                if (nowTime.CompareTo(item.BeginTime) < 0)
                {
                    return false;
                }
                if (ServerTime.CurServerTime.CompareTo(item.EndTime) > 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns false only when GameStoreStrategy reports a count of 0 or less. With no count on
        /// record, the item counts as having purchases left.
        /// </summary>
        public bool HasRemainTime(StoreItem item)
        {
            if (item == null)
                return false;
            //过滤购买次数用完的道具
            int count = 0;
            if (GameStoreStrategy.GetStoreItemRemainBuyCount(item.ID, out count) == true)
            {
                if (count <= 0)
                    return false ;
            }

            return true;
        }

        public bool IsOnSell(StoreItem item)
        {
            if (item == null)
                return false;


            return item.OnSell == StoreItem.OnSellType.OnSell;
        }

        /// <summary>
        /// Returns a read-only view of the live group, or null if no item of that type came in the
        /// last update.
        /// </summary>
        public IList<StoreItem> GetItemTypeList(StoreItem.BelongingType belongType)
        {
            if (m_typeList.ContainsKey(belongType))
            {
                return m_typeList[belongType].AsReadOnly();
            }

            return null;
        }

        /// <summary>
        /// Clears both collections first, then reads a short count and that many items, skipping
        /// any with ID 0 or ItemID 0. An exception while reading returns false, keeps the items
        /// read so far, and sends nothing to the server.
        /// </summary>
        internal bool OnServerNotifyUpdateConfig(BaseStructRev mRev)
        {
            try
            {
                m_listDatas.Clear();
                m_typeList.Clear();
                int count = mRev.ReadShort();
                for (int i = 0; i < count; i++)
                {
                    StoreItem item = new StoreItem();
                    item.LoadFromServer(mRev);
                    if (item.ID == 0 || item.ItemID == 0)
                        continue;
                    m_listDatas.Add(item);
                    if (m_typeList.ContainsKey(item.Beloning))
                    {
                        m_typeList[item.Beloning].Add(item);
                    }
                    else
                    {
                        m_typeList.Add(item.Beloning, new List<StoreItem>());
                        m_typeList[item.Beloning].Add(item);
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            // Reached only when the whole list was read without an exception.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(52, null);

            return true;
        }

        /// <summary>
        /// Predicate used by GetDataByFunc and GetDataListByFunc; returning true selects the item.
        /// </summary>
        public delegate bool StoreItemFilter(StoreItem storeItem);
    }
}
