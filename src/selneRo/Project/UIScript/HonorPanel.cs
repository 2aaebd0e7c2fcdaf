/*
 * Runs the honour ranking screen, which has four pages: friends' honour, honour kings, friends'
 * god values and god kings. Initialize loads the row prefab, finds child widgets, registers event
 * and callback handlers, then hands the prefab and scroll view to a DynamicScrollView. Each Show
 * asks for fresh battle info, rebuilds all four lists from PlayerHonorSystem and opens the Honor
 * page. Hide and OnDestroy undo state and listeners. Friend, battle-info and king-list
 * notifications rebuild the lists, and they redraw the rows only when their page is the current
 * one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using UnityEngine.Events;
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.DataManager.HonorData;
using xGameUtility;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;

namespace selneRo.Project.UIScript
{

    public class HonorPanel : NGUIBasePanel
    {

        /// <summary>
        /// None means no page is chosen; InitData and Reset set it, and SwitchPage then shows no
        /// list.
        /// </summary>
        public enum HonorPage
        {
            None = 0,
            Honor,                  //荣誉
            HonorKings,             //荣誉王者
            God,                    //神威
            GodKings,               //神威王者

        }

        /// <summary>
        /// Chooses which notifications refresh the visible list and whether rows are drawn with
        /// Honor or God values.
        /// </summary>
        public HonorPage currentHonorPage { get; private set; }

        /// <summary>
        /// Loaded once in InitData and passed to the dynamic scroll view as the template for every
        /// row.
        /// </summary>
        public const string itemPrefabPath = "UIPrefab/MainInterface/Honor/HonorItem";


        //荣誉或者神威
        private UILabel mWinTimesLabel;
        private UILabel mTotalTimesLabel;
        private UISlider mHonorExpSlider;
        /// <summary>
        /// SetMenuItemState indexes this list in the order given by XDataHonorPanel.MenuItemsList:
        /// 0 God, 1 God kings, 2 Honor, 3 Honor kings, as OnSelectMenuItem uses them.
        /// </summary>
        private List<CommonHighLight> mMenuItemsList;

        /// <summary>
        /// The four lists are cleared and refilled by the Init*Info methods; after sorting, each
        /// entry's SortRank is set to its 1-based position.
        /// </summary>
        private List<PlayerHonorInfo> mHonorList = new List<PlayerHonorInfo>();         //好友荣誉排行列表
        private List<PlayerHonorInfo> mHonorKingList = new List<PlayerHonorInfo>();     //荣誉王者排行列表
        private List<PlayerHonorInfo> mGodList = new List<PlayerHonorInfo>();           //好友神威排行列表
        private List<PlayerHonorInfo> mGodKingList = new List<PlayerHonorInfo>();       //神威王者排行列表


        /// <summary>
        /// Set by ShowListInfo or UpdateListInfo once data has been handed to the scroll view; from
        /// then on LateUpdate drives DynamicLoad every frame until Hide clears it.
        /// </summary>
        private bool mIsUpdate = false;
        private bool mIsSpringFinish = false;


        
        private GameObject mHonorBtn;           //荣誉排行按钮
        private GameObject mKingBtn;            //荣誉王者排行按钮
        private GameObject mGodBtn;             //神威排行按钮
        private GameObject mGodKingBtn;         //神威王者排行按钮

        private GameObject mKingWarnObj;        //无排行提示

        private Transform mRootTrans;           //排行列表中预制物体的父物体
        private GameObject mItemPrefab;         //排行列表中预制物体

        private UILabel mScoreTitleLabel;       //排行按钮

        private UITable mTable;
        private UIScrollView mScrollView;
        private UIPanel mPanel;
        /// <summary>
        /// Own entries are taken from PlayerHonorSystem by charId; a failed lookup keeps the
        /// previous value, which may still be null on first show.
        /// </summary>
        private PlayerHonorInfo mMyHonorInfo;
        private PlayerHonorInfo mMyGodInfo;
        

        private HonorInfoManager mHonorInfoMgr;             //荣誉面板信息管理器

        /// <summary>
        /// Filled only by OnNotifyCharBattleInfo; both the Honor and God summaries read their win
        /// and total counts from it.
        /// </summary>
        private CharBattleInfo mCharHonorBattleInfo;


        //动态滚动条
        private DynamicScrollView<PlayerHonorInfo> mDynamicSV;

        #region Tools Method And Comparer
        //比较函数
        private static int CompareByHonorRank(PlayerHonorInfo p1, PlayerHonorInfo p2)
        {
            // Sorts ascending by HonorRank, so king entries with ranks 3, 1, 2 end up in the order
            // 1, 2, 3.
            if (p1.HonorRank < p2.HonorRank)
                return -1;
            
            return p1.HonorRank == p2.HonorRank ? 0 : 1;
        }
        #endregion

        protected override void Awake()
        {
            base.Awake();

            // References come from the XDataHonorPanel component on the same object; without it
            // the labels, slider and menu list stay null and every later use checks for that.
            XDataHonorPanel xDataHonorPanel = GetComponent<XDataHonorPanel>();

            if (xDataHonorPanel != null)
            {
                // The panel's enabled flag follows the data component's flag.
                enabled = xDataHonorPanel.enabled;

                mWinTimesLabel = xDataHonorPanel.Label_WinTimes;
                mTotalTimesLabel = xDataHonorPanel.Label_TotalTimes;
                mHonorExpSlider = xDataHonorPanel.Slider_HonorExp;

                mMenuItemsList = new List<CommonHighLight>();

                int count = xDataHonorPanel.MenuItemsList.Count;
                for (int i = 0; i < count; i++)
                {
                    // Each menu object must carry a CommonHighLight for SetMenuItemState, so one
                    // is added when missing.
                    CommonHighLight item = xDataHonorPanel.MenuItemsList[i].gameObject.GetComponent<CommonHighLight>();
                    if(item == null)
                    {
                        item = xDataHonorPanel.MenuItemsList[i].gameObject.AddComponent<CommonHighLight>();
                    }

                    mMenuItemsList.Add(item);
                }
                
            }
        }

        void LateUpdate()
        {
            // Runs after Update so that DynamicLoad sees the frame's final scroll position;
            // nothing loads before a list has been shown.
            if (mIsUpdate && mDynamicSV != null)
            {
                mDynamicSV.DynamicLoad();
            }
        }

        public override void Show()
        {
            base.Show();
            
            // InitShow runs after base.Show, so IsShow checks in the methods it calls see the
            // panel as shown.
            InitShow();
        }

        public override bool Hide()
        {
            // Reset runs before base.Hide, which stops per-frame loading and clears the page so
            // notifications arriving while hidden do not redraw rows.
            Reset();

            return base.Hide();
        }

        protected override void OnDestroy()
        {
            // Undoes every registration made in InitListener and Initialize, so singletons do not
            // call back into a destroyed panel.
            RemoveListener();
            base.OnDestroy();
        }

        protected override void Initialize()
        {
            base.Initialize();

            // Order matters here: InitData creates mDynamicSV and loads mItemPrefab, and
            // InitComponent finds mScrollView, and all of these must exist before mDynamicSV.Init
            // below.
            InitData();

            InitComponent();
            InitListener();

            if (mDynamicSV != null)
            {
                // OnInitLoadItem is subscribed after Init, and it opens the player's own row once
                // the rows have loaded.
                mDynamicSV.Init(mItemPrefab, mScrollView);
                mDynamicSV.OnInitLoadItem += OnInitLoadItem;
            }
 
        }

        /// <summary>
        /// 初始化组件
        /// </summary>
        private void InitComponent()
        {
            Transform tran = transform;

            // May be null here; ShowMyInfo fetches it again when it is missing.
            mHonorInfoMgr = GetComponent<HonorInfoManager>();

            //Honor Page Buttons
            // Honor Button
            Transform btnTrans;
            // Each Find that fails leaves its field null; OnSelectMenuItem then cannot match that
            // button, and the other users test the field first.
            btnTrans = tran.Find("Left/Left/RankButton");
            if (btnTrans != null)
            {
                mHonorBtn = btnTrans.gameObject;
                UIEventListener.Get(mHonorBtn).onClick = OnSelectMenuItem;
            }

            // Honor King Button
            btnTrans = tran.Find("Left/Left/KingButton");
            if (btnTrans != null)
            {
                mKingBtn = btnTrans.gameObject;
                UIEventListener.Get(mKingBtn).onClick = OnSelectMenuItem;
            }

            // God King Button
            btnTrans = tran.Find("Left/Left/GodButton");
            // mGodKingBtn is taken from the GodButton child and mGodBtn from shenweiButton;
            // OnSelectMenuItem chooses pages by these fields, not by the child names.
            if (btnTrans != null)
            {
                mGodKingBtn = btnTrans.gameObject;
                UIEventListener.Get(mGodKingBtn).onClick = OnSelectMenuItem;
            }
            // God Button 
            btnTrans = tran.Find("Left/Left/shenweiButton");
            if (btnTrans != null)
            {
                mGodBtn = btnTrans.gameObject;
                UIEventListener.Get(mGodBtn).onClick = OnSelectMenuItem;
            }
            //TopRight
            btnTrans = tran.Find("TopRight/Button_Return");
            if (btnTrans)
            {
                UIEventListener.Get(btnTrans.gameObject).onClick = OnClickReturn;
            }

            btnTrans = tran.Find("Right/HonorList/Label_Warn");
            if (btnTrans)
            {
                mKingWarnObj = btnTrans.gameObject;
            }

            // Root is both the parent of the row objects, searched by GetHonorItem and
            // DefaultOpenHonorItem, and the UITable that Reposition lays out.
            btnTrans = tran.Find("Right/HonorList/ListPanel/Root");
            if (btnTrans)
            {
                mRootTrans = btnTrans;
                mTable = btnTrans.GetComponent<UITable>();
            }

            btnTrans = tran.Find("Right/HonorList/ComPanel/Label_Honor");
            if(btnTrans)
            {
                mScoreTitleLabel = btnTrans.GetComponent<UILabel>();
            }

            // ListPanel carries both the scroll view and its clipping panel; OnDragFinished needs
            // both to measure how far the content was pulled past its edge.
            btnTrans = tran.Find("Right/HonorList/ListPanel");
            if(btnTrans)
            {
                mScrollView = btnTrans.GetComponent<UIScrollView>();
                mPanel = btnTrans.GetComponent<UIPanel>();
            }
        }

        /// <summary>
        /// 初始化监听事件
        /// </summary>
        private void InitListener()
        {
            // Each registration here has a matching removal in RemoveListener; adding one without
            // the other leaves a dangling callback after OnDestroy.
            UILogicManager uiLogicMgr = TSingleton<UILogicManager>.GetInstance();

            uiLogicMgr.AddEventListener(UILogicEventDefine.EUILogicEvent.EUILE_GetFriendList, OnNotifyGetFriendList);
            uiLogicMgr.AddEventListener(UILogicEventDefine.EUILogicEvent.EUILE_CharBattleInfo, OnNotifyCharBattleInfo);

            FriendSystem.Instance.AddFriendInformationCallBack(OnNotifyFriendInfoChanged);

            TSingleton<PlayerHonorSystem>.GetInstance().AddStrongestHonorListChangedCallback(OnKingListChanged);
            TSingleton<PlayerHonorSystem>.GetInstance().AddGodKingRankListChangedCallback(OnGodKingListChanged);

            // Dragging past the end of a king list triggers a new request in OnDragFinished.
            if (mScrollView != null)
                mScrollView.onDragFinished += this.OnDragFinished;
        }

        /// <summary>
        /// 初始化数据
        /// </summary>
        private void InitData()
        {
            //请求好友信息
            FriendSystem.Instance.RequestNewFriendDataList();

            //请求荣誉王者列表
            if (mHonorKingList == null || mHonorKingList.Count <= 0)
            {
                // The lists are created empty by their field initialisers, so on a first call each
                // request and init runs; they are skipped only if a list already holds entries.
                TSingleton<PlayerHonorSystem>.GetInstance().RequestStrongestHonorLevelPlayer();
            }

            //请求神威王者列表
            if (mGodKingList == null || mGodKingList.Count <= 0)
            {
                TSingleton<PlayerHonorSystem>.GetInstance().RequestGodKingsList();
            }
            
            //初始化自己的荣誉信息
            if (mHonorList == null || mHonorList.Count <= 0)
            {
                TSingleton<PlayerHonorSystem>.GetInstance().InitMyHonorInfo();
            }

            //初始化神威信息
            if(mGodList ==null || mGodList.Count <= 0)
            {
                TSingleton<PlayerHonorSystem>.GetInstance().InitMyGodInfo();
            }

            // The prefab is loaded here and passed to mDynamicSV.Init in Initialize.
            mItemPrefab = FS.LoadUI(itemPrefabPath);

            // Starts with no page; InitShow selects Honor when the panel is shown.
            currentHonorPage = HonorPage.None;

            //动态滚动条
            mDynamicSV = new DynamicScrollView<PlayerHonorInfo>();
        }

        private void RemoveListener()
        { 
            // Mirrors InitListener and the OnInitLoadItem subscription so no handler outlives the
            // panel.
            UILogicManager uiLogicMgr = TSingleton<UILogicManager>.GetInstance();

            uiLogicMgr.RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILE_GetFriendList, OnNotifyGetFriendList);
            uiLogicMgr.RemoveEventListener(UILogicEventDefine.EUILogicEvent.EUILE_CharBattleInfo, OnNotifyCharBattleInfo);

            FriendSystem.Instance.RemoveFriendInformationCallBack(OnNotifyFriendInfoChanged);

            TSingleton<PlayerHonorSystem>.GetInstance().RemoveStrongestHonorListChangedCallback(OnKingListChanged);
            TSingleton<PlayerHonorSystem>.GetInstance().RemoveGodKingRankListChangedCallback(OnGodKingListChanged);

            if (mDynamicSV != null)
            {
                mDynamicSV.OnInitLoadItem -= OnInitLoadItem;
            }

            if (mScrollView != null)
                mScrollView.onDragFinished -= this.OnDragFinished;
        }

        /// <summary>
        /// 显示的时候初始化数据
        /// </summary>
        private void InitShow()
        {
            //发送获取战绩信息的请求
            TSingleton<CharInfoSystem>.GetInstance().RequestCharBattleInfo();
            //初始Player的荣誉信息
            PlayerHonorInfo playerHonorData = TSingleton<PlayerHonorSystem>.GetInstance().GetInfoByPlayerID(TSingleton<UserData>.GetInstance().charId);
            // The own honour and god entries are looked up again on each show; if a lookup fails,
            // the value from an earlier show is kept.
            if (playerHonorData != null)
            {
                mMyHonorInfo = playerHonorData;
            }

            PlayerHonorInfo godInfo = TSingleton<PlayerHonorSystem>.GetInstance().GetGodInfoByPlayerID(TSingleton<UserData>.GetInstance().charId);
            if(godInfo != null)
            {
                mMyGodInfo = godInfo;
            }

            //初始化好友的荣誉信息
            TSingleton<PlayerHonorSystem>.GetInstance().CreateHonorInfosFromFriendList(FriendSystem.Instance.FriendList);

            //初始化神威信息
            TSingleton<PlayerHonorSystem>.GetInstance().CreateGodInfoByFriendList(FriendSystem.Instance.FriendList);

            // All four lists are rebuilt before a page is chosen, so whichever button is pressed
            // next already has sorted, ranked data.
            InitFriendsHonorInfo();
            InitKingHonorInfo();
            InitGodKingInfo();
            InitGodInfo();

            // Each show opens the Honor page by pressing the honour button in code.
            OnSelectDefaultMenuItem();

        }

        #region UI Event Method

        /// <summary>
        /// 点击返回
        /// </summary>
        /// <param name="go"></param>
        private void OnClickReturn(GameObject go)
        {
            // Returning goes through the game state manager rather than hiding the panel directly.
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.State_Main);
        }

        /// <summary>
        /// 选择4个Button中的一个
        /// </summary>
        /// <param name="go"></param>
        private void OnSelectMenuItem(GameObject go)
        {

            // The button decides both the page and the score title. If RankButton was not found,
            // mHonorBtn is null and the null passed by OnSelectDefaultMenuItem still equals it
            // under Unity's null comparison, so the Honor page is chosen.
            if (go == mHonorBtn || go == mKingBtn)
            {
                if (go == mHonorBtn)
                {
                    currentHonorPage = HonorPage.Honor;
                    // The index follows the menu item order described at mMenuItemsList, not the
                    // order of the HonorPage values.
                    SetMenuItemState(2); 
                }
                else
                {
                    currentHonorPage = HonorPage.HonorKings;
                    SetMenuItemState(3);
                }

                if (mScoreTitleLabel)
                {
                    mScoreTitleLabel.text = UIStringHelper.GetUIStringInfo(1070);
                }

                ShowMyHonorInfo();
            }
            else if(go == mGodBtn || go == mGodKingBtn)
            {
                if (go == mGodBtn)
                {
                    currentHonorPage = HonorPage.God;
                    SetMenuItemState(0);
                }
                else
                {
                    currentHonorPage = HonorPage.GodKings;
                    SetMenuItemState(1);
                }

                if(mScoreTitleLabel)
                {
                    mScoreTitleLabel.text = UIStringHelper.GetUIStringInfo(1069);
                }

                ShowMyGodInfo();
            }

            // If go matches no button, currentHonorPage is unchanged and the same page is rebuilt.
            SwitchPage(currentHonorPage);
        }

        /// <summary>
        /// 选择默认的Button
        /// </summary>
        private void OnSelectDefaultMenuItem()
        {
            // Shared by InitShow so that opening the panel always starts on the friends' honour
            // list.
            OnSelectMenuItem(mHonorBtn);
        }

        #endregion

        /// <summary>
        /// 设置菜单的转台
        /// </summary>
        /// <param name="index"></param>
        private void SetMenuItemState(int index)
        {
            // Out-of-range indexes are ignored, so a shorter menu list simply leaves that item
            // unhighlighted.
            if (mMenuItemsList != null && mMenuItemsList.Count > index && index >= 0)
            {
                mMenuItemsList[index].IsSelected= true;
            }
        }

        private void SwitchPage(HonorPage page)
        {
            // None matches no case, so no list is handed to the scroll view, but the table and
            // scroll position are still reset.
            switch (page)
            {
                case HonorPage.Honor:       //当前页是好友荣誉排行界面
                    ShowFriendHonorListInfo();
                    break;
                case HonorPage.HonorKings:      //当前页是荣誉王者界面
                    ShowKingListInfo();
                    break;
                case HonorPage.God:         //当前页是神威界面
                    ShowGodListInfo();
                    break;
                case HonorPage.GodKings:    //当前页是神威王者
                    ShowGodKingListInfo();
                    break;
            }

            // The table is laid out first and then the scroll view is moved back to its start, so
            // a new page opens at its top.
            Reposition();
            ResetScrollView();
        }


        /// <summary>
        /// 初始化好友的荣誉信息
        /// </summary>
        private void InitFriendsHonorInfo()
        {
            // Friends' entries are sorted by PlayerHonorSystem.SortHonor, while king lists are
            // sorted by their server rank.
            mHonorList.Clear();
            mHonorList.AddRange(TSingleton<PlayerHonorSystem>.GetInstance().AllInfo);

            SortListByInfo(mHonorList);
            SetSortRank(mHonorList);
        }

        private void InitKingHonorInfo()
        {
            mHonorKingList.Clear();
            // King lists keep the server's HonorRank order; SetSortRank then numbers them 1..n in
            // that order.
            mHonorKingList.AddRange(TSingleton<PlayerHonorSystem>.GetInstance().GetStrongestHonorList());

            SortListByRank(mHonorKingList);
            SetSortRank(mHonorKingList);
        }
        /// <summary>
        /// 初始化好友的神威信息
        /// </summary>
        private void InitGodInfo()
        {
            mGodList.Clear();
            mGodList.AddRange(TSingleton<PlayerHonorSystem>.GetInstance().GodList);

            SortListByInfo(mGodList);
            SetSortRank(mGodList);
        }

        private void InitGodKingInfo()
        {
            mGodKingList.Clear();
            mGodKingList.AddRange(TSingleton<PlayerHonorSystem>.GetInstance().GodKingList);

            SortListByRank(mGodKingList);
            SetSortRank(mGodKingList);
        }

        /// <summary>
        /// Does not clear the lists; the next show rebuilds them in InitShow.
        /// </summary>
        private void Reset()
        {
            currentHonorPage = HonorPage.None;

            mIsUpdate = false;
        }

        public void Reposition()
        {
            // Lays out the rows under Root again after the list contents change.
            if (mTable)
            {
                mTable.Reposition();
            }
            
        }

        private void ResetScrollView()
        {
            if(mScrollView)
            {
                mScrollView.ResetPosition();
            }
        }

        /// <summary>
        /// 回调方法时表示已经加载完成，此时显示自己的荣誉排行信息
        /// </summary>
        private void OnInitLoadItem()
        {
            // Raised by the dynamic scroll view when it has loaded its rows.
            DefaultOpenHonorItem();
        }

        private void DefaultOpenHonorItem()
        {
            if (mRootTrans != null)
            {
                // i is declared outside the loop so that after the search it tells whether the
                // player's own row was found; i equals count only when no match broke the loop.
                int i = 0;
                int count = mRootTrans.childCount;

                for (; i < count; i++)
                {
                    Transform child = mRootTrans.GetChild(i);

                    if (child != null)
                    {
                        HonorItem honorItem = child.GetComponent<HonorItem>();
                        DynamicScrollItem item = child.GetComponent<DynamicScrollItem>();

                        // Only a visible row of the player's own character is clicked, through
                        // SendMessage, which does not fail when no OnClick receiver exists.
                        if (honorItem != null && item !=null && item.widget.isVisible && honorItem.charID == TSingleton<UserData>.GetInstance().charId)
                        {
                            child.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                            break;
                        }
                    }
                }

                //如果自己的ID在排行列表中没有找到
                if (i >= count && count > 0 && mTable)
                {
                    // If the player is not listed but rows exist, the first child in the table's
                    // list is clicked instead, so some row is always opened.
                    List<Transform> list = mTable.GetChildList();
                    if (list != null && list.Count > 0)
                    {
                        Transform trans = list[0];
                        if (trans != null)
                            trans.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
        }


        #region Notify Method

        /// <summary>
        /// 通知玩家荣誉信息改变
        /// </summary>
        /// <param name="param"></param>
        private void OnNotifyCharBattleInfo(object param)
        {
            // Reads the battle info that CharInfoSystem now holds; when it is null nothing below
            // runs and an error is logged.
            mCharHonorBattleInfo = TSingleton<CharInfoSystem>.GetInstance().CharBattleInformation;

            if (mCharHonorBattleInfo == null)
            {
                Debug.LogError("The User Battle Info is Null!");
                return;
            }

            //显示自己的荣誉排行信息
            TSingleton<PlayerHonorSystem>.GetInstance().CreateHonorInfo(mCharHonorBattleInfo);

            PlayerHonorInfo playerHonorData = TSingleton<PlayerHonorSystem>.GetInstance().GetInfoByPlayerID(TSingleton<UserData>.GetInstance().charId);
            if (playerHonorData != null)
            {
                mMyHonorInfo = playerHonorData;
                // If the friends' list is still empty, the player's own entry is inserted so the
                // Honor page has at least one row.
                if (mHonorList.Count <= 0)
                {
                    mHonorList.Add(mMyHonorInfo);
                }
            }

            // On the Honor page the summary uses charHonorValue from UserData and the counts from
            // the battle info, and the player's visible row shows its counts with the stored
            // HonorRank.
            if (IsShow && currentHonorPage == HonorPage.Honor)
            {
                ShowMyInfo(PlayerRankTypeDefine.Honor, mCharHonorBattleInfo.WinTimes, mCharHonorBattleInfo.TotalTimes, TSingleton<UserData>.GetInstance().charHonorValue);
                HonorItem playerHonor =  GetHonorItem(TSingleton<UserData>.GetInstance().charId);
                if (playerHonor != null)
                {
                    playerHonor.ShowDetailInfo(mCharHonorBattleInfo.WinTimes, mCharHonorBattleInfo.TotalTimes, mMyHonorInfo.HonorRank);
                }
            }

            //显示自己的神威排行信息
            TSingleton<PlayerHonorSystem>.GetInstance().CreateGodInfoByCharBattleInfo(mCharHonorBattleInfo);
            // Same steps for god values: the system builds the god entry from the battle info,
            // then the own entry is read back.
            PlayerHonorInfo playerGodData = TSingleton<PlayerHonorSystem>.GetInstance().GetGodInfoByPlayerID(TSingleton<UserData>.GetInstance().charId);
            if (playerGodData != null)
            {
                mMyGodInfo = playerGodData;

                // As with honour, an empty god list is seeded with the player's own entry.
                if (mGodList.Count <= 0)
                {
                    mGodList.Add(mMyGodInfo);
                }
            }

            // The row update also requires mMyGodInfo, since a failed lookup above can leave it
            // null.
            if (IsShow && currentHonorPage == HonorPage.God)
            {
                ShowMyInfo(PlayerRankTypeDefine.God, mCharHonorBattleInfo.GodWinTime, mCharHonorBattleInfo.GodTotalTime, TSingleton<UserData>.GetInstance().charGodValue);
                HonorItem playerGod = GetHonorItem(TSingleton<UserData>.GetInstance().charId);
                if (playerGod != null && mMyGodInfo != null)
                {
                    playerGod.ShowDetailInfo(mCharHonorBattleInfo.GodWinTime, mCharHonorBattleInfo.GodTotalTime, mMyGodInfo.HonorRank);
                }
            }
        }

        
        private void OnNotifyGetFriendList(object param)
        {
            // A null friend list leaves the existing lists untouched.
            List<FriendData> friendDataList = FriendSystem.Instance.FriendList;
            if (friendDataList == null)
            {
                return;
            }

            TSingleton<PlayerHonorSystem>.GetInstance().CreateHonorInfosFromFriendList(friendDataList);
            TSingleton<PlayerHonorSystem>.GetInstance().CreateGodInfoByFriendList(friendDataList);

            InitFriendsHonorInfo();
            InitGodInfo();

            // The Honor and God pages refresh their lists in place here.
            if (currentHonorPage == HonorPage.God)
            {
                // UpdateDataList refreshes the list currently shown instead of starting it again
                // as InitData does; king pages are not affected by friend data.
                UpdateListInfo(mGodList);
            }
            else if (currentHonorPage == HonorPage.Honor)
            {
                UpdateListInfo(mHonorList);
            }


        }

        private void OnNotifyFriendInfoChanged(FriendData friend)
        {
            if (friend == null)
            {
                return;
            }

            // Only a visible row is returned, so updates for friends scrolled out of view change
            // the system data only.
            HonorItem honorItem= GetHonorItem(friend.CharID);

            // Only the data for the current page type is updated; the other type is left until the
            // next full rebuild.
            if (currentHonorPage == HonorPage.Honor)
            {
                TSingleton<PlayerHonorSystem>.GetInstance().UpdateHonorInfoFromFriendData(friend);
                if (honorItem != null)
                {
                    honorItem.ShowDetailInfo(friend.WinTimes, friend.TotalTimes, friend.Rank);
                }
            }
            else if (currentHonorPage == HonorPage.God)
            {
                TSingleton<PlayerHonorSystem>.GetInstance().UpdateGodInfoFromeFriendData(friend);
                if (honorItem != null)
                {
                    honorItem.ShowDetailInfo(friend.GodWinTime, friend.GodTotalTime, friend.GodRank);
                }
            }

        }

        private void OnKingListChanged(IList<PlayerHonorInfo> list)
        {
            // The list is rebuilt by reading the system again, so it is also kept current while
            // another page is shown.
            InitKingHonorInfo();

            if (currentHonorPage == HonorPage.HonorKings)
            {
                // The table is laid out again before the new data is handed to the scroll view.
                Reposition();
                UpdateListInfo(mHonorKingList);
            }
        }

        private void OnGodKingListChanged(IList<PlayerHonorInfo> list)
        {
            InitGodKingInfo();

            if(currentHonorPage == HonorPage.GodKings)
            {
                Reposition();
                UpdateListInfo(mGodKingList);
            }
            
        }

        public void ShowMyHonorInfo()
        {
            if (mMyHonorInfo != null && IsShow)
            {
                // Total matches is worked out as wins plus losses: 12 wins and 8 losses show 20.
                ShowMyInfo(PlayerRankTypeDefine.Honor, mMyHonorInfo.WinTimes, mMyHonorInfo.LoseTimes + mMyHonorInfo.WinTimes, mMyHonorInfo.Honor);
            }
        }

        public void ShowMyGodInfo()
        {
            if(mMyGodInfo != null && IsShow)
            {
                ShowMyInfo(PlayerRankTypeDefine.God, mMyGodInfo.WinTimes, mMyGodInfo.WinTimes + mMyGodInfo.LoseTimes, mMyGodInfo.Honor);
            }
        }

        /// <summary>
        /// 显示自己信息
        /// </summary>
        private void ShowMyInfo(PlayerRankTypeDefine type, int winTime, int totalTime, int honorValue)
        {
            // Both labels show a localised caption followed by the count, separated by two spaces.
            if (mWinTimesLabel)
            {
                mWinTimesLabel.text = string.Format("{0}  {1}", UIHelper.getString(113), winTime);
            }

            if (mTotalTimesLabel)
            {
                mTotalTimesLabel.text = string.Format("{0}  {1}", UIHelper.getString(309), totalTime);
            }

            

            // Fetched again when Awake-time setup or InitComponent did not find it.
            if (mHonorInfoMgr == null)
            {
                mHonorInfoMgr = GetComponent<HonorInfoManager>();
            }

            if (type == PlayerRankTypeDefine.Honor)
            {
                // The level band is found from the raw honour value; with no matching band the
                // summary keeps only the count labels.
                PlayerHonorData data = TSingleton<PlayerHonorDataManager>.GetInstance().GetLevelDataByHonorValue(honorValue);
                if (data != null)
                {
                    if (mHonorInfoMgr != null)
                    {
                        mHonorInfoMgr.UpdateHonorInfo(data, PlayerRankTypeDefine.Honor);
                    }

                    if (mHonorExpSlider != null)
                    {
                        int curValue = honorValue;
                        int minValue = data.MinLimitation;
                        int maxValue = data.MaxLimitation;

                        // Coroutines cannot start on an inactive object, so when inactive the
                        // slider keeps its old value and only its label text changes.
                        if (gameObject.activeSelf)
                        {
                            StopCoroutine("HonorExpSliderAnimation");
                            mHonorExpSlider.value = 0;

                            // The fill fraction counts both band ends: min 100, max 199 and value
                            // 149 give (149-100+1)/(199-100+1) = 50/100 = 0.5.
                            float value = (curValue - minValue + 1) * 1.0f / (maxValue - minValue + 1);
                            StartCoroutine("HonorExpSliderAnimation", value);
                        }

                        // The label shows progress within the band without the +1, so the example
                        // above reads 49/99.
                        mHonorExpSlider.gameObject.GetComponent<UILabel>().text = string.Format("{0} {1}/{2}", UIHelper.getString(46), curValue - minValue, maxValue - minValue);
                    }
                }
            }
            else if (type == PlayerRankTypeDefine.God)
            {
                // God values use their own band table but the same slider and the same formulas.
                PlayerHonorData data = TSingleton<PlayerHonorDataManager>.GetInstance().GetGodDataByValue(honorValue);
                if (data != null)
                {
                    if (mHonorInfoMgr != null)
                    {
                        mHonorInfoMgr.UpdateHonorInfo(data, PlayerRankTypeDefine.God);
                    }

                    if (mHonorExpSlider != null)
                    {
                        int curValue = honorValue;
                        int minValue = data.MinLimitation;
                        int maxValue = data.MaxLimitation;

                        if (gameObject.activeSelf)
                        {
                            StopCoroutine("HonorExpSliderAnimation");
                            mHonorExpSlider.value = 0;

                            float value = (curValue - minValue + 1) * 1.0f / (maxValue - minValue + 1);
                            StartCoroutine("HonorExpSliderAnimation", value);
                        }

                        mHonorExpSlider.gameObject.GetComponent<UILabel>().text = string.Format("{0} {1}/{2}", UIHelper.getString(1069), curValue - minValue, maxValue - minValue);
                    }
                }

            }

        }

        /// <summary>
        ///  玩家荣誉对应等级Slider动画效果
        /// </summary>
        /// <returns></returns>
        private IEnumerator HonorExpSliderAnimation(float endValue)
        {
            // Each frame adds 1% of the target, so the fill takes about 100 frames. A target of
            // zero or below never runs the loop, since the slider was set to 0 first.
            if (mHonorExpSlider != null)
            {
                while (mHonorExpSlider.value < endValue)
                {
                    mHonorExpSlider.value += endValue * 0.01f;
                    yield return new WaitForEndOfFrame();
                }
            }
            yield break;
        }

        private void SortListByInfo(List<PlayerHonorInfo> list)
        {
            if (list == null)
            {
                return;
            }

            // Ordering is delegated to PlayerHonorSystem.SortHonor so the panel and the system
            // rank friends the same way.
            list.Sort((PlayerHonorInfo p1, PlayerHonorInfo p2) =>
            {
                return TSingleton<PlayerHonorSystem>.GetInstance().SortHonor(p1, p2);
            });
        }

        private void SortListByRank(List<PlayerHonorInfo> list)
        {
            if (list == null)
            {
                return;
            }

            // A null list is skipped without logging, unlike SetSortRank.
            list.Sort(CompareByHonorRank);
        }

        private void SetSortRank(List<PlayerHonorInfo> list)
        {
            if (list == null)
            {
                Debug.LogError("Set Sort Rank: The list is null");
                return;
            }

            int i = 0;
            int count = list.Count;

            for (i = 0; i < count; i++)
            {
                // Positions are 1-based: a sorted list of three entries gets SortRank 1, 2 and 3.
                list[i].SortRank = i + 1;
            }

            // The widget refresh is started by name, and only while the object is active in the
            // hierarchy, since coroutines cannot run otherwise.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine("DelayFreshUI");
            }
        }

        private IEnumerator DelayFreshUI()
        {
            // Waits 0.1 seconds so that rows written in the meantime are marked for redraw as
            // well.
            yield return new WaitForSeconds(0.1f);

            FreshUI(mRootTrans);
        }

        private void FreshUI(Transform root)
        {
            if (root == null)
            {
                return;
            }

            // Every widget under Root is marked changed so NGUI redraws it with its new values.
            UIWidget[] uiList = root.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget ui in uiList)
            {
                ui.MarkAsChanged();
            }
        }
        #endregion

        #region Pages Using Dynamic ScrollView
        /// <summary>
        /// Each page method picks its list and passes it to ShowListInfo.
        /// </summary>
        private void ShowFriendHonorListInfo()
        {
            ShowListInfo(mHonorList);
        }

        private void ShowKingListInfo()
        {
            ShowListInfo(mHonorKingList);
        }

        private void ShowGodListInfo()
        {
            ShowListInfo(mGodList);
        }

        private void ShowGodKingListInfo()
        {
            ShowListInfo(mGodKingList);
        }

        #endregion

        #region Dynamic ScrollView

        /// <summary>
        /// 显示列表信息
        /// </summary>
        /// <param name="list"></param>
        private void ShowListInfo(List<PlayerHonorInfo> list)
        {
            if (mDynamicSV != null)
            {
                // InitData starts the scroll view again with the new list, while UpdateListInfo
                // refreshes the list in place.
                mDynamicSV.InitData(list, OnInitItemCallback);

                // Turns on per-frame DynamicLoad in LateUpdate.
                if (!mIsUpdate)
                {
                    mIsUpdate = true;
                }
            }
        }

        private void UpdateListInfo(List<PlayerHonorInfo> list)
        {
            if (mDynamicSV != null)
            {
                // Used by the notification handlers to refresh the page already shown.
                mDynamicSV.UpdateDataList(list, true);

                if (!mIsUpdate)
                {
                    mIsUpdate = true;
                }
            }
        }

        private void OnInitItemCallback(DynamicScrollItem item, PlayerHonorInfo param)
        {
            if (item != null)
            {
                // Each loaded row gets the entry and a value type that follows the current page;
                // Honor and HonorKings, and also None, draw Honor values.
                HonorItem honorItem = item.GetComponent<HonorItem>();
                HonorItemParam honorParam = new HonorItemParam();
                honorParam.data = param;
                honorParam.type = currentHonorPage == HonorPage.God || currentHonorPage == HonorPage.GodKings ? PlayerRankTypeDefine.God : PlayerRankTypeDefine.Honor;

                if (honorItem != null)
                {
                    // The row is reset before being filled with the new entry.
                    honorItem.Reset();
                    honorItem.ShowItemInfo(honorParam);
                }
            }
        }

        private void OnDragFinished()
        {
            if (mPanel != null && mScrollView != null)
            {
                // CalculateConstrainOffset gives how far the content must move to sit inside the
                // clip area; a vertical gap of more than 100 units means the list was pulled past
                // its end.
                Bounds b = mScrollView.bounds;
                Vector3 co = mPanel.CalculateConstrainOffset(b.min, b.max);

                // Only the two king pages ask the server again; the friends' pages are filled from
                // local friend data.
                if (Mathf.Abs(co.y) > 100)
                {
                    if (currentHonorPage == HonorPage.HonorKings)
                    {
                        TSingleton<PlayerHonorSystem>.GetInstance().RequestStrongestHonorLevelPlayer();
                    }
                    else if (currentHonorPage == HonorPage.GodKings)
                    {
                        TSingleton<PlayerHonorSystem>.GetInstance().RequestGodKingsList();
                    }
                }
            }
        }

        /// <summary>
        /// 获取HonorItem
        /// </summary>
        /// <param name="charId"></param>
        /// <returns></returns>
        public HonorItem GetHonorItem(int charId)
        {
            if (mRootTrans != null)
            {
                int i = 0;
                int count = mRootTrans.childCount;

                for (; i < count; i++)
                {
                    Transform child = mRootTrans.GetChild(i);

                    DynamicScrollItem item = child.GetComponent<DynamicScrollItem>();
                    HonorItem honorItem = child.GetComponent<HonorItem>();

                    // Only the first visible row of that character is returned; with no Root, or
                    // no match, the result is null.
                    if (item != null && honorItem !=null && honorItem.charID == charId && item.widget.isVisible)
                    {
                        return honorItem;
                    }
                }
            }
            return null;
        }
        #endregion
    }
}
