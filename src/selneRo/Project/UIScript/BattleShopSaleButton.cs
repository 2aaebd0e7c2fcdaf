/*
 * Drives the buy and sell buttons of the in-battle shop from UI selection events. Awake wires
 * click handlers and subscribes to the select and clear events, and OnDestroy unsubscribes them.
 * Selecting a shop item shows only the buy button and stores the item ID. Selecting a bag slot
 * shows only the sell button, stores the slot index and looks up that item's sell price in the
 * current level's shop list. Clicks send buy or sell requests through the combat strategy's event
 * processor, addressed to the active hero or its owner, and selling a diamond-bought item may
 * first go through a confirmation panel.
 */
using UnityEngine;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.ConcreteCharactor;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;

namespace selneRo.Project.UIScript
{
    public class BattleShopSaleButton : MonoBehaviour
    {
        public GameObject objBuyButton;

        public GameObject objSellButton;

        public UILabel lbSellMoney;

        /// <summary>
        /// Shop entry matched to the selected bag slot's item; it supplies the sell price label and
        /// the diamond check in _CheckNeedConfirm.
        /// </summary>
        private ShopItemData _curSelectBagSlotShopItemData;

        /// <summary>
        /// -1 means nothing is selected; OnClickBuy only acts on IDs greater than 0.
        /// </summary>
        private int _curSelectShopItemID = -1;

        /// <summary>
        /// -1 means no slot is selected; _SellCurSelectBagItem only acts on indexes of 0 or more.
        /// </summary>
        private int _curSelectBagSlotIndex = -1;

        #region Mono中的函数

        void Awake()
        {
            // When an XDataBattleShopSaleButton is attached, its values replace the inspector
            // fields, including whether this component is enabled.
            XDataBattleShopSaleButton xdata = base.GetComponent<XDataBattleShopSaleButton>();
            if(xdata != null)
            {
                this.enabled = xdata.enabled;
                this.objBuyButton = xdata.objBuyButton;
                this.objSellButton = xdata.objSellButton;
                this.lbSellMoney = xdata.lbSellMoney;
            }

            UIHelper.CheckComponent(this.objBuyButton);
            UIHelper.CheckComponent(this.objSellButton);
            UIHelper.CheckComponent(this.lbSellMoney);

            // Assigning onClick replaces any handler already on these objects rather than adding
            // to it.
            UIEventListener.Get(this.objBuyButton).onClick = OnClickBuy;
            UIEventListener.Get(this.objSellButton).onClick = OnClickSell;

            // Both buttons stay hidden until a selection event arrives.
            this.objBuyButton.SetActive(false);
            this.objSellButton.SetActive(false);

            // These subscriptions must stay paired with the removals in OnDestroy, or the manager
            // would keep calling handlers on a destroyed object.
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, OnItemSelected);
            UIEventManager.Instance.AddEventListener(UIEventDefine.NormalEvent.BattleShop_OnClearAllSelection, OnClearAllSelection);
        }

