/*
 * Drives one amulet row in an equip list, showing the amulet's icon, its name with level, its
 * description and whether it sits in an amulet slot. Awake registers a slot-change callback on the
 * player's amulet package and an UPDATE_ITEM listener on the user data. OnDestroy removes both, so
 * a destroyed row stops reacting. The equip button puts this amulet into the slot the equip panel
 * has selected, and the package's slot-change callback then refreshes every row. Level changes
 * send SortAmuletList upward so a parent list can re-sort.
 */
using UnityEngine;
using selneRo.GameLogic.Others.AmuletSystem;
using selneRo.DataManager;
using selneRo.DataManager.Amulet;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Generic.Assets.Scripts.RemoteScript.Struct.UserDataRev;
using xGameUtility;
using PlayerUIManager;
using System;

namespace selneRo.Project.UIScript
{
    public class AmuletEquipItem_UI : MonoBehaviour
    {
        // 护身符图标
        public UISprite amuletIcon;
        // 护身符名字
        public UILabel amuletName;
        // 护身符描述
        public UILabel amuletDesc;
        // 是否已经装备
        public UILabel equipState;

        // 当前护身符实例ID
        private int _curAmuletInstanceID;
        // 当前护身符等级数据
        private AmuletLevelData _curAmuletLevelData;
        // 当前护身符等级数据
        public AmuletLevelData CurAmuletLevelData
        {
            get { return _curAmuletLevelData; }
        }

        // 已经装备
        public bool HasEquipped
        {
            get;
            private set;
        }

        public int CurEquipSlotIndex
        {
            get;
            private set;
        }

        void Awake()
        {
            CheckComponent();
            InitListeners();

            var tf = transform;

            // The row needs a child named EquipButton; Find returns null otherwise, and the next
            // line throws.
            var equipBtn = tf.Find("EquipButton");
            UIEventListener.Get(equipBtn.gameObject).onClick = OnClickEquip;

            // -1 marks the row as not equipped until UpdateEquipState finds a slot.
            CurEquipSlotIndex = -1;
        }

        private void CheckComponent()
        {
            if (amuletIcon == null)
            {
                Debug.LogError("Component init error ");
            }
            if (amuletName == null)
            {
                Debug.LogError("Component init error ");
            }
            if (amuletDesc == null)
            {
                Debug.LogError("Component init error ");
            }
            if (equipState == null)
            {
                Debug.LogError("Component init error ");
            }
        }

        // 添加侦听器
        private void InitListeners()
        {
            // 添加护身符栏位改变侦听
            var amuletSystemMgr = TSingleton<AmuletSystemMgr>.GetInstance();
            var packageData = amuletSystemMgr.GetClientOwnerPackage();
            packageData.AddSlotItemChangedCallback(_OnAmuletSlotItemChanged);
            // 添加玩家仓库道具变更侦听
            var playerData = TSingleton<UserData>.GetInstance();
            playerData.AddEventListener("UPDATE_ITEM", _OnPlayerDepotUpdated);
        }

        private void RemoveListeners()
        {
            var amuletSystemMgr = TSingleton<AmuletSystemMgr>.GetInstance();
            var packageData = amuletSystemMgr.GetClientOwnerPackage();
            packageData.RemoveSlotItemChangedCallback(_OnAmuletSlotItemChanged);
            var playerData = TSingleton<UserData>.GetInstance();
            playerData.RemoveEventListener("UPDATE_ITEM", _OnPlayerDepotUpdated);
        }

        void OnDestroy()
        {
            RemoveListeners();
        }

        /// <summary>
        /// Looks first in the amulet package, which holds equipped amulets. If the amulet is not
        /// there, it falls back to the player depot and converts the depot item's ID to level data.
        /// </summary>
        private void UpdateAmuletItemInfo(int amuletInstanceID)
        {
            // 先从护身符系统获得取护身符数据,如果获取不到则从玩家仓库获取
            AmuletLevelData curLevelData = null;

            // 从护身符系统中查找该护身符
            var amuletSystemMgr = TSingleton<AmuletSystemMgr>.GetInstance();
            var packageData = amuletSystemMgr.GetClientOwnerPackage();
            curLevelData = packageData.GetLevelDataByInstanceID(amuletInstanceID);

            // 如果在护身符背包中没找到，再从玩家仓库里面找
            if (curLevelData == null)
            {
                var playerDepot = TSingleton<selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot.PlayerDepot>.GetInstance();
                var item = playerDepot.GetPropItemByInstanceID(amuletInstanceID);
                if (item != null)
                {
                    var amuletMgr = TSingleton<AmuletDataManager>.GetInstance();
                    curLevelData = amuletMgr.GetLevelDataByItemID(item.ID);
                }
            }

            // The ID is stored before the null check, so later equip-state updates still track it
            // when no level data was found; in that case the old level data and labels stay.
            _curAmuletInstanceID = amuletInstanceID;
            if (curLevelData == null)
            {
                Debug.LogError(UIHelper.getString(263));
                return;
            }
            _curAmuletLevelData = curLevelData;
            amuletIcon.spriteName = curLevelData.Icon;
            amuletName.text = string.Format("{0} Lv.{1}", curLevelData.Name, curLevelData.Level);
            amuletDesc.text = curLevelData.Description;

            // 更新当前装备状态
            UpdateEquipState();
        }

