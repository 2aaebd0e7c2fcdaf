/*
 * Runs a store dialog for buying several units of one store item. Show stores the item, wires
 * child controls and the purchase-result callback on first use, then resets the count display to
 * one and redraws item info and prices. The plus and minus buttons change BuyNumber by single
 * clicks or by press-and-hold coroutines; each change re-renders the count and the total price,
 * and increases are capped by maxNum and by what the player can afford. The buy buttons send the
 * chosen count to GameStoreStrategy, whose result callback shows a message or opens charging and
 * then hides the panel, which resets the count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic.Store;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeModifier;
using selneRo.Project.Assets.Scripts.Prop.GameProp.AttributeShow;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    //     打开商城购买多个物品面板
    public class StoreBuyManyConfirmPanel : NGUIBasePanel
    {
        //     物品显示区控件
        public UITexture IconTexture;

        public UITexture IconFrame;

        public UILabel StoreItemDesc;

        public UILabel ItemName;

        public UILabel Label_BuyNum;

        //     最小购买数量
        public int minNum = 1;

        //     最大购买数量
        public int maxNum = 99;

        //     当前需要购买的商品信息
        private StoreItem _curStoreItem;

        //     增加按钮,减少按钮是否被按下
        private bool _bPress = false;

        /// <summary>
        /// Static, so the 0.5 second buy throttle in _OnClickBuy_1 and _OnClickBuy_2 is shared by
        /// every instance of this panel; it starts at zero.
        /// </summary>
        private static float waitTime;

        //     购买的数量
        private int BuyNumber = 1;

        //     是否是第一次点击减号
        private bool _bStartMinus = true;

        //     是否是第一次点击加号
        private bool _bStartAdd = true;

        /// <summary>
        /// Set by _Init so that child lookups, button wiring and the result-callback subscription
        /// happen once, on the first Show.
        /// </summary>
        private bool _bInit = false;

        //     动画对象
        private TweenAlpha _twnAlpha;

        //     价格根节点
        private GameObject _ObjOnePriceRoot;

        /// <summary>
        /// Shown instead of _ObjOnePriceRoot when both prices are positive; _ShowPrice keeps
        /// exactly one of the two roots active.
        /// </summary>
        private GameObject _ObjTwoPriceRoot;

        //     右边 显示物品类型Label
        private UILabel _lbStoreItemType;

        //     两种价格类型的Label
        private UILabel _lbTwoPrice_Diamond;

        private UILabel _lbTwoPrice_Coin;

        //     一种价格
        private UISprite _spOnePriceIcon;

        private UILabel _lbOnePriceValue;

        /// <summary>
        /// Toggled by _UpdateShowInfo depending on whether the item description contained a percent
        /// sign.
        /// </summary>
        private GameObject Percent;
        private UILabel lbType;

        protected override void Awake()
        {
            // When the XData component is present, its inspector values override this panel's
            // public fields before base.Awake runs, so the base class sees the overridden values.
            XDataStoreBuyManyConfirmPanel XData = GetComponent<XDataStoreBuyManyConfirmPanel>();
            if(XData != null)
            {
                enabled = XData.enabled;
                minNum = XData.minNum;
                maxNum = XData.maxNum;
                IconTexture = XData.IconTexture;
                IconFrame = XData.IconFrame;
                StoreItemDesc = XData.StoreItemDesc;
                ItemName = XData.ItemName;
                Label_BuyNum = XData.Label_BuyNum;
            }
            base.Awake();
        }
        #region ExternInterface

        /// <summary>
        /// Initialisation has to come before _InitWhenShow, because the price display uses the
        /// price roots and labels that _InitComponent looks up.
        /// </summary>
        public void Show(StoreItem storeItem)
        {
            this._curStoreItem = storeItem;

            if (!_bInit) { _Init(); }

            base.Show();

            _InitWhenShow();
        }

        public override bool Hide()
        {
            // Resetting here is what makes each reopening start from a count of one, matching the
            // "1" that _InitWhenShow writes into the count label.
            this.BuyNumber = 1;
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            // Unsubscribes the result callback added in _Init so GameStoreStrategy stops calling
            // into a destroyed panel.
            _RemoveListener();

            base.OnDestroy();
        }

        #endregion

        #region NGUI_CallBack

        private void _OnClickMinus(GameObject go)
        {
            // BuyNumber never drops below minNum; with the defaults, a click at 1 does nothing.
            if (this.BuyNumber > this.minNum)
            {
                this.BuyNumber--;
                _UpdateShowPrice(this.BuyNumber);
            }
        }

        private void _OnPressMinus(GameObject go, bool bPress)
        {
            // _bPress is one flag shared by the plus and minus buttons; releasing either one sets
            // it false and stops whichever hold coroutine is running.
            _bPress = bPress;
            if (bPress)
            {
                StartCoroutine(_ReduceNumber());
            }
        }

        private IEnumerator _ReduceNumber()
        {
            // The 0.5 second delay stops a short tap from being treated as a hold; the tap itself
            // is handled by _OnClickMinus.
            yield return new WaitForSeconds(0.5f);

            _bStartMinus = false;
            // After the delay it steps down once every 0.1 seconds until release or minNum.
            // Holding from 10 for about one second gives roughly six steps, to about 4, depending
            // on frame timing.
            while (this.BuyNumber > this.minNum)
            {
                if (_bPress)
                {
                    this.BuyNumber--;
                    _UpdateShowPrice(this.BuyNumber);
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    break;
                }
            }
        }

        private void _OnClickAdd(GameObject go)
        {
            // An increase needs room under maxNum and that the player can afford the new total. At
            // 5 with maxNum 99, it goes to 6 only if _IsCanBuy(6) is true.
            if (this.BuyNumber < this.maxNum && _IsCanBuy(this.BuyNumber + 1))
            {
                this.BuyNumber++;
                _UpdateShowPrice(this.BuyNumber);
            }
        }

        private void _OnPressAdd(GameObject go, bool bPress)
        {
            _bPress = bPress;
            if (bPress)
            {
                StartCoroutine(_IncreaseNum());
            }
        }

        private IEnumerator _IncreaseNum()
        {
            // Same hold scheme as _ReduceNumber: the first step comes after 0.5 seconds, then one
            // step every 0.1 seconds.
            yield return new WaitForSeconds(0.5f);
            _bStartAdd = false;
            while (this.BuyNumber < this.maxNum)
            {
                // Affordability is checked again before every step, so holding stops at the
                // largest count the player's balance covers.
                if(_IsCanBuy(this.BuyNumber + 1) && _bPress)
                {
                    this.BuyNumber++;
                    _UpdateShowPrice(this.BuyNumber);
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    break;
                }
            }
        }

        private void _OnClickClose(GameObject go)
        {
            Hide();
        }

        private void _OnClickBuy_0(GameObject go)
        {
            if(_curStoreItem != null)
            {
                if(_curStoreItem.ID > 0)
                {
                    // The single-price button pays with price type 2 when Price_1 is zero or
                    // negative, and otherwise with type 1. This matches the price that _ShowPrice
                    // chose to display.
                    UserData.USERDATETYPE buyType = (_curStoreItem.Price_1 <= 0) ? _curStoreItem.ItemPriceType_2 : _curStoreItem.ItemPriceType_1;
                    GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, this.BuyNumber, buyType);
                }
            }
        }

        private void _OnClickBuy_1(GameObject go)
        {
            // Any click within 0.5 seconds of the previous accepted click on either two-price
            // button is ignored. Because waitTime is static, the window spans all instances.
            if(Time.time - StoreBuyManyConfirmPanel.waitTime > 0.5f)
            {
                if (_curStoreItem != null)
                {
                    if (_curStoreItem.ID > 0)
                    {
                        GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, this.BuyNumber, _curStoreItem.ItemPriceType_1);
                    }
                }
                // The timestamp is updated even when no request was sent because the item was null
                // or its ID was not positive.
                StoreBuyManyConfirmPanel.waitTime = Time.time;
            }
        }

        private void _OnClickBuy_2(GameObject go)
        {
            if(Time.time - StoreBuyManyConfirmPanel.waitTime > 0.5f)
            {
                if (_curStoreItem != null)
                {
                    if (_curStoreItem.ID > 0)
                    {
                        GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, this.BuyNumber, _curStoreItem.ItemPriceType_2);
                    }
                }
                StoreBuyManyConfirmPanel.waitTime = Time.time;
            }
        }

        #endregion

        //     物品是否有两种价格
        private bool _IsDoublePrice()
        {
            // An item has two prices only when both Price_1 and Price_2 are positive. A null item
            // counts as single-price here.
            bool bValue = false;
            if(_curStoreItem == null) { return false; }
            if (_curStoreItem.Price_1 > 0 && _curStoreItem.Price_2 > 0)
            {
               bValue = true;
            }
            else
            {
                bValue = false;
            }
            return bValue;
        }

        /// <summary>
        /// Returns whether the player can pay iBuyNum times a discounted price, comparing price 1
        /// with charCredit and price 2 with charGold.
        /// </summary>
        private bool _IsCanBuy(int iBuyNum)
        {
            bool bValue = false;
            if(_curStoreItem == null) { return false; }
            if(_IsDoublePrice())
            {
                // With two prices, either currency is enough. For example, prices 10 and 5 with
                // credit 35 and gold 100 at a count of 4: 40 > 35 fails, but 20 <= 100 passes, so
                // the result is true.
                if(iBuyNum * _curStoreItem.GetDiscountPrice_1() <= TSingleton<UserData>.GetInstance().charCredit || iBuyNum * _curStoreItem.GetDiscountPrice_2() <= TSingleton<UserData>.GetInstance().charGold     )
                {
                    bValue = true;
                }
                else
                {
                    bValue = false;
                }
            }
            else
            {
                // Single-price items reach this branch with at most one positive discounted price,
                // and that price alone decides the result. If neither price is positive, both
                // checks are skipped and the result is false.
                if (_curStoreItem.GetDiscountPrice_2() > 0)
                {
                    if (iBuyNum * _curStoreItem.GetDiscountPrice_2() <= TSingleton<UserData>.GetInstance().charGold)
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
                if (_curStoreItem.GetDiscountPrice_1() > 0)
                {
                    if (iBuyNum * _curStoreItem.GetDiscountPrice_1() <= TSingleton<UserData>.GetInstance().charCredit )
                    {
                        bValue = true;
                    }
                    else
                    {
                        bValue = false;
                    }
                }
            }
            return bValue;
        }

        private void _UpdateShowInfo(StoreItem storeItem)
        {
            if (storeItem == null) { return; }
            // Only inscription items fill the icon, name, description and attribute fields. For
            // any other belonging type these controls keep whatever they showed before.
            if (storeItem.Beloning == StoreItem.BelongingType.Inscription)
            {
                //     文字
                if (_lbStoreItemType != null)
                {
                    selneRo.DataManager.UIString.UIStringData _UIStringData = null;
                    // The type label text comes from UI string entry 44 and is left unchanged if
                    // that entry is missing.
                    TSingleton<selneRo.DataManager.UIString.UIStringDataManager>.GetInstance().GetData(44, ref _UIStringData);
                    if (_UIStringData != null)
                    {
                        _lbStoreItemType.text = string.Format("{0}", _UIStringData.Content);
                    }
                }

                BattleProp _battleProp = TSingleton<BattlePropManager>.GetInstance().GetData(storeItem.ItemID);

                if (_battleProp != null)
                {
                    if (IconTexture != null)
                    {
                        IconTexture.mainTexture = InscriptionImageManager.Instance.GetInscriptionTexture(_battleProp.Icon);
                    }
                    if (ItemName != null)
                    {
                        ItemName.text = string.Format("{0}", _battleProp.Name);
                    }
                    if (IconFrame != null)
                    {
                        IconFrame.mainTexture = InscriptionImageManager.Instance.GetInscriptionFrameTexture(_battleProp.Icon, _battleProp.SpellLevel);
                    }
                    if(StoreItemDesc != null)
                    {
                        string str = _battleProp.Description;
                        // A percent sign in the description is removed from the text and shown
                        // through the separate Percent object instead. Percent is set
                        // unconditionally here, so _InitComponent must have found it.
                        bool IsContain = str.Contains("%");
                        if(IsContain)
                        {
                            str = str.Replace("%", string.Empty);
                            Percent.SetActive(true);
                        }
                        else
                        {
                            Percent.SetActive(false);
                        }
                        StoreItemDesc.text = string.Format("{0}", str);
                    }
                    _SetAttrDescription(storeItem.ItemID);
                }
            }
        }

        /// <summary>
        /// Used by every count change, so the count label and the price total always move together.
        /// </summary>
        private void _UpdateShowPrice(int iBuyNum)
        {
            if (Label_BuyNum != null)
            {
                Label_BuyNum.text = string.Format("{0}", iBuyNum);
            }
            _ShowPrice( iBuyNum);
        }

        /// <summary>
        /// Totals are the discounted unit price times the count; a price of 30 at a count of 3
        /// shows 90. This relies on _InitComponent having filled the roots and labels, which Show
        /// ensures.
        /// </summary>
        private void _ShowPrice(int iBuyNum)
        {
            if (_IsDoublePrice())
            {
                _ObjOnePriceRoot.SetActive(false);
                _ObjTwoPriceRoot.SetActive(true);
                // Each of the two labels is filled from whichever price slot has the matching
                // currency type: _18 for _lbTwoPrice_Diamond, _19 for _lbTwoPrice_Coin. Price 1 is
                // checked before price 2.
                if (_curStoreItem.ItemPriceType_1 == UserData.USERDATETYPE.USERDATATYPE_18)
                {
                    if (_lbTwoPrice_Diamond != null)
                    {
                        _lbTwoPrice_Diamond.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_1() * iBuyNum);
                    }
                }
                else if (_curStoreItem.ItemPriceType_2 == UserData.USERDATETYPE.USERDATATYPE_18)
                {
                    if (_lbTwoPrice_Diamond != null)
                    {
                        _lbTwoPrice_Diamond.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_2() * iBuyNum);
                    }
                }
                else
                {
                    _lbTwoPrice_Diamond.text = string.Format("{0}", 0);
                }

                if (_curStoreItem.ItemPriceType_1 == UserData.USERDATETYPE.USERDATATYPE_19)
                {
                    if (_lbTwoPrice_Coin != null)
                    {
                        _lbTwoPrice_Coin.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_1() * iBuyNum);
                    }
                }
                else if (_curStoreItem.ItemPriceType_2 == UserData.USERDATETYPE.USERDATATYPE_19)
                {
                    if (_lbTwoPrice_Coin != null)
                    {
                        _lbTwoPrice_Coin.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_2() * iBuyNum);
                    }
                }
                else
                {
                    _lbTwoPrice_Coin.text = string.Format("{0}", 0);
                }
            }
            else
            {
                _ObjOnePriceRoot.SetActive(true);
                _ObjTwoPriceRoot.SetActive(false);
                // Price 1 takes precedence for the single-price display. If neither price is
                // positive, the icon and value keep their previous contents.
                if (_curStoreItem.Price_1 > 0)
                {
                    _spOnePriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(_curStoreItem.ItemPriceType_1);
                    _lbOnePriceValue.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_1() * iBuyNum);
                }
                else if (_curStoreItem.Price_2 > 0)
                {
                    _spOnePriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(_curStoreItem.ItemPriceType_2);
                    _lbOnePriceValue.text = string.Format("{0}", _curStoreItem.GetDiscountPrice_2() * iBuyNum);
                }
            }
        }

        private void _SetAttrDescription(int ItemID)
        {
            // The attribute name comes from two lookups: the modifier is looked up by item ID, and
            // its ModifyTypeValue is then looked up as an add-percent type. Either missing record
            // leaves lbType unchanged.
            xGameEngine.DataComponet.AttributeModifierData _attrModifierData = TSingleton<AttributeModifierDataMgr>.GetInstance().GetData(ItemID);
            if (_attrModifierData != null)
            {
                int typeID = _attrModifierData.ModifyTypeValue;
                AttributeShowData _attribData = TSingleton<AttributeShowManager>.GetInstance().GetData(typeID, xGameEngine.DataComponet.AttributeModifierData.MODIFIER_MODIFY_TYPE.ModefyType_AddPersent);
                if (_attribData != null)
                {
                    // Uses Unity's object truth test, so a destroyed label is skipped as well as a
                    // null one.
                    if (lbType)
                    {
                        lbType.text = string.Format("{0}", _attribData.ChineseName);
                    }
                }
            }
        }

        #region inProgress

        private void _InitWhenShow()
        {
            // The alpha tween restarts from its beginning each time the panel opens.
            if (_curStoreItem == null) { return; }
            if (_twnAlpha != null) { _twnAlpha.ResetToBeginning(); _twnAlpha.PlayForward(); }

            if (_curStoreItem != null ) { _UpdateShowInfo(_curStoreItem); }

            if (Label_BuyNum != null )
            {
                // Writes the count label and price directly for one unit rather than reading
                // BuyNumber; Hide is what brings BuyNumber back to 1.
                Label_BuyNum.text = string.Format("{0}", 1);
            }
            _ShowPrice(1);
        }

        private void _Init()
        {
            // Components are looked up before any listener is registered, so callbacks never find
            // unset fields.
            _InitComponent();

            _InitListener();

            _bInit = true;
        }

        private void _InitComponent()
        {

            Transform _thisTransform = this.transform;
            // All lookups use fixed child paths under this transform. Renaming or moving those
            // children in the prefab breaks these lookups.
            _twnAlpha = _thisTransform.Find("Animation/DarkBg").GetComponent<TweenAlpha>();

            _ObjOnePriceRoot = _thisTransform.Find("Animation/Content/OneButtonRoot").gameObject;
            _ObjTwoPriceRoot = _thisTransform.Find("Animation/Content/TwoButtonRoot").gameObject;

            _spOnePriceIcon = _thisTransform.Find("Animation/Content/OneButtonRoot/OneButtonPriceIcon").GetComponent<UISprite>();
            _lbOnePriceValue = _thisTransform.Find("Animation/Content/OneButtonRoot/OneButtonPrice").GetComponent<UILabel>();

            _lbTwoPrice_Diamond = _thisTransform.Find("Animation/Content/TwoButtonRoot/BuyButton_1/TwoButtonPrice_Diamond").GetComponent<UILabel>();
            _lbTwoPrice_Coin = _thisTransform.Find("Animation/Content/TwoButtonRoot/BuyButton_2/TwoButtonPrice_Glod").GetComponent<UILabel>();

            Percent = _thisTransform.Find("Animation/Content/StoreInfo/Percent").gameObject;

            lbType = _thisTransform.Find("Animation/Content/StoreInfo/Desc_Label").GetComponent<UILabel>();

            //     购买按钮
            GameObject _btn2 = _thisTransform.Find("Animation/Content/OneButtonRoot/BuyButton_0").gameObject;
            if (_btn2 != null)
            {
                // The single-price root holds BuyButton_0, and the two-price root holds
                // BuyButton_1 and BuyButton_2, which pay with price types 1 and 2.
                UIEventListener.Get(_btn2).onClick = this._OnClickBuy_0;
            }
            GameObject _btn0 = _thisTransform.Find("Animation/Content/TwoButtonRoot/BuyButton_1").gameObject;
            if (_btn0 != null)
            {
                UIEventListener.Get(_btn0).onClick = this._OnClickBuy_1;
            }
            GameObject _btn1 = _thisTransform.Find("Animation/Content/TwoButtonRoot/BuyButton_2").gameObject;
            if (_btn1 != null)
            {
                UIEventListener.Get(_btn1).onClick = this._OnClickBuy_2;
            }
            //     减少按钮
            GameObject _objBtn_Minus = _thisTransform.Find("Animation/Content/Button_Minus").gameObject;
            if (_objBtn_Minus != null)
            {
                // Each count button gets both handlers: onClick gives single steps, and onPress
                // starts or stops the repeat coroutine.
                UIEventListener.Get(_objBtn_Minus).onClick = this._OnClickMinus;
                UIEventListener.Get(_objBtn_Minus).onPress = this._OnPressMinus;
            }
            //     增加按钮
            GameObject _objBtn_Add = _thisTransform.Find("Animation/Content/Button_Add").gameObject;
            if (_objBtn_Add != null)
            {
                UIEventListener.Get(_objBtn_Add).onClick = this._OnClickAdd;
                UIEventListener.Get(_objBtn_Add).onPress = this._OnPressAdd;
            }
            //     关闭界面 CloseButton/CloseButton
            GameObject _objBtn_CloseWindow = _thisTransform.Find("Animation/Content/CloseButton/CloseButton").gameObject;
            if (_objBtn_CloseWindow != null)
            {
                UIEventListener.Get(_objBtn_CloseWindow).onClick = this.   _OnClickClose;
            }

            // These four are inspector or XData references rather than child lookups, so they are
            // checked separately.
            UIHelper.CheckComponent(this.IconTexture);
            UIHelper.CheckComponent(this.StoreItemDesc);
            UIHelper.CheckComponent(this.Label_BuyNum);
            UIHelper.CheckComponent(this.IconFrame);
        }

        private void _InitListener()
        {
            // Registered once because _Init runs only while _bInit is false; OnDestroy removes the
            // registration.
            GameStoreStrategy.AddBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }

        private void _RemoveListener()
        {
            GameStoreStrategy.RemvoeBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }

        private void _OnNotifyBuyItemResult(int id, ErrorData errorData, int iCount)
        {
            // Results are handled only while the panel is active in the hierarchy and only when
            // they match the current item's ID; results for other items or panels are ignored.
            if (base.gameObject.activeInHierarchy && _curStoreItem != null && id == _curStoreItem.ID)
            {
                if(errorData == null)
                {
                    //购买道具成功
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(427), MessageTipType.Default);
                }
                else
                {
                    // An error code equal to the charge system's quick-jump ID opens the charging
                    // UI with the error text. Any other error is shown in the OK message panel.
                    if(errorData.ErrorCode == TSingleton<ChargeSystem>.GetInstance().QuickJumpChargeErrorID)
                    {
                        TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.EUILogicEvent_LogicShowChargeUI, errorData.ErrorDesc);
                    }
                    else
                    {
                        PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(errorData.ErrorDesc, MessageTipType.Default);
                    }
                }
                // Every handled result closes the panel, success or failure, which also resets
                // BuyNumber to 1 through Hide.
                Hide();
            }
        }
        #endregion
    }
}