        void OnDestroy()
        {
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnSelectItem, OnItemSelected);
            UIEventManager.Instance.RemoveEventListener(UIEventDefine.NormalEvent.BattleShop_OnClearAllSelection, OnClearAllSelection);
        }

        #endregion

        #region 事件监听回调

        private void OnItemSelected(object param)
        {
            // Payloads that are not SelectItemParam are ignored, and so are belong types other
            // than ShopItem and BagItem.
            var parsedParam = param as BattleShopDefines.SelectItemParam;
            if (parsedParam == null)
            {
                return;
            }
            if(parsedParam.belongType == BattleShopDefines.ItemBelongType.ShopItem)
            {
                this.OnShopItemSelected(parsedParam.ItemTemplateID);
            }
            else if(parsedParam.belongType == BattleShopDefines.ItemBelongType.BagItem)
            {
                this.OnBagItemSelected(parsedParam.BagSlotIndex);
            }
        }

        private void OnShopItemSelected(int itemID)
        {
            this.objBuyButton.SetActive(true);
            this.objSellButton.SetActive(false);

            _curSelectShopItemID = itemID;
        }

        private void OnBagItemSelected(int bagSlotIndex)
        {
            this.objBuyButton.SetActive(false);
            this.objSellButton.SetActive(true);

            _curSelectBagSlotIndex = bagSlotIndex;

            var heroBag = BattlePlayerBagManager.GetInstance().GetPlayerBag(BvEventProcess.Instance.CurActiveHero.InstanceID, BattleBagType.Hero);
            // The slot's item is matched to a shop entry by ID. For example, if slot 3 holds item
            // 1002 and the shop list has entry 1002 with SellGoldPrice 50, the label shows "50".
            // If no entry matches, the label keeps its previous text.
            if(heroBag != null && heroBag.getSlot(bagSlotIndex) != null && heroBag.getSlot(bagSlotIndex).PropItem != null)
            {
                var shopItems = LevelInfoManager.GetInstance().CurrentShopList;
                if(shopItems != null)
                {
                    _curSelectBagSlotShopItemData = shopItems.Find((curItem) => { return curItem.ID == heroBag.getSlot(bagSlotIndex).PropItem.ID; });
                    if(_curSelectBagSlotShopItemData != null)
                    {
                        this.lbSellMoney.text = _curSelectBagSlotShopItemData.SellGoldPrice.ToString();
                    }
                }
            }
        }

        private void OnClearAllSelection(object param)
        {
            this.objBuyButton.SetActive(false);
            this.objSellButton.SetActive(false);

            _curSelectShopItemID = -1;
            _curSelectBagSlotIndex = -1;
        }

        #endregion

        #region 按钮点击回调

        private void OnClickBuy(GameObject go)
        {
            // Buying only proceeds when a shop item is selected and there is an active hero.
            if (_curSelectShopItemID > 0 && BvEventProcess.Instance.CurActiveHero != null)
            {
                // The UI event is raised before the request is sent.
                UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_RequestBuyItem, this._curSelectShopItemID);

                // 由于后端认为英雄把道具买到到了宠物身上，所以这里要根据情况来判断，是给宠物发消息还是给英雄发消息。
                if (BvEventProcess.Instance.CurActiveHero.InstanceID != BvEventProcess.Instance.CurActiveHero.OwnerID)
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestBuyBattleShopItem(DynamicCharactorMgr.GetInstance().FindCharactor(BvEventProcess.Instance.CurActiveHero.OwnerID), this._curSelectShopItemID);
                }
                else
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestBuyBattleShopItem(BvEventProcess.Instance.CurActiveHero, this._curSelectShopItemID);
                }
            }
        }

        private void OnClickSell(GameObject go)
        {
            if(this._CheckNeedConfirm())
            {
                // The sale only happens if the panel invokes the callback.
                PlayerUIManager.UIManager.Instance.GetPanel<Shop_SellConfirmPanel>(UIDefine.Shop_SellConfirmPanelPrb).Show(_curSelectBagSlotShopItemData, () => { _SellCurSelectBagItem(); });
            }
            else
            {
                _SellCurSelectBagItem();
            }
        }

        private bool _CheckNeedConfirm()
        {
            // Confirmation is needed only when the matched item cost diamonds to buy and the shop
            // manager's NeedCheckSellDiamondItem flag is set.
            if(_curSelectBagSlotShopItemData != null && _curSelectBagSlotShopItemData.BuyDiamondPrice > 0 && BattleShopManager.GetInstance().NeedCheckSellDiamondItem)
            {
                return true;
            }

            return false;
        }

        private void _SellCurSelectBagItem()
        {
            // The slot index is sent, not the item ID. The same owner-versus-hero routing as in
            // buying applies.
            if (this._curSelectBagSlotIndex >= 0 && BvEventProcess.Instance.CurActiveHero != null)
            {
                // 由于后端认为英雄把道具卖到了宠物身上，所以这里要根据情况来判断，是给宠物发消息还是给英雄发消息。
                if (BvEventProcess.Instance.CurActiveHero.InstanceID != BvEventProcess.Instance.CurActiveHero.OwnerID)
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestSellBattleShopItem(DynamicCharactorMgr.GetInstance().FindCharactor(BvEventProcess.Instance.CurActiveHero.OwnerID), this._curSelectBagSlotIndex);
                }
                else
                {
                    CombatStrategy.GetInstance().EventProcesser.RequestSellBattleShopItem(BvEventProcess.Instance.CurActiveHero, this._curSelectBagSlotIndex);
                }
            }
        }

        #endregion
    }
}
