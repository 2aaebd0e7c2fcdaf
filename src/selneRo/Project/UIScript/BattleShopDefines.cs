/*
 * Enums and a parameter class shared by the battle shop UI. SelectItemParam carries one selection
 * from the clicked widget, through BattleShopSelection, to the listeners of the select event.
 */
using UnityEngine;

namespace selneRo.Project.UIScript
{
    public class BattleShopDefines
    {
        public enum ItemType
        {
            Recommend,
            Defense, 
            Attack,
            Magic,
            Walk,
        }

        public enum ItemRcmdType
        {
            RecommondItem,
            NoneRecommondItem,
        }




        /// <summary>
        /// None is the cleared state that BattleShopSelection.ClearAllSelection sets.
        /// </summary>
        public enum ItemBelongType
        {
            None,
            ShopItem,
            BagItem,
        }

        public class SelectItemParam
        {
            public ItemBelongType   belongType;
            public int              ItemTemplateID;
            /// <summary>
            /// Bag slot widgets fill this in; the panel compares it with the index of a changed
            /// slot.
            /// </summary>
            public int              BagSlotIndex;
            public UIItemSelectState    selectItemHighLight;
        }
    }
}
