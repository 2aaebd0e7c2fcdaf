/*
 * Shows an equipment item's frame and icon sprites, looked up by shop item id. Awake copies the
 * enabled flag and both sprite references from an XDataBattleEquipItem component on the same
 * object, if there is one. ShowEquipItem then finds the item through the LevelInfoManager
 * singleton and passes the frame name and the prop's icon name to SetItemInfo, which hides each
 * sprite whose name is empty.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

public class BattleEquipItem : MonoBehaviour {

    /// <summary>
    /// Set only when the shop lookup succeeds, so after an unknown id the old id and the old
    /// sprites stay.
    /// </summary>
    public int itemID { get; private set; }

    private UISprite mFrame;
    private UISprite mEquipIcon;
	
	void Awake() {
        XDataBattleEquipItem component = GetComponent<XDataBattleEquipItem>();
        if (component != null)
        {
            this.enabled = component.enabled;
            this.mFrame = component.frame;
            this.mEquipIcon = component.equipIcon;
        }
	}

    public void ShowEquipItem(int itemId)
    {
        ShopItemData sData = xGameUtility.TSingleton<LevelInfoManager>.GetInstance().findShopItem(itemId);
        if (sData != null)
        {
            itemID = itemId;
            string frame = sData.FrameIcon;
            AbstractProp prop = sData.GetItemProp();
            // A shop item with no prop gives an empty icon name, which SetItemInfo turns into a
            // hidden icon.
            string icon = prop == null ? string.Empty : prop.Icon;

            SetItemInfo(frame, icon);
        }
    }

    private void SetItemInfo(string frame , string icon)
    {
        // Either sprite is null when Awake found no data component, and the Unity bool check then
        // skips it.
        if (mFrame)
        {
            if (string.IsNullOrEmpty(frame))
            {
                NGUITools.SetActive(mFrame.cachedGameObject, false);
            }
            else
            {
                NGUITools.SetActive(mFrame.cachedGameObject, true);
                mFrame.spriteName = frame;
            }
        }

        if (mEquipIcon)
        {
            if (string.IsNullOrEmpty(icon))
            {
                NGUITools.SetActive(mEquipIcon.cachedGameObject, false);
            }
            else
            {
                NGUITools.SetActive(mEquipIcon.cachedGameObject, true);
                mEquipIcon.spriteName = icon;
            }
        }
    }
}
