/*
 * Serves the store's hero page: its list of hero items, a lazily created StoreSpecialHero helper,
 * and a lookup from item ID to store sequence ID.
 */
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;

namespace selneRo.GameLogic.GameHallLogic
{
    public class StoreHeroPageLogic
    {
        private StoreSpecialHero mStoreSpecialHero;

        /// <summary>
        /// 特惠英雄数据
        /// </summary>
        public StoreSpecialHero storeSpecialHero
        {
            get
            {
                if(null == mStoreSpecialHero)
                {
                    mStoreSpecialHero = new StoreSpecialHero();
                }

                return mStoreSpecialHero;
            }
        }

        public List<StoreItem> storeHeroList
        {
            // The list is filtered from GameStoreDataManager afresh on every read and is not
            // cached.
            get { return TSingleton<GameStoreDataManager>.GetInstance().GetDataListByFunc((StoreItem data) =>{ return data.Beloning == StoreItem.BelongingType.Hero; }); }
        }

        /// <summary>
        /// 获取道具在商店的sequence id
        /// </summary>
        /// <param name="itemId"></param>
        /// <returns></returns>
        public int GetStoreSequenceID(int itemId)
        {
            if(null != storeHeroList)
            {
                // Reads storeHeroList a second time, so the filter runs twice; the method returns
                // 0 when no hero item matches the ID.
                var item = storeHeroList.Find((StoreItem data) => { return data.ItemID == itemId; });
                if (null != item)
                {
                    return item.SequenceID;
                }
            }

            return 0;
        }
    }
}
