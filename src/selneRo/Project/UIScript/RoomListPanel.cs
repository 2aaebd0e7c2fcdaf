/*
 * Shows the room list with two tabs, normal rooms and friend rooms, drawn into a scroll grid
 * through a DragPanelManager. Each Show sends at most one server refresh per tab, when that tab is
 * first entered; later tab switches redraw from the cached list only. Updates from the server
 * arrive through the room system's two list listeners, and each one redraws only when its tab is
 * current. The return and create buttons switch game state, and the tab buttons are matched to
 * pages by parsing their object names as integers.
 */
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.RoomSystem;
using selneRo.Project.Assets.Scripts.GameStates;
using PlayerUIManager;

namespace selneRo.Project.UIScript
{
    public class RoomListPanel : SubPagePanel
    {
        private Transform mItemRoot = null;
        private DragPanelManager mDragPanel;

        /// <summary>
        /// These flags make the first entry into each tab after a Show send one refresh request;
        /// Show sets them back to true.
        /// </summary>
        private bool mFirstRefreshNormalRoomList = true;
        private bool mFirstRefreshFriendRoomList = true;

        #region 初始化相关

        protected override void Awake()
        {
            XDataRoomListPanel data = this.GetComponent<XDataRoomListPanel>();

            if (data != null)
            {
                this.enabled = data.enabled;
            }

            base.Awake();
        }

        protected override void Initialize()
        {
            base.Initialize();
            InitComponent();
            InitButtonEvent();
            InitListeners();
        }

        // 初始化组件
        private void InitComponent()
        {
            // The grid path and the menu path below are fixed hierarchy paths; if one is missing,
            // Find returns null and the later calls fail.
            mItemRoot = _cachedTransform.Find("Animation/ScrollView/ScrollView/Grid");
            mDragPanel = new DragPanelManager(mItemRoot);

            List<UIItemHighLight> highLightList = new List<UIItemHighLight>();

            Transform btnMenu = _cachedTransform.Find("Menu/Animation");
            // Each menu child gives one highlight, added in hierarchy order; a child without
            // UIItemHighLight adds a null entry.
            foreach (Transform child in btnMenu)
            {
                UIItemHighLight highLight = child.GetComponent<UIItemHighLight>();
                highLightList.Add(highLight);
            }
            InitHighlights(highLightList);
        }

        // 初始化按钮事件
        private void InitButtonEvent()
        {
            //关闭界面
            UIEventListener.Get(_cachedTransform.Find("TopRight/Button_Return").gameObject).onClick = OnClickReturn;

            Transform btnMenu = _cachedTransform.Find("Menu/Animation");
            foreach (Transform child in btnMenu)
            {
                // Every menu child shares this one handler, which tells the tabs apart by the
                // child's name.
                UIEventListener.Get(child.gameObject).onClick = OnClickItemType;
            }

            UIEventListener.Get(_cachedTransform.Find("Animation/Button/CreateWarButton").gameObject).onClick = OnClickCreateRoom;
        }

        private void InitListeners()
        {
            // These listeners stay attached for the panel's whole life, even while it is hidden,
            // and OnDestroy removes them through RemoveListeners.
            xGameUtility.TSingleton<RoomSystem>.GetInstance().NormalRoomList.AddListener(_OnNormalRoomListUpdate);
            xGameUtility.TSingleton<RoomSystem>.GetInstance().FriendRoomList.AddListener(_OnFriendRoomListUpdate);
        }

        private void RemoveListeners()
        {
            xGameUtility.TSingleton<RoomSystem>.GetInstance().NormalRoomList.RemoveListener(_OnNormalRoomListUpdate);
            xGameUtility.TSingleton<RoomSystem>.GetInstance().FriendRoomList.RemoveListener(_OnFriendRoomListUpdate);
        }

        #endregion

        protected override void OnDestroy()
        {
            RemoveListeners();
            base.OnDestroy();
        }


        #region 逻辑实现

        /// <summary>
        /// 显示
        /// </summary>
        /// 
        public override void Show()
        {
            // Every grid child is turned active again before base.Show, before any tab redraws the
            // list.
            for (int i = 0; i < mItemRoot.childCount; i++)
            {
                mItemRoot.GetChild(i).gameObject.SetActive(true);
            }

            base.Show();

            mFirstRefreshNormalRoomList = true;
            mFirstRefreshFriendRoomList = true;

            //进入到页面显示的方法
            ChangeToPage(RoomListPage.NormalRoomPage);
        }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        /// <returns>如果成功隐藏，返回true；否则返回false</returns>
        public override bool Hide()
        {
            // With the current page set to None, both update handlers return without redrawing
            // while the panel is hidden.
            ChangeToPage(RoomListPage.None);
            return base.Hide();
        }

