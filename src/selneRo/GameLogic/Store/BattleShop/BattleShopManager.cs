/*
 * Builds the battle shop's item lists and purchase prices for the current level. The constructor
 * loads a Lua package and reads, for each top-level shop class, a '|'-separated list of subclass
 * numbers to show. ChangeCurrentFilterType picks a class and subclass and refills the displayed
 * list. It uses either the active hero's recommended items or class and subclass filtering over
 * the level's shop list, then passes a read-only view to each registered callback. Selecting an
 * item recomputes its gold price, less the value of component items already in the hero's
 * equipment bag, and publishes it to price listeners.
 */
using UnityEngine.Events;
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;
using xGameUtility.Unilua;
using xGameUtility.UniluaManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.Prop;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.DataManager.Item;
using xGameData.Charactor;

namespace selneRo.GameLogic.Store.BattleShop
{
    public class BattleShopManager : TSingleton<BattleShopManager>, System.IDisposable
    {
        private static string LUA_FILE_PATH = "Store/BattleShop";
        private static string LUA_CALLBACK_FUN = "GetShowList";

        private ShopItemData.ShopItemClass m_eCurrentClassFilter;
        private ShopItemData.ShopItemSubClass m_eCurrentSubClassFilter;

        /// <summary>
        /// Maps each class to the subclasses shown under it. Only the constructor fills it, and it
        /// stays empty if the Lua package fails to load.
        /// </summary>
        private Dictionary<ShopItemData.ShopItemClass, List<ShopItemData.ShopItemSubClass>> m_dicShowStratgy = new Dictionary<ShopItemData.ShopItemClass, List<ShopItemData.ShopItemSubClass>>();
        /// <summary>
        /// Reused for every refill. Callbacks receive a read-only view over this same list, so a
        /// view they keep reflects later refills.
        /// </summary>
        private List<ShopItemData> m_listCurrentItems = new List<ShopItemData>();
        private UnityAction<IList<ShopItemData>> m_acListChangeCallback = null;
        /// <summary>
        /// Zero means nothing is selected; a change triggers _OnCurrentSelectItemIDChanged once the
        /// constructor has registered it.
        /// </summary>
        private TSimpleNotifier<int> m_iCurSelItemID = new TSimpleNotifier<int>(0);
        private TSimpleNotifier<int> m_iCurBuyPrice = new TSimpleNotifier<int>(9999); //设置默认值是因为 金币和钻石的价格数量关系

        private bool mNeedCheckSellDiamondItem = true;

        /// <summary>
        /// If the Lua state cannot be found, the constructor returns early, so neither the
        /// selection listener nor any class entries are registered.
        /// </summary>
        public BattleShopManager()
        {
            xGameLuaMgr luaState = TSingleton<UniluaManager>.GetInstance().GetStateFromPackage(LUA_FILE_PATH);
            if (luaState == null)
            {
                DevDebug.LogError(string.Format("加载商城道具脚本{0}失败，未找到脚本", LUA_FILE_PATH));
                return;
            }

            m_iCurSelItemID.AddListener(_OnCurrentSelectItemIDChanged);
            // Walks the class enum in steps of 100, stopping before 601. Each class gets an entry
            // even if its Lua read fails.
            for (ShopItemData.ShopItemClass i = ShopItemData.ShopItemClass.ShopItemClass_Recommond; (int)i < 601; i += 100)
            {
                m_dicShowStratgy.Add(i, new List<ShopItemData.ShopItemSubClass>());
                //调用LUA函数获取显示策略
                try
                {
                    luaState.GetGlobal(LUA_CALLBACK_FUN);
                    luaState.PushInteger((int)i);
                    // The value at stack index 1 is read as the subclass list. For example, "2|5"
                    // adds subclasses 2 and 5 in that order. An empty string leaves the entry
                    // empty.
                    string subClassList = luaState.ToString(1);
                    if (subClassList != string.Empty)
                    {
                        string[] subClassStrList = subClassList.Split('|');
                        foreach (var single in subClassStrList)
                        {
                            // int.Parse throws on a non-numeric part. The catch below logs it, and
                            // any subclasses parsed before it stay in the list.
                            ShopItemData.ShopItemSubClass subClass = (ShopItemData.ShopItemSubClass)int.Parse(single);
                            m_dicShowStratgy[i].Add(subClass);
                        }
                    }

                    luaState.Pop(1);
                }
                catch (Exception ex)
                {
                    DevDebug.LogError(string.Format("加载商城道具脚本 {0} lua 失败 {1}", LUA_CALLBACK_FUN, ex));
                }
            }
        }

        #region Public_Functions
        public void Dispose()
        {
            m_dicShowStratgy.Clear();
            m_acListChangeCallback = null;
            m_iCurSelItemID.RemoveAllListener();
            m_iCurBuyPrice.RemoveAllListener();
        }

        //获取某一分类下的二级分类显示列表
        public IList<ShopItemData.ShopItemSubClass> GetSubClassShowListByClass(ShopItemData.ShopItemClass classType)
        {
            if (!m_dicShowStratgy.ContainsKey(classType))
            {
                return null;
            }

            return m_dicShowStratgy[classType].AsReadOnly();
        }

