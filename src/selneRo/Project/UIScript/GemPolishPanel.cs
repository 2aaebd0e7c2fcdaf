/*
 * Polishes one gem. Selecting a gem in the list panel fills InscriptionSystem's ConsumeTempList.
 * UpdatePolishPanel then shows the first entry's icon and its cost, and the polish button sends
 * ReqPolishInscription with the cost type and instance ID. When UILogicManager raises the polish
 * event with a new gem ID, the panel plays the polish clip, waits for its length, hides the polish
 * root, refreshes the list and opens GemResultPanel. Closing that panel calls back here, which
 * reactivates the root and shows this panel again. bClickPolish blocks repeat requests until the
 * outcome is handled, and the coin and diamond labels follow UserData's char-info event.
 */
namespace selneRo.Project.UIScript
{
    using UnityEngine;
    using System.Collections;
    using System.Collections.Generic;
    using PlayerUIManager;
    using selneRo.Project.Helper;
    using xGameUtility;

    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.Prop.GameProp;
    using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
    using selneRo.GameLogic.Others.InscriptionSystem;
    using selneRo.GameLogic.UILogic;

    public class GemPolishPanel : NGUIBasePanel
    {
        /// <summary>
        /// The first entry of ConsumeTempList as of the last UpdatePolishPanel, or null when the
        /// list was empty; _OnClickPolish needs it to be non-null.
        /// </summary>
        public InscriptionItem CurrentGemItem
        {
            get;
            private set;
        }

        private Transform IconPosition;
        private GameObject IconPrefab;

        private GemResultPanel mResultPanel = null;
        private GemListPanel mGemListPanel = null;

        private bool bInit = false;
        /// <summary>
        /// Set when a request is sent. It is cleared when the event carries a non-positive ID, when
        /// the panel is inactive as a result arrives, or after the polish clip has waited.
        /// </summary>
        private bool bClickPolish = false;
        private bool bConsume = false;
        /// <summary>
        /// True from a successful polish event until _WaitPolishAnim has opened the result panel
        /// and cleared the slot.
        /// </summary>
        private bool bResult = false;
        /// <summary>
        /// The new gem's data ID from the polish event, passed on to GemResultPanel.Show.
        /// </summary>
        private int iNewGemItemID = 0;

        //CoinLabel，DiamongLabel
        private UILabel lbPriceNum;
        private UISprite mPriceIcon;
        private UILabel lbUserCoinNum;
        private UILabel lbUserDiamondNum;
        /// <summary>
        /// Chosen by _ShowPolishCostUI and sent as an int in the polish request; until a cost is
        /// shown, it holds the enum's default value.
        /// </summary>
        private PolishType mCostPriceType;
        private Collider mBlockCollider = null;

        private GameObject objPolishRoot;
        private GameObject objBgEffect;
        private Animation mAnimation;

        private string strPolishAnim = "PolishAnimation";
        private string strPolishResetAnim = "PolishResetAnimation";

        protected override void Awake()
        {
            XDataGemPolishPanel resContext = GetComponent<XDataGemPolishPanel>();
            if (resContext != null)
            {
                enabled = resContext.enabled;
                IconPosition = resContext.IconPosition;
                IconPrefab = resContext.IconPrefab;
                if (resContext.ResultPanel != null)
                {
                    mResultPanel = resContext.ResultPanel.gameObject.GetComponent<GemResultPanel>();
                    if (mResultPanel == null)
                    {
                        mResultPanel = resContext.ResultPanel.gameObject.AddComponent<GemResultPanel>();
                    }
                }
                mGemListPanel = resContext.xGemListPanel.gameObject.GetComponent<GemListPanel>();
                if (mGemListPanel == null)
                {
                    mGemListPanel = resContext.xGemListPanel.gameObject.AddComponent<GemListPanel>();
                }
            }

            base.Awake();

            // bInit is false at this point, so _Init always runs once here, after base.Awake.
            if (!bInit)
            {
                _Init();
            }
        }

        public override void Show()
        {
            base.Show();
            // StartCoroutine needs an active object, so an inactive panel skips the refresh.
            if (gameObject.activeSelf)
            {
                StartCoroutine("_InitWhenShow");
            }

        }

