/*
 * The battle shop panel. Initialize wires the six category buttons, the close button, and the
 * battle-start and win-team listeners. On its first Show it selects the Recommend category; every
 * Show disables joystick "0" and the UI particle camera and raises the show event, and Hide
 * reverses these and raises the hide event. Category changes are broadcast as an event for the
 * other shop widgets. After the battle starts, the panel watches every slot of the active hero's
 * special bag, so a selected bag item is deselected once its slot empties. Any change of the
 * winning team closes the panel.
 */
using UnityEngine;
using xGameUtility;

using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.DataManager.Item;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.LevelScript.LevelModule;


namespace selneRo.Project.UIScript
{
    public class BattleShopPanel : NGUIBasePanel
    {
        /// <summary>
        /// Copied into BattleShopSlotDisplay's static field during initialization, so every slot
        /// display plays this sound.
        /// </summary>
        public int              clickSlotSoundID;
        public UIScrollView     scrollView;

        public UIItemSelectState    recommendTagSelectState;

        /// <summary>
        /// Only one of the two gold objects is active, chosen by the map mode in InitComponent.
        /// </summary>
        public GameObject objNormalGold;
        public GameObject objSuperModeGold;

        /// <summary>
        /// The active hero's bag fetched at battle start; its slot listeners are removed in
        /// RemoveListeners.
        /// </summary>
        private PlayerBag   _heroBag;
        /// <summary>
        /// Limits the default Recommend category to the first Show, so later showings keep the last
        /// chosen category.
        /// </summary>
        private bool        _firstShowPanel = true;

        public override void Show()
        {
            base.Show();
            this.InitWhenShow();
            base.animation.Play();
            (EasyJoystickNGUI.Instance("0") as EasyJoystickNGUI).enabled = false;
            BattleViewManager.SetActiveUIParticleCamera(false);
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_ShowPanel, null);
        }