        /// <summary>
        /// Skips the refill when both filters equal the current ones; bForce makes it refill
        /// anyway.
        /// </summary>
        public void ChangeCurrentFilterType(ShopItemData.ShopItemClass classType, ShopItemData.ShopItemSubClass subClassType, bool bForce)
        {
            if (!bForce && m_eCurrentClassFilter == classType && m_eCurrentSubClassFilter == subClassType)
            {
                return;
            }

            m_eCurrentClassFilter = classType;
            m_eCurrentSubClassFilter = subClassType;

            //Do Reset
            _ResetItemList(m_eCurrentClassFilter, m_eCurrentSubClassFilter);
        }

        /// <summary>
        /// Callbacks are combined into one multicast delegate, so a callback added twice runs twice
        /// on each refill.
        /// </summary>
        public void AddListChangeCallback(UnityAction<IList<ShopItemData>> callback)
        {
            if (m_acListChangeCallback == null)
            {
                m_acListChangeCallback = callback;
                return;
            }

            m_acListChangeCallback += callback;
        }

        /// <summary>
        /// Removing a callback that was never added leaves the delegate unchanged.
        /// </summary>
        public void RemoveListChangeCallback(UnityAction<IList<ShopItemData>> callback)
        {
            if (m_acListChangeCallback != null)
            {
                m_acListChangeCallback -= callback;
            }
        }

        public void ChangeCurrentSelectItem(int id)
        {
            m_iCurSelItemID.Value = id;
        }

        public void AddPriceChangeListener(UnityAction<int, int> listener)
        {
            m_iCurBuyPrice.AddListener(listener);
        }

        public void RemovePriceChangeListener(UnityAction<int, int> listener)
        {
            m_iCurBuyPrice.RemoveListener(listener);
        }

        public void AddCurrentSelectItemChangeListener(UnityAction<int, int> listener)
        {
            m_iCurSelItemID.AddListener(listener);
        }

        public void RemoveCurrentSelectItemChangeListener(UnityAction<int, int> listener)
        {
            m_iCurSelItemID.RemoveListener(listener);
        }


        public void SetTargetHeroIDTestFunction(int iTargetID)
        {
            
        }

        /// <summary>
        /// If recycleList is given, it is filled with the IDs of bag items counted toward the
        /// discount.
        /// </summary>
        public ItemPriceArg GetItemSellPrice(int ID, int roleID, List<int> recycleList = null)
        {
            return _GetItemSellPrice(ID, roleID, recycleList);
        }

        /// <summary>
        /// True only for items in the current level's shop with a diamond price above zero. Unknown
        /// IDs return false.
        /// </summary>
        public bool IsDiamondItem(int itemID)
        {
            var info = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(itemID);
            return info != null && info.BuyDiamondPrice > 0;
        }

        #endregion

        /// <summary>
        /// 策略过滤器，刷新展示商品列表
        /// </summary>
        private void _ResetItemList(ShopItemData.ShopItemClass classType, ShopItemData.ShopItemSubClass subClassType)
        {
            m_listCurrentItems.Clear();
            if (classType == ShopItemData.ShopItemClass.ShopItemClass_Recommond 
                && subClassType == ShopItemData.ShopItemSubClass.ShopItemSubClass_Recommond)
            {
                //推荐策略
                int iRoleID = 0;
                int iCurActiveHeroID = TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID);
                DynamicCharactor curCharactor = DynamicCharactorMgr.GetInstance().FindCharactor(iCurActiveHeroID);
                if (curCharactor != null)
                {
                    iRoleID = curCharactor.staticData.RoleID;
                }

                if (iRoleID == 0)
                {
                    //没有出战英雄 不显示推荐
                    return;
                }

                var recommondList = TSingleton<BattleShopHeroRecommondDataMgr>.GetInstance().GetHeroRecommondItemList(iRoleID, TSingleton<LevelInfoManager>.GetInstance().CurrentMapID, false);
                var shopItemList = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList;
                if (recommondList != null && shopItemList != null)
                {
                    // Items keep the recommendation order. Recommended IDs that are absent from
                    // the current shop are dropped.
                    for (int i = 0; i < recommondList.Count; i++)
                    {
                        ShopItemData curItem = shopItemList.Find((cur) => { return cur.ID == recommondList[i]; });
                        if (curItem != null)
                        {
                            m_listCurrentItems.Add(curItem);
                        }
                    }
                }
            }
            else
            {
                var shopItemList = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList;
                for (int i = 0; i < shopItemList.Count; i++)
                {
                    if (shopItemList[i].IsClass(classType) == false)
                    {
                        continue;
                    }

                    // Subclass 0 matches every subclass of the chosen class.
                    if (shopItemList[i].IsSubClass(subClassType) || subClassType == 0)
                    {
                        m_listCurrentItems.Add(shopItemList[i]);
                    }
                }
            }

            if (m_acListChangeCallback != null)
            {
                var readOnlyList = m_listCurrentItems.AsReadOnly();
                // Each delegate in the invocation list is called on its own with the same
                // read-only view.
                var itor = m_acListChangeCallback.GetInvocationList().GetEnumerator();
                while (itor.MoveNext())
                {
                    (itor.Current as UnityAction<IList<ShopItemData>>).Invoke(readOnlyList);
                }
            }
        }