        public override bool Hide()
        {
            _ResetWhenHide();
            return base.Hide();
        }

        protected override void OnDestroy()
        {
            _RemoveListener();
            base.OnDestroy();
        }

        void _Init()
        {
            _InitComponent();
            _InitListener();

            bInit = true;
        }

        void _InitComponent()
        {
            Transform t = transform;

            Transform TPolishRoot = t.Find("Anchor_Center/Center/Content/Polish"); //获取炼化panel根节点
            if (TPolishRoot != null)
            {
                objPolishRoot = TPolishRoot.gameObject;
                objBgEffect = TPolishRoot.Find("PolishBg").gameObject;
                mAnimation = TPolishRoot.animation;
                lbPriceNum = TPolishRoot.Find("OnePrice/Button_Polish/Num").GetComponent<UILabel>(); //单次消耗物品号码lable
                mPriceIcon = TPolishRoot.Find("OnePrice/Button_Polish/Icon").GetComponent<UISprite>();
                lbUserCoinNum = TPolishRoot.Find("UserMoney/Gold/Gold/UserGold").GetComponent<UILabel>();//拥有的金币数目
                lbUserDiamondNum = TPolishRoot.Find("UserMoney/Diamond/Diamond/UserDiamond").GetComponent<UILabel>();//拥有的钻石数目
                // Reads the Block child's collider through the legacy collider shortcut.
                mBlockCollider = TPolishRoot.Find("Block").collider;

                GameObject objPolish = TPolishRoot.Find("OnePrice/Button_Polish").gameObject;
                if (objPolish != null)
                {
                    UIEventListener.Get(objPolish).onClick = _OnClickPolish; //添加消耗button的监听
                }

                Transform AddButton = TPolishRoot.Find("UserMoney/Diamond/AddButton");
                if (AddButton != null)
                {
                    UIEventListener.Get(AddButton.gameObject).onClick = _OnClickCharge;
                }
            }

            if (IconPosition != null)
            {
                UIEventListener.Get(IconPosition.gameObject).onClick = _OnClickIcon;
            }
        }

        void _InitListener()
        {
            // These registrations are made once in Awake and removed in OnDestroy, so they stay
            // active while the panel is hidden.
            TSingleton<UserData>.GetInstance().AddEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserInfo); //代理事件，数据改变后重新绑定ui显示
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EUEID_CONSUME_GEM_POLISH, _OnNotifyPolishSuccess);

            if (mGemListPanel != null)
            {
                mGemListPanel.AddOnSelectedPolishGemItemCallback(_OnNotifyPolishGemItem);
            }

