/*
 * Tracks the amulets equipped in five fixed slots per character, keyed by character ID, and
 * forwards slot and amulet requests to the server. Each AmuletPackage keeps one AmuletPacakgeItem
 * object per slot for its whole life, and server messages change those objects in place, so
 * references handed out stay current. For a single slot change, OnServerNotifyUpdateAmulet updates
 * the slot and then calls every registered listener. A full slot list arriving through
 * OnServerNotifyCharactorAmulet only overwrites slot data and notifies no one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Others.AmuletSystem
{

    /// <summary>
    /// One slot record. The setters are internal, so outside the assembly a slot can only be read,
    /// and changes come from AmuletPackage.
    /// </summary>
    public class AmuletPacakgeItem : IDisposable
    {
        private DataManager.Amulet.AmuletLevelData m_data;

        private int m_iItemInstanceID = 0;


        /// <summary>
        /// Only the level data reference is dropped; ItemInstanceID keeps its value.
        /// </summary>
        public void Dispose()
        {
            m_data = null;
        }

        public DataManager.Amulet.AmuletLevelData Data
        {
            get { return m_data; }
            internal set { m_data = value; }
        }

        public int ItemInstanceID
        {
            get { return m_iItemInstanceID; }
            internal set { m_iItemInstanceID = value; }
        }
    }
    /// <summary>
    /// Five fixed amulet slots. The entries are always present, and an empty slot has instance ID 0
    /// and null Data.
    /// </summary>
    public class AmuletPackage : IDisposable
    {
        /// <summary>
        /// This is static, so every package uses this count for its constructor fill, for
        /// PackageCapacity and for the indexer bound.
        /// </summary>
        private static int MAX_ITEM_COUNT = 5;
        private List<AmuletPacakgeItem> m_listItems = new List<AmuletPacakgeItem>(MAX_ITEM_COUNT);
 
        UnityAction<int, AmuletPacakgeItem> m_SlotChangedCallback;

        public AmuletPackage()
        {
            //Init
            for (int i = 0; i < MAX_ITEM_COUNT; i++)
            {
                // Pre-filling means slot positions never shift, so index i always refers to the
                // same item object for lookups and listeners.
                m_listItems.Add(new AmuletPacakgeItem());
            }
        }

        public void Dispose()
        {
            for (int i = 0; i < m_listItems.Count; i++)
            {
                m_listItems[i].Dispose();
            }
            // After this the list is empty. HasItem then returns false, GetSlotIndexOfItem returns
            // -1, and the indexer throws for indexes 0 to 4, because it only checks against
            // MAX_ITEM_COUNT.
            m_listItems.Clear();
            m_SlotChangedCallback = null;
        }

        /// <summary>
        /// Searching for ID 0 also matches any empty slot.
        /// </summary>
        public bool HasItem(int iItemInstanceID)
        {
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (m_listItems[i] == null)
                    continue;
                else
                {
                    if (m_listItems[i].ItemInstanceID == iItemInstanceID)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public int GetSlotIndexOfItem(int iItemInstanceID)
        {
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (m_listItems[i] == null)
                    continue;
                // Empty slots are skipped here, so searching for ID 0 returns -1, while HasItem
                // returns true for the same search.
                if (m_listItems[i].Data == null)
                    continue;
                if (m_listItems[i].ItemInstanceID == iItemInstanceID)
                {
                    return i;
                }
            }
            return -1;
        }

        public DataManager.Amulet.AmuletLevelData GetLevelDataByInstanceID(int iItemInstanceID)
        {
            for (int i = 0; i < m_listItems.Count; i++)
            {
                if (m_listItems[i] == null)
                    continue;
                // Empty slots are not skipped, so searching for ID 0 returns the null Data of the
                // first empty slot.
                if (m_listItems[i].ItemInstanceID == iItemInstanceID)
                {
                    return m_listItems[i].Data;
                }
            }
            return null;
        }

        public IList<AmuletPacakgeItem> GetAmuletList()
        {
            // The wrapper blocks adding or removing entries, but it views the live list and hands
            // back the same slot objects, so later server updates show through it.
            return m_listItems.AsReadOnly();
        }

        /// <summary>
        /// Only sends the request; the slot changes later, when the server notifies. The index is
        /// sent as a byte.
        /// </summary>
        public bool AddItemAtSlot(int iInstanceID, int iIndex)
        {
            // This overload checks neither the instance ID nor the index. The unchecked byte cast
            // wraps values, so -1 is sent as 255 and 256 is sent as 0.
            NetManager.GetInstance().SendToSeverMainProtcol((short)eMessage.MESSAGE_AMULET_REFINE_UPLEVEL, iInstanceID, (byte)iIndex);
            return true;
        }
        public bool AddItemAtSlot( AbstractProp item, int iIndex)
        {
            if (item == null)
                return false;
            // Only the upper bound is checked; a negative index is still cast to byte and sent.
            if (iIndex >= m_listItems.Count)
                return false;
            NetManager.GetInstance().SendToSeverMainProtcol((short)eMessage.MESSAGE_AMULET_REFINE_UPLEVEL, item.InstanceID, (byte)iIndex);
            return true;
        }

        public void AddSlotItemChangedCallback(UnityAction<int, AmuletPacakgeItem> callback)
        {
            // Either branch registers the callback. Adding the same callback twice means it is
            // called twice per change.
            if (m_SlotChangedCallback == null)
            {
                m_SlotChangedCallback = callback;
            }
            else
            {
                m_SlotChangedCallback += callback;
            }
        }

        public void RemoveSlotItemChangedCallback(UnityAction<int, AmuletPacakgeItem> callback)
        {
            if (m_SlotChangedCallback != null)
            {
                // Removing the last listener sets the delegate back to null, which the null check
                // in _NotifySlotChanged relies on.
                m_SlotChangedCallback -= callback;
            }
        }

        /// <summary>
        /// Fills slots from a server list of item IDs by position, where 0 means empty. It does not
        /// set instance IDs for filled slots or notify listeners, and a list longer than five
        /// entries would index past the slots.
        /// </summary>
        internal void UpdateSlot(List<int> listAmulet)
        {
            // Only as many slots as the list holds are touched. A list of two entries updates
            // slots 0 and 1 and leaves slots 2 to 4 unchanged.
            for (int i = 0; i < listAmulet.Count; i++)
            {
                if (listAmulet[i] == 0)
                {
                    m_listItems[i].ItemInstanceID = 0;
                    m_listItems[i].Data = null;
                }
                else
                {
                    // 通过ItemID 取得相关的AmuletData
                    DataManager.Amulet.AmuletData data = DataManager.Amulet.AmuletDataManager.GetInstance().GetDateByItemID(listAmulet[i]);
                    // An item ID with no amulet table entry clears the slot, the same as a 0
                    // entry.
                    if (data == null)
                    {
                        m_listItems[i].Data = null;
                        m_listItems[i].ItemInstanceID = 0;
                        continue;
                    }
                    else
                    {
                        //通过该AmuletData取得对应的ItemLevelData
                        DataManager.Amulet.AmuletLevelData leveldata = data.GetLevelDataByItemID(listAmulet[i]);
                        if (leveldata == null)
                        {
                            m_listItems[i].Data = null;
                            m_listItems[i].ItemInstanceID = 0;
                            continue;
                        }
                        else
                        {
                            // The instance ID is left unchanged, so a slot keeps whatever ID an
                            // earlier notification gave it.
                            m_listItems[i].Data = leveldata;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Worked mapping: server index 1 becomes slot 0 and 5 becomes slot 4, 6 becomes 5 and is
        /// dropped, and 0 becomes -1 and is clamped to slot 0.
        /// </summary>
        internal void OnServerNotifyUpdateAmulet(AmuletUpdateType eUpDateType, int iInstanceID, int iItemID, int iIndex)
        {
            // The server sends slot numbers starting at 1. Zero or negative values are clamped to
            // slot 0, and anything above five is ignored.
            iIndex -= 1;
            if (iIndex < 0)
                iIndex = 0;
            if (iIndex >= m_listItems.Count)
                return;
            DevDebug.Log(m_listItems.Count);
            // Both table lookups happen before the slot is touched, so a failed lookup leaves the
            // slot and its listeners unchanged.
            DataManager.Amulet.AmuletData data = DataManager.Amulet.AmuletDataManager.GetInstance().GetDateByItemID(iItemID);
            // An unknown item ID drops the notification, even for a delete.
            if (data == null)
                return;
            DataManager.Amulet.AmuletLevelData leveldata = data.GetLevelDataByItemID(iItemID);
            if (leveldata == null)
                return;

            // Data is cleared before the type checks. For an update type other than the three
            // handled here, the slot ends up with null Data but keeps its old instance ID, and
            // listeners are still notified.
            if (m_listItems[iIndex].Data != null)
            {
                m_listItems[iIndex].Data = null;
            }
            if (eUpDateType == AmuletUpdateType.AmuletUpdateType_Add)
            {
                m_listItems[iIndex].Data = leveldata;
                m_listItems[iIndex].ItemInstanceID = iInstanceID;
            }
            else if (eUpDateType == AmuletUpdateType.AmuletUpdateType_Update)
            {
                m_listItems[iIndex].Data = leveldata;
                m_listItems[iIndex].ItemInstanceID = iInstanceID;
            }
            else if(eUpDateType== AmuletUpdateType.AmuletUpdateType_Delete)
            {
                m_listItems[iIndex].Data = null;
                m_listItems[iIndex].ItemInstanceID = 0;
            }
            //NotifySlotChanged
            this._NotifySlotChanged(iIndex);
        }

        /// <summary>
        /// Listeners are called one by one with the slot index and the slot's item.
        /// </summary>
        void _NotifySlotChanged(int iSlotIndex)
        {
            if (m_SlotChangedCallback != null)
            {
                // The invocation list is an array copied from the delegate, so a listener that
                // removes itself during the call does not change this loop. An exception in one
                // listener stops the ones after it.
                Delegate[] delegatearray = m_SlotChangedCallback.GetInvocationList();
                for (int i = 0; i < delegatearray.Length; i++)
                    ((UnityAction<int, AmuletPacakgeItem>)delegatearray[i])(iSlotIndex, m_listItems[iSlotIndex]);
            }
        }


        public int PackageCapacity
        {
            get
            {
                return MAX_ITEM_COUNT;
            }
        }
        /// <summary>
        /// Indexes of five or more give null; negative indexes are not checked.
        /// </summary>
        public AmuletPacakgeItem this[int iIndex]
        {
            get
            {
                // Because the list is not checked here, this bound only holds while the
                // constructor's five entries are present.
                if (iIndex >= MAX_ITEM_COUNT)
                    return null;
                return m_listItems[iIndex];
            }
        }
       }




    /// <summary>
    /// Holds amulet slot sets keyed by character ID, and always keeps one for the local player.
    /// </summary>
    public class AmuletSystemMgr : TSingleton<AmuletSystemMgr>,IDisposable
    {
        /// <summary>
        /// One package per character ID. The local player's entry is created on demand, and other
        /// players' entries come from server notices.
        /// </summary>
        private Dictionary<int, AmuletPackage> m_dicPlayerAmuletBags = new Dictionary<int, AmuletPackage>();
        public void Dispose()
        {
            foreach(var pair in m_dicPlayerAmuletBags)
            {
                pair.Value.Dispose();
            }
            m_dicPlayerAmuletBags.Clear();
        }

        /// <summary>
        /// 取得自己背包
        /// </summary>
        /// <returns></returns>
        public AmuletPackage GetClientOwnerPackage()
        {
            AmuletPackage package = null;
            // charId is read on every call, so a changed local ID gets a fresh empty package under
            // the new key, and the old entry stays.
            if (!m_dicPlayerAmuletBags.TryGetValue(UserData.GetInstance().charId, out package))
            {
                package = new AmuletPackage();
                m_dicPlayerAmuletBags.Add(UserData.GetInstance().charId, package);
            }
            return package;
        }

        /// <summary>
        /// One remove message is sent per instance ID. A null list returns false; an empty list
        /// returns true and sends nothing.
        /// </summary>
        public bool RequestDisposeAmulet(List<int> listItem)
        {
            if (listItem == null)
                return false;
            for (int i = 0; i < listItem.Count; i++)
            {
                NetManager.GetInstance().SendToSeverMainProtcol((short)eMessage.MESSAGE_AMULET_REFINE_REMOVE, listItem[i]);
			}
            return true;
        }

        public bool RequestLevelUpAmulet(int iInstanceID)
        {
            // Sends the reward message with the instance ID and reports success without waiting
            // for the server.
            NetManager.GetInstance().SendToSeverMainProtcol((short)(eMessage.MESSAGE_AMULET_GET_REWARD), iInstanceID);
            return true;
        }

        public bool RequestDisposemulet(int iInstanceID)
        {
            NetManager.GetInstance().SendToSeverMainProtcol((short)(eMessage.MESSAGE_AMULET_REFINE_REMOVE), iInstanceID);
            return true;
        }
        /// <summary>
        /// Unlike GetClientOwnerPackage, this never creates an entry and returns null for an
        /// unknown character.
        /// </summary>
        internal AmuletPackage GetCharactorPackage(int iCharID)
        {
            AmuletPackage package = null;
             m_dicPlayerAmuletBags.TryGetValue(iCharID, out package);

            return package;
        }

        /// <summary>
        /// Disposes every other player's slots but keeps the local player's set and its callbacks.
        /// </summary>
        internal void ClearCharaotrAmuletExceptClientOwner()
        {
            // Fetched first so that the local package exists, being created if needed, before the
            // dictionary is cleared.
            AmuletPackage clientownerpackage = this.GetClientOwnerPackage();
            foreach(var pair in m_dicPlayerAmuletBags)
            {
                if (pair.Key != UserData.GetInstance().charId)
                    pair.Value.Dispose();
            }
            // Clearing after the loop and re-adding the local entry avoids changing the dictionary
            // while it is being enumerated.
            m_dicPlayerAmuletBags.Clear();
            m_dicPlayerAmuletBags.Add(UserData.GetInstance().charId, clientownerpackage);
        }

        /// <summary>
        /// Creates the character's slot set on first notice, then overwrites its slots from the
        /// server list.
        /// </summary>
        internal void OnServerNotifyCharactorAmulet(int iCharID, List<int> listAmulet)
        {
            AmuletPackage package = null;
            if (!m_dicPlayerAmuletBags.ContainsKey(iCharID))
            {
                package = new AmuletPackage();
                m_dicPlayerAmuletBags.Add(iCharID, package);
            }
            else
            {
                package = m_dicPlayerAmuletBags[iCharID];
            }
            // Both branches normally give a package; this only stops a null value stored under the
            // key.
            if (package == null)
                return;
            package.UpdateSlot(listAmulet);
        }
    }
}