        /// <summary>
        /// Starts from the shop item's gold, diamond and god-power prices and subtracts the value
        /// of component items already in the bag. Example: an item costs 1000 gold and is built
        /// from A (300) and B, where B is built from C (200). With A and C in the bag, the discount
        /// is 500 and the price is 500. Missing shop data, missing combination data, no components
        /// or no bag all return the undiscounted price.
        /// </summary>
        private ItemPriceArg _GetItemSellPrice(int ID, int roleID, List<int> recyclList)
        {
            ItemPriceArg arg = new ItemPriceArg();

            ShopItemData data = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(ID);
            if (data == null)
            {
                DevDebug.LogError(string.Format("查找 {0} 战场商品失败", ID));
                return arg;
            }

            arg.GoldPrice = data.BuyGoldPrice;
            arg.DiamondPrice = data.BuyDiamondPrice;
            arg.GodPowerPrice = data.BuyGodPowerPrice;

            var combinationData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(ID);
            if (combinationData == null)
            {
                DevDebug.LogError(string.Format("查找 {0} 战场商品升级信息失败", ID));
                return arg;
            }

            if (combinationData.CombinItems.Count < 1)
            {
                return arg;
            }

            PlayerBag playerBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(roleID, BattleBagType.BattleEquipBag);
            if (playerBag == null)
            {
                return arg;
            }

            // The predicate accepts every slot, so empty slots are filtered inside the loop
            // instead.
            var itor = playerBag.FindSlotByFun((PlayerBagSlot slot) => { return true; });
            List<AbstractProp> bagPropList = new List<AbstractProp>();
            while (itor.MoveNext() == true)
            {
                PlayerBagSlot curSlot = itor.Current as PlayerBagSlot;
                if (curSlot != null && curSlot.PropItem != null && curSlot.ItemCount > 0)
                {
                    bagPropList.Add(curSlot.PropItem);
                }
            }

            // The recursion removes matched props from bagPropList, so one bag item discounts only
            // one component.
            ItemPriceArg recyclePrice = _ItorGetRecyclePrice(bagPropList, combinationData, recyclList);
            arg.GoldPrice -= recyclePrice.GoldPrice;
            arg.DiamondPrice -= recyclePrice.DiamondPrice;
            arg.GodPowerPrice -= recyclePrice.GodPowerPrice;

            return arg;
        }

        #region Private_Notify_Function
        /// <summary>
        /// Passes the active hero's ID as the bag owner and publishes only the gold price.
        /// </summary>
        private void _OnCurrentSelectItemIDChanged(int iCur, int iLast)
        {
            if(iCur == 0)
            {
                return;
            }

            ItemPriceArg priceArg = _GetItemSellPrice(iCur, TSingleton<LevelInfoManager>.GetInstance().GetTeamActiveHeroID(TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID),null);

            m_iCurBuyPrice.Value = priceArg.GoldPrice;
        }

        //遍历递归算金额
        private ItemPriceArg _ItorGetRecyclePrice(List<AbstractProp> listProp , ShopItemCombinationData data, List<int> recyclList)
        {
            ItemPriceArg arg = new ItemPriceArg();
            if (data.CombinItems.Count > 0)
            {
                for (int i = 0; i < data.CombinItems.Count; i++)
                {
                    var combinData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(data.CombinItems[i]);
                    AbstractProp prop = listProp.Find((cur) => { return cur.ID == data.CombinItems[i]; });
                    if (prop != null)
                    {
                        ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(data.CombinItems[i]);
                        if (item == null)
                        {
                            DevDebug.LogError(string.Format("查找商品{0}失败", data.CombinItems[i]));
                            continue;
                        }

                        arg.GoldPrice += item.BuyGoldPrice;
                        arg.DiamondPrice += item.BuyDiamondPrice;
                        arg.GodPowerPrice += item.BuyGodPowerPrice;

                        listProp.Remove(prop);
                        if (recyclList != null && recyclList.Contains(prop.ID) == false)
                        {
                            recyclList.Add(prop.ID);
                        }
                    }
                    else
                    {
                        ItemPriceArg subPrice = this._ItorGetRecyclePrice(listProp, combinData, recyclList);
                        arg.GoldPrice += subPrice.GoldPrice;
                        arg.DiamondPrice += subPrice.DiamondPrice;
                        arg.GodPowerPrice += subPrice.GodPowerPrice;
                    }
                    
                }
            }

            return arg;
        }
        #endregion

        public bool NeedCheckSellDiamondItem
        {
            get
            {
                return mNeedCheckSellDiamondItem;
            }
            set
            {
                mNeedCheckSellDiamondItem = value;
            }
        }

        #region Properties
        public ShopItemData.ShopItemClass CurrentClassFilter
        {
            get { return m_eCurrentClassFilter; }
        }
        public ShopItemData.ShopItemSubClass CurrentSubClassFilter
        {
            get { return m_eCurrentSubClassFilter; }
        }
        #endregion
    }
}