            if (mResultPanel != null)
            {
                mResultPanel.AddOnHideCallback(_OnNotifyHideResultPanel);
            }
        }

        void _RemoveListener()
        {
            TSingleton<UserData>.GetInstance().RemoveEventListener("USER_DATA_UPDATECHARINFO", _UpdateUserInfo);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUEID_CONSUME_GEM_POLISH, _OnNotifyPolishSuccess);

            if (mGemListPanel != null)
            {
                mGemListPanel.RemoveOnSelectedPolishGemItemCallback(_OnNotifyPolishGemItem);
            }

            if (mResultPanel != null)
            {
                mResultPanel.RemoveOnHideCallback(_OnNotifyHideResultPanel);
            }
        }

        IEnumerator _InitWhenShow()
        {
            if (!bInit)
            {
                yield return new WaitForEndOfFrame();
            }

            if (mGemListPanel != null)
            {
                mGemListPanel.Show(-1); //show the all gemlist item
            }

            // Every Show plays the reset clip and sets the price to 0; the price stays 0 if
            // UpdatePolishPanel finds an empty list, because that path returns before
            // _ShowPolishCost.
            if (mAnimation != null)
                UIAnimationHelper.Instance.PlayAnimation(mAnimation, strPolishResetAnim, true, 1f);

            if (lbPriceNum != null)
                lbPriceNum.text = "0";

            // The handler ignores both arguments, so nulls are passed to refresh the coin and
            // diamond labels directly.
            _UpdateUserInfo(null, null);
            UpdatePolishPanel();
        }

        void _ResetWhenHide()
        {
            _ClearSlot();
        }

        //update PolishPanel，update，consume instance
        public void UpdatePolishPanel()
        {
            IList<InscriptionItem> tempList = TSingleton<InscriptionSystem>.GetInstance().ConsumeTempList;
            // With an empty list, CurrentGemItem becomes null, so the polish button does nothing;
            // the icon is not changed here.
            if (tempList == null || tempList.Count <= 0)
            {
                CurrentGemItem = null;
                return;
            }

            // Only the first temp entry is shown and polished.
            CurrentGemItem = tempList[0];

            if (IconPosition != null)
            {
                if (IconPosition.childCount > 0)
                {
                    Transform Icon = IconPosition.GetChild(0);
                    if (Icon != null)
                    {
                        // The icon is reactivated because _ClearSlot and _OnClickIcon hide it
                        // rather than destroy it.
                        Icon.gameObject.SetActive(true);
                        int id = CurrentGemItem.ID;
                        BattleProp Item = TSingleton<BattlePropManager>.GetInstance().GetData(id);
                        if (Item != null)
                        {
                            Icon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(Item);
                            _ShowPolishCost(Item);
                        }
                    }
                }
                else
                {
                    GameObject Icon = NGUITools.AddChild(IconPosition.gameObject, IconPrefab);
                    if (Icon != null)
                    {
                        int id = CurrentGemItem.ID;
                        BattleProp Item = TSingleton<BattlePropManager>.GetInstance().GetData(id);

                        if (Item != null)
                        {
                            Icon.GetComponent<InscriptionIcon>().UpdataInscriptionIconInfo(Item);
                            _ShowPolishCost(Item);
                        }
                    }
                }

                bConsume = false;
            }
        }

        private void _ShowPolishCost(BattleProp proItem)
        {
            if (proItem == null)
            {
                return;
            }

            int nConsumeCoin = 0;
            int nConsumeDiamond = 0;
            int spellLevel = proItem.SpellLevel;
            // The cost is computed by InscriptionSystem from the gem's SpellLevel alone.
            TSingleton<InscriptionSystem>.GetInstance().GetPolishCostInClient(spellLevel, out nConsumeCoin, out nConsumeDiamond);
            _ShowPolishCostUI(nConsumeCoin, nConsumeDiamond);
        }


        private void _ShowPolishCostUI(int coin, int diamond)
        {
            // Diamond is checked second, so it wins when both are positive: coin 500 and diamond
            // 20 show "20" and set Diamond. When both are 0, the label and mCostPriceType keep
            // their previous values.
            if (coin > 0)
            {
                if (lbPriceNum != null)
                {
                    lbPriceNum.text = string.Format("{0}", coin);
                }

                if (mPriceIcon != null)
                {
                    mPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(UserData.USERDATETYPE.CHAR_GOLD);
                }

                mCostPriceType = PolishType.Coin;
            }

            if (diamond > 0)
            {
                if (lbPriceNum != null)
                {
                    lbPriceNum.text = string.Format("{0}", diamond); //number of diamond
                }

                if (mPriceIcon != null)
                {
                    mPriceIcon.spriteName = StoreItem_UI.GetPriceTypeIcon(UserData.USERDATETYPE.CHAR_DIAMOND);
                }

                mCostPriceType = PolishType.Diamond;
            }
        }

        //clear slot
        private void _ClearSlot()
        {
            // Empties the temp consume list and hides the icon without destroying it, so
            // UpdatePolishPanel can reuse the same child later.
            TSingleton<InscriptionSystem>.GetInstance().CancelTempConsumeInscription();
            if (IconPosition != null)
            {
                if (IconPosition.childCount > 0)
                {
                    IconPosition.GetChild(0).gameObject.SetActive(false);
                }
            }
        }

        private void _OnClickPolish(GameObject go)
        {
            // A request needs a selected gem with a positive InstanceID and no request already
            // pending.
            if (CurrentGemItem != null && CurrentGemItem.InstanceID > 0 && !bClickPolish)
            {
                // The answer comes back through the EUEID_CONSUME_GEM_POLISH event into
                // _OnNotifyPolishSuccess.
                TSingleton<InscriptionSystem>.GetInstance().ReqPolishInscription((int)mCostPriceType, CurrentGemItem.InstanceID);
                bConsume = true;
                bClickPolish = true;
            }
        }

        private void _OnClickIcon(GameObject go)
        {
            // go is the IconPosition object, the only object this handler is registered on.
            Transform t = go.transform;
            if (t.childCount > 0)
            {
                Transform Icon = t.GetChild(0);
                if (Icon != null && Icon.gameObject.activeSelf)
                {
                    Icon.gameObject.SetActive(false);

                    int nIndex = 0;
                    // The slot index comes from the IconPosition object's name; a non-numeric name
                    // leaves 0, while a name of "2" gives index 2.
                    int.TryParse(t.name, out nIndex);
                    int nInscId = Icon.GetComponent<InscriptionIcon>().CurrentInsID; 
                    // The temp entry is cancelled only when the icon holds a positive ID; the icon
                    // is already hidden either way.
                    if (nInscId > 0)
                    {
                        TSingleton<InscriptionSystem>.GetInstance().CancelOneTempConsumeInscription(nIndex);

                        if (mGemListPanel != null)
                        {
                            mGemListPanel.UpdateAllGemTypeList(-1);
                        }
                    }
                }
            }
        }

        private void _OnClickCharge(GameObject go)
        {
            UIManager.Instance.GetPanel<ChargePanel>(UIDefine.ChargePanelPrb).Show();
        }

        private void _UpdateUserInfo(object sender, System.EventArgs param)
        {
            if (lbUserCoinNum != null)
            {
                // charGold feeds the coin label and charCredit the diamond label.
                lbUserCoinNum.text = TSingleton<UserData>.GetInstance().charGold.ToString();
            }

            if (lbUserDiamondNum != null)
            {
                lbUserDiamondNum.text = TSingleton<UserData>.GetInstance().charCredit.ToString();
            }
        }

        void _OnNotifyPolishGemItem(InscriptionItem item)
        {
            UpdatePolishPanel();
        }

        /// <summary>
        /// Runs when the result panel closes. It reactivates the root and background hidden during
        /// the result, then Show reruns _InitWhenShow to refresh the list, the labels and the slot.
        /// </summary>
        void _OnNotifyHideResultPanel()
        {
            if (objPolishRoot != null)
            {
                objPolishRoot.SetActive(true);
            }

            if (objBgEffect != null)
            {
                objBgEffect.SetActive(true);
            }

            Show();
            
        }

        void _OnNotifyPolishSuccess(object param)
        {
            // The payload is the new gem's ID; a value of 0 or less means no result and only
            // unlocks the button.
            iNewGemItemID = (int)param;
            if (iNewGemItemID > 0)
            {
                bResult = true;
                if(mAnimation != null)
                    UIAnimationHelper.Instance.PlayAnimation(mAnimation, strPolishAnim, true, 1f);
                // A coroutine cannot start while inactive, so in that case the flags are reset and
                // no result panel is opened.
                if (gameObject.activeSelf)
                    StartCoroutine(_WaitPolishAnim());
                else
                {
                    bClickPolish = false;
                    bResult = false;
                }
            }
            else
            {
                bClickPolish = false;
            }
        }

        IEnumerator _WaitPolishAnim()
        {
            // Without an Animation, there is no wait and the result is handled straight away.
            if (mAnimation != null)
                yield return new WaitForSeconds(mAnimation.animation[strPolishAnim].length);

            // Proceeds only for a result flagged by _OnNotifyPolishSuccess.
            if (bResult)
            {
                bClickPolish = false; 
                if (iNewGemItemID > 0)
                {
                    if (objPolishRoot != null)
                    {
                        objPolishRoot.SetActive(false);
                    }

                    if (mGemListPanel != null)
                    {
                        mGemListPanel.UpdateAllGemTypeList(-1);
                    }

                    if (mResultPanel != null)
                    {
                        mResultPanel.Show(iNewGemItemID, GemResultPanel.ProduceType.Polish);
                    }
                }

                // Clears the temp list and hides the icon after the result panel opens, so the
                // consumed gem no longer shows in the slot.
                _ClearSlot();

                bResult = false;
            }
        }
    }
}
