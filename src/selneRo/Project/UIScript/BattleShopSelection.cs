/*
 * Holds the single current battle shop selection as static state: its belong type, item template
 * ID and bag slot index. SelectItem stores those values, lights the given highlight and broadcasts
 * the select event. ClearAllSelection resets them to None, -1 and -1, clears every shop-item
 * highlight and broadcasts the clear event. Other widgets read the state through the properties.
 */
using UnityEngine;

using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;

namespace selneRo.Project.UIScript
{
    public class BattleShopSelection
    {
        private static BattleShopDefines.ItemBelongType curSelectItemType;

        public static BattleShopDefines.ItemBelongType CurSelectItemType
        {
            get
            {
                return BattleShopSelection.curSelectItemType;
            }
        }

        /// <summary>
        /// -1 means nothing is selected; ClearAllSelection restores it.
        /// </summary>
        private static int curSelectItemID = -1;

        public static int CurSelectItemID
        {
            get
            {
                return BattleShopSelection.curSelectItemID;
            }
        }

        private static int curSelectBagSlotIndex = -1;

        public static int CurSelectBagSlotIndex
        {
            get
            {
                return BattleShopSelection.curSelectBagSlotIndex;
            }
        }

        /// <summary>
        /// Example: a click on bag slot 2 holding item 1001 stores BagItem, 1001 and 2, then raises
        /// the event with the same parameter object.
        /// </summary>
        public static void SelectItem(BattleShopDefines.SelectItemParam selectParam)
        {
            BattleShopSelection.curSelectItemType = selectParam.belongType;
            BattleShopSelection.curSelectItemID = selectParam.ItemTemplateID;
            BattleShopSelection.curSelectBagSlotIndex = selectParam.BagSlotIndex;


            if (selectParam.selectItemHighLight != null)
            {
                selectParam.selectItemHighLight.IsSelected = true;
            }

            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, selectParam);
        }

        public static void ClearAllSelection()
        {
            BattleShopSelection.curSelectItemType = BattleShopDefines.ItemBelongType.None;
            BattleShopSelection.curSelectItemID = -1;
            BattleShopSelection.curSelectBagSlotIndex = -1;
            // Highlights are cleared by their ShopItem type, not only the one that was lit last.
            UIItemSelectState.ClearSelectedStateByType(SelectItemDefine.ItemType.ShopItem);
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_OnClearAllSelection, null);
        }
    }
}
