/*
 * Fills the StoreHeroItem_UI on the same object with the current special hero's store item from
 * StoreLogic, once when the object awakes. It does nothing if that component is missing and does
 * not refresh later.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.GameLogic.GameHallLogic;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class StoreSpecialHeroItem : MonoBehaviour
    {
        private StoreHeroItem_UI mStoreHeroItem;

        void Awake()
        {
            mStoreHeroItem = GetComponent<StoreHeroItem_UI>();
            
            ShowSpecialHeroInfo();
        }

        void ShowSpecialHeroInfo()
        {
            if (mStoreHeroItem != null)
            {
                StoreItem data = TSingleton<StoreLogic>.GetInstance().storeHeroPage.storeSpecialHero.CurSpecialHeroStoreItem;
                mStoreHeroItem.UpdateItemInfo(data);
            }

        }


    }
}
