/*
 * Drives a confirmation dialog for buying one store item. Show fades the panel in and switches the
 * content area to a hero, skin, decoration or weapon preview based on the item's belonging type.
 * It hands pricing to a separate price display component and caches the store record that the buy
 * buttons read. Each buy button sends a one-unit purchase request through GameStoreStrategy with a
 * chosen currency type. The result comes back through a callback registered in Initialize and
 * removed in OnDestroy, which hides the panel and shows a success or failure message. Awake can
 * overwrite the serialized references from an XDataStoreBuyConfirmPanel component before base
 * setup runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameStates;
namespace selneRo.Project.UIScript
{
    using selneRo.GameLogic.GameHallLogic.HeroManagePage;
    public class StoreBuyConfirmPanel : NGUIBasePanel
    {
        /// <summary>
        /// Restarted from its beginning on every Show, so each opening fades in again rather than
        /// resuming a finished tween.
        /// </summary>
        public TweenAlpha twnAlpha;
        [SerializeField]
        public GameObject objOneButtonRoot;
        [SerializeField]
        public GameObject objTwoButtonRoot;
        [SerializeField]
        public GameObject objHeroRoot;
        [SerializeField]
        public GameObject objSkinRoot;
        [SerializeField]
        public GameObject objWeaponRoot;
        [SerializeField]
        public UILabel lbHeroName;
        [SerializeField]
        public UILabel lbSkinHeroName;
        [SerializeField]
        public UILabel lbSkinName;
        [SerializeField]
        public UILabel lbWeaponName;
        /// <summary>
        /// Shared by the hero and skin previews and hidden for decoration and weapon previews;
        /// async texture callbacks test it before assigning.
        /// </summary>
        [SerializeField]
        public UITexture texHalfBody;
        [SerializeField]
        public UITexture texWeaponIcon;
        [SerializeField]
        public UISprite sprOneButtonPriceIcon;
        [SerializeField]
        public UILabel lbOneButtonPrice;
        /// <summary>
        /// The two-button price labels, like the one-button ones, are only assigned in Awake here;
        /// visible price text comes from priceDisplay.
        /// </summary>
        [SerializeField]
        public UILabel lbTwoButtonPrice_Diamond;
        [SerializeField]
        public UILabel lbTwoButtonPrice_Gold;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        [SerializeField]
        public GameObject objCloseButton;

        /// <summary>
        /// 购买按钮0
        /// </summary>
        [SerializeField]
        public GameObject objBuyButton_0;

        /// <summary>
        /// 购买按钮1
        /// </summary>
        [SerializeField]
        public GameObject objBuyButton_1;

        /// <summary>
        /// 购买按钮2
        /// </summary>
        [SerializeField]
        public GameObject objBuyButton_2;

        //装饰道具
        [SerializeField]
        public GameObject objDecorationRoot;
        [SerializeField]
        public UILabel lbDecorationName;

        //头像框
        [SerializeField]
        public GameObject objHeadFrameRoot;

        //载入框
        [SerializeField]
        public GameObject objLoadingFrameRoot;
        
        //天梯
        [SerializeField]
        public GameObject objTianTiFrameRoot;
        /// <summary>
        /// Passed to ShapeFrameDisplay as the head-frame texture when a decoration is previewed.
        /// </summary>
        [SerializeField]
        public UITexture texHeadFrame;
        [SerializeField]
        public UITexture texLoadingFrame;
        [SerializeField]
        public UITexture texTianTiFrame;
        [SerializeField]
        public GameObject objEffectRoot;
        /// <summary>
        /// Used only as the decoration description label; the weapon description uses the separate
        /// Desc label.
        /// </summary>
        [SerializeField]
        public UILabel description;

        /// <summary>
        /// Optional; ShowPriceInfo does nothing when this is missing, since no other code here
        /// writes prices.
        /// </summary>
        [SerializeField]
        public StoreItemPriceDisplay priceDisplay;

        /// <summary>
        /// Found by a fixed child path in Initialize; it shows the text description in place of
        /// attributes when the weapon is the hero's default.
        /// </summary>
        UILabel Desc;

        /// <summary>
        /// 武器的挂点
        /// </summary>
        private Transform mWeaponRoot = null;

        /// <summary>
        /// 武器属性列表
        /// </summary>
        private Transform mWeaponAttrRoot = null;

        /// <summary>
        /// 武器属性列表，拖拽组件
        /// </summary>
        private DragPanelManager mWeaponAttrDragPanel = null;

        /// <summary>
        /// 武器主要属性
        /// </summary>
        private WeaponShowAttrItem mWeaponMainAttr = null;

        /// <summary>
        /// Set at the end of Show and never cleared; while it is null the buy buttons ignore clicks
        /// and the result callback returns early.
        /// </summary>
        private StoreItem _curStoreItem;

        /// <summary>
        /// itemId keys the hero, skin, decoration or weapon tables, while storeItemId keys the
        /// store table. A type outside the four handled ones switches no section, so whichever
        /// section the previous Show left active stays visible, but price info is still refreshed.
        /// </summary>
        public void Show(StoreItem.BelongingType itemType, int itemId, int storeItemId)
        {
            base.Show();
            twnAlpha.ResetToBeginning();
            twnAlpha.PlayForward();

            if (itemType == StoreItem.BelongingType.Hero)
            {
                ShowHeroInfo(itemId);
            }
            else if (itemType == StoreItem.BelongingType.Skin)
            {
                ShowSkinInfo(itemId);
            }
            else if (itemType == StoreItem.BelongingType.Decoration)
            {
                ShowDecorationInfo(itemId);
            }
            else if (itemType == StoreItem.BelongingType.Weapon)
            {
                ShowWeaponInfo(itemId);
            }

            // Price is refreshed for every type, even when the content branch returned early on
            // missing data.
            ShowPriceInfo(itemType, itemId);

            // If the store lookup yields null, the dialog still displays but none of the buy
            // buttons will send a request.
            _curStoreItem = xGameUtility.TSingleton<GameStoreDataManager>.GetInstance().GetData(storeItemId);
        }

        /// <summary>
        /// Shows the hero's name and the half-body image of that hero's default skin rather than
        /// any owned skin.
        /// </summary>
        private void ShowHeroInfo(int itemId)
        {
            objHeroRoot.SetActive(true);
            objSkinRoot.SetActive(false);
            objWeaponRoot.SetActive(false);
            objDecorationRoot.SetActive(false);
            if (texHalfBody)
            {
                texHalfBody.cachedGameObject.SetActive(true);
            }

            var heroData = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr>.GetInstance().GetData(itemId);
            // On a missing record it logs and returns before touching the name or image, so values
            // from the previous Show remain on screen.
            if (heroData == null)
            {
                Debug.LogError("Can not get hero data : " + itemId);
                return;
            }
            lbHeroName.text = heroData.Name;

            int defaultSkinId = xGameUtility.TSingleton<selneRo.DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().GetHeroDefaultSkinID(heroData.RoleID);
            // The texture may arrive after this method returns; Unity's bool test on the texture
            // widget skips the assignment if it has been destroyed meanwhile.
            selneRo.Project.Assets.Scripts.UIDataManager.HeroPictureManager.Instance.GetHeroSkinHalfBody(defaultSkinId, (t) =>
            {
                if (texHalfBody)
                {
                    texHalfBody.mainTexture = t;
                }
            });
        }

        /// <summary>
        /// itemId here is a skin ID; the hero name is resolved through the skin's HeroID.
        /// </summary>
        private void ShowSkinInfo(int itemId)
        {
            objHeroRoot.SetActive(false);
            objSkinRoot.SetActive(true);
            objWeaponRoot.SetActive(false);
            objDecorationRoot.SetActive(false);
            if (texHalfBody)
            {
                texHalfBody.cachedGameObject.SetActive(true);
            }

            var skinData = xGameUtility.TSingleton<selneRo.DataManager.HeroSkins.HeroSkinsDataManager>.GetInstance().GetDataByID(itemId);
            if (skinData == null)
            {
                Debug.LogError("Can not get skinData : " + itemId);
                return;
            }

            var heroData = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.CharactorData.DynamicCharactorDataMgr>.GetInstance().GetData(skinData.HeroID);
            // A missing hero record only logs, so the skin name and image are still filled in.
            if (heroData != null)
            {
                if (lbSkinHeroName != null)
                {
                    lbSkinHeroName.text = heroData.Name;
                }
            }
            else
            {
                Debug.LogError("Can not get actorData : " + itemId);
            }

            if (lbSkinName != null)
            {
                lbSkinName.text = skinData.Name;
            }

            // Unlike the hero preview, the skin's own ID is used directly for the half-body image.
            selneRo.Project.Assets.Scripts.UIDataManager.HeroPictureManager.Instance.GetHeroSkinHalfBody(itemId, (tex) =>
            {
                if (texHalfBody != null)
                {
                    texHalfBody.mainTexture = tex;
                }
            });
        }

        /// <summary>
        /// Only the head-frame variant is shown: the head frame root is activated and the ladder
        /// and loading frame roots are hidden.
        /// </summary>
        private void ShowDecorationInfo(int itemId)
        {
            objHeroRoot.SetActive(false);
            objSkinRoot.SetActive(false);
            objWeaponRoot.SetActive(false);
            objDecorationRoot.SetActive(true);
            if (texHalfBody)
            {
                texHalfBody.cachedGameObject.SetActive(false);
            }

            if (objHeadFrameRoot)
            {
                objHeadFrameRoot.SetActive(true);
            }

            if (objTianTiFrameRoot)
            {
                objTianTiFrameRoot.SetActive(false);
            }

            if (objLoadingFrameRoot)
            {
                objLoadingFrameRoot.SetActive(false);
            }

            // ShapeFrameDisplay.CurrentParam is a shared parameter object, so every widget field
            // is overwritten with this panel's widgets before ShowFrameInfo reads it.
            ShapeFrameDisplay.CurrentParam.lbDecorationName = lbDecorationName;
            ShapeFrameDisplay.CurrentParam.texHeadFrame = texHeadFrame;
            ShapeFrameDisplay.CurrentParam.objEffectRoot = objEffectRoot;
            ShapeFrameDisplay.CurrentParam.lbDecorationDesc = description;
            ShapeFrameDisplay.ShowFrameInfo(ShapeFrameDisplay.CurrentParam,itemId);
        }

        /// <summary>
        /// Shows the weapon name and model, then either a text description (default weapon) or
        /// attribute widgets computed for a hero chosen from the current game state.
        /// </summary>
        private void ShowWeaponInfo(int itemId)
        {
            objHeroRoot.SetActive(false);
            objSkinRoot.SetActive(false);
            objWeaponRoot.SetActive(true);
            objDecorationRoot.SetActive(false);
            if (texHalfBody)
            {
                texHalfBody.cachedGameObject.SetActive(false);
            }

            var tempData = xGameUtility.TSingleton<selneRo.DataManager.WeaponData.WeaponeDataManager>.GetInstance().GetDataByID(itemId);
            if (tempData == null)
            {
                Debug.LogError("Can not get data : " + itemId);
                return;
            }

            if (lbWeaponName != null)
            {
                lbWeaponName.text = tempData.Name;
            }
            // The model is placed under mWeaponRoot, which Initialize finds by path; Param1
            // selects the loader's display parameters.
            UIWeaponLoader.ShowWeaponModel(mWeaponRoot, tempData, UIWeaponLoader.UseParam.Param1);
            
            // 获取武器属性
            int HeroId;
            selneRo.DataManager.WeaponData.WeaponShowParam mainAttr = new selneRo.DataManager.WeaponData.WeaponShowParam();
            List<selneRo.DataManager.WeaponData.WeaponShowParam> subAttrs = new List<selneRo.DataManager.WeaponData.WeaponShowParam>();
            // The hero whose stats the weapon is evaluated against depends on state:
            // BuyHeroFromShop uses StoreAvatarPanel.CurShowHeroRoleId, LobbyState uses the
            // player's selected hero, Hall_HeroPage uses CurShowHeroID.
            if (xGameUtility.TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.BuyHeroFromShop)
            {
                HeroId = StoreAvatarPanel.CurShowHeroRoleId;
                selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponMainAttr(tempData.ID, HeroId, ref mainAttr);
                subAttrs = selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponSubAttrList(tempData.ID, HeroId);
            }
            else if(xGameUtility.TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.LobbyState)
            {
                HeroId = xGameUtility.TSingleton<selneRo.GameLogic.GameHallLogic.SelectHero.SelectHeroSystem>.GetInstance().PlayerSelectMgr.GetUserSelectHeroId();
                selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponMainAttr(tempData.ID, HeroId, ref mainAttr);
                subAttrs = selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponSubAttrList(tempData.ID, HeroId);
            }
            else if (xGameUtility.TSingleton<GameStateManager>.GetInstance().CurrentState == GameState.Hall_HeroPage)
            {
                HeroId = xGameUtility.TSingleton<HeroManagePageMgr>.GetInstance().CurShowHeroID;
                selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponMainAttr(tempData.ID, HeroId, ref mainAttr);
                subAttrs = selneRo.DataManager.WeaponData.WeaponHelper.GetWeaponSubAttrList(tempData.ID, HeroId);
            }
            else
            {
                // In any other game state the method stops after name and model, leaving the
                // attribute and description widgets as the previous Show set them.
                return;
            }

            // 如果为默认武器, 则显示该武器描述
            int defaultIdForHeroId = selneRo.DataManager.WeaponData.WeaponHelper.GetHeroDefaultWeaponID(HeroId);
            if (tempData.ID == defaultIdForHeroId)
            {
                if (mWeaponMainAttr)
                {
                    NGUITools.SetActive(mWeaponMainAttr.gameObject, false);
                }
                
                if (mWeaponAttrRoot != null)
                {
                    NGUITools.SetActive(mWeaponAttrRoot.gameObject, false);
                }
                
                if (Desc != null)
                {
                    NGUITools.SetActive(Desc.gameObject, true);
                    // Here defaultIdForHeroId equals tempData.ID, so the BattlePropManager lookup
                    // is keyed by the weapon's own ID; if it returns null, Desc keeps its old
                    // text.
                    var propData = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp.BattlePropManager>.GetInstance().GetData(defaultIdForHeroId);
                    if (propData != null)
                    {
                        Desc.text = (propData).Description;
                    }
                }
            }
            else
            {
                if (mWeaponMainAttr)
                {
                    NGUITools.SetActive(mWeaponMainAttr.gameObject, true);
                    mWeaponMainAttr.UpdateItemInfo(mainAttr);
                }
                
                if (Desc != null)
                {
                    NGUITools.SetActive(Desc.gameObject, false);
                }
                
                if (mWeaponAttrRoot != null)
                {
                    NGUITools.SetActive(mWeaponAttrRoot.gameObject, true);
                }
                
                // Rebuilds the sub-attribute list from "WeaponShowAttrItem" items using the list
                // computed above; the drag panel was created over mWeaponAttrRoot in Initialize.
                mWeaponAttrDragPanel.UpdateItems("WeaponShowAttrItem", subAttrs);
                mWeaponAttrDragPanel.ResetPanelPosition();
            }
        }

        /// <summary>
        /// All pricing goes through the display component, keyed by belonging type and item ID
        /// rather than the store record.
        /// </summary>
        private void ShowPriceInfo(StoreItem.BelongingType itemType, int itemId)
        {
            if (priceDisplay)
            {
                priceDisplay.ShowPriceInfo(itemType, itemId);
            }
        }

        /// <summary>
        /// Adds nothing to the base behaviour; the close button and every purchase result reach the
        /// base Hide through here.
        /// </summary>
        public override bool Hide()
        {
            return base.Hide();
        }

        /// <summary>
        /// Finds weapon widgets by fixed child paths under _cachedTransform. The Desc path must
        /// exist because GetComponent is called on the Find result directly, while a missing
        /// MainAttr simply leaves mWeaponMainAttr null.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

			Desc = _cachedTransform.Find("Animation/Content/WeaponRoot/Desc").GetComponent<UILabel>();
            mWeaponRoot = _cachedTransform.Find("Animation/Content/WeaponRoot/WeaponPos/Weapon");
            
            mWeaponAttrRoot = _cachedTransform.Find("Animation/Content/WeaponRoot/BuffRoot");
            Transform mainAttr = _cachedTransform.Find("Animation/Content/WeaponRoot/MainAttr");
            if (mainAttr != null)
            {
                mWeaponMainAttr = mainAttr.GetComponent<WeaponShowAttrItem>();
            }

            UIHelper.CheckComponent(twnAlpha);
            UIHelper.CheckComponent(objOneButtonRoot);
            UIHelper.CheckComponent(objTwoButtonRoot);
            UIHelper.CheckComponent(objHeroRoot);
            UIHelper.CheckComponent(objSkinRoot);
            UIHelper.CheckComponent(lbHeroName);
            UIHelper.CheckComponent(lbSkinHeroName);
            UIHelper.CheckComponent(lbSkinName);
            UIHelper.CheckComponent(texHalfBody);
            UIHelper.CheckComponent(objCloseButton);
            // Must be built before any weapon preview, since ShowWeaponInfo calls UpdateItems on
            // it without a null check.
            mWeaponAttrDragPanel = new DragPanelManager(mWeaponAttrRoot);

            // Assignment replaces any onClick already set on these listeners rather than adding to
            // it.
            UIEventListener.Get(objBuyButton_0).onClick = OnClickBuyButton_0;
            UIEventListener.Get(objBuyButton_1).onClick = OnClickBuyButton_1;
            UIEventListener.Get(objBuyButton_2).onClick = OnClickBuyButton_2;
            UIEventListener.Get(objCloseButton).onClick = OnClickClose;

            InitEvent();
        }


        /// <summary>
        /// Subscribes to purchase results for the panel's whole lifetime, hidden or not; OnDestroy
        /// removes the same delegate so a destroyed panel is not called back.
        /// </summary>
        private void InitEvent()
        {
            selneRo.Project.Assets.Scripts.GameLogic.Store.GameStoreStrategy.AddBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
        }

        
        protected override void OnDestroy()
        {
            selneRo.Project.Assets.Scripts.GameLogic.Store.GameStoreStrategy.RemvoeBuyGameStoreItemResultCallback(_OnNotifyBuyItemResult);
            base.OnDestroy();
        }
        /// <summary>
        /// Currency falls back to the second price type when the first price is zero or below.
        /// Example: Price_1 = 0 and Price_2 = 200 sends ItemPriceType_2; Price_1 = 50 sends
        /// ItemPriceType_1. Quantity is always 1 and an ID of zero or less sends nothing.
        /// </summary>
        private void OnClickBuyButton_0(GameObject go)
        {
            if (_curStoreItem != null && _curStoreItem.ID > 0)
            {
                var requestMoneyType = _curStoreItem.Price_1 <= 0 ? _curStoreItem.ItemPriceType_2 : _curStoreItem.ItemPriceType_1;
                selneRo.Project.Assets.Scripts.GameLogic.Store.GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, 1, requestMoneyType);
            }
        }

        /// <summary>
        /// Always pays with the first price type, unlike button 0's fallback.
        /// </summary>
        private void OnClickBuyButton_1(GameObject go)
        {
            if (_curStoreItem != null && _curStoreItem.ID > 0)
            {
                selneRo.Project.Assets.Scripts.GameLogic.Store.GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, 1, _curStoreItem.ItemPriceType_1);
            }
        }

        /// <summary>
        /// Always pays with the second price type.
        /// </summary>
        private void OnClickBuyButton_2(GameObject go)
        {
            if (_curStoreItem != null && _curStoreItem.ID > 0)
            {
                selneRo.Project.Assets.Scripts.GameLogic.Store.GameStoreStrategy.RequestBuyGameStoreItem(_curStoreItem.ID, 1, _curStoreItem.ItemPriceType_2);
            }
        }

        private void OnClickClose(GameObject go)
        {
            Hide();
        }

        /// <summary>
        /// Because the subscription stays live while hidden, results arriving when the panel is
        /// inactive in the hierarchy are dropped. Any accepted result hides the panel first,
        /// success or failure.
        /// </summary>
        private void _OnNotifyBuyItemResult(int id, selneRo.Project.Assets.Scripts.DataManager.Error.ErrorData errorData, int iCount)
        {
            if (!gameObject.activeInHierarchy || _curStoreItem == null)
            {
                return;
            }

            Hide();
            if (errorData == null)
            {
                //购买成功
                if (id == _curStoreItem.ID)
                {                    
                    // The record is fetched again by ID, which matches _curStoreItem here.
                    // Decorations get a confirm dialog (string 426) whose confirm action jumps to
                    // equipping; other items get an OK dialog (string 427).
                    var storeItem = xGameUtility.TSingleton<selneRo.Project.Assets.Scripts.DataManager.Stroe.GameStoreDataManager>.GetInstance().GetData(id);
                    if (storeItem != null && storeItem.Beloning == selneRo.Project.Assets.Scripts.DataManager.Stroe.StoreItem.BelongingType.Decoration)
                    {
                        PlayerUIManager.UIManager.Instance.GetPanel<MessageCheckPanel>(UIDefine.MessageCheckPrefab).ShowMessage(UIHelper.getString(426), () =>
                        {
                            ChangeToEquipDecoration();
                        });
                    }
                    else
                    {
                        PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(427));
                    }
                }
            }
            else
            {
                //购买失败
                if (errorData.ErrorCode == xGameUtility.TSingleton<selneRo.GameLogic.Others.ChargeSystem.ChargeSystem>.GetInstance().QuickJumpChargeErrorID
                    && xGameUtility.TSingleton<GameStateManager>.GetInstance().CurrentState != GameState.LobbyState)
                {
                    xGameUtility.TSingleton<selneRo.GameLogic.UILogic.UILogicManager>.GetInstance().RaiseUIEvent(selneRo.GameLogic.UILogic.UILogicEventDefine.EUILogicEvent.UI_LOGIC_EVENT_CHARGE_JUMP, errorData.ErrorDesc);
                }
                else
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(errorData.ErrorDesc);
                }
            }
        }

        /// <summary>
        /// Switches to the decoration state first, then opens the head-change panel.
        /// </summary>
        private void ChangeToEquipDecoration()
        {
            xGameUtility.TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.AvatarDecorationState);
            PlayerUIManager.UIManager.Instance.GetPanel<ChangeHeadPanel>(UIDefine.ChangeHeadPrefab).Show();
        }

        /// <summary>
        /// When an XDataStoreBuyConfirmPanel is attached, its references and enabled flag replace
        /// this panel's serialized values before base.Awake runs, so base setup and Initialize see
        /// the copied ones. Without it the inspector values stay. The weapon widgets are not
        /// copied; Initialize finds them.
        /// </summary>
        protected override void Awake()
        {
            XDataStoreBuyConfirmPanel data = GetComponent<XDataStoreBuyConfirmPanel>();
            if (data != null)
            {
                this.enabled = data.enabled;
                this.twnAlpha = data.twnAlpha;
                this.objOneButtonRoot = data.objOneButtonRoot;
                this.objTwoButtonRoot = data.objTwoButtonRoot;
                this.objHeroRoot = data.objHeroRoot;
                this.objSkinRoot = data.objSkinRoot;
                this.objWeaponRoot = data.objWeaponRoot;
                this.lbHeroName = data.lbHeroName;
                this.lbSkinHeroName = data.lbSkinHeroName;
                this.lbSkinName = data.lbSkinName;
                this.lbWeaponName = data.lbWeaponName;
                this.texHalfBody = data.texHalfBody;
                this.texWeaponIcon = data.texWeaponIcon;
                this.sprOneButtonPriceIcon = data.sprOneButtonPriceIcon;
                this.lbOneButtonPrice = data.lbOneButtonPrice;
                this.lbTwoButtonPrice_Diamond = data.lbTwoButtonPrice_Diamond;
                this.lbTwoButtonPrice_Gold = data.lbTwoButtonPrice_Gold;
                this.objCloseButton = data.objCloseButton;
                this.objBuyButton_0 = data.objBuyButton_0;
                this.objBuyButton_1 = data.objBuyButton_1;
                this.objBuyButton_2 = data.objBuyButton_2;
                this.objDecorationRoot = data.objDecorationRoot;
                this.lbDecorationName = data.lbDecorationName;
                this.objHeadFrameRoot = data.objHeadFrameRoot;
                this.objLoadingFrameRoot = data.objLoadingFrameRoot;
                this.objTianTiFrameRoot = data.objTianTiFrameRoot;
                this.texHeadFrame = data.texHeadFrame;
                this.texLoadingFrame = data.texLoadingFrame;
                this.texTianTiFrame = data.texTianTiFrame;
                this.objEffectRoot = data.objEffectRoot;
                this.description = data.description;

                // When the data component exists, its priceDisplay must be set, since GetComponent
                // is called on it without a null check.
                this.priceDisplay = data.priceDisplay.GetComponent<StoreItemPriceDisplay>();
            }
            base.Awake();
        }
    }
}
