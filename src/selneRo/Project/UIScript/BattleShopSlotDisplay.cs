using UnityEngine;
using xGameEngine.Audio;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One item slot of the battle shop's item tree; ItemID is the shop item placed there. A click
    /// plays the slot sound and selects the item.
    /// </summary>
    public class BattleShopSlotDisplay : MonoBehaviour
    {
        /// <summary>
        /// Sound of a slot click, set by BattleShopPanel.
        /// </summary>
        public static int ClickSlotSoundID;

        public int ItemID;

        void OnClick()
        {
            TSingleton<AudioController>.GetInstance().PlayAudio(ClickSlotSoundID);

            BattleShopDefines.SelectItemParam selectParam = new BattleShopDefines.SelectItemParam();
            selectParam.belongType = BattleShopDefines.ItemBelongType.ShopItem;
            selectParam.ItemTemplateID = ItemID;
            selectParam.BagSlotIndex = -1;
            selectParam.selectItemHighLight = GetComponentInChildren<UIItemSelectState>();
            BattleShopSelection.SelectItem(selectParam);
        }
    }
}