        /// <summary>
        /// Restores the joystick and particle camera that Show turned off and clears any drawn
        /// lines before the base hide.
        /// </summary>
        public override bool Hide()
        {
            if (EasyJoystickNGUI.Instance("0") != null)
            {
                (EasyJoystickNGUI.Instance("0") as EasyJoystickNGUI).enabled = true;
            }
            ShopItemDrawLineCtrl.ClearLine();
            BattleViewManager.SetActiveUIParticleCamera(true);
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_HidePanel, null);
            return base.Hide();
        }

        /// <summary>
        /// Components are set up first, then buttons, then listeners, then the position offset.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            this.InitComponent();
            this.InitButtonEvent();
            this.InitListeners();
            this.ExtraInit();
        }

        private void InitComponent()
        {
            BattleShopSlotDisplay.ClickSlotSoundID = clickSlotSoundID;
            UIHelper.CheckComponent(recommendTagSelectState);

            if (TSingleton<CombatDataRemoteManager>.GetInstance().MapMode == CombatMapMode.SuperMode)
            {
                if(objNormalGold)
                    objNormalGold.SetActive(false);
                if (objSuperModeGold)
                    objSuperModeGold.SetActive(true);
            }
            else
            {
                if (objNormalGold)
                    objNormalGold.SetActive(true);
                if (objSuperModeGold)
                    objSuperModeGold.SetActive(false);
            }
            
        }

        /// <summary>
        /// Expects children named "0" to "5" under Left/Menu; OnClickItemType parses those names
        /// back into categories.
        /// </summary>
        private void InitButtonEvent()
        {
            Transform typeMenuTransform = _cachedTransform.Find("Left/Menu");
            for (int i = 0; i <= 5; ++i)
            {
                UIEventListener.Get(typeMenuTransform.Find(i.ToString()).gameObject).onClick = this.OnClickItemType;
            }

            UIEventListener.Get(_cachedTransform.Find("Right/CloseButton").gameObject).onClick = this.OnClickClose;
        }

        private void InitListeners()
        {
            TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.AddListener(this._OnBattleStartStateChanged);
            // A shop first opened in a running battle binds at once (the notifier calls only on a change).
            this._OnBattleStartStateChanged(TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.Value, false);
            TSingleton<LevelInfoManager>.GetInstance().WinTeam.AddListener(this.updateWinTeam);
        }

        /// <summary>
        /// Detaches from each slot index from 0 up to MaxCount - 1. The battle-start listener is
        /// not handled here, because it removes itself on its first true value.
        /// </summary>
        private void RemoveListeners()
        {
            if (_heroBag != null)
            {
                for (int i = 0; i < _heroBag.MaxCount; ++i)
                {
                    if (_heroBag.getSlot(i) != null)
                    {
                        _heroBag.getSlot(i).RemoveSlotChangeListener(this._OnBagSlotItemChanged);
                    }
                }
            }

            TSingleton<LevelInfoManager>.GetInstance().WinTeam.RemoveListener(this.updateWinTeam);
        }

        private void ExtraInit()
        {
            // Moves the panel 20 units toward negative local z each time Initialize runs.
            _cachedTransform.localPosition += Vector3.back * 20.0f;
        }

        private void InitWhenShow()
        {
            if (_firstShowPanel)
            {
                this.ChangeItemType(ShopItemData.ShopItemClass.Recommend);
                recommendTagSelectState.IsSelected = true;
                _firstShowPanel = false;
            }
        }

        /// <summary>
        /// Clears the static selection so it does not outlive the panel.
        /// </summary>
        protected override void OnDestroy()
        {
            this.RemoveListeners();
            BattleShopSelection.ClearAllSelection();
            base.OnDestroy();
        }

        /// <summary>
        /// Example: a button named "3" maps to Magic. Names that do not parse, and numbers outside
        /// 0 to 5, leave the category unchanged.
        /// </summary>
        private void OnClickItemType(GameObject go)
        {
            int itemType = 0;
            if (int.TryParse(go.name, out itemType))
            {
                ShopItemData.ShopItemClass shopItemClass = 0;
                switch (itemType)
                {
                    case 0:
                        shopItemClass = ShopItemData.ShopItemClass.Recommend;
                        break;
                    case 1:
                        shopItemClass = ShopItemData.ShopItemClass.Defense;
                        break;
                    case 2:
                        shopItemClass = ShopItemData.ShopItemClass.Attack;
                        break;
                    case 3:
                        shopItemClass = ShopItemData.ShopItemClass.Magic;
                        break;
                    case 4:
                        shopItemClass = ShopItemData.ShopItemClass.Walk;
                        break;
                    case 5:
                        shopItemClass = ShopItemData.ShopItemClass.BloodPool;
                        break;
                    default:
                        return;
                }
                ChangeItemType(shopItemClass);
            }
        }

        private void OnClickClose(GameObject go)
        {
            this.Hide();
        }

		/// <summary>
		/// A click that reaches the panel's own object closes it the same way the close button
		/// does.
		/// </summary>
		void OnClick()
		{
			OnClickClose(null);
		}

        /// <summary>
        /// A bag-item selection survives a category switch, while any other selection is cleared.
        /// Lines are cleared and the scroll view is reset either way.
        /// </summary>
        private void ChangeItemType(ShopItemData.ShopItemClass itemType)
        {
            if (BattleShopSelection.CurSelectItemType != BattleShopDefines.ItemBelongType.BagItem)
            {
                BattleShopSelection.ClearAllSelection();
            }
            ShopItemDrawLineCtrl.ClearLine();
            UIEventManager.Instance.RaiseEvent(UIEventDefine.NormalEvent.BattleShop_NotifyChangeItemType, itemType);
            if (scrollView)
            {
                scrollView.ResetPosition();
            }
        }

        /// <summary>
        /// The bag is looked up through the active hero's owner ID; if no hero is active, the
        /// listener is already removed and no slots are watched.
        /// </summary>
        private void _OnBattleStartStateChanged(bool cur, bool last)
        {
            if (cur)
            {
				TSingleton<LevelInfoManager>.GetInstance().m_BattleStarted.RemoveListener(this._OnBattleStartStateChanged);
                if(BvEventProcess.Instance.CurActiveHero == null)
                {
                    return;
                }
                _heroBag = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(BvEventProcess.Instance.CurActiveHero.OwnerID, BattleBagType.SpecialSlot);
                if (_heroBag != null)
                {
                    for (int i = 0; i < _heroBag.MaxCount; ++i)
                    {
                        if (_heroBag.getSlot(i) != null)
                        {
                            _heroBag.getSlot(i).AddSlotChangeListener(this._OnBagSlotItemChanged);
                        }
                    }
                }
			}
        }

        /// <summary>
        /// Example: bag slot 2 is selected and its count drops to 0, so the selection is cleared. A
        /// change to slot 4, or any change while a shop item is selected, is ignored.
        /// </summary>
        private void _OnBagSlotItemChanged(int slotIndex)
        {
            if (BattleShopSelection.CurSelectItemType != BattleShopDefines.ItemBelongType.BagItem || BattleShopSelection.CurSelectBagSlotIndex != slotIndex)
            {
                return;
            }
            if (_heroBag == null || _heroBag.getSlot(slotIndex) == null)
            {
                return;
            }
            if (_heroBag.getSlot(slotIndex).PropItem == null || _heroBag.getSlot(slotIndex).ItemCount <= 0)
            {
                BattleShopSelection.ClearAllSelection();
            }
        }

        /// <summary>
        /// Both team values are unused, so any change closes the shop.
        /// </summary>
        private void updateWinTeam(int cur, int last)
        {
            Hide();
        }

        /// <summary>
        /// Copies the XData values into the fields before base.Awake runs.
        /// </summary>
        protected override void Awake()
        {
            XDataBattleShopPanel tmpXData = GetComponent<XDataBattleShopPanel>();
            if (tmpXData != null)
            {
                enabled = tmpXData.enabled;
                scrollView = tmpXData.scrollView;
                clickSlotSoundID = tmpXData.clickSlotSoundID;
                if (tmpXData.recommendTagSelectState != null)
                {
                    recommendTagSelectState = tmpXData.recommendTagSelectState.gameObject.GetComponent<UIItemSelectState>();
                    if (recommendTagSelectState == null)
                    {
                        recommendTagSelectState = tmpXData.recommendTagSelectState.gameObject.AddComponent<UIItemSelectState>();
                    }
                }
                objNormalGold = tmpXData.objNormalGold;
                objSuperModeGold = tmpXData.objSuperModeGold;
            }


            base.Awake();
        }
    }
}
