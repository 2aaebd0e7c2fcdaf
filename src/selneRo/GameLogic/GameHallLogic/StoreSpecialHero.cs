/*
 * Finds the store's current special hero: a hero item whose sell type is RestrictTime, Discount or
 * NewSale, looked up through GameStoreDataManager on each access.
 */
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

namespace selneRo.GameLogic.GameHallLogic
{
    /// <summary>
    /// 特惠英雄
    /// </summary>
    public class StoreSpecialHero
    {
        /// <summary>
        /// 当前特惠英雄ID
        /// </summary>
        public int CurSpecialHeroID
        {
            get
            {
                StoreItem storeItem = CurSpecialHeroStoreItem;
                // 0 stands for no current special hero.
                return (null != storeItem) ? storeItem.ItemID : 0;
            }
        }

        public StoreItem CurSpecialHeroStoreItem
        {
            get
            {
                // When several hero items match, whichever one GetDataByFunc returns is used.
                return TSingleton<GameStoreDataManager>.GetInstance().GetDataByFunc((StoreItem data) =>
                {
                    return data.Beloning == StoreItem.BelongingType.Hero && (data.SellsType == StoreItem.SellType.RestrictTime || data.SellsType == StoreItem.SellType.Discount || data.SellsType == StoreItem.SellType.NewSale); 
                });
            }
        }

        /// <summary>
        /// 判断是否为当前活动英雄
        /// </summary>
        /// <param name="heroRoleId"></param>
        /// <returns></returns>
        public bool IsSpecialHero(int heroRoleId)
        {
            // Uses the same filter plus the item ID, so a hero can count as special here even when
            // CurSpecialHeroID reports a different matching hero.
            var item = TSingleton<GameStoreDataManager>.GetInstance().GetDataByFunc((StoreItem data) =>
            {
                return data.Beloning == StoreItem.BelongingType.Hero && data.ItemID == heroRoleId && 
                        (data.SellsType == StoreItem.SellType.RestrictTime || data.SellsType == StoreItem.SellType.Discount || data.SellsType == StoreItem.SellType.NewSale); 
            });

            return (null != item);
        }
    }
}
