/*
 * Applies client-side purchase rules for the game store. It checks whether the player can afford
 * an item with a chosen currency, shows the matching shortage message or a top-up confirmation,
 * and sends the buy request to the main or combat server. When a confirmation is needed, the
 * pending item, count and currency are parked in static fields and sent later by OnBuyCallBack.
 * Server results arrive in OnServerNotifyBuyGameStoreItem, which lowers the per-item remaining
 * counts built at login by InitStoreItemRemainBuyCount and then calls every registered result
 * callback. All state is static and shared by all callers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using USERDATETYPE = selneRo.Project.Assets.Scripts.DataManager.UserData.USERDATETYPE;

namespace selneRo.Project.Assets.Scripts.GameLogic.Store
{
    /// <summary>
    /// 游戏商店策略类
    /// </summary>
    public static class GameStoreStrategy
    {

        /// <summary>
        /// 购买结果回调
        /// </summary>
        static private UnityAction<int, ErrorData, int> m_acBuyItemResult = null;

		/// <summary>
		/// 限购物品剩余购买次数
		/// </summary>
		static private Dictionary<int, TSimpleNotifier<int>> m_RemainBuyCountInfo = new Dictionary<int, TSimpleNotifier<int>>();

        //向Server请求购买的条件
        public enum BuyResult
        {
            /// <summary>
            /// These are results of the local pre-check only. BuySuccess means the request may be
            /// sent, not that the server accepted it.
            /// </summary>
            BuySuccess      = 0,
            NotEnoughMoney  = 1,
            ItemInvalid     = 2,
        }

        /// <summary>
        /// Pending purchase kept while the top-up confirmation dialog is open. OnBuyCallBack sends
        /// exactly these values, so a later request that reaches the dialog before the first is
        /// confirmed replaces them.
        /// </summary>
        private static int sItem;
        private static int sItemCount;
        private static USERDATETYPE sUsePriceType = USERDATETYPE.CHAR_MONEY_AS;

        /// <summary>
        /// Runs CheckCanBuy first; on failure it only shows UI feedback and returns that result,
        /// sending nothing. On success it picks the channel. With no connected combat socket, every
        /// purchase goes to the main server. With a connected combat socket, skins and weapons go
        /// over the combat protocol and everything else still goes to the main server. The return
        /// value reports the local check, not the purchase outcome.
        /// </summary>
        public static BuyResult RequestBuyGameStoreItem(int ItemID, int ItemCount, USERDATETYPE usePriceType)
        {
            BuyResult result = CheckCanBuy(ItemID, ItemCount, usePriceType);
            if (BuyResult.BuySuccess != result)
            {
                if (BuyResult.NotEnoughMoney == result)
                {
                    // A credit shortage shows the quick-charge text from the error table: as a
                    // jump-to-charge event outside hero selection, and as a plain message during
                    // hero selection. Nothing is shown if that error entry is missing.
                    if (usePriceType == USERDATETYPE.CHAR_CREDIT)
                    {
                        ErrorData pr;
                        TSingleton<ErrorManager>.GetInstance().GetData(TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID, out pr);
                        if (pr != null)
                        {
                            if (TSingleton<Scripts.GameStates.GameStateMgr>.GetInstance().CurrentState != Scripts.GameStates.GameState.GameState_SeleteHero)
                            {
                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, pr.ErrorDesc);
                            }
                            else
                            {
                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, pr.ErrorDesc);
                            }
                        }
                    }
                    else if (usePriceType == USERDATETYPE.CHAR_GOLD)
                    {
                        TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3104));
                    }
                    else if (usePriceType == USERDATETYPE.CHAR_GOD_MONEY)
                    {
                        TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3105));
                    }

                    // This check is separate from the chain above. For CHAR_MONEY_AS the player is
                    // offered to cover the gap with credit when CheckCanBuyAddCredit returns a
                    // positive shortfall, and otherwise gets the same message as CHAR_GOD_MONEY.
                    if (usePriceType == USERDATETYPE.CHAR_MONEY_AS)
                    {
                        int neerSendPoint = CheckCanBuyAddCredit(ItemID, ItemCount, usePriceType);
                        if (neerSendPoint > 0)
                        {
                            string message = string.Format(UIStringHelper.GetUIStringInfo(3255), neerSendPoint);
                            MessageCallBackParam param = new MessageCallBackParam();
                            param.message = message;
                            param.callback = new UnityEngine.Events.UnityAction(OnBuyCallBack);
                            // These must be stored before the dialog is raised, because the
                            // callback takes no arguments and reads these statics.
                            sItem = ItemID;
                            sItemCount = ItemCount;
                            sUsePriceType = usePriceType;
                            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessageCheckCallBack, param);
                        }
                        else
                        {
                            TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3105));
                        }
                    }
                }
                else if (BuyResult.ItemInvalid == result)
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, "物品无效");
                }

                return result;
            }
            if (TSingleton<RemoteManager>.GetInstance().combatSocket == null || !TSingleton<RemoteManager>.GetInstance().combatSocket.Isconnected())
            {
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)xGame.Logic.Protocal.Client_MainProtocal.C2M_STORE_BUY, new object[] { ItemID, ItemCount, usePriceType });
            }
            else
            {
                // CheckCanBuy returns BuySuccess only for an item it found, so this lookup is
                // expected to find the same item.
                StoreItem item = TSingleton<GameStoreDataManager>.GetInstance().GetData(ItemID);
                if (item.Beloning == StoreItem.BelongingType.Skin)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)Logic.Protocal.Client_CombatProtocal.C2S_BUY_SKIN_REQ, new object[] { ItemID, ItemCount, usePriceType });
                }
                else if (item.Beloning == StoreItem.BelongingType.Weapon)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)Logic.Protocal.Client_CombatProtocal.C2S_BUY_WEAPON_REQ, new object[] { ItemID, ItemCount, usePriceType });
                }
                else
                {
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)xGame.Logic.Protocal.Client_MainProtocal.C2M_STORE_BUY, new object[] { ItemID, ItemCount, usePriceType });
                }
            }
            return BuyResult.BuySuccess;
        }

        /// <summary>
        /// Order matters. Unknown or off-sale items and an unreadable balance give ItemInvalid
        /// before any price test, and discount store packages pass with no price test at all.
        /// Otherwise the currency must match one of the item's three price slots, checked in order
        /// 1, 2, 3, and the balance must cover that slot's discounted price times the count. A
        /// currency matching no slot counts as NotEnoughMoney. Example: discounted price 100, count
        /// 3 and balance 250 give 250 &lt; 300, so NotEnoughMoney.
        /// </summary>
        public static BuyResult CheckCanBuy(int ItemID, int ItemCount, USERDATETYPE usePriceType)
        {
            StoreItem item = TSingleton<GameStoreDataManager>.GetInstance().GetData(ItemID);
            if (null == item)     //找不到物品
            {
                return BuyResult.ItemInvalid;
            }
            if (!item.isOnSell)    //物品已下架
            {
                return BuyResult.ItemInvalid;
            }

            int TotalPrice = 0;
            if (!TSingleton<UserData>.GetInstance().GetUserProperty(usePriceType, out TotalPrice))     // 拿不到金钱/点券数量
            {
                return BuyResult.ItemInvalid;
            }
            if (item.Beloning == StoreItem.BelongingType.DiscountStorePackage)
            { 
                return BuyResult.BuySuccess;
            }

            if (item.ItemPriceType_1 == usePriceType)
            {
                if (TotalPrice < item.GetDiscountPrice_1() * ItemCount)     // 不满足金钱或点券数量
                {
					return BuyResult.NotEnoughMoney;
                }
            }
            else if (item.ItemPriceType_2 == usePriceType)
            {
                if (TotalPrice < item.GetDiscountPrice_2() * ItemCount)     // 不满足金钱或点券数量
                {
					return BuyResult.NotEnoughMoney;
                }
            }
            else if (item.ItemPriceType_3 == usePriceType)
            {
                if (TotalPrice < item.GetDiscountPrice_3() * ItemCount)     // 不满足金钱或点券数量
                {
					return BuyResult.NotEnoughMoney;
                }
            }
            else
            {
                return BuyResult.NotEnoughMoney;
            }
            return BuyResult.BuySuccess;
        }

        /// <summary>
        /// Buys a cloud-list item using its per-unit cost rather than store data. Returns true only
        /// when the balance covers costUnit times the count, leaving the actual send to the caller.
        /// Every other path returns false, including when a top-up confirmation is raised. That
        /// confirmation's callback sends the cloud store buy request with the key id, the count and
        /// the item's own cost type.
        /// </summary>
        public static bool RequestBuyCloudItem(selneRo.GameLogic.Others.CloudSystem.CloudItemInfo info, int ItemCount, USERDATETYPE usePriceType)
        {
            BuyResult result = BuyResult.BuySuccess;
            int TotalPrice = 0;
            if (!TSingleton<UserData>.GetInstance().GetUserProperty(usePriceType, out TotalPrice))
            {
                //拿不到金钱/点券数量
                return false;
            }

            if (TotalPrice < info.costUnit * ItemCount)
            {
                result = BuyResult.NotEnoughMoney;
            }

            if (BuyResult.BuySuccess != result)
            {
                if (BuyResult.NotEnoughMoney == result)
                {
                    if (usePriceType == USERDATETYPE.CHAR_CREDIT)
                    {
                        ErrorData pr;
                        TSingleton<ErrorManager>.GetInstance().GetData(TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID, out pr);
                        if (pr != null)
                        {
                            if (TSingleton<Scripts.GameStates.GameStateMgr>.GetInstance().CurrentState != Scripts.GameStates.GameState.GameState_SeleteHero)
                            {
                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyQuickJumpCharge, pr.ErrorDesc);
                            }
                            else
                            {
                                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, pr.ErrorDesc);
                            }
                        }
                    }
                    else if (usePriceType == USERDATETYPE.CHAR_GOLD)
                    {
                        TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3104));
                    }
                    else if (usePriceType == USERDATETYPE.CHAR_GOD_MONEY)
                    {
                        TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3105));
                    }

                    if (usePriceType == USERDATETYPE.CHAR_MONEY_AS)
                    {
                        // The shortfall is the full cost minus the balance. Example: cost unit 40,
                        // count 5 and balance 150 give 50, and the confirmation is shown only if
                        // credit is at least 50. Failing to read credit returns false without any
                        // message.
                        int needMoney = ItemCount * info.costUnit - TotalPrice;
                        int credit = 0;
                        if (!TSingleton<UserData>.GetInstance().GetUserProperty(USERDATETYPE.CHAR_CREDIT, out credit))
                        {
                            return false;
                        }

                        if (credit >= needMoney)
                        {
                            string message = string.Format(UIStringHelper.GetUIStringInfo(3255), needMoney);
                            MessageCallBackParam param = new MessageCallBackParam();
                            param.message = message;
                            param.callback = () =>
                                {
                                    TSingleton<selneRo.GameLogic.GameHallLogic.StoreLogic>.GetInstance().ReqCloudStoreBuy(new object[] { info.keyId, ItemCount, info.costType });
                                };

                            sItem = info.itemId;
                            sItemCount = ItemCount;
                            sUsePriceType = usePriceType;
                            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessageCheckCallBack, param);
                            return false;
                        }
                        else
                        {
                            TSingleton<UILogicManager>.GetInstance().ShowUIMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3105));
                        }
                    }
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns how much credit would cover the shortfall, or 0 when no top-up applies. That
        /// covers missing, off-sale or package items, an unreadable balance or credit, a balance
        /// that already suffices, and credit below the shortfall. It also covers a currency
        /// matching neither of the first two price slots, since only slots 1 and 2 are considered.
        /// Example: price 100, count 3, balance 250 and credit 60 return 50; with credit 40 it
        /// returns 0.
        /// </summary>
        public static int CheckCanBuyAddCredit(int ItemID, int ItemCount, USERDATETYPE usePriceType)
        {
            StoreItem item = TSingleton<GameStoreDataManager>.GetInstance().GetData(ItemID);
            if (null == item)     //找不到物品
            {
                return 0;
            }
            if (!item.isOnSell)    //物品已下架
            {
                return 0;
            }

            int TotalPrice = 0;
            if (!TSingleton<UserData>.GetInstance().GetUserProperty(usePriceType, out TotalPrice))     // 拿不到金钱/点券数量
            {
                return 0;
            }
            if (item.Beloning == StoreItem.BelongingType.DiscountStorePackage)
            {
                return 0;
            }

            if (item.ItemPriceType_1 == usePriceType)
            {
                if (TotalPrice < item.GetDiscountPrice_1() * ItemCount)     // 不满足金钱或点券数量
                {
                    int credit = 0;
                    if (!TSingleton<UserData>.GetInstance().GetUserProperty(USERDATETYPE.CHAR_CREDIT, out credit))
                    {
                        return 0;
                    }
                    if (credit >= (item.GetDiscountPrice_1() * ItemCount - TotalPrice))
                    {
                        return (item.GetDiscountPrice_1() * ItemCount - TotalPrice);
                    }
                    return 0;
                }
            }
            else if (item.ItemPriceType_2 == usePriceType)
            {
                if (TotalPrice < item.GetDiscountPrice_2() * ItemCount)     // 不满足金钱或点券数量
                {
                    int credit = 0;
                    if (!TSingleton<UserData>.GetInstance().GetUserProperty(USERDATETYPE.CHAR_CREDIT, out credit))
                    {
                        return 0;
                    }
                    if (credit >= (item.GetDiscountPrice_2() * ItemCount - TotalPrice))
                    {
                        return (item.GetDiscountPrice_2() * ItemCount - TotalPrice);
                    }
                    return 0;
                }
            }
            else
            {
                return 0;
            }
            return 0;
        }

        /// <summary>
        /// The first callback is assigned directly and later ones are combined, so each registered
        /// handler runs once per result notification. Adding the same handler twice makes it run
        /// twice.
        /// </summary>
        public static void AddBuyGameStoreItemResultCallback(UnityAction<int, ErrorData, int> callback)
        {
            if (null == m_acBuyItemResult)
            {
                m_acBuyItemResult = callback;
            }
            else
            {
                m_acBuyItemResult += callback;
            }
        }

        /// <summary>
        /// Removing the last handler leaves the field null, which OnServerNotifyBuyGameStoreItem
        /// treats as having no listeners.
        /// </summary>
        public static void RemvoeBuyGameStoreItemResultCallback(UnityAction<int, ErrorData, int> callback)
        {
            if (null == m_acBuyItemResult)
            {
                return;
            }
            else
            {
                m_acBuyItemResult -= callback;
            }
        }

        /// <summary>
        /// True when the item is tracked as limited and its remaining count has dropped below
        /// MaxBuy, meaning at least one was bought. Untracked or unknown items give false. Example:
        /// MaxBuy 3 with 1 remaining gives true.
        /// </summary>
        public static bool HasBuy(int storeId)
        {
            StoreItem item = GameStoreDataManager.GetInstance().GetData(storeId);
            return m_RemainBuyCountInfo.ContainsKey(storeId) && item != null && m_RemainBuyCountInfo[storeId].Value < item.MaxBuy;
        }

        /// <summary>
        /// The number bought so far is MaxBuy minus the remaining count; for example, MaxBuy 3 with
        /// 1 remaining gives 2. Items without a tracked limit give 0.
        /// </summary>
        public static int BuyCount(int storeId)
        {
            StoreItem item = GameStoreDataManager.GetInstance().GetData(storeId);
            if (m_RemainBuyCountInfo.ContainsKey(storeId) && item != null)
            {
                return item.MaxBuy - m_RemainBuyCountInfo[storeId].Value;
            }
            return 0;
        }

		/// <summary>
		/// 添加回复商店物品剩余购买次数监听
		/// </summary>
		/// <returns><c>true</c>, if store item remain count listener was added, <c>false</c> otherwise.</returns>
		/// <param name="StoreID">Store I.</param>
		/// <param name="Fun">Fun.</param>
		public static bool AddStoreItemRemainCountListener(int StoreID, UnityAction<int, int> Fun)
		{
			// Listeners can be attached only to items tracked by InitStoreItemRemainBuyCount. This
			// returns false before that call, or for items without a purchase limit. A null
			// handler is rejected.
			if (null == Fun)
			{
				return false;
			}
			if (m_RemainBuyCountInfo.ContainsKey(StoreID))
			{
				m_RemainBuyCountInfo[StoreID].AddListener(Fun);
				return true;
			}
			return false;
		}

		/// <summary>
		/// 移除恢复商店信息监听
		/// </summary>
		/// <returns><c>true</c>, if store item remain count listener was removed, <c>false</c> otherwise.</returns>
		/// <param name="StoreID">Store I.</param>
		/// <param name="Fun">Fun.</param>
		public static bool RemoveStoreItemRemainCountListener(int StoreID, UnityAction<int, int> Fun)
		{
			// Returns true for any tracked item, whether or not this handler had been added.
			if (m_RemainBuyCountInfo.ContainsKey(StoreID))
			{
				m_RemainBuyCountInfo[StoreID].RemoveListener(Fun);
				return true;
			}
			return false;
		}

        /// <summary>
        /// 向Server请求打开盒子
        /// </summary>
        /// <param name="instanceId"></param>
        public static void RequestOpenBox(int instanceId)
        {
            // Sends the box instance id to the main server without any local check.
            TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(
                        (short)xGame.Logic.Protocal.Client_MainProtocal.C2M_STORE_OPEN_BOX_REQ,
                        new object[] { instanceId });
              
        }

        /// <summary>
        /// Invoked from the confirmation dialog. It repeats the routing of RequestBuyGameStoreItem
        /// using the parked statics and does not run CheckCanBuy again, so balance changes since
        /// the dialog opened are not checked here.
        /// </summary>
        private static void OnBuyCallBack()
        {
            if (TSingleton<RemoteManager>.GetInstance().combatSocket == null || !TSingleton<RemoteManager>.GetInstance().combatSocket.Isconnected())
            {
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)xGame.Logic.Protocal.Client_MainProtocal.C2M_STORE_BUY, new object[] { sItem, sItemCount, sUsePriceType });
            }
            else
            {
                StoreItem item = TSingleton<GameStoreDataManager>.GetInstance().GetData(sItem);
                if (item.Beloning == StoreItem.BelongingType.Skin)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)Logic.Protocal.Client_CombatProtocal.C2S_BUY_SKIN_REQ, new object[] { sItem, sItemCount, sUsePriceType });
                }
                else if (item.Beloning == StoreItem.BelongingType.Weapon)
                {
                    TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol((short)Logic.Protocal.Client_CombatProtocal.C2S_BUY_WEAPON_REQ, new object[] { sItem, sItemCount, sUsePriceType });
                }
                else
                {
                    TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol((short)xGame.Logic.Protocal.Client_MainProtocal.C2M_STORE_BUY, new object[] { sItem, sItemCount, sUsePriceType });
                }
            }
        }

        #region Server TO Client

        internal static void OnServerNotifyBuyGameStoreItem(int StoreID, ErrorData result, int buyCount)
        {
			// Lowers the tracked remaining count by the server-reported buyCount, clamped at 0,
			// before notifying result callbacks; for example, remaining 2 with buyCount 3 becomes
			// 0. A buyCount of 0 or less, or an untracked item, leaves counts unchanged, but the
			// callbacks still run with the same arguments.
			if (buyCount > 0 && m_RemainBuyCountInfo.ContainsKey(StoreID))
			{
				int val = m_RemainBuyCountInfo[StoreID].Value;
				val -= buyCount;
				if (val < 0)
					val = 0;
				m_RemainBuyCountInfo[StoreID].Value = val;
			}

			if (null == m_acBuyItemResult)
			{
				return;
			}
			else
			{
				// Each handler in the invocation list is called in turn with the store id, the
				// error data and the count.
				Delegate[] dlglist = m_acBuyItemResult.GetInvocationList();
				foreach (Delegate dlg in dlglist)
				{
					((UnityAction<int, ErrorData, int>)dlg)(StoreID, result, buyCount);
				}
			}
        }
        #endregion

		/// <summary>
		/// 初始化剩余购买次数（最后一次输协议是在登陆的时候发过来）
		/// </summary>
		internal static void InitStoreItemRemainBuyCount(List<RestrictBuyCountParam> paramList)
		{
			// A null list returns before clearing, so existing counts stay. Any other list
			// rebuilds the table from scratch.
			if (null == paramList)
				return;

			m_RemainBuyCountInfo.Clear();
			StoreItem[] arrItem = GameStoreDataManager.GetInstance().GetItemsWithSequenceSort();
			if (arrItem == null)
			{
				DevDebug.LogError("读商城数据错误!");
				return;
			}
			for (int i = 0; i < arrItem.Length; i++)
			{
				// Only items with a non-zero MaxBuy get an entry, starting at MaxBuy remaining.
				// The tracking methods therefore return their defaults for unlimited items.
				if (arrItem[i].MaxBuy != 0)	// 只记录有限购的物品
				{
					TSimpleNotifier<int> notifier = new TSimpleNotifier<int>(arrItem[i].MaxBuy);
					m_RemainBuyCountInfo.Add(arrItem[i].ID, notifier);
				}
			}

			//赋值已购买次数
			for (int i = 0; i < paramList.Count; i++)
			{
				// Server records for items the client does not track are logged and skipped.
				// Bought counts subtract from MaxBuy, clamped at 0: MaxBuy 5 with 7 bought leaves
				// 0. Several records for one item add up.
				if (!m_RemainBuyCountInfo.ContainsKey(paramList[i].StoreID))
				{
					DevDebug.LogError("服务器限购物品与客户端限购物品不一致，可能是配置表不一致");
					continue;
				}
				int val = m_RemainBuyCountInfo[paramList[i].StoreID].Value;
				val -= paramList[i].BoughtCount;
				if (val < 0)
					val = 0;
				m_RemainBuyCountInfo[paramList[i].StoreID].Value = val;

			}			
		}

		/// <summary>
		/// 获得限购物品的剩余购买次数
		/// </summary>
		/// <returns><c>true</c>, if store item remain buy count was gotten, <c>false</c> otherwise.</returns>
		/// <param name="StoreID">Store I.</param>
		/// <param name="result">Result.</param>
		internal static bool GetStoreItemRemainBuyCount(int StoreID, out int result)
		{
			// Returns false with result 0 for untracked items, so callers can tell an unlimited
			// item from one with 0 purchases left.
			if (m_RemainBuyCountInfo.ContainsKey(StoreID))
			{
				result = m_RemainBuyCountInfo[StoreID].Value;
				return true;
			}
			result = 0;
			return false;
		}
    }
	
	/// <summary>
	/// One server record of how many times a limited store item has already been bought, consumed
	/// by InitStoreItemRemainBuyCount.
	/// </summary>
	public class RestrictBuyCountParam
	{
		public int StoreID;
		public int BoughtCount;
	}
}
