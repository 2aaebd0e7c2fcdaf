/*
 * Shows one store tab and fills its scrolling list. Awake copies settings from an
 * XDataStoreSubPage, if one is present, and then wraps itemRoot in a DragPanelManager. Show turns
 * the page root on, rebuilds the list that matches pageType from StoreLogic, GameStoreDataManager
 * or ChargeSystem, and then plays the enter clip. SiftGemList rebuilds the inscription list with a
 * level filter. Awake must run before Show or SiftGemList; otherwise mDragPanelMgr is still null
 * and every list update returns without changing anything.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.DataManager;
using selneRo.DataManager.UIString;
using selneRo.GameLogic.GameHallLogic;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.Others.ChargeSystem;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;
using selneRo.Project.Assets.Scripts.UIDataManager;
using xGameUtility;



namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One store tab. Its list is rebuilt from the data managers every time the page is shown.
    /// </summary>
    public class StoreSubPage : MonoBehaviour
    {
        /// <summary>
        /// Picks which list UpdateItemList builds. INVALID and SpecialPage build no list, so those
        /// pages only toggle and animate.
        /// </summary>
        public StoreUIDefine.PageType pageType;
        public Animation pageAnim;
        public GameObject objPageRoot;
        public Transform itemRoot;
        /// <summary>
        /// These clip names are passed to Animation.Play. When XDataStoreSubPage exists, Awake
        /// overwrites both defaults.
        /// </summary>
        public string strEnterAnimName = "StorePageAnimation";
        public string strExitAnimName = "StorePageBackAnimation";

        private DragPanelManager mDragPanelMgr;
        /// <summary>
        /// Reused by SiftGemList and cleared at the start of every call, so each filter result
        /// replaces the last one.
        /// </summary>
        private readonly List<StoreItem> mGemList = new List<StoreItem>();
        private readonly List<StoreItem> mHeroList = new List<StoreItem>();

        public void Show()
        {
            if (objPageRoot)
            {
                objPageRoot.SetActive(true);
            }

            // The list is filled before the enter animation plays, so the page does not animate in
            // empty.
            UpdateItemList();

            if (pageAnim)
            {
                pageAnim.Stop();
                pageAnim.Play(strEnterAnimName);
            }
        }

        /// <summary>
        /// Only plays the exit clip; objPageRoot stays active. With no pageAnim this method does
        /// nothing at all.
        /// </summary>
        public void HideWithAnimation()
        {
            if (pageAnim)
            {
                // Stop ends every running clip, including a half-played enter clip, so the exit
                // clip starts from its beginning.
                pageAnim.Stop();
                pageAnim.Play(strExitAnimName);
            }
        }

        /// <summary>
        /// Unlike HideWithAnimation, this deactivates the root at once. It is the only method here
        /// that turns the page off.
        /// </summary>
        public void HideImmediately()
        {
            if (pageAnim)
            {
                pageAnim.Stop();
            }
            if (objPageRoot)
            {
                objPageRoot.SetActive(false);
            }
        }

        void Awake()
        {
            XDataStoreSubPage mData = GetComponent<XDataStoreSubPage>();
            
            // Without XDataStoreSubPage, the inspector values already on these fields are kept.
            if (mData != null)
            {
                enabled = mData.enabled;
                strEnterAnimName = mData.strEnterAnimName;
                strExitAnimName = mData.strExitAnimName;
                itemRoot = mData.itemRoot;
                objPageRoot = mData.objPageRoot;
                pageAnim = mData.pageAnim;
                pageType = mData.pageType;
            }

            // DragPanelManager is built from itemRoot after the XData copy, so the copied root is
            // the one it uses.
            mDragPanelMgr = new DragPanelManager(itemRoot);
        }

        private void UpdateItemList()
        {
            // Values not listed here fall to default, which leaves the items from the last fill in
            // place.
            switch (pageType)
            {
                case StoreUIDefine.PageType.INVALID:
                    break;
                case StoreUIDefine.PageType.HeroPage:
                    UpdateHeroList(mDragPanelMgr);
                    break;
                case StoreUIDefine.PageType.SpecialPage:
                    break;
                case StoreUIDefine.PageType.InscriptionPage:
                    UpdateRuneList(mDragPanelMgr);
                    break;
                case StoreUIDefine.PageType.DecorationPage:
                    UpdateDecorationList(mDragPanelMgr);
                    break;
                case StoreUIDefine.PageType.ChargePage:
                    UpdateMonthCardList(mDragPanelMgr);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The list methods are static and take the manager as an argument, so they depend on no
        /// page state except what is passed in.
        /// </summary>
        private static void UpdateHeroList(DragPanelManager dragPanelMgr)
        {
            if (dragPanelMgr == null)
            {
                return;
            }

            IList<StoreItem> mHeroListItems = TSingleton<StoreLogic>.GetInstance().storeHeroPage.storeHeroList;
            // The panel position is reset before filling. Afterwards the scroll view is reset and
            // snapped inside its bounds at once, so a reopened page starts at its start instead of
            // where it was last scrolled.
            dragPanelMgr.ResetPanelPosition();

            // The hero list is read from StoreLogic, while the other pages query
            // GameStoreDataManager or ChargeSystem directly.
            dragPanelMgr.UpdateItems("StoreHeroItem",mHeroListItems);

            if(dragPanelMgr.ScrollView)
            {
                dragPanelMgr.ScrollView.ResetPosition();
                dragPanelMgr.ScrollView.RestrictWithinBounds(true);
            }
        }

        /// <summary>
        /// Keeps only decoration titles whose OnSell is ENABLE. A decoration marked as not on sale
        /// never reaches the list.
        /// </summary>
        private static readonly GameStoreDataManager.StoreItemFilter onSellDecorationFilter =
            (item) => { return item.Beloning == StoreItem.BelongingType.DecorationTitle && item.OnSell == StoreItem.OnSellType.ENABLE; };

        private static void UpdateRuneList(DragPanelManager dragPanelMgr)
        {
            if (dragPanelMgr == null)
            {
                return;
            }

            // Shows every inscription bag with no level filter, the same set SiftGemList shows for
            // index 0.
            IList<StoreItem> mList = TSingleton<GameStoreDataManager>.GetInstance().GetItemTypeList(StoreItem.BelongingType.InscriptionBag);

            dragPanelMgr.ResetPanelPosition();

            dragPanelMgr.UpdateItems("StoreInscriptionItem",mList);

            if(dragPanelMgr.ScrollView)
            {
                dragPanelMgr.ScrollView.ResetPosition();
                dragPanelMgr.ScrollView.RestrictWithinBounds(true);
            }
        }

        private static void UpdateDecorationList(DragPanelManager dragPanelMgr)
        {
            if (dragPanelMgr == null)
            {
                return;
            }
            List<StoreItem> mList = TSingleton<GameStoreDataManager>.GetInstance().GetDataListByFunc(onSellDecorationFilter);

            dragPanelMgr.ResetPanelPosition();

            dragPanelMgr.UpdateItems("StoreDecorationItem", mList);

            if (dragPanelMgr.ScrollView)
            {
                dragPanelMgr.ScrollView.ResetPosition();
                dragPanelMgr.ScrollView.RestrictWithinBounds(true);
            }
        }

        private static void UpdateMonthCardList(DragPanelManager dragPanelMgr)
        {
            if (dragPanelMgr == null)
            {
                return;
            }
            List<DynamicChargeData> monthCardList = TSingleton<ChargeSystem>.GetInstance().GetShowProductList_MonthCard();
            // UpdateBgColor runs on the fetched list before it is handed to UpdateItems, so the
            // items are built from the already updated list.
            TSingleton<ChargeSystem>.GetInstance().UpdateBgColor(monthCardList);

            dragPanelMgr.ResetPanelPosition();

            dragPanelMgr.UpdateItems("MonthCardItem", monthCardList);

            // The month card list has no scroll view reset; its position is only reset again after
            // the items are filled.
            dragPanelMgr.ResetPanelPosition();
        }

        /// <summary>
        /// Index 0 shows all gems. Index 1 matches spell level 1, while index 2 and above match
        /// level index+1 (for example, index 3 matches level 4), so level 2 cannot be selected.
        /// Gems with no BattleProp entry are left out.
        /// </summary>
        public void SiftGemList(int index)
        {
            if (mDragPanelMgr == null)
            {
                return;
            }

            // Without this clear, gems from the previous filter would stay in the list.
            mGemList.Clear();

            IList<StoreItem> mList = TSingleton<GameStoreDataManager>.GetInstance().GetItemTypeList(StoreItem.BelongingType.InscriptionBag);

            //所有分类
            if (index > 0)
            {
                // The count is read once, so the loop assumes the data manager's list does not
                // change during the pass.
                for (int i = 0, imax = mList.Count; i < imax; ++i)
                {
                    int gemID = mList[i].ItemID;
                    BattleProp gemInfo = TSingleton<BattlePropManager>.GetInstance().GetData(gemID);
                    if (gemInfo != null)
                    {
                        //index为筛选 此处应该是2~6的筛选
                        if (index > 1)
                        {
                            // Example: index 2 keeps only gems with SpellLevel 3, and index 5
                            // keeps only SpellLevel 6.
                            if (gemInfo.SpellLevel == index + 1)
                            {
                                //符合筛选要求
                                mGemList.Add(mList[i]);
                            }
                        }
                        else
                        {
                            // Reached only for index 1, so this branch keeps only SpellLevel 1
                            // gems.
                            if (gemInfo.SpellLevel == index)
                            {
                                //符合筛选要求
                                mGemList.Add(mList[i]);
                            }
                        }
                    }
                }
            }
            else
            {
                // Any index of 0 or below, negative values included, shows the full unfiltered
                // list.
                mGemList.AddRange(mList);
            }

            mDragPanelMgr.ResetPanelPosition();

            // Uses the same item kind as UpdateRuneList, so filtered and unfiltered views build
            // the same entry type.
            mDragPanelMgr.UpdateItems("StoreInscriptionItem", mGemList);

            if (mDragPanelMgr.ScrollView)
            {
                mDragPanelMgr.ScrollView.ResetPosition();
                mDragPanelMgr.ScrollView.RestrictWithinBounds(true);
            }
        }
    }
}
