/*
 * Drives the social screen: the friend list, the player search and the list of incoming friend
 * requests. Awake finds child widgets by fixed hierarchy paths, loads one item prefab for each
 * list and subscribes to UILogicManager events. Data lives in FriendSystem.Instance. When an
 * "updated" event arrives, the matching list is rebuilt by making enough item children and pushing
 * one FriendData into each via SendMessage. Result events carry an int error ID, where 0 means
 * success; other IDs are looked up in ErrorManager and shown in a MessageOKPanel. Searching raises
 * an event with the typed name rather than calling FriendSystem directly. OnDestroy removes the
 * UILogicManager listeners that Awake added.
 */
using UnityEngine;
using System;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.DataManager.Error;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.GameStates.SocialStates;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;


namespace selneRo.Project.UIScript
{
    public class SocialPanel : NGUIBasePanel
    {
        #region components

        /// <summary>
        /// Widget references are found by path, so each one may be null if the prefab's hierarchy
        /// changes. The methods below check for null before use.
        /// </summary>
        UIInput _nameInput = null;
        Transform _friendItemRoot;
        GameObject _friendItemPrefab;

        Transform _searchItemRoot;
        GameObject _searchItemPrefab;

        Transform _applyItemRoot;
        GameObject _applyItemPrefab;

        /// <summary>
        /// Top-level view containers for the three tabs.
        /// </summary>
        GameObject _friendListView;
        GameObject _searchFriendView;
        GameObject _applyListView;

        /// <summary>
        /// Badge object on the apply-list tab and its number label. They show how many friend
        /// requests are still unprocessed.
        /// </summary>
        GameObject _objApplyCount;
        UILabel _lbApplyCount;
        #endregion

        public SocialPanel() { }

