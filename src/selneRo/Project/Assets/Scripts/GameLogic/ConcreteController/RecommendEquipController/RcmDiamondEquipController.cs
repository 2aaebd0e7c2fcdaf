/*
 * Picks a diamond-priced shop item to recommend to one hero and tells the UI about it, then keeps
 * checking that the item is still worth showing. Setting Context builds the list of allowed items
 * from the hero's recommend list for the current map. Update then moves through a small state
 * machine: Spare waits out a cooldown, tries a pick and turns into IsRecommending. It goes back to
 * Spare when the level-wide CurrentIsRecommendingDiamondItem flag is cleared. Listeners on the
 * hero's battle equip bag mark list entries as bought when the item, or an item it can combine
 * from, shows up in a slot.
 */
namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.RecommendEquipController
{
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Item;
    using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
    using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
    using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
    using selneRo.Project.Assets.Scripts.LevelScript;
    using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
    using xGameData.Charactor;
    using xGameUtility;
    using selneRo.DataManager.Item;
    using selneRo.GameLogic.UILogic;
    using selneRo.GameLogic.Store.BattleShop;

    public class RcmDiamondEquipController : TPoolClass<RcmDiamondEquipController>, IClear, IDisposable2, IController<DynamicCharactor>
    {
        #region member data

        //推荐装备冷却时间(英雄购买后增加)
        private float mTotalRcmdCDTime = MIN_INTERVAL_TIME;

        //检查时间（推荐被取消后增加）
        private const float MAX_INTERVAL_TIME = 60.0f;

        //推荐最小冷却时间
        private const float MIN_INTERVAL_TIME = 4.0f;

        //推荐检测间隔
        private const float CHECK_INTERVAL = 3.0f;

        //宿主
        private DynamicCharactor m_context;

        //推荐状态
        public enum RcmState
        {
            None = 0,		//英雄身上没有需要推荐的装备
            Spare,          //可以开始推荐
            IsRecommending  //正在推荐中
        }

        /// <summary>
        /// Items allowed for this hero, filled only by the Context setter; entries are never
        /// removed, only replaced with HasBought set to true by the bag listener.
        /// </summary>
        private List<DiamondRcmdArg> mCanRcmdEquipList = new List<DiamondRcmdArg>();
  
        //当前推荐状态
        private RcmDiamondEquipController.RcmState mCurrentRcmdState = RcmDiamondEquipController.RcmState.None;

        //当前推荐等待时间
        private float mCurrentRcmdCDTime;

        //当前推荐检查时间
        private float mCurrentCheckCDTime;

        //当前推荐的物品Id
        private int mCurrentRcmdItemID;

        //监听背包的变化，达到自动推荐连续购买的功能
        private PlayerBag mCurHeroBag;

        #endregion

        #region interface implement

        /// <summary>
        /// Nothing is saved, and Load always reports success, so this controller's state is never
        /// carried across a save.
        /// </summary>
        public void Save(System.IO.BinaryWriter bw)
        {
        }

        public bool Load(System.IO.BinaryReader br)
        {
            return true;
        }

        public DynamicCharactor Context
        {
            get
            {
                return m_context;
            }
            set
            {
                // When the value is null the list and state are left alone; Dispose relies on this
                // and then calls Reset to clear them.
                this.m_context = value;
                if(null!=m_context)
                {
                    mCanRcmdEquipList.Clear();
                    // The final true argument is passed as is; the list is chosen by the hero's
                    // RoleID and the current map ID.
                    IList<int> rmdList = TSingleton<BattleShopHeroRecommondDataMgr>.GetInstance().GetHeroRecommondItemList(((CharactorData)m_context.staticData).RoleID, TSingleton<LevelInfoManager>.GetInstance().CurrentMapID, true);
                    if (rmdList != null)
                    {
                        for(int i = 0; i < rmdList.Count; ++i)
                        {
                            // An item is kept only if it is in the level's current shop list, has
                            // a positive diamond price and has not been reported by the server as
                            // unbuyable; a recommended ID with no shop entry is dropped.
                            ShopItemData shopItemdata = TSingleton<LevelInfoManager>.GetInstance().CurrentShopList.Find((ShopItemData cur) =>
                            {
                                return cur.ID == rmdList[i];
                            });
                            if(null==shopItemdata || shopItemdata.BuyDiamondPrice<=0)
                            {
                                continue;
                            }
                            if (TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().IsServerNotifyCanNotBuyItem(shopItemdata.ID))
                            {
                                continue;
                            }
                            DiamondRcmdArg rcmdArg = new DiamondRcmdArg();
                            rcmdArg.RcmdItemID = rmdList[i];
                            rcmdArg.HasBought = false;
                            mCanRcmdEquipList.Add(rcmdArg);
                        }
                    }

                    // The level-wide flag is cleared every time a hero context is set, so a
                    // recommendation left over from before is not treated as still showing.
                    TSingleton<LevelInfoManager>.GetInstance().CurrentIsRecommendingDiamondItem = false;

                    // With no allowed items the state becomes None, and Update then does nothing
                    // but attach the bag listener.
                    if (mCanRcmdEquipList.Count>0)
                    {
                        mCurrentRcmdState = RcmDiamondEquipController.RcmState.Spare;
                    }
                    else
                    {
                        mCurrentRcmdState = RcmDiamondEquipController.RcmState.None;
                    }
                }
            }
        }

        /// <summary>
        /// The timers advance by Time.deltaTime, not by fElpaseTime, and the method always returns
        /// 0.
        /// </summary>
        public int Update(float fElpaseTime)
        {
            //添加物品变化监听
            if (null == mCurHeroBag)
            {
                // Retried every frame until the bag is found, because AddHeroBagListener leaves
                // mCurHeroBag null when there is no context or no bag.
                AddHeroBagListener();
            }

            if (mCurrentRcmdState == RcmDiamondEquipController.RcmState.Spare)
            {
                // Example: with mTotalRcmdCDTime at 4, frames of 0.5s bring the timer to 4.5 on
                // the ninth frame, and only then is a pick tried, because the test is strictly
                // greater.
                if (mCurrentRcmdCDTime > mTotalRcmdCDTime)
                {
                    // The threshold goes back to 4s before the attempt, so a failed pick is
                    // retried after another 4 seconds.
                    mTotalRcmdCDTime = RcmDiamondEquipController.MIN_INTERVAL_TIME;
                    mCurrentRcmdCDTime = 0;
                    bool rcmdSucc = _TryRecommend();
                    if (rcmdSucc)
                    {
                        mCurrentRcmdState = RcmDiamondEquipController.RcmState.IsRecommending;
                        // After a successful pick the threshold is 60s, and the timer is already 0
                        // and does not grow while recommending. So once the flag is cleared, the
                        // next pick waits just over 60 seconds.
                        mTotalRcmdCDTime = RcmDiamondEquipController.MAX_INTERVAL_TIME;
                        TSingleton<LevelInfoManager>.GetInstance().CurrentIsRecommendingDiamondItem = true;
                    }
                }
                else
                {
                    mCurrentRcmdCDTime += Time.deltaTime;
                }
            }
            else if (mCurrentRcmdState == RcmDiamondEquipController.RcmState.IsRecommending)
            {
                // Something outside this class is expected to clear this flag when the
                // recommendation ends. Until then the item is rechecked about every 3 seconds.
                if(TSingleton<LevelInfoManager>.GetInstance().CurrentIsRecommendingDiamondItem)
                {
                    if (mCurrentCheckCDTime > RcmDiamondEquipController.CHECK_INTERVAL)
                    {
                        mCurrentCheckCDTime = 0;
                        if (!_CheckCanRcmd(mCurrentRcmdItemID))
                        {
                            // The state stays IsRecommending after the cancel event; it returns to
                            // Spare only when the flag is cleared.
                            _NotifyCancelRcmdEquip();
                        }
                    }
                    else
                    {
                        mCurrentCheckCDTime += Time.deltaTime;
                    }
                }
                else
                {
                    // Clearing the item ID as well means a later check cannot look at the item
                    // that was shown before.
                    mCurrentCheckCDTime = 0;
                    mCurrentRcmdItemID = 0;
                    mCurrentRcmdState = RcmState.Spare;
                }
            }
            return 0;
        }

        #region rcmd
        /// <summary>
        /// 尝试推荐装备
        /// </summary>
        private bool _TryRecommend()
        {
            // An item ID of 0 means no candidate was found, so nothing is sent to the UI and the
            // caller stays in Spare.
            DiamondRcmdArg rcmdArg = this._GetRcmdDiamondItemID();
            if (rcmdArg.RcmdItemID > 0)
            {
                mCurrentRcmdItemID = rcmdArg.RcmdItemID;
                _NotifyRcmdDiamondEquip(rcmdArg);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取推荐物品Id
        /// 
        /// 推荐策略：
        /// 1. 符合之前规定的物品
        /// 2. 钻石价格最高
        /// 3. 是否符合推荐case
        /// 4. 能否买得起
        /// </summary>
        private DiamondRcmdArg _GetRcmdDiamondItemID()
        {
            // This argument, with its ID of 0, is the value returned when there is no context, no
            // candidate or nothing affordable.
            DiamondRcmdArg rcmdItem = new DiamondRcmdArg();
            rcmdItem.RcmdItemID = 0;
            if (null == m_context)
            {
                return rcmdItem;
            }

            List<DiamondRcmdArg> rcmCandidateList = new List<DiamondRcmdArg>();
            for (int i = 0; i < this.mCanRcmdEquipList.Count; i++)
            {
                if (mCanRcmdEquipList[i].HasBought)
                {
                    continue;
                }
                if (_CheckIsNonRcmdCase(mCanRcmdEquipList[i].RcmdItemID))
                {
                    continue;
                }
                DiamondRcmdArg arg = new DiamondRcmdArg();
                arg.RcmdItemID = mCanRcmdEquipList[i].RcmdItemID;
                // The price is looked up for this hero's instance, so it can differ between heroes
                // for the same item.
                arg.PriceArg = TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(mCanRcmdEquipList[i].RcmdItemID, m_context.InstanceID);
                rcmCandidateList.Add(arg);
            }

            if (rcmCandidateList.Count <= 0)
            {
                return rcmdItem;     
            }

            // Candidates are sorted by diamond price, highest first. Example: prices 500, 300 and
            // 200 are tried in that order, and if 500 can't be afforded the 300 item is returned.
            rcmCandidateList.Sort(delegate(DiamondRcmdArg item1, DiamondRcmdArg item2)
            {
                return item2.PriceArg.DiamondPrice.CompareTo(item1.PriceArg.DiamondPrice);
            });

            for (int i = 0; i < rcmCandidateList.Count; i++)
            {
                if (_CanBuyItem(rcmCandidateList[i]))
                {
                    return rcmCandidateList[i];
                }
            }
            return rcmdItem;
        }

        private bool _CanBuyItem(DiamondRcmdArg itemArg)
        {
            //判断是否能买得起
            if (null == m_context)
            {
                return false;
            }

            int gold = 0;
            // If the hero's Money property can't be read, the item counts as unaffordable.
            if (!m_context.DynamicData.GetValue((int)CharactorProperty.Money, out gold))
            {
                return false;
            }

            if (gold < itemArg.PriceArg.GoldPrice)
            {
                return false;
            }

            // The check fails only when both currencies fall short. Example: god power 50 against
            // a price of 100, but credit 600 against a diamond price of 500, still passes.
            if (TSingleton<UserData>.GetInstance().charGodPower < itemArg.PriceArg.GodPowerPrice
                && TSingleton<UserData>.GetInstance().charCredit < itemArg.PriceArg.DiamondPrice)
            {
                return false;
            }

            // Items the shop marks as diamond items also need the super-item permission.
            if (TSingleton<BattleShopManager>.GetInstance().IsDiamondItem(itemArg.RcmdItemID)
                && !TSingleton<BattleShopCanNotBuyItemMgr>.GetInstance().CanBuySuperItem())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 检查推荐物品是否可行
        /// </summary>
        private bool _CheckCanRcmd(int itemId)
        {
            //判断是否能买得起
            if (null == m_context)
            {
                return false;
            }

            // The same tests used when picking are run again on the shown item: not bought, no
            // blocking item in the bag, and affordable at the current price.
            if (_CheckHasBoughtRcmdEquip(itemId))
            {
                return false;
            }

            if (_CheckIsNonRcmdCase(itemId))
            {
                return false;
            }

            DiamondRcmdArg itemArg = new DiamondRcmdArg();
            itemArg.RcmdItemID = itemId;
            itemArg.PriceArg = TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(itemId, m_context.InstanceID);
            return _CanBuyItem(itemArg);
        }

        /// <summary>
        /// 有没有已经买了的 推荐装备
        /// </summary>
        private bool _CheckHasBoughtRcmdEquip(int itemId)
        {
            if(null!=mCanRcmdEquipList)
            {
                // A lookup that finds no entry with a positive ID counts as not bought.
                DiamondRcmdArg curRcmd = mCanRcmdEquipList.Find(item => { return item.RcmdItemID == itemId; });
                if(curRcmd.RcmdItemID>0)
                {
                    return curRcmd.HasBought;
                }
            }
            return false;
        }

        /// <summary>
        /// 检查推荐物品是否在非推荐case
        /// </summary>
        private bool _CheckIsNonRcmdCase(int itemId)
        {
            bool result = false;
            ShopItemData item = TSingleton<LevelInfoManager>.GetInstance().GetShopItem(itemId);
            if (null != item)
            {
                IList<int> curNonRcmdCaseList = item.NonRcmdCaseList;
                // Before the bag listener is attached, the blocking items can't be checked, so the
                // item is not blocked on that count.
                if (null != curNonRcmdCaseList && mCurHeroBag != null)
                {
                    for (int i = 0; i < curNonRcmdCaseList.Count; ++i)
                    {
                        if (mCurHeroBag.HasItem(curNonRcmdCaseList[i]))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            else
            {
                // An item missing from the level's shop is always treated as not recommendable.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 通知UI有装备推荐
        /// </summary>
        private static void _NotifyRcmdDiamondEquip(DiamondRcmdArg rcmdArg)
        {
            // The chosen argument goes out on the same event that is used for cancelling.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRcmdDiamondEquipment, rcmdArg);
        }

        /// <summary>
        /// 通知UI取消推荐
        /// </summary>
        private static void _NotifyCancelRcmdEquip()
        {
            // A new argument with its item ID left at its default is sent on the recommend event
            // to signal a cancel.
            DiamondRcmdArg cancelArg = new DiamondRcmdArg();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyRcmdDiamondEquipment,cancelArg);
        }
        #endregion

        public int FixedUpdate(float fElpaseTime)
        {
            return 0;
        }

        /// <summary>
        /// This flag is not read anywhere in this class.
        /// </summary>
        public bool Enable { get; set; }

        public void onCVisible(bool bCVisible)
        {
        }

        public void Reset()
        {
            // Reset leaves mCurrentRcmdItemID and the level-wide flag as they are; the list is
            // emptied and the bag listeners are removed.
            mTotalRcmdCDTime = RcmDiamondEquipController.MIN_INTERVAL_TIME;
            this.mCurrentRcmdState = RcmDiamondEquipController.RcmState.None;
            this.mCurrentRcmdCDTime = 0;
            this.mCurrentCheckCDTime = 0;

            mCanRcmdEquipList.Clear();

            //移除背包监听器
            this.RemoveHeroBagListener();
        }

        public void Dispose(bool bShouldRecycle)
        {
            // The context is cleared before Reset. Because of the null check in the setter, no new
            // recommend list is built for a controller that is being disposed.
            this.Context = null;
            this.Reset();
            if (bShouldRecycle)
            {
                // The instance goes back to the TPoolClass pool only when recycling is requested.
                RcmDiamondEquipController.Recycle(this);
            }
        }

        public void Clear()
        {
        }

        #endregion

        /// <summary>
        /// 添加背包监听器
        /// </summary>
        private void AddHeroBagListener()
        {
            if (null == m_context)
            {
                return;
            }

            // Only the battle equip bag for this hero instance is watched.
            mCurHeroBag = TSingleton<Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag.BattlePlayerBagManager>.GetInstance().GetPlayerBag(m_context.InstanceID, Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag.BattleBagType.BattleEquipBag);
            if (mCurHeroBag != null)
            {
                //监听背包变化事件
                for (int i = 0; i < mCurHeroBag.MaxCount; i++)
                {
                    if (mCurHeroBag.getSlot(i) != null)
                    {
                        mCurHeroBag.getSlot(i).AddItemCountChangeListener(this._OnBagSlotItemChanged);
                    }
                }
            }
        }

        /// <summary>
        /// 移除背包监听器
        /// </summary>
        private void RemoveHeroBagListener()
        {
            if (mCurHeroBag != null)
            {
                //移除背包变化事件监听
                for (int i = 0; i < mCurHeroBag.MaxCount; i++)
                {
                    if (mCurHeroBag.getSlot(i) != null)
                    {
                        mCurHeroBag.getSlot(i).RevemoItemCountChangeListener(this._OnBagSlotItemChanged);
                    }
                }
                // Setting the bag to null lets the next Update attach listeners again if a context
                // is still set.
                mCurHeroBag = null;
            }
        }

        /// <summary>
        /// 背包槽变化
        /// </summary>
        private void _OnBagSlotItemChanged(int slotIndex, int cur, int last)
        {
            if(null==m_context)
            {
                return;
            }
            //检查 推荐的物品是不是已经合成（没有判断concomble道具的数量）
            if(null!=mCurHeroBag && null != mCurHeroBag.getSlot(slotIndex) && null!=mCurHeroBag.getSlot(slotIndex).PropItem)
            {
                for(int i = 0; i < mCanRcmdEquipList.Count; ++i)
                {
                    if(mCanRcmdEquipList[i].HasBought)
                    {
                        continue;
                    }
                    // The same slot item is checked against every entry not yet bought, so one new
                    // item can mark several entries.
                    int itemId = mCurHeroBag.getSlot(slotIndex).PropItem.ID;
                    bool isResultItem = false;
                    if (mCanRcmdEquipList[i].RcmdItemID == itemId)
                    {
                        isResultItem = true;
                    }
                    else
                    {
                        // An entry also counts as bought when the slot item appears in the entry's
                        // CanCombin list from the combination data.
                        ShopItemCombinationData combineData = TSingleton<ShopItemCombinationDataMgr>.GetInstance().GetDateByID(mCanRcmdEquipList[i].RcmdItemID);
                        if (null != combineData && null != combineData.CanCombin && combineData.CanCombin.Contains(itemId))
                        {
                            isResultItem = true;
                        }
                    }
                    if (isResultItem)
                    {
                        DiamondRcmdArg rcmdArg = new DiamondRcmdArg();
                        rcmdArg.RcmdItemID = mCanRcmdEquipList[i].RcmdItemID;
                        rcmdArg.HasBought = true;
                        // The entry is replaced rather than changed in place. The new entry has no
                        // price, which is fine because list entries never use one; prices are
                        // looked up fresh when picking.
                        mCanRcmdEquipList[i] = rcmdArg;
                    }
                }

            }
        }
    }
}
