/*
 * Runs the nearby-players search panel. On each Show it sets the Searching state, asks SysServer
 * for the device location and clears the list. The location reply arrives as a message to
 * _GetLocationInfoResult, which raises a join request the first time and a research request after
 * that, then switches to Stop after 12 seconds. Results arrive through UI logic events, and
 * _OnNotifyResearch copies up to four players from NearFriendData into item prefabs under the
 * table. Hide raises a quit request and clears the shared NearFriendData, while the listeners stay
 * registered until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager.Error;

namespace selneRo.Project.UIScript
{
    public class NearFriendsPanel : NGUIBasePanel
    {
        public enum NearFriendsState
        {
            Searching = 0,
            Stop = 1
        }

        #region Param
        // UIPrefab
        private GameObject nearFriendItemPrefab;

        /// <summary>
        /// The players currently shown; rebuilt from NearFriendData on each search result.
        /// </summary>
        private List<NearFriendData.NearFriendInfo> mNearFriendsList = new List<NearFriendData.NearFriendInfo>();

        /// <summary>
        /// Components and listeners are set up on the first Show, not in Awake, and only once.
        /// </summary>
        private bool _bInit = false;

        private NearFriendsState mCurrentstate = NearFriendsState.Searching;

        private Transform transRoot = null;

        //刷新(停止)搜索按钮
        private UILabel lbReseach = null;

        //搜寻附近玩家提示
        private GameObject objNearPlayerLabel = null;

        /// <summary>
        /// Stays true until the user restarts a search with the stop button; once the location
        /// arrives, it chooses between the join request and the research request.
        /// </summary>
        private bool _isFirstSearch = true;

        private string strResearch = UIHelper.getString(134);
        private string strStop = UIHelper.getString(133);

        #endregion

        #region Interface

        protected override void Awake()
        {
            var dataObj = GetComponent<XDataNearFriendsPanel>();
            if (dataObj != null)
            {
                enabled = dataObj.enabled;
                nearFriendItemPrefab = dataObj.nearFriendsItemPrefab;
            }

            base.Awake();
        }

        public override void Show()
        {
            base.Show();

            if (!_bInit)
            {
                _Init();
            }

            _InitWhenShow();
        }

        public override bool Hide()
        {
            _Reset();

            return base.Hide();
        }

       
        protected override void OnDestroy()
        {
            _RemoveListener();

            base.OnDestroy();
        }

        #endregion

        #region Normal Function

        private void _Init()
        {
            _InitComponent();

            _InitListener();

            _bInit = true;
        }

        private void _InitComponent()
        {
            // 获取根节点
            var root = transform;

            //StopBtn
            var objButtonStop = root.Find("StopButton").gameObject;
            if (objButtonStop != null)
            {
                // The label is read from the button object itself; if the button has none,
                // _SetState skips the text update.
                lbReseach = objButtonStop.GetComponent<UILabel>();
                UIEventListener.Get(objButtonStop).onClick = _OnClickStop;
            }

            //NearPlayerLabel
            objNearPlayerLabel = root.Find("NearPlayerLabel").gameObject;

            //Roots
            transRoot = root.Find("SubPanel/Table");
        }

        private void _InitListener()
        {
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyJoinToGprs, _OnNotifyJoinToGprs);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyResearch, _OnNotifyResearch);
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.NotifyAddFriendResult, _OnNotifyAddFriendResult);
        }

        private void _RemoveListener()
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyJoinToGprs, _OnNotifyJoinToGprs);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyResearch, _OnNotifyResearch);
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.NotifyAddFriendResult, _OnNotifyAddFriendResult);
        }

        private void _InitWhenShow()
        {
            _SetState(NearFriendsState.Searching);

            // Registers the panel and the method name that receive the location reply, so the name
            // must match _GetLocationInfoResult exactly.
            SysServer.SetRetMsg("NearFriendsPanel", "_GetLocationInfoResult");
            SysServer.RequestGetLocation();

            mNearFriendsList.Clear();
            // Passing the emptied list refreshes the table with a count of zero.
            _UpdateNearFriendList(mNearFriendsList);
        }

        private void _Reset()
        {
            Debug.Log("Request QuitGprs");
            // Raised on every Hide, before the shared search data is cleared, so the next Show
            // starts empty.
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestQuitGprs, null);

            TSingleton<NearFriendData>.GetInstance().ClearData();

            _SetState(NearFriendsState.Searching);

            _isFirstSearch = true;
        }

        private void _UpdateNearFriendList(List<NearFriendData.NearFriendInfo> list)
        {
            if (list == null ||
                transRoot == null ||
                nearFriendItemPrefab == null)
            {
                return;
            }

            int count = list.Count;

            //Prepare Prefab
            UIHelper.PreparePrefab(transRoot, count, nearFriendItemPrefab);

            for (int i = 0; i < count; i++)
            {
                if (i > transRoot.childCount)
                {
                    break;
                }

                Transform itemTrans = transRoot.GetChild(i);

                var info = list[i];

                // Each item receives its info through SendMessage; an item without an
                // UpdateNearFriendInfo method is skipped without error.
                itemTrans.SendMessage("UpdateNearFriendInfo", info, SendMessageOptions.DontRequireReceiver);
            }

            // 简单的重置位置
            transRoot.parent.SendMessage("ResetPosition", SendMessageOptions.DontRequireReceiver);
        }

        private void _SetState(NearFriendsState state)
        {
            mCurrentstate = state;

            if (mCurrentstate == NearFriendsState.Stop)
            {
                // Stop hides the searching hint and labels the button with the research text;
                // Searching does the opposite.
                objNearPlayerLabel.SetActive(false);

                if (lbReseach)
                {
                    lbReseach.text = strResearch;
                }
            }
            else if (mCurrentstate == NearFriendsState.Searching)
            {
                objNearPlayerLabel.SetActive(true);

                if (lbReseach)
                {
                    lbReseach.text = strStop;
                }
            }
        }

        private void _GetLocationInfoResult(string strRecv)
        {
            // The raw reply is handed to SysServer first; latitude and longitude are then read
            // back as longs and narrowed to int for GprsLocation.
            SysServer.setLocationInfo(strRecv);

            long latitude = SysServer.getLatitude();//纬度
            long longitude = SysServer.getLongitude();//经度

            NearFriendData.GprsLocation myLocation = new NearFriendData.GprsLocation();
            myLocation.longitude = (int)longitude;
            myLocation.latitude = (int)latitude;

            if (_isFirstSearch)
            {
                Debug.Log("request JoinToGprs");
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestJoinToGprs, myLocation);
            }
            else
            {
                Debug.Log("request Research");
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.RequestResearch, myLocation);
            }

            // Each location reply starts a new timer that ends the search 12 seconds later.
            StartCoroutine(_StartSearch());
        }

        IEnumerator _StartSearch()
        {
            yield return new WaitForSeconds(12);

            _SetState(NearFriendsState.Stop);
        }

        #endregion

        #region Listener

        private void _OnNotifyJoinToGprs(object param)
        {
            Debug.Log("_OnNotifyJoinToGprs" + (int)param);
            // Any param other than 1 is treated as a failed join, so the location is requested
            // again. The new reply is routed by _isFirstSearch as before.
            if ((int)param != 1)
            {
                //加入Gprs失败
                //重新获取位置后再加入GPRS组
                SysServer.RequestGetLocation();
            }
        }

        /// <summary>
        /// param is the number of players found; at most four are listed. Negative values leave
        /// the list as it is; entries with Id -1 are skipped.
        /// </summary>
        private void _OnNotifyResearch(object param)
        {
            Debug.Log("_OnNotifyResearch" + (int)param);
            const int CONST_MAX_COUNT = 4;
            int count = (int)param;
            if (count >= 0)
            {
                //只显示4个人
                int maxCount = (count >= CONST_MAX_COUNT) ? CONST_MAX_COUNT : count;
                // Clearing first makes each result replace the previous list instead of adding to
                // it.
                mNearFriendsList.Clear();
                for (int i = 0; i < maxCount; i++)
                {
                    NearFriendData.NearFriendInfo info = TSingleton<NearFriendData>.GetInstance().GetNearFriendInfoFromIdx(i);
                    if (info.Id != -1)
                    {
                        mNearFriendsList.Add(info);
                        // The table is refreshed after each added entry, so with three valid
                        // players it is rebuilt three times.
                        _UpdateNearFriendList(mNearFriendsList);
                    }
                }
            }
        }

        private void _OnNotifyAddFriendResult(object param)
        {
            // Results are ignored while the panel is inactive, since the listeners stay registered
            // after Hide.
            if (!gameObject.activeInHierarchy)
                return;

            //0表示成功
            var result = (int)param;
            if (result == 0)
            {
                PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(UIHelper.getString(ERROR_CODE.SENDSUCCESS)/*请求成功*/, MessageTipType.Default);
            }
            else
            {
                ErrorData data = null;
                // Non-zero codes are looked up in the error table; a code without an entry shows
                // no message.
                TSingleton<ErrorManager>.GetInstance().GetData(result, out data);
                if (data != null)
                {
                    PlayerUIManager.UIManager.Instance.GetPanel<MessageOKPanel>(UIDefine.MessageOKPrefab).ShowMessage(data.ErrorDesc, MessageTipType.Default);
                }
            }

        }

        #endregion

        #region Button Method

        private void _OnClickStop(GameObject go)
        {
            // While searching, this only stops the search and sends no new request. When stopped,
            // it starts again with a research request and clears the shared data and the list
            // before the new results arrive.
            if (mCurrentstate == NearFriendsState.Searching)
            {
                _SetState(NearFriendsState.Stop);
            }
            else
            {
                _isFirstSearch = false;

                // _isFirstSearch is cleared before the location request, so the reply sends a
                // research request instead of a join.
                SysServer.RequestGetLocation();

                TSingleton<NearFriendData>.GetInstance().ClearData();

                _SetState(NearFriendsState.Searching);

                mNearFriendsList.Clear();
                _UpdateNearFriendList(mNearFriendsList);
            }
        }

        #endregion
    }
}
