/*
 * Builds and queries a fixed league gem inventory. CreateGemList fills the owned list with
 * MAX_GEM_COUNT copies of each qualifying level-5 inscription type, numbers them with instance IDs
 * from 1, then fires onOwnGemCountChanged; pages in league mode resolve their slot IDs through
 * GetOwnGemItem. The grouping methods fill a list and a dictionary held in fields and return them,
 * so each call replaces the previous result. UpdateEquipInscriptionSetting turns a page's instance
 * IDs into type IDs and sends them to the server.
 */
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using xGameUtility;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using System;
using UnityEngine.Events;

namespace selneRo.GameLogic.Others.InscriptionSystem
{
    public class LeagueGemMgr : IDisposable
    {
        /// <summary>
        /// Copies created per gem type; it is a public field, so changing it before CreateGemList
        /// changes how many copies, and so which instance IDs, each type gets.
        /// </summary>
        public int MAX_GEM_COUNT = 6;
        private List<InscriptionItem> mOwnGemList = new List<InscriptionItem>();

        private Dictionary<int, List<InscriptionItem>> mGemDictOfLv = new Dictionary<int, List<InscriptionItem>>();
        private List<SameInscriptionItem> mSameGemItemList = new List<SameInscriptionItem>();

        public UnityAction onOwnGemCountChanged;

        public LeagueGemMgr()
        {
        }

        internal void Init()
        {
        }

        /// <summary>
        /// Clearing first means a repeated call rebuilds the list and restarts numbering at 1
        /// instead of appending.
        /// </summary>
        public void CreateGemList()
        {
            mOwnGemList.Clear();
            var iter = TSingleton<BattlePropManager>.GetInstance().GetEnumerator(item => item.ClassType == PropClassType.Inscription && item.SpellLevel == 5);
            int insID = 1;
            while (iter.MoveNext())
            {
                var item = iter.Current as BattleProp;
                if (item != null)
                {
                    // Types with an ID above 5000 are left out of the inventory.
                    if (item.ID > 5000)
                    {
                        continue;
                    }

                    // Skips a type already added, so each type gets exactly MAX_GEM_COUNT copies
                    // even if the enumerator yields it twice.
                    if (mOwnGemList.Exists(gem => gem.ID == item.ID))
                    {
                        continue;
                    }

                    for (int i = 0; i < MAX_GEM_COUNT; i++)
                    {
                        // Instance IDs start at 1 and run on across types. For example, with 6
                        // copies the first type gets 1 to 6 and the second gets 7 to 12. Instance
                        // 0 is left free as the "empty slot" value that pages use.
                        int curInsID = insID++;
                        int id = item.ID;
                        InscriptionItem itemData = new InscriptionItem(curInsID, id);
                        mOwnGemList.Add(itemData);
                    }
                }
            }

            RaiseOwnGemCountChanged();
        }

        public InscriptionItem GetOwnGemItem(int insId)
        {
            return mOwnGemList.Find(item => item.InstanceID == insId);
        }

        /// <summary>
        /// Returns the first copy of the type that is not committed to pageId, or null when every
        /// copy already is; the temporary page list is not checked.
        /// </summary>
        public InscriptionItem GetOwnGemItemWithoutPageID(int itemId, int pageId)
        {
            for (int i = 0; i < mOwnGemList.Count; i++)
            {
                if (mOwnGemList[i].ID == itemId && !mOwnGemList[i].EquipPageIDList.Contains(pageId))
                {
                    return mOwnGemList[i];
                }
            }
            return null;
        }

        // 获取某个等级的领域宝石列表
        public Dictionary<int, List<InscriptionItem>> GetGemListByLevel(int level)
        {
            // Groups gems by SubClass. A level of 0 keeps all levels, and any other value keeps
            // only that SpellLevel. The same dictionary is cleared and returned on each call.
            mGemDictOfLv.Clear();
            for (int i = 0; i < mOwnGemList.Count; i++)
            {
                BattleProp itemData = TSingleton<BattlePropManager>.GetInstance().GetData(mOwnGemList[i].ID);
                if (itemData != null)
                {
                    int Type = itemData.SubClass;
                    if ((level != 0) && (itemData.SpellLevel != level))
                    {
                        continue;
                    }

                    if (mGemDictOfLv.ContainsKey(Type))
                    {
                        mGemDictOfLv[Type].Add(mOwnGemList[i]);
                    }
                    else
                    {
                        mGemDictOfLv.Add(Type, new List<InscriptionItem>());
                        mGemDictOfLv[Type].Add(mOwnGemList[i]);
                    }
                }
            }
            return mGemDictOfLv;
        }

        // 过滤掉已装备的物品,并且对相同的物品进行组合.
        public List<SameInscriptionItem> GetSameGemItemList(List<InscriptionItem> list, bool bSift, int PageID = -1)
        {
            if (null == list)
            {
                return null;
            }

            // bSift drops copies committed to any page. A PageID of 0 or more also drops copies
            // tentatively on that page, and the default -1 turns that filter off. Survivors are
            // grouped by type in first-seen order, so three copies of type 101 followed by two of
            // 102 give two groups, of sizes 3 and 2.
            mSameGemItemList.Clear();

            for (int i = 0; i < list.Count; i++)
            {
                InscriptionItem item = list[i];
                if (null != item)
                {
                    if (bSift && item.EquipCount > 0)
                    {
                        continue;
                    }

                    if (PageID >= 0 && item.TempEquipPageIDList.Contains(PageID))
                    {
                        continue;
                    }

                    if (mSameGemItemList.Count > 0)
                    {
                        int j = 0;
                        for (; j < mSameGemItemList.Count; j++)
                        {
                            if (mSameGemItemList[j].ItemID == item.ID)
                            {
                                mSameGemItemList[j].SameItemList.Add(item);
                                break;
                            }
                        }
                        if (j >= mSameGemItemList.Count)
                        {
                            SameInscriptionItem sameItem = new SameInscriptionItem(item.ID, item.Duration);
                            sameItem.AddItem(item);
                            mSameGemItemList.Add(sameItem);
                        }
                    }
                    else
                    {
                        SameInscriptionItem sameItem = new SameInscriptionItem(item.ID, item.Duration);
                        sameItem.AddItem(item);
                        mSameGemItemList.Add(sameItem);
                    }
                }
            }
            return mSameGemItemList;
        }

        /// <summary>
        /// Converts instance IDs to item type IDs slot by slot before sending, and empty slots stay
        /// 0. For example, with six copies per type, instance IDs 7, 0 and 1 become the second
        /// type's ID, 0 and the first type's ID. A null array sends nothing.
        /// </summary>
        public void UpdateEquipInscriptionSetting(int InsPageID, int[] EquipInsList)
        {
            if (EquipInsList == null)
            {
                return;
            }
            int size = EquipInsList.Length;
            int[] equipInscriptions = new int[size];
            for (int i = 0; i < size; i++)
            {
                if (EquipInsList[i] > 0)
                {
                    equipInscriptions[i] = GetOwnGemItem(EquipInsList[i]).ID;
                }
            }
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.USER_EQUIP_INSCRIPTION, InsPageID, (short)size, equipInscriptions);
        }

        internal void RaiseOwnGemCountChanged()
        {
            if (onOwnGemCountChanged != null)
            {
                onOwnGemCountChanged.Invoke();
            }
        }

        /// <summary>
        /// Clears only the owned gems; the cached grouping results and the event handler stay.
        /// </summary>
        public void Dispose()
        {
            mOwnGemList.Clear();
        }
    }

}
