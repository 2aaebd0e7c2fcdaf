using System.Collections.Generic;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// Finds the slots of the open battle shop by column, for the lines drawn between an item and
    /// the items it is built from or into.
    /// </summary>
    public class BattleShopUIHelper : TSingleton<BattleShopUIHelper>
    {
        private List<ShopItemDrawLineCtrl> mColumnList = new List<ShopItemDrawLineCtrl>();

        /// <summary>
        /// The slots of one column of the shop being shown, in row order. The list is reused by
        /// the next call.
        /// </summary>
        public List<ShopItemDrawLineCtrl> GetDrawLinesByColum(int column)
        {
            mColumnList.Clear();
            ShopItemDrawLineCtrl[] slots = _GetAllSlots();
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].CurSlotColumnIndex == column)
                {
                    mColumnList.Add(slots[i]);
                }
            }
            mColumnList.Sort((a, b) => a.CurSlotRowIndex.CompareTo(b.CurSlotRowIndex));
            return mColumnList;
        }

        /// <summary>
        /// Horizontal distance between the slots of columns 0 and 1; 0 while the shop has none.
        /// </summary>
        public float GetDistBetweenTwoColumns()
        {
            ShopItemDrawLineCtrl[] slots = _GetAllSlots();
            ShopItemDrawLineCtrl first = null;
            ShopItemDrawLineCtrl second = null;
            for (int i = 0; i < slots.Length; i++)
            {
                if (slots[i].CurSlotColumnIndex == 0 && first == null)
                {
                    first = slots[i];
                }
                else if (slots[i].CurSlotColumnIndex == 1 && second == null)
                {
                    second = slots[i];
                }
            }
            if (first == null || second == null)
            {
                return 0f;
            }
            return Mathf.Abs(second.CachedTrans.localPosition.x - first.CachedTrans.localPosition.x);
        }

        private ShopItemDrawLineCtrl[] _GetAllSlots()
        {
            BattleShopPanel panel = PlayerUIManager.UIManager.Instance.GetPanelWithType<BattleShopPanel>();
            if (panel == null)
            {
                return new ShopItemDrawLineCtrl[0];
            }
            return panel.GetComponentsInChildren<ShopItemDrawLineCtrl>(true);
        }
    }
}
