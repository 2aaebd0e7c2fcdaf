/*
 * Edits a gem page's slots in a working copy until the server confirms them. EquipGem and
 * UnpackGem fill the working array from the page's committed slots on first use, change one slot,
 * and mark or unmark the page on the gem instance. RequestUpdateGemPageSetting sends the array.
 * OnServerNotifyEquipResult then writes it into the page and fires onModifyOK and the page
 * manager's change event. CancelModify instead rolls back the instance page marks and drops the
 * array. Only one working array exists, shared by every page.
 */
using System;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;

namespace selneRo.GameLogic.Others.GemSystem
{
    public class GemEquipMgr : IDisposable
    {

        public GemEquipMgr()
        {}

        /// <summary>
        /// Page ID of the last update request. It is used when the server's result arrives and is
        /// reset to 0 afterwards.
        /// </summary>
        private int _currentPageID = 0;
        /// <summary>
        /// Working copy of slot instance IDs. Null means no edit is in progress, and 0 in a slot
        /// means empty.
        /// </summary>
        private int[] _tempEquipArray = null;

        public UnityAction<int, int> onTempModifyGemPageChanged;
        public UnityAction<int> onModifyOK;

        /// <summary>
        /// The page ID is stored even when nothing is sent. No request goes out when no edit is in
        /// progress or the page is unknown.
        /// </summary>
        public void RequestUpdateGemPageSetting(int pageId)
        {
            _currentPageID = pageId;
            GemPageInfo page = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageId);
            if (page != null)
            {
                int[] composelist = _tempEquipArray;
                if (composelist != null)
                {
                    int count = composelist.Length;
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)EPlayerSubProtcol.GEM_PAGE_SETTING_UPDATE, pageId, (short)count, composelist);
                }
            }
        }

        /// <summary>
        /// Slots are committed before onModifyOK and the page change event fire, so listeners
        /// already read the new slots.
        /// </summary>
        internal void OnServerNotifyEquipResult()
        {
            SaveModify(_currentPageID);
            NotifyModifyOK(_currentPageID);
            TSingleton<GemSystem>.GetInstance().pageMgr.RaisePageInfoChanged(_currentPageID);
            _currentPageID = 0;
        }

        public int[] tempEquipArray
        {
            get
            {
                return _tempEquipArray;
            }
        }

        public void EquipGem(int pageId, int insId)
        {
            GemPageInfo page = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageId);
            if (page == null)
                return;

            if (_tempEquipArray == null)
            {
                // The working copy has 10 entries. Entries past the page's own slot count stay 0.
                _tempEquipArray = new int[10];
                for (int i = 0; i < page.slotArray.Length; i++)
                {
                    _tempEquipArray[i] = page.slotArray[i].equipInstanceID;
                }
            }

            if (_tempEquipArray != null)
            {
                GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(insId);
                if (insItem != null)
                {
                    // The page chooses the slot for this gem's type. A negative index means no
                    // slot fits, and nothing changes.
                    int index = page.GetCanEquipIndex(insItem.type);
                    if (index < 0)
                        return;

                    if (index < _tempEquipArray.Length)
                    {
                        // The new instance ID overwrites the slot, and the instance gains this
                        // page in its equip list.
                        _tempEquipArray[index] = insId;
                        insItem.AddEquipPage(pageId);
                        RaiseTempModifyGemPageChanged(pageId, index);
                    }
                }
            }
        }

        /// <summary>
        /// Clears one slot of the working copy. Nothing happens when the slot is empty or its
        /// instance is not owned.
        /// </summary>
        public void UnpackGem(int pageId, int index)
        {
            GemPageInfo page = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageId);
            if (page == null)
                return;

            if (_tempEquipArray == null)
            {
                _tempEquipArray = new int[10];
                for (int i = 0; i < page.slotArray.Length; i++)
                {
                    _tempEquipArray[i] = page.slotArray[i].equipInstanceID;
                }
            }

            if (_tempEquipArray != null)
            {
                if (index < 0)
                    return;

                if (index < _tempEquipArray.Length)
                {
                    int insId = _tempEquipArray[index];
                    GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(insId);
                    if (insItem != null)
                    {
                        insItem.RemoveEquipPage(pageId);
                        _tempEquipArray[index] = 0;
                        RaiseTempModifyGemPageChanged(pageId, index);
                    }
                }
            }
        }

        /// <summary>
        /// Copies the working array into the page's slots, ignoring entries past the page's slot
        /// count, and then ends the edit. Nothing is sent to the server here.
        /// </summary>
        internal void SaveModify(int pageId)
        {
            GemPageInfo page = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageId);
            if (page != null && _tempEquipArray != null)
            {
                for (int i = 0; i < _tempEquipArray.Length; i++)
                {
                    if (i < page.slotArray.Length)
                    {
                        page.slotArray[i].equipInstanceID = _tempEquipArray[i];
                    }
                }

                _tempEquipArray = null;
            }
        }

        /// <summary>
        /// First every instance in the working copy loses this page. Then every instance committed
        /// in the page's slots regains it, so a gem present in both ends up marked. The working
        /// copy is dropped afterwards.
        /// </summary>
        public void CancelModify(int pageId)
        {
            GemPageInfo page = TSingleton<GemSystem>.GetInstance().pageMgr.GetPage(pageId);
            if (page != null && _tempEquipArray != null)
            {
                for (int i = 0; i < _tempEquipArray.Length; i++)
                {
                    if (_tempEquipArray[i] > 0)
                    {
                        GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(_tempEquipArray[i]);
                        if (insItem != null)
                        {
                            insItem.RemoveEquipPage(pageId);
                        }
                    }
                }

                for (int i = 0; i < page.slotArray.Length; i++)
                {
                    if (page.slotArray[i].equipInstanceID > 0)
                    {
                        GemInstanceItemInfo insItem = TSingleton<GemSystem>.GetInstance().itemMgr.GetInstanceItemInfo(page.slotArray[i].equipInstanceID);
                        if (insItem != null)
                        {
                            insItem.AddEquipPage(pageId);
                        }
                    }
                }

                _tempEquipArray = null;
            }
        }

        /// <summary>
        /// Passes the changed slot index so a view can redraw just that slot.
        /// </summary>
        internal void RaiseTempModifyGemPageChanged(int pageId, int slotIndex)
        {
            if (onTempModifyGemPageChanged != null)
            {
                onTempModifyGemPageChanged.Invoke(pageId, slotIndex);
            }
        }

        private void NotifyModifyOK(int pageId)
        {
            if (onModifyOK != null)
            {
                onModifyOK.Invoke(pageId);
            }
        }

        /// <summary>
        /// Clears the callbacks and any working copy without touching page or instance state.
        /// </summary>
        public void Dispose()
        {
            onModifyOK = null;
            onTempModifyGemPageChanged = null;
            _tempEquipArray = null;
        }
    }
}
