/*
 * Friend list panel. On initialization it asks FriendSystem for a new friend list, builds a
 * DynamicScrollView from the MyFriendItem prefab and subscribes to friend events, which OnDestroy
 * removes. Showing the panel sorts the current list, highest status first and then highest CharID,
 * and hands it to the scroll view. LateUpdate then drives DynamicLoad every frame. The bottom
 * buttons and InviteBattle set NextState, and for invites also CurrentFriendData, before raising
 * StateChanged so the owner can switch screens. Delete and info-change notifications refresh only
 * rows that are visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using selneRo.GameLogic.UILogic;

using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using xGameUtility;

namespace selneRo.Project.UIScript
{
    public class MyFriendsPanel : NGUIBasePanel
    {
        public delegate void FriendsStateHandler();
        /// <summary>
        /// Subscribers read NextState, and for group mode CurrentFriendData, when this fires.
        /// </summary>
        public event FriendsStateHandler StateChanged;

        bool mIsEdit;
        /// <summary>
        /// Set once a list has been handed to the scroll view. Nothing here clears it, so
        /// DynamicLoad runs every frame after that.
        /// </summary>
        bool mIsUpdate;
        GameObject mMyFriendItemPrefab = null;
        Transform mRootTrans = null;
        UITable mTable = null;
        UIScrollView mScrollView = null;
        DynamicScrollView<FriendData> mDynamicSV = null;
        List<FriendData> mFriendList;
        public FriendsUIState NextState { get; private set; }
        public FriendData CurrentFriendData { get; private set; }
        public int deleteFriendID { get; private set; }


        protected override void Awake()
        {
            XDataMyFriendsPanel data = GetComponent<XDataMyFriendsPanel>();
            if (data != null)
            {
                enabled = data.enabled;
            }

            base.Awake();
        }

        public override void Show ()
        {
            // Reposition lays out the table, and ResetPosition then moves the scroll view back to
            // its start.
            base.Show();

            Reposition();
            ResetPosition();

            if (gameObject.activeInHierarchy)
            {
                // Stops any InitShow or DelayResetPostion still pending from an earlier show
                // before starting a new one. The activeInHierarchy check is needed because Unity
                // cannot start coroutines on an inactive object.
                StopAllCoroutines();
                StartCoroutine("InitShow");
            }
        }


		public override bool Hide ()
		{
			// Leaves edit mode and pushes that state to every row, so the panel always reopens in
			// normal mode.
			mIsEdit = false;
			EditFriends(mIsEdit);
			return base.Hide ();
		}


        protected override void OnDestroy()
        {
            RemoveListener();

            base.OnDestroy();
        }

        void LateUpdate()
        {
            if (mIsUpdate)
            {
                if (mDynamicSV != null)
                {
                    mDynamicSV.DynamicLoad();
                }
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
            FriendSystem.Instance.RequestNewFriendDataList();
            // The prefab has to be loaded before InitComponent, which passes it to
            // mDynamicSV.Init. InitListener runs last because it subscribes to mDynamicSV.
            mMyFriendItemPrefab = FS.LoadUI("UIPrefab/MainInterface/Friends/MyFriendItem");
            InitComponent();
            InitListener();
        }

        void InitComponent()
        {
            Transform panel = transform;

            Transform SubPanel = panel.Find("SubPanel");
            if (SubPanel != null)
            {
                mScrollView = SubPanel.GetComponent<UIScrollView>();

                // The scroll view is created only when "SubPanel" exists. If it does not,
                // mDynamicSV stays null and every list method does nothing.
                mDynamicSV = new DynamicScrollView<FriendData>();
                if (mDynamicSV != null)
                {
                    mDynamicSV.Init(mMyFriendItemPrefab, mScrollView);
                }
            }

            Transform Table = panel.Find("SubPanel/Table");
            if (Table != null)
            {
                mRootTrans = Table;
                mTable = mRootTrans.GetComponent<UITable>();
            }

            //添加好友
            Transform Button_AddFriends = panel.Find("Bottom/Button_AddFriends");
            if (Button_AddFriends != null)
            {
                UIEventListener.Get(Button_AddFriends.gameObject).onClick = OnClickAddFriends;
            }

            //附近好友
            Transform Button_NearFriends = panel.Find("Bottom/Button_NearFriends");
            if (Button_NearFriends != null)
            {
                UIEventListener.Get(Button_NearFriends.gameObject).onClick = OnClickNearFriends;
            }

            //编辑
            Transform Button_Edit = panel.Find("Bottom/Button_Edit");
            if (Button_Edit != null)
            {
                UIEventListener.Get(Button_Edit.gameObject).onClick = OnClickEdit;
            }
        }

        void InitListener()
        {
            FriendSystem.Instance.AddFriendInformationCallBack(OnNotifyFriendInfoChanged);
            UILogicManager.Instance.AddEventListener(UILogicEventDefine.EUILogicEvent.AckDeleteFriendResult, OnNotifyDeleteFriendResult);
            UILogicManager.Instance.AddEventListener(UILogicEventDefine.EUILogicEvent.OnDeleteFriend, OnNotifyDeleteFriend);
            UILogicManager.Instance.AddEventListener(UILogicEventDefine.EUILogicEvent.OnGetFriendList, OnNotifyGetFriendList);

            if (mDynamicSV != null)
            {
                mDynamicSV.OnInitLoadItem += OnInitLoadItem;
            }
        }

        void RemoveListener()
        {
            // Removes exactly the handlers that InitListener added.
            FriendSystem.Instance.RemoveFriendInformationCallBack(OnNotifyFriendInfoChanged);
            UILogicManager.Instance.RemoveEventListener(UILogicEventDefine.EUILogicEvent.AckDeleteFriendResult, OnNotifyDeleteFriendResult);
            UILogicManager.Instance.RemoveEventListener(UILogicEventDefine.EUILogicEvent.OnDeleteFriend, OnNotifyDeleteFriend);
            UILogicManager.Instance.RemoveEventListener(UILogicEventDefine.EUILogicEvent.OnGetFriendList, OnNotifyGetFriendList);

            if (mDynamicSV != null)
            {
                mDynamicSV.OnInitLoadItem -= OnInitLoadItem;
            }
        }

        IEnumerator InitShow()
        {
            // Waits until the end of the frame before reading and sorting the list, then waits one
            // more frame before building the rows. A null or empty list shows nothing.
            yield return new WaitForEndOfFrame();

            mFriendList = FriendSystem.Instance.FriendList;
            if (mFriendList != null && mFriendList.Count > 0)
            {
                // The arguments are swapped so the ascending comparer gives descending order.
                // Statuses 2 and 1 put the status-2 friend first, and equal statuses with CharIDs
                // 10 and 5 put CharID 10 first.
                mFriendList.Sort((FriendData f1, FriendData f2) =>
                {
                    return SortFriendsList(f2, f1);
                });

                yield return new WaitForEndOfFrame();

                ShowFriendList(mFriendList);
            }
        }

        void OnClickAddFriends(GameObject go)
        {
            NextState = FriendsUIState.AddFriends;
            if (StateChanged != null)
            {
                StateChanged();
            }
        }

        void OnClickNearFriends(GameObject go)
        {
            NextState = FriendsUIState.NearFriends;
            if (StateChanged != null)
            {
                StateChanged();
            }
        }

        void OnClickEdit(GameObject go)
        {
            // Toggles edit mode and applies it to every existing row. New rows get the mode in
            // OnInitItemCallback.
            mIsEdit = !mIsEdit;
            EditFriends(mIsEdit);
        }

        void EditFriends(bool bEdit)
        {
            if (mRootTrans != null)
            {
                // Goes through every child of the table. Children without a MyFriendItem are
                // skipped.
                int count = mRootTrans.childCount;
                for (int i = 0; i < count; i++)
                {
                    Transform rw = mRootTrans.GetChild(i);

                    if (rw != null)
                    {
                        MyFriendItem item = rw.GetComponent<MyFriendItem>();
                        if (item)
                        {
                            item.EditMyFriendItem(bEdit);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// MyFriendItem调用分组切磋
        /// </summary>
        /// <param name="data">FriendData</param>
        public void InviteBattle(FriendData data)
        {
            // Both values are set before StateChanged is raised, so handlers see the friend that
            // was chosen.
            NextState = FriendsUIState.GroupMode;
            CurrentFriendData = data;

            if (StateChanged != null)
            {
                StateChanged();
            }         
        }

        void OnInitLoadItem()
        {
        }


        void ShowFriendList(List<FriendData> list)
        {
            if (mDynamicSV != null)
            {
                // Builds the rows from the list. OnInitItemCallback fills each one as the scroll
                // view creates it.
                mDynamicSV.InitData(list, OnInitItemCallback);
                mIsUpdate = true;
            }
        }

        void UpdateFriendList(List<FriendData> list)
        {
            if (mDynamicSV != null)
            {
                // Passes the new list to the existing scroll view, then refreshes the visible rows
                // directly.
                mDynamicSV.UpdateDataList(list, false);
                UpdateItemData(list);
                
                mIsUpdate = true;
            }
        }

        void UpdateItemData(List<FriendData> list)
        {
            if (mDynamicSV != null)
            {
                List<DynamicScrollItem> itemList = mDynamicSV.itemList;
                
                int itemCount = itemList.Count;
                
                for (int i = 0; i < itemCount; i++)
                {
                    if(itemList[i].widget.isVisible)
                    {
                        MyFriendItem friendItem = itemList[i].GetComponent<MyFriendItem>();
                        if(friendItem != null)
                        {
                            // Matches each visible row to its friend by CharID, a linear search
                            // for each row. Rows whose friend is no longer in the list are left
                            // unchanged.
                            FriendData friend = list.Find(data => data.CharID == friendItem.MyFriendCharID);
                            if(friend != null)
                            {
                                friendItem.UpdateMyFriendItem(friend);
                            }
                        }
                    }
                }
            }
        }

        void OnInitItemCallback(DynamicScrollItem item, FriendData friend)
        {
            if (item != null)
            {
                // Names the row after its data index with four digits, so index 7 becomes "0007".
                // Up to 9999, sorting by name then matches sorting by index.
                item.name = item.dataIndex.ToString("D4");

                MyFriendItem myFriendItem = item.transform.GetComponent<MyFriendItem>();

                myFriendItem.UpdateMyFriendItem(friend);
                // New rows pick up the current edit mode, so rows created while editing show edit
                // controls.
                myFriendItem.EditMyFriendItem(mIsEdit);
            }
        }

        void OnNotifyGetFriendList(object param)
        {
            // Sorts the list from FriendList in place and rebuilds the rows from it.
            mFriendList = FriendSystem.Instance.FriendList;

            mFriendList.Sort((FriendData f1, FriendData f2) =>
            {
                return SortFriendsList(f2, f1);
            });

            ShowFriendList(mFriendList);
        }

        void OnNotifyFriendInfoChanged(FriendData friend)
        {
            if (friend == null)
            {
                return;
            }

            // Only the visible row for this friend is refreshed. If that friend has no visible
            // row, nothing changes on screen.
            mFriendList = FriendSystem.Instance.FriendList;
            
            MyFriendItem myFriendItem = GetMyFriendItem(friend.CharID);

            if (myFriendItem != null)
            {
                myFriendItem.UpdateMyFriendItem(friend);
            }
        }

        /// <summary>
        /// 接收到删除好友信息回复   AckChatDeleteFriendInfo
        /// </summary>
        /// <param name="param"></param>
        void OnNotifyDeleteFriendResult(object param)
        {
            // Results that arrive while the panel is hidden are dropped, so no message box
            // appears. param must be a boxed int.
            if (!gameObject.activeInHierarchy)
            {
                return;
            }

            int result = (int)param;

            // A result of 0 means success, which shows UI string 304. Any other code shows the
            // ErrorManager description for that code, or UI string 305 when there is none.
            if (result == 0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(304), global::MessageTipType.Default);
                mFriendList = FriendSystem.Instance.FriendList;
            }
            else
            {
                string tip = string.Empty;
                ErrorData errorData = null;
                ErrorManager.Instance.GetData(result, out errorData);
                if (errorData != null)
                {
                    tip = errorData.ErrorDesc;
                }
                else
                {
                    tip = UIHelper.getString(305);
                }
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(tip, global::MessageTipType.Default);
            }
        }

        void OnNotifyDeleteFriend(object param)
        {
            // param must be a boxed int. Only IDs above 0 that have a visible row are acted on.
            int friendId = (int)param;
            if (friendId > 0)
            {
                MyFriendItem myFriendItem = GetMyFriendItem(friendId);

                if (myFriendItem)
                {
                    // Hides the row straight away. The table layout and data refresh follow in
                    // DelayResetPostion.
                    myFriendItem.gameObject.SetActive(false);

                    if (gameObject.activeInHierarchy)
                    {
                        // The coroutine is started by its name as text, so this string must match
                        // the method name. Show stops it through StopAllCoroutines.
                        StartCoroutine("DelayResetPostion", 0.05f);
                    }
                }
            }
        }

        IEnumerator DelayResetPostion(float time)
        {
            // Lays out the table again at once, so the gap left by the hidden row closes before
            // the data refresh one frame later.
            Reposition();

            yield return new WaitForEndOfFrame();

            if (mFriendList != null && mFriendList.Count > 0)
            {
                mFriendList.Sort((FriendData f1, FriendData f2) =>
                {
                    return SortFriendsList(f2, f1);
                });

                yield return new WaitForEndOfFrame();

                // Updates the data in place instead of rebuilding it with ShowFriendList, so the
                // existing rows are kept.
                UpdateFriendList(mFriendList);
            }
        }

        /// <summary>
        /// Compares in ascending order, by CurrentStatus first and then by CharID. It returns 0
        /// only for equal CharIDs, and callers swap the arguments to sort in descending order.
        /// </summary>
        int SortFriendsList(FriendData friend1, FriendData friend2)
        {
 
                if (friend1.CurrentStatus > friend2.CurrentStatus)
                {
                    return 1;
                }
                else if (friend1.CurrentStatus == friend2.CurrentStatus)
                {
                    if (friend1.CharID > friend2.CharID)
                    {
                        return 1;
                    }
                    else if (friend1.CharID == friend2.CharID)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    return -1;
                }
        }

        MyFriendItem GetMyFriendItem(int friendId)
        {
            if (mRootTrans != null)
            {
                int count = mRootTrans.childCount;
                for (int i = 0; i < count; i++)
                {
                    Transform rw = mRootTrans.GetChild(i);

                    // A row counts only if it has both a MyFriendItem and a DynamicScrollItem, a
                    // matching CharID and a visible widget. The first such child is returned, and
                    // null if none matches.
                    MyFriendItem item = rw.GetComponent<MyFriendItem>();

                    DynamicScrollItem dsItem = rw.GetComponent<DynamicScrollItem>();

                    if (item != null && dsItem != null && item.MyFriendCharID == friendId && dsItem.widget.isVisible)
                    {
                        return item;
                    }
                }
            }

            return null;
        }

        public void Reposition()
        {
            // Both helpers do nothing when the table or scroll view was not found during
            // InitComponent.
            if (mTable)
            {
                mTable.Reposition();
            }
        }

        public void ResetPosition()
        {
            if (mScrollView)
            {
                mScrollView.ResetPosition();
            }
        }
    }
}
