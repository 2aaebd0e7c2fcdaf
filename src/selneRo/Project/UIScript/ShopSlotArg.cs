/*
 * Lazily resolves and caches the current level's shop entry for ItemID.
 */
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.UIScript
{
    public class ShopSlotArg
    {
        public int ItemID = -1;
        private bool mInitData = false;
        private ShopItemData mShopItemData;
        public ShopItemData shopItemData
        {
            get
            {
                // The lookup runs once. The result is cached even if it is null, so later changes
                // to ItemID or to the shop list are not picked up.
                if (!mInitData)
                {
                    mShopItemData = LevelInfoManager.GetInstance().CurrentShopList.Find((ShopItemData data) =>
                    {
                        return data.ID == this.ItemID;
                    });
                    mInitData = true;
                }
                return mShopItemData;
            }
        }
    }
}