        /// <summary>
        /// InitComponent must run before any listener is added, because the handlers read the
        /// cached roots and prefabs.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            InitComponent();

            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCHLIST_UPDATED, _OnNotifySearchListUpdated);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_ADDFRIEND_RESULT, _OnNotifyAddFriendResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_STATE_ENTERED, _OnSocialStateEnter);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_STATE_EXITE, _OnSocialStateExit);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_FRIENDLIST_UPDATED, _OnNotifyFriendListUpdated);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_APPLYLIST_UPDATED, _OnNotifyApplyListUpdated);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_AGREE_APPLY_RESULT, _OnNotifyAgreeApplyResult);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_REFUSE_APPLY_RESULT, _OnNotifyRefuseApplyResult);

            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.EVENT_DELETE_FRIEND_RESULT, _OnNotifyDeleteFriendResult);
            // ApplyCount is observed directly on FriendSystem, not through UILogicManager. Its
            // callback receives both the new and the old value.
            FriendSystem.Instance.ApplyCount.AddListener(_OnApplyCountChanged);
        }

        void InitComponent()
        {
            Transform trans = transform;
            _nameInput = GetComponent<UIInput>("SearchFriendView/Other/NameInput");

            //好友列表
            _friendItemRoot = trans.Find("FriendListView/FriendList/ItemRoot");
            // Item prefabs are loaded as assets, not found in the scene. They are the templates
            // the list roots are filled from.
            _friendItemPrefab = xGameUtility.FS.LoadUI("UIPrefab/Social/FriendItem", typeof(GameObject)) as GameObject;

            //搜索结果
            _searchItemRoot = trans.Find("SearchFriendView/SearchList/ItemRoot");
            _searchItemPrefab = xGameUtility.FS.LoadUI("UIPrefab/Social/FriendSearchItem", typeof(GameObject)) as GameObject;

            //申请列表
            _applyItemRoot = trans.Find("ApplyListView/ApplyList/ItemRoot");
            _applyItemPrefab = xGameUtility.FS.LoadUI("UIPrefab/Social/ApplyItem", typeof(GameObject)) as GameObject;

            _friendListView = GetObj("FriendListView");
            _searchFriendView = GetObj("SearchFriendView");
            _applyListView = GetObj("ApplyListView");

            _objApplyCount = GetObj("ComPanel/Tabs/ApplyList/UnprocessCount");
            _lbApplyCount = GetComponent<UILabel>("ComPanel/Tabs/ApplyList/UnprocessCount/Number");

            //ui logic
            Transform child = trans.Find("ComPanel/ReturnButton");
            if (child != null)
            {
                UIEventListener.Get(child.gameObject).onClick = OnClickReturn;
            }

            child = trans.Find("ComPanel/Tabs/FriendList");
            if (child != null)
            {
                UIEventListener.Get(child.gameObject).onClick = OnClickFriendListTab;
            }

            child = trans.Find("ComPanel/Tabs/SearchList");
            if (child != null)
            {
                UIEventListener.Get(child.gameObject).onClick = OnClickSearchFriendTab;
            }

            child = trans.Find("ComPanel/Tabs/ApplyList");
            if (child != null)
            {
                UIEventListener.Get(child.gameObject).onClick = OnClickApplyListTab;
            }

            child = trans.Find("SearchFriendView/Other/SearchButton");
            if (child != null)
            {
                UIEventListener.Get(child.gameObject).onClick = OnClickSearch;
            }
        }

        void OnClickReturn(GameObject go)
        {
            // Leaving the screen is done by switching the game state to the lobby, not by hiding
            // this panel.
            TSingleton<GameStateManager>.GetInstance().ChangeState(GameState.ENUM_GAMESTATE_LOBBY);
        }

        void OnClickFriendListTab(GameObject go)
        {
        }

        void OnClickSearchFriendTab(GameObject go)
        {
        }

        void OnClickApplyListTab(GameObject go)
        {
        }

        /// <summary>
        /// Rebuilds the friend rows from FriendSystem.Instance.FriendList. PreparePrefab is asked
        /// for list.Count children under the root. Each child i then receives list[i] through its
        /// UpdateFriendItem handler. If fewer children exist than entries, the childCount check
        /// ends the loop early. Example: 3 friends but only 2 children means rows 0 and 1 are
        /// filled, and then the loop breaks.
        /// </summary>
        void UpdateFriendList()
        {
            if (_friendItemRoot == null || _friendItemPrefab == null) return;

            var list = FriendSystem.Instance.FriendList;
            if (list == null) return;


            UIHelper.PreparePrefab(_friendItemRoot, list.Count, _friendItemPrefab);

            for (int i = 0; i < list.Count; i++)
            {
                FriendData getData = list[i];
                if (_friendItemRoot.childCount <= i) break;
                Transform child = _friendItemRoot.GetChild(i);
                // DontRequireReceiver means a child without an UpdateFriendItem handler is skipped
                // without an error.
                child.SendMessage("UpdateFriendItem", getData, SendMessageOptions.DontRequireReceiver);
            }

            // The root's parent is told to ResetPosition after the rows change.
            _friendItemRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Works like UpdateFriendList, but for FriendSystem.Instance.SearchList. It uses the
        /// search prefab and sends UpdateSearchItem to each child.
        /// </summary>
        void UpdateSearchList()
        {
            if (_searchItemRoot == null || _searchItemPrefab == null) return;

            var list = FriendSystem.Instance.SearchList;
            if (list == null) return;


            UIHelper.PreparePrefab(_searchItemRoot, list.Count, _searchItemPrefab);

            for (int i = 0; i < list.Count; i++)
            {
                FriendData getData = list[i];
                if (_searchItemRoot.childCount <= i) break;
                Transform child = _searchItemRoot.GetChild(i);
                child.SendMessage("UpdateSearchItem", getData, SendMessageOptions.DontRequireReceiver);
            }

            _searchItemRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Works like UpdateFriendList, but for FriendSystem.Instance.ApplyList. It uses the apply
        /// prefab and sends UpdateApplyItem to each child.
        /// </summary>
        void UpdateApplyList()
        {
            if (_applyItemRoot == null || _applyItemPrefab == null) return;

            var list = FriendSystem.Instance.ApplyList;
            if (list == null) return;


            UIHelper.PreparePrefab(_applyItemRoot, list.Count, _applyItemPrefab);

            for (int i = 0; i < list.Count; i++)
            {
                FriendData getData = list[i];
                if (_applyItemRoot.childCount <= i) break;
                Transform child = _applyItemRoot.GetChild(i);
                child.SendMessage("UpdateApplyItem", getData, SendMessageOptions.DontRequireReceiver);
            }

            _applyItemRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// Only the new value cur is used; last is ignored. A count of zero or below hides the
        /// badge, and the label keeps its old text until the badge is shown again. Example: cur 4
        /// shows the badge with "4", and then cur 0 hides it.
        /// </summary>
        void _OnApplyCountChanged(int cur, int last)
        {
            int count = cur;
            if (_objApplyCount != null && _lbApplyCount != null)
            {
                if (count > 0)
                {
                    _objApplyCount.SetActive(true);
                    _lbApplyCount.text = count.ToString();
                }
                else
                {
                    _objApplyCount.SetActive(false);
                }
            }
        }

        void OnClickSearch(GameObject go)
        {
            // An empty name sends no request. Otherwise the raw input text is passed on as the
            // event payload.
            if (_nameInput == null || _nameInput.value.Length <= 0)
            {
                return;
            }

            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.EVENT_SEARCH_PLAYER, _nameInput.value);
        }

        /// <summary>
        /// Unsubscribing stops UILogicManager from calling handlers on a destroyed panel.
        /// </summary>
        protected override void OnDestroy()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_SEARCHLIST_UPDATED, _OnNotifySearchListUpdated);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_ADDFRIEND_RESULT, _OnNotifyAddFriendResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_STATE_ENTERED, _OnSocialStateEnter);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_STATE_EXITE, _OnSocialStateExit);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_FRIENDLIST_UPDATED, _OnNotifyFriendListUpdated);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_APPLYLIST_UPDATED, _OnNotifyApplyListUpdated);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_AGREE_APPLY_RESULT, _OnNotifyAgreeApplyResult);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_REFUSE_APPLY_RESULT, _OnNotifyRefuseApplyResult);

            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.EVENT_DELETE_FRIEND_RESULT, _OnNotifyDeleteFriendResult);
            base.OnDestroy();
        }

        private void _OnSocialStateEnter(object param)
        {
            SocialStateType type = (SocialStateType)param;
        }

        private void _OnSocialStateExit(object param)
        {

        }

        void _OnNotifySearchListUpdated(object param)
        {
        }

        /// <summary>
        /// Events that arrive while the panel is inactive in the hierarchy are ignored. The param
        /// must be a boxed int, or the cast throws. A success shows the string for
        /// ERROR_CODE.SENDSUCCESS. A nonzero ID with no ErrorManager entry shows nothing at all.
        /// </summary>
        void _OnNotifyAddFriendResult(object param)
        {
            if (!gameObject.activeInHierarchy) return;

            int errorID = (int)param;
            if (errorID == 0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(ERROR_CODE.SENDSUCCESS), MessageTipType.Default);
            }
            else
            {
                ErrorData err = null;
                TSingleton<ErrorManager>.GetInstance().GetData(errorID, out err);

                if (err != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(err.ErrorDesc, MessageTipType.Default);
                }
            }
        }

        /// <summary>
        /// The rebuild happens only while the panel is active, so updates that arrive while it is
        /// hidden are dropped here.
        /// </summary>
        void _OnNotifyFriendListUpdated(object param)
        {
            if (!gameObject.activeInHierarchy) return;

            UpdateFriendList();
        }

        void _OnNotifyApplyListUpdated(object param)
        {
            if (!gameObject.activeInHierarchy) return;

            UpdateApplyList();
        }

        /// <summary>
        /// Works like the add-friend result handler. Success shows the localized string with ID
        /// 344.
        /// </summary>
        void _OnNotifyAgreeApplyResult(object param)
        {
            if (!gameObject.activeInHierarchy) return;

            int errorID = (int)param;
            if (errorID == 0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(344), MessageTipType.Default);
            }
            else
            {
                ErrorData err = null;
                TSingleton<ErrorManager>.GetInstance().GetData(errorID, out err);

                if (err != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(err.ErrorDesc, MessageTipType.Default);
                }
            }
        }

        /// <summary>
        /// On success no message is shown. Only a nonzero ID that is found in ErrorManager produces
        /// a popup.
        /// </summary>
        void _OnNotifyRefuseApplyResult(object param)
        {
            if (!gameObject.activeInHierarchy) return;

            int errorID = (int)param;
            if (errorID == 0)
            {
            }
            else
            {
                ErrorData err = null;
                TSingleton<ErrorManager>.GetInstance().GetData(errorID, out err);

                if (err != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(err.ErrorDesc, MessageTipType.Default);
                }
            }
        }

        /// <summary>
        /// On success the friend rows are rebuilt from FriendSystem right away. On failure a
        /// message is always shown: the error's description if ErrorManager knows the ID, otherwise
        /// the localized string with ID 305.
        /// </summary>
        void _OnNotifyDeleteFriendResult(object param)
        {
            if (!gameObject.activeInHierarchy) return;
            int errorID = (int)param;
            if (errorID == 0)
            {
                UpdateFriendList();
            }
            else
            {
                string msg = string.Empty;
                ErrorData err = null;
                TSingleton<ErrorManager>.GetInstance().GetData(errorID, out err);

                if (err != null)
                {
                    msg = err.ErrorDesc;
                }
                else
                {
                    msg = UIHelper.getString(305);
                }

                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(msg, MessageTipType.Default);
            }
        }
    }
}