        // 更新当前护身符装备状态
        private void UpdateEquipState()
        {
            // A non-positive ID means no amulet has been set, so the labels are left as they are.
            if (_curAmuletInstanceID <= 0)
            {
                return;
            }

            var amuletSystemMgr = TSingleton<AmuletSystemMgr>.GetInstance();
            var packageData = amuletSystemMgr.GetClientOwnerPackage();
            // An amulet held in the package counts as equipped, and its slot index is read from
            // the package; otherwise the index resets to -1.
            if (packageData.HasItem(_curAmuletInstanceID))
            {
                equipState.text = UIHelper.getString(264);
                HasEquipped = true;
                CurEquipSlotIndex = packageData.GetSlotIndexOfItem(_curAmuletInstanceID);
            }
            else
            {
                equipState.text = string.Empty;
                HasEquipped = false;
                CurEquipSlotIndex = -1;
            }
        }

        private void UpdateAmuletLevel(AmuletLevelData amuletData)
        {
            if (amuletData == null)
            {
                return;
            }

            // Refreshes only the name and description; the icon and the stored level data keep
            // their earlier values.
            amuletName.text = string.Format("{0} Lv.{1}", amuletData.Name, amuletData.Level);
            amuletDesc.text = amuletData.Description;

            // DontRequireReceiver stops an error from being logged when no ancestor handles
            // SortAmuletList.
            SendMessageUpwards("SortAmuletList", SendMessageOptions.DontRequireReceiver);
        }

        void OnClickEquip(GameObject go)
        {
            var panel = UIManager.Instance.GetPanel<AmuletEquipPanel>(UIDefine.AmuletEquipPanelPrefab);
            // The target slot comes from the equip panel's current selection, not from this row.
            var slotIndex = panel.CurrentSlotIndex;
            var amuletSystemMgr = TSingleton<AmuletSystemMgr>.GetInstance();
            var packageData = amuletSystemMgr.GetClientOwnerPackage();
            // 将该护身符装备到指定位置
            packageData.AddItemAtSlot(_curAmuletInstanceID, slotIndex);
        }

        void _OnAmuletSlotItemChanged(int slotIndex, AmuletPacakgeItem amuletItem)
        {
            // This fires for a change in any slot, so every row checks its own equip state again.
            // Only the row holding the changed amulet refreshes its level text.
            UpdateEquipState();
            // 刷新护身符列表
            SendMessageUpwards("SortAmuletList", SendMessageOptions.DontRequireReceiver);

            if (amuletItem.ItemInstanceID == _curAmuletInstanceID &&
                amuletItem.Data != null)
            {
                UpdateAmuletLevel(amuletItem.Data);
            }
        }

        void _OnPlayerDepotUpdated(object sender, EventArgs param)
        {
            // activeSelf checks only this object's own flag, so a row under an inactive parent
            // still handles the event.
            if (!gameObject.activeSelf)
            {
                // 如果自身没有激活，则不接收这个事件
                return;
            }

            var msg = param as UpdatePlayerDepotArg;
            if (msg == null)
            {
                return;
            }

            var instanceID = msg.UpdatedItemInstanceID;
            // Only depot updates for this row's amulet matter. The updated item's ID is then
            // mapped to level data, and any missing step ends the handler without a change.
            if (instanceID != _curAmuletInstanceID)
            {
                return;
            }

            var playerDepot = TSingleton<selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot.PlayerDepot>.GetInstance();
            var item = playerDepot.GetPropItemByInstanceID(instanceID);
            if (item == null)
            {
                return;
            }

            var amuletDataMgr = TSingleton<AmuletDataManager>.GetInstance();
            var data = amuletDataMgr.GetLevelDataByItemID(item.ID);
            if (data == null)
            {
                return;
            }

            UpdateAmuletLevel(data);
        }
    }
}
