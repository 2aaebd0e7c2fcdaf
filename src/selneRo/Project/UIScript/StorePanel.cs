/*
 * Runs the store screen: it opens the sub page that StorePanelJumpMgr asks for and switches among
 * five sub pages (hero, rune, decoration, treasure and month card) when tabs are clicked. Return
 * leaves for the game state StorePanelJumpMgr names. Awake first copies scene references from an
 * XDataStorePanel component, then Initialize wires the tab and button clicks and the popup menu.
 * Page switching goes through the base class's ChangeToPage together with the overridden
 * OnEnterPage and OnExitPage hooks. mCurShowPage decides whether popup index changes reach the
 * rune page, and the static CallBuyItemPanel sends a purchase to a single-buy or multi-buy confirm
 * panel.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.DataManager.HeroSkins;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.GameHallLogic;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;
using Object = UnityEngine.Object;
using selneRo.GameLogic.GameHallLogic.HeroManagePage;


namespace selneRo.Project.UIScript
{
    public class StorePanel : SubPagePanel
    {
        private const int mSubPageCount = 5;

        private const float heroGridHeight = 334;
        private const float skinGridHeight = 354;
        private const float inscriptionGridHeight = 334;
        private const float decorationGridHeight = 300;

        private StorePopupMenuPanel popupList;

        public StoreSubPage storeHeroPage;
        public StoreSubPage storeRunePage;
        public StoreSubPage storeDecorationPage;
        public TreasurePanel treasurePanel;
        public StoreSubPage storeMonthCardPage;

        public GameObject[] objTabs = new GameObject[5];
        public Animation heroPageAnim;
        public Animation runePageAnim;
        public Animation decorationPageAnim;
        public Animation treasurePageAnim;

        /// <summary>
        /// Set on each page entry; OnChangedStoreIndex reads it to decide whether a popup selection
        /// should filter the rune page.
        /// </summary>
        private StoreUIDefine.PageType mCurShowPage;
        private bool bLoad = true;
        private int iStoreIndex = 0;

        public override void Show()
        {
            base.Show();

            SetInitialPage();
        }

        public override bool Hide()
        {
            // OnExitPage skips animated hides when the next page is INVALID, so closing the panel
            // relies on the immediate hides below instead of waiting for an animation.
            ChangeToPage(StoreUIDefine.PageType.INVALID);
            storeHeroPage.HideImmediately();
            storeRunePage.HideImmediately();
            storeDecorationPage.HideImmediately();
            storeMonthCardPage.HideImmediately();

            if (treasurePanel)
            {
                treasurePanel.HideImmediately();
            }
            // Queued resource load tasks are dropped on hide, the same call OnDestroy makes.
            AbMgr.AbResMgr.Instance().ClearResLoadTask(true);

            return base.Hide();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Sub pages are hidden first so that none is visible until Show picks the initial
            // page; InitListeners depends on popupList, which only Awake assigns.
            InitComponent();
            InitButtonEvent();
            InitListeners();
            ExtraInit();
        }

        private void InitComponent()
        {
            storeHeroPage.HideImmediately();
            storeRunePage.HideImmediately();
            storeDecorationPage.HideImmediately();
            storeMonthCardPage.HideImmediately();

            if (treasurePanel)
            {
                treasurePanel.HideImmediately();
            }
        }

        private void InitButtonEvent()
        {
            // These child paths are fixed; Transform.Find returns null for a missing path, so
            // renaming these objects in the prefab makes initialization fail with a null
            // reference.
            UIEventListener.Get(_cachedTransform.Find("ReturnButton/ReturnButton").gameObject).onClick = OnClickReturn;

            // Every tab shares one handler, which reads the tab's page from its GameObject name.
            for (int i = 0; i < objTabs.Length; ++i)
            {
                UIEventListener.Get(objTabs[i]).onClick = OnClickItemType;
            }
            UIEventListener.Get(_cachedTransform.Find("UserMoney/Diamond/AddButton").gameObject).onClick = OnClickCharge;
            UIEventListener.Get(_cachedTransform.Find("UserMoney/GodCoin/GodCoin").gameObject).onClick = OnClickGodStone;
        }

        private void InitListeners()
        {
            // popupList is set only in Awake from XDataStorePanel; without it no popup events
            // arrive and the popup is never updated.
            if (popupList != null)
            {
                popupList.OnChangedStoreIndex += OnChangedStoreIndex;
            }
        }

        private void RemoveListeners()
        {
            if (popupList != null)
            {
                popupList.OnChangedStoreIndex -= OnChangedStoreIndex;
            }
        }

        private void ExtraInit()
        {

        }

        private void SetInitialPage()
        {
            // StorePanelJumpMgr holds the page the caller wants opened, so each Show can land on a
            // different tab.
            StoreUIDefine.PageType inital = TSingleton<StorePanelJumpMgr>.GetInstance().StoreInitPage;

            mCurShowPage = inital;
            ChangeToPage(inital);
            
            if (popupList != null)
            {
                // The popup is told the page after the switch so its contents match the visible
                // sub page.
                popupList.UpdatePanel(inital);
            }
        }

        protected override void OnDestroy()
        {
            // Unsubscribing keeps the popup from calling OnChangedStoreIndex on this panel after
            // it is destroyed.
            RemoveListeners();
            AbMgr.AbResMgr.Instance().ClearResLoadTask(true);
            InscriptionImageManager.Instance.Dispose();
            base.OnDestroy();
        }

        private void OnClickItemType(GameObject go)
        {
            int ipageNum;
            // Tabs must be named with an integer; a tab with any other name is ignored.
            if (!int.TryParse(go.name, out ipageNum))
            {
                return;
            }
            // Tab names are zero-based while page values start one higher: a tab named "2" opens
            // PageType value 3.
            StoreUIDefine.PageType page = (StoreUIDefine.PageType)(ipageNum + 1);

            ChangeToPage(page);

            if (popupList != null)
            {
                popupList.UpdatePanel(page);
            }
        }

        private void OnClickCharge(GameObject go)
        {
            PlayerUIManager.UIManager.Instance.GetPanel<ChargePanel>(UIDefine.ChargePanelPrb).Show();
        }

        private void OnClickGodStone(GameObject go)
        {
            // The god coin counter only shows an informational message from the UI string table;
            // it opens no purchase flow.
            PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(TSingleton<UIStringDataManager>.GetInstance().GetString(3103), MessageTipType.Default);
        }

        private void OnClickReturn(GameObject go)
        {
            // The state change runs first. When the target is the hero management state, its sub
            // page is then set to Rune, so the return lands on the rune view.
            TSingleton<GameStateManager>.GetInstance().ChangeState(TSingleton<StorePanelJumpMgr>.GetInstance().QuitJumpState);
            if (TSingleton<StorePanelJumpMgr>.GetInstance().QuitJumpState == GameState.HeroManageState)
            {
                TSingleton<HeroManagePageStateMgr>.GetInstance().ChangeState(HeroManagePageState.Rune);
            }
        }

        protected override void OnEnterPage(int lastPageIndex, int curPageIndex)
        {
            // curPageIndex is the PageType value itself, the same numbering that OnClickItemType
            // produces.
            StoreUIDefine.PageType page = (StoreUIDefine.PageType)curPageIndex;

            mCurShowPage = page;

            // PageType values not listed here, such as INVALID, show nothing.
            switch (page)
            {
                case StoreUIDefine.PageType.HeroPage:
                    storeHeroPage.Show();
                    //重置武将高亮状态
                    TSingleton<GainWarnManager>.GetInstance().CancelStoreHeroWarn();
                    break;
                case StoreUIDefine.PageType.SpecialPage:
                    if (treasurePanel)
                    {
                        treasurePanel.Show();
                    }
                    break;
                case StoreUIDefine.PageType.InscriptionPage:
                    storeRunePage.Show();
                    break;
                case StoreUIDefine.PageType.DecorationPage:
                    storeDecorationPage.Show();
                    break;
                case StoreUIDefine.PageType.ChargePage:
                    storeMonthCardPage.Show();
                    break;
            }
        }

        protected override void OnExitPage(int curPageIndex, int nextPageIndex)
        {
            StoreUIDefine.PageType exitPage = (StoreUIDefine.PageType)curPageIndex;
            StoreUIDefine.PageType nextPage = (StoreUIDefine.PageType)nextPageIndex;

            switch (exitPage)
            {
                // Each case animates the old page out only when moving to another page; when the
                // next page is INVALID nothing is hidden here, and Hide does it immediately.
                case StoreUIDefine.PageType.HeroPage:

                    if (nextPage != StoreUIDefine.PageType.INVALID)
                    {
                        storeHeroPage.HideWithAnimation();
                    }
                    break;
                case StoreUIDefine.PageType.SpecialPage:
                    if (nextPage != StoreUIDefine.PageType.INVALID)
                    {
                        if (treasurePanel)
                        {
                            treasurePanel.HideWithAnimation();
                        }
                    }
                    break;
                case StoreUIDefine.PageType.InscriptionPage:
                    if (nextPage != StoreUIDefine.PageType.INVALID)
                    {
                        storeRunePage.HideWithAnimation();
                    }
                    break;
                case StoreUIDefine.PageType.DecorationPage:
                    if (nextPage != StoreUIDefine.PageType.INVALID)
                    {
                        storeDecorationPage.HideWithAnimation();
                    }
                    break;
                case StoreUIDefine.PageType.ChargePage:
                    if (nextPage != StoreUIDefine.PageType.INVALID)
                    {
                        storeMonthCardPage.HideWithAnimation();
                    }
                    break;
            }
        }

        /// <summary>
        /// Static, so a purchase can be started without a StorePanel instance.
        /// </summary>
        public static void CallBuyItemPanel(StoreItem.BelongingType itemType, int itemId, int storeItemId)
        {
            // An itemId of zero or less opens nothing.
            if (itemId > 0)
            {
                // Inscription bags go to the multi-buy confirm panel, which takes the whole
                // StoreItem; every other type goes to the single confirm panel with the raw ids.
                if (itemType != StoreItem.BelongingType.InscriptionBag)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<StoreBuyConfirmPanel>(UIDefine.StoreBuyConfirmPanel).Show(itemType, itemId, storeItemId);
                }
                else
                {
                    // The StoreItem is looked up by storeItemId; if none is found, no panel opens.
                    StoreItem storeItem = TSingleton<GameStoreDataManager>.GetInstance().GetData(storeItemId);
                    if (storeItem != null)
                    {
                        PlayerUIManager.UIManager.Instance.GetPanel<StoreBuyManyConfirmPanel>(UIDefine.StoreBuyManyConfirmPanel).Show(storeItem);
                    }
                }
            }
        }

        private void OnChangedStoreIndex(int index)
        {
            // Popup index changes are ignored unless the rune page is showing; in that case the
            // index filters its gem list.
            if (mCurShowPage == StoreUIDefine.PageType.InscriptionPage)
            {
                storeRunePage.SiftGemList(index);
            }
        }

        protected override void Awake()
        {
            // When XDataStorePanel is present, its references overwrite the serialized fields;
            // without it the inspector values are used as they are.
            XDataStorePanel mData = GetComponent<XDataStorePanel>();

            if (mData != null)
            {
                enabled = mData.enabled;
                // The base class's pageHighLights is replaced only when the data lists at least
                // one entry; each entry is given a UIItemHighLight if it lacks one.
                if (mData.pageHighLights != null && mData.pageHighLights.Count > 0)
                {
                    int mCount = mData.pageHighLights.Count;
                    pageHighLights.Clear();
                    UIItemHighLight mBuffer;
                    for (int i = 0; i < mCount; i++)
                    {
                        mBuffer = mData.pageHighLights[i].gameObject.GetComponent<UIItemHighLight>();
                        if (mBuffer == null)
                        {
                            mBuffer = mData.pageHighLights[i].gameObject.AddComponent<UIItemHighLight>();
                        }
                        pageHighLights.Add(mBuffer);
                    }
                }
                popupList = mData.popupList.gameObject.GetComponent<StorePopupMenuPanel>();
                objTabs = mData.objTabs;
                storeHeroPage = mData.storeHeroPage.gameObject.GetComponent<StoreSubPage>();
                storeRunePage = mData.storeRunePage.gameObject.GetComponent<StoreSubPage>();
                storeDecorationPage = mData.storeDecorationPage.gameObject.GetComponent<StoreSubPage>();
                storeMonthCardPage = mData.storeMonthCardPage.gameObject.GetComponent<StoreSubPage>();
                treasurePanel = mData.treasurePanel.gameObject.GetComponent<TreasurePanel>();
                heroPageAnim = mData.heroPageAnim;
                runePageAnim = mData.runePageAnim;
                decorationPageAnim = mData.decorationPageAnim;
                treasurePageAnim = mData.treasurePageAnim;
            }
            // base.Awake runs last so it sees the references assigned above.
            base.Awake();
        }
    }
}