        //进入页面时需要处理的数据
        protected override void OnEnterPage(int pageIndex)
        {
            RoomListPage pageType = (RoomListPage)pageIndex;
            switch (pageType)
            {
                case RoomListPage.NormalRoomPage:
                    {
                        // The cached list is drawn at once, so the tab shows the last known rooms
                        // before any server answer comes back.
                        UpdateRoomList(RoomListPage.NormalRoomPage);
                        // RequestRefreshRoomList takes no argument, so the search type for this
                        // tab is set on the room system before the request goes out.
                        xGameUtility.TSingleton<RoomSystem>.GetInstance().RefreshRoomType = RoomDataDefine.SearchRoomType.RoomTypeNormal;
                        if (mFirstRefreshNormalRoomList == true)
                        {
                            xGameUtility.TSingleton<RoomSystem>.GetInstance().RequestRefreshRoomList();
                            mFirstRefreshNormalRoomList = false;
                        }
                    }
                    break;
                case RoomListPage.FriendRoomPage:
                    {
                        UpdateRoomList(RoomListPage.FriendRoomPage);
                        xGameUtility.TSingleton<RoomSystem>.GetInstance().RefreshRoomType = RoomDataDefine.SearchRoomType.RoomTypeFriend;
                        if (mFirstRefreshFriendRoomList == true)
                        {
                            xGameUtility.TSingleton<RoomSystem>.GetInstance().RequestRefreshRoomList();
                            mFirstRefreshFriendRoomList = false;
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        private void _OnNormalRoomListUpdate()
        {
            // Updates for a tab that is not current are dropped; that tab redraws from the cache
            // the next time it is entered.
            RoomListPage pageType = (RoomListPage)CurPageIndex;
            if (pageType != RoomListPage.NormalRoomPage)
            {
                return;
            }

            UpdateRoomList(RoomListPage.NormalRoomPage);
        }

        private void _OnFriendRoomListUpdate()
        {
            RoomListPage pageType = (RoomListPage)CurPageIndex;
            if (pageType != RoomListPage.FriendRoomPage)
            {
                return;
            }

            UpdateRoomList(RoomListPage.FriendRoomPage);
        }

        /// <summary>
        /// Any page other than the two tabs gets an empty list, which leaves the grid with no room
        /// items.
        /// </summary>
        private void UpdateRoomList(RoomListPage pageType)
        {
            List<RoomInfo> roomList = null;
            if (pageType == RoomListPage.NormalRoomPage)
            {
                roomList = xGameUtility.TSingleton<RoomSystem>.GetInstance().NormalRoomList.RoomList;
            }
            else if (pageType == RoomListPage.FriendRoomPage)
            {
                roomList = xGameUtility.TSingleton<RoomSystem>.GetInstance().FriendRoomList.RoomList;
            }
            else
            {
                roomList = new List<RoomInfo>();
            }

            mDragPanel.UpdateItems<RoomInfo>("RoomItem", roomList);
            // The scroll position is reset after each redraw, including redraws from server
            // updates, so the view goes back to the start of the list.
            mDragPanel.ResetPanelPosition();
        }

        //退出界面
        private void OnClickReturn(GameObject go)
        {
            xGameUtility.TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.GHome);
        }

        //点击两类房间
        private void OnClickItemType(GameObject go)
        {
            int pageIndex = 0;
            // A menu child named "abc" fails to parse and is ignored; a numeric name that is
            // neither tab shows a message box instead of changing page.
            if (!int.TryParse(go.name, out pageIndex))
            {
                return;
            }

            RoomListPage pageType = (RoomListPage)pageIndex;
            if (pageType == RoomListPage.NormalRoomPage || pageType == RoomListPage.FriendRoomPage)
            {
                ChangeToPage(pageType);
            }
            else
            {
                // The message text is UIHelper string 30, shown with the default tip type.
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(30), MessageTipType.Default);        
            }
        }

        //进入创建房间战斗
        private void OnClickCreateRoom(GameObject go)
        {
            // Creating a room here only switches the game state; no room request is sent from this
            // panel.
            xGameUtility.TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.CustomCreate);
        }

        #endregion
    }
}
