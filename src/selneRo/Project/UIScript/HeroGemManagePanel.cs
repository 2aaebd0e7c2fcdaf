/*
 * Shows the player's inscription (gem) pages and the bonuses of the selected page. On the first
 * Show it resolves its sub-views from the XDataHeroGemManagePanel holder, wires the equip and buy
 * buttons, copies the page list from the InscriptionSystem singleton and subscribes to list
 * changes and to the page popup. On every Show and every popup change it reads the menu's current
 * page id, looks that id up in its local copy of the pages, and passes the page to the equip view
 * and the page's EquipInscriptions to the totals view. Both buttons switch game state after
 * recording GemToInit as the state to come back to.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using xGameUtility;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.GameLogic.Others.InscriptionSystem;

namespace selneRo.Project.UIScript
{
    public class HeroGemManagePanel : NGUIBasePanel
    {
        private GemEquipInfo mEquipInfo;
        private ChooseInscriptionPage mGemPageMenu;
        private InscriptionPageAttrTotal mPageAttr;
        /// <summary>
        /// Local snapshot of the inscription system's page list. _GetGemPage searches only this
        /// copy, so it has to be refilled whenever the system reports a change.
        /// </summary>
        private List<InscriptionPage> mListGemPage = new List<InscriptionPage>();
        /// <summary>
        /// Makes _Init run once. The button handlers are appended with +=, so running it again
        /// would fire each click twice and register the callbacks a second time.
        /// </summary>
        private bool bInit;

        /// <summary>
        /// Hint node shown in place of the attribute rows when the selected page yields no
        /// attributes.
        /// </summary>
        private GameObject objPageAttrTips;

        #region Property

        /// <summary>
        /// Page id last read from the page menu by InitShow or _OnGemPageChanged; it is 0 until the
        /// panel is first shown.
        /// </summary>
        public int CurrentGemPageID { get; private set; }

        #endregion

        #region Public Method

        /// <summary>
        /// Setup runs before base.Show so the sub-views exist. InitShow runs on every show, so the
        /// display matches the menu's current page each time the panel opens.
        /// </summary>
        public override void Show()
        {
            if (!bInit)
            {
                _Init();
            }

            base.Show();
            InitShow();

          
        }

        public override bool Hide()
        {
            return base.Hide();
        }

        /// <summary>
        /// Removes both callbacks added in _InitListener, so the singleton and the popup list stop
        /// calling into this destroyed panel.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            _RemoveListener();
            
        }

        #endregion

        #region Private Method

        /// <summary>
        /// _InitComponent must come first because the popup subscription in _InitListener needs
        /// mGemPageMenu to be resolved.
        /// </summary>
        void _Init()
        {
            _InitComponent();
            _InitListener();
            bInit = true;
        }

        void _InitComponent()
        {
            // Each sub-view is taken from the object the holder points at, and added there when it
            // is missing. If the holder is absent, all three fields stay null and the later null
            // checks skip those views.
            XDataHeroGemManagePanel xData = GetComponent<XDataHeroGemManagePanel>();
            if (xData != null)
            {
                base.enabled = xData.enabled;
                mEquipInfo = xData.xGemEquipInfo.gameObject.GetComponent<GemEquipInfo>();
                if (mEquipInfo == null)
                {
                    mEquipInfo = xData.xGemEquipInfo.gameObject.AddComponent<GemEquipInfo>();
                }
                mGemPageMenu = xData.xGemPageList.gameObject.GetComponent<ChooseInscriptionPage>();
                if (mGemPageMenu == null)
                {
                    mGemPageMenu = xData.xGemPageList.gameObject.AddComponent<ChooseInscriptionPage>();
                }
                mPageAttr = xData.xPageAttr.gameObject.GetComponent<InscriptionPageAttrTotal>();
                if (mPageAttr == null)
                {
                    mPageAttr = xData.xPageAttr.gameObject.AddComponent<InscriptionPageAttrTotal>();
                }
               
            }

            Transform root = transform;
            // Unlike the buttons below, the tips node is looked up without a null check on the
            // Find result.
            objPageAttrTips = root.Find("Animation/Anchor_Center/Property/Tips").gameObject;

            

            Transform node = root.Find("Animation/Anchor_Center/Button_Equip");
            if (node != null)
            {
                UIEventListener.Get(node.gameObject).onClick += _OnClickEquip;
            }

		    node = root.Find("Animation/Anchor_Center/BuyGem");
            if (node != null)
            {
                UIEventListener.Get(node.gameObject).onClick += _OnClickBuy;
            }
            // Clearing first keeps the snapshot from collecting duplicates if this runs again.
            mListGemPage.Clear();
            mListGemPage.AddRange(TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList);
        }

        void _InitListener()
        {
            TSingleton<InscriptionSystem>.GetInstance().AddInscriptionPageListChangedCallBack(_OnNotifyInscriptionPageListChanged);

            if (mGemPageMenu != null)
            {
                mGemPageMenu.InscriptionPagePopupList.OnChanged += _OnGemPageChanged;
            }
        }
        void _RemoveListener()
        {
            TSingleton<InscriptionSystem>.GetInstance().RemoveInscriptionPageListChangedCallBack(_OnNotifyInscriptionPageListChanged);

            if (mGemPageMenu != null)
            {
                mGemPageMenu.InscriptionPagePopupList.OnChanged -= _OnGemPageChanged;
            }
        }

        /// <summary>
        /// Shows the menu itself and then follows the same steps as _OnGemPageChanged.
        /// </summary>
        void InitShow()
        {
            if (mGemPageMenu != null)
            {
                mGemPageMenu.Show();

                CurrentGemPageID = mGemPageMenu.CurrentPageID;

                ShowGemEquipInfo(CurrentGemPageID);
                // _GetGemPage returns null for an unknown page id; the bonus display is then skipped.
                InscriptionPage page = _GetGemPage(CurrentGemPageID);
                if (page != null)
                {
                    ShowAttrTotalInfo(page.EquipInscriptions);
                }
            }
        }

        /// <summary>
        /// Does nothing when the id is not in the snapshot or the equip view is missing.
        /// </summary>
        public void ShowGemEquipInfo(int pageId)
        {
            InscriptionPage page = _GetGemPage(pageId);
            if (page != null && mEquipInfo != null)
            {
                mEquipInfo.ShowGemPageInfo(page);
            }
        }

        /// <summary>
        /// Fills the totals view and then uses its AttrCount to pick what is visible. A count of 0
        /// shows the tips and hides every row in UIContents. A positive count hides the tips and
        /// shows every row. A negative count changes neither.
        /// </summary>
        public void ShowAttrTotalInfo(int[] pageArray)
        {
            if (mPageAttr != null)
            {
                mPageAttr.Show(pageArray);
                
            }
			int count = mPageAttr.AttrCount;
			if (count == 0)
			{
				if (objPageAttrTips != null)
				{
					objPageAttrTips.SetActive(true);
				}
			
				for (int i = 0; i < mPageAttr.UIContents.Length; ++i)
				{
					GameObject obj = mPageAttr.UIContents[i].gameObject;
					if (obj != null)
					{
						obj.SetActive(false);
						
					}
				}
				
			}
			else if (count >0)
			{
				if(objPageAttrTips != null)
				{
					objPageAttrTips.SetActive(false);
				}

				for (int i = 0; i < mPageAttr.UIContents.Length; ++i)
				{
					GameObject obj = mPageAttr.UIContents[i].gameObject;
					if (obj != null)
					{
						obj.SetActive(true);
					}
				}
				
			}
			
        }
        #endregion

        #region Data

        /// <summary>
        /// Linear search that returns the first page whose PageID matches.
        /// </summary>
        InscriptionPage _GetGemPage(int pageId)
        {
            for (int i = 0; i < mListGemPage.Count; ++i)
            {
                if (mListGemPage[i].PageID == pageId)
                {
                    return mListGemPage[i];
                }
            }
            return null;
        }

        #endregion

        #region Event

        /// <summary>
        /// The argument only decides whether to refresh: a null notification is ignored. Otherwise
        /// the snapshot is rebuilt from the system's InscriptionPageList, not from the argument.
        /// Nothing is redrawn here; the new data appears on the next show or page change.
        /// </summary>
        void _OnNotifyInscriptionPageListChanged(IList<InscriptionPage> list)
        {
            if (list == null)
            {
                return;
            }
            mListGemPage.Clear();
            mListGemPage.AddRange(TSingleton<InscriptionSystem>.GetInstance().InscriptionPageList);
        }

        void _OnGemPageChanged()
        {
            if (mGemPageMenu != null)
            {
                CurrentGemPageID = mGemPageMenu.CurrentPageID;

                ShowGemEquipInfo(CurrentGemPageID);
                InscriptionPage page = _GetGemPage(CurrentGemPageID);
                if (page != null)
                {
                    ShowAttrTotalInfo(page.EquipInscriptions);
                }
            }
        }

        void _OnClickEquip(GameObject go)
        {
            // The return state is set before ChangeState, so it is already in place when the
            // GemArray state takes over.
            GemPanelJumpMgr.GetInstance().QuitJumpState = Project.Assets.Scripts.GameStates.GameState.GemToInit;
            TSingleton<GameStateManager>.GetInstance().ChangeState(Project.Assets.Scripts.GameStates.GameState.GemArray);
            
        }

        void _OnClickBuy(GameObject go)
        {
            // The store opens on its prop page and returns to GemToInit. Both values are set
            // before the state switch.
            StorePanelJumpMgr.GetInstance().StoreInitPage = StoreUIDefine.PageType.STORE_PROP;
            StorePanelJumpMgr.GetInstance().QuitJumpState = Project.Assets.Scripts.GameStates.GameState.GemToInit;
            TSingleton<GameStateManager>.GetInstance().ChangeState(Project.Assets.Scripts.GameStates.GameState.Store);
        }

        #endregion
    }
}
