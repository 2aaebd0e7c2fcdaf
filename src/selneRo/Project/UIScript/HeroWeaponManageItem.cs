/*
 * Represents one weapon entry on the hero weapon page, plus a shared selection holder.
 * UpdateItemInfo takes a weapon ID and scans the store for its HeroWeapon entry. It then shows the
 * weapon model and name, tags the item from that entry, and refreshes the price widget.
 * HM_WeaponSelection keeps the selected weapon ID in a static notifier that clicks write to, and
 * every item listening highlights itself when the selected ID matches its own. Items also refresh
 * their price when the user gains that weapon or any hero, subscribing in Awake and unsubscribing
 * in OnDestroy.
 */
using System;
using UnityEngine;
using selneRo.DataManager.WeaponData;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameEngine;
using xGameUtility;


namespace selneRo.Project.UIScript
{
    public class HeroWeaponManageItem : TagedStoreItem
    {
        public UILabel weaponName;

        public UIItemHighLight highLight;

        public StoreItemPriceDisplay  priceDisplay;

        private Transform mCachedTrans;
        private Transform mWeaponRoot;

        /// <summary>
        /// Setting the ID also rescans the store for the matching HeroWeapon entry, which is null
        /// when no entry matches.
        /// </summary>
        public int CurHeroWeaponId
        {
            get { return mCurHeroWeaponId; }
            private set
            {
                int oldWeaponId = mCurHeroWeaponId;
                mCurHeroWeaponId = value;
                mCurWeaponStoreItem = GetWeaponStoreItem(mCurHeroWeaponId);
            }
        }

        private int mCurHeroWeaponId = -1;

        private StoreItem mCurWeaponStoreItem = null;


        void Awake()
        {
            XDataHeroWeaponManageItem dataRef = base.GetComponent<XDataHeroWeaponManageItem>();
            if (dataRef != null)
            {
                base.enabled = dataRef.enabled;
                this.weaponName = dataRef.weaponName;
                // highLight and priceDisplay on the data component must be assigned, because their
                // GetComponent calls run unconditionally.
                this.highLight = dataRef.highLight.gameObject.GetComponent<UIItemHighLight>();
                this.priceDisplay = dataRef.priceDisplay.gameObject.GetComponent<StoreItemPriceDisplay>();
            }
            mCachedTrans = transform;
            // The model is loaded under mWeaponRoot. The buy button must exist at the path on the
            // next line.
            mWeaponRoot = mCachedTrans.Find("ScaleRoot/Weapon");
            UIEventListener.Get(mCachedTrans.Find("ScaleRoot/PriceInfo/CanBuyRoot/BuyButton").gameObject).onClick = OnClickBuy;

            InitEvent();
        }

        void InitEvent()
        {
            HM_WeaponSelection.AddSelectionListener(OnWeaponItemSelected);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem += _OnUserObtainNewItem;
        }


        void RemoveEvent()
        {
            HM_WeaponSelection.RemoveSelectionListener(OnWeaponItemSelected);
            TSingleton<UserItemOwnStateMgr>.GetInstance().OnAddNewItem -= _OnUserObtainNewItem;
        }

        void OnDestroy()
        {
            RemoveEvent();
        }

        public override string GetItemType()
        {
            return "HeroWeaponManageItem";
        }

        public override void UpdateItemInfo(object data)
        {
            int weaponId;
            try
            {
                // The unboxing cast throws unless data is a boxed int. Null or any other type is
                // logged, and the item keeps its previous weapon.
                weaponId = (int)data;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }

            CurHeroWeaponId = weaponId;

            //paint weapon
            WeaponData weaponData = TSingleton<WeaponeDataManager>.GetInstance().GetDataByID(weaponId);
            // An unknown ID leaves the old model and name in place, but the ID, store entry and
            // price are still updated.
            if (weaponData != null)
            {
                UIWeaponLoader.ShowWeaponModel(mWeaponRoot, weaponData, UIWeaponLoader.UseParam.Param1);

                if (weaponName != null)
                {
                    weaponName.text = weaponData.Name;
                }
            }
            //已购
            if (null != mCurWeaponStoreItem)
            {
                // The tag is only refreshed when a store entry exists; otherwise the earlier tag
                // stays.
                ShowStoreItemTag(mCurWeaponStoreItem);
            }

            UpdatePriceInfo();

        }

        /// <summary>
        /// Not bound through UIEventListener; NGUI delivers an OnClick message by name to the
        /// clicked object.
        /// </summary>
        void OnClick()
        {
            HM_WeaponSelection.SelectItem(CurHeroWeaponId);
        }

        void OnClickBuy(GameObject go)
        {         
            // 0 is passed as the store entry ID when the weapon has no store entry.
            StorePanel.CallBuyItemPanel(StoreItem.BelongingType.HeroWeapon, CurHeroWeaponId, mCurWeaponStoreItem == null ? 0 : mCurWeaponStoreItem.ID);
        }



        /// <summary>
        /// Linear scan that returns the first non-null HeroWeapon entry whose ItemID matches, or
        /// null when nothing matches or the array is null.
        /// </summary>
        static StoreItem GetWeaponStoreItem(int weaponID)
        {
            StoreItem[] itemArray = TSingleton<GameStoreDataManager>.GetInstance().GetItemsWithSequenceSort();
            if (itemArray == null)
                return null;

            for (int i = 0; i < itemArray.Length; i++)
            {
                if (itemArray[i] == null)
                    continue;

                if (itemArray[i].Beloning == StoreItem.BelongingType.HeroWeapon && itemArray[i].ItemID == weaponID)
                {
                    return itemArray[i];
                }
            }

            return null;
        }


        void OnWeaponItemSelected(int cur, int last)
        {
            int selectedWeaponId = cur;
            // Only the matching item sets its highlight; non-matching items are not deselected
            // here.
            if (selectedWeaponId.Equals(CurHeroWeaponId) && highLight)
            {
                highLight.IsSelected = true;
            }
        }

        void _OnUserObtainNewItem(StoreItem.BelongingType itemType, int itemId)
        {
            // A weapon gain refreshes only the item showing that weapon ID. A hero gain refreshes
            // every weapon item.
            if (itemType == StoreItem.BelongingType.HeroWeapon)
            {
                if (itemId == CurHeroWeaponId)
                {
                    UpdatePriceInfo();
                }
                return;
            }

            if (itemType == StoreItem.BelongingType.Hero)
            {
                UpdatePriceInfo();
            }
        }

        void UpdatePriceInfo()
        {
            if (priceDisplay)
            {
                priceDisplay.ShowPriceInfo(StoreItem.BelongingType.HeroWeapon, CurHeroWeaponId);
            }
        }

    }

    public class HM_WeaponSelection
    {
        //英雄武器选择
        private static TSimpleNotifier<int> curSelectWeaponID = new TSimpleNotifier<int>(-1);
        public static int CurSelectSkinID
        {
            get { return curSelectWeaponID.Value; }
        }


        public static void SelectItem(int weaponId)
        {
            curSelectWeaponID.Value = weaponId;
        }

        public static void AddSelectionListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            // Null listeners are ignored rather than passed to the notifier.
            if (listener == null)
                return;

            curSelectWeaponID.AddListener(listener);
        }

        public static void RemoveSelectionListener(UnityEngine.Events.UnityAction<int, int> listener)
        {
            if (listener == null)
                return;

            curSelectWeaponID.RemoveListener(listener);
        }

        public static void Clear()
        {
            curSelectWeaponID.Value = -1;
        }
    }
}
