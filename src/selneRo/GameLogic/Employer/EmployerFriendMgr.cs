// 1：下载好友点击开始按钮雇佣信息 2：下载申请雇佣好友信息
using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.UIScript;
using selneRo.GameLogic.GameHallLogic;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.Employer
{
    public class EmployerFriendMgr : TSingleton<EmployerFriendMgr>, IDisposable
    {

        #region Notify 
        /// <summary>
        /// Raised when a friend is newly put at the head of the list by an employ-me or
        /// become-employer notification.
        /// </summary>
        System.Action addNewEmployerFriendAct;
        /// <summary>
        /// Raised after every server list batch, whether or not the batch added anything.
        /// </summary>
        System.Action notifyShowEmployerFriendList;
        #endregion

        /// <summary>
        /// Holds the SumId from the latest employ-me or successful become-employer notification. In
        /// the employ-me path it is set before the expiry check, so even an expired entry updates
        /// it.
        /// </summary>
        public int employerID
        { get; private set; }

        /// <summary>
        /// Set to true whenever a new-employer notification fires; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool bEmployerFriendAct
        { get; set; }

        /// <summary>
        /// Single notifications are inserted at index 0, so the head holds the most recent ones;
        /// server list batches are appended at the end.
        /// </summary>
        List<EmployerFriendData> employerFriendDataList = new List<EmployerFriendData>();

        private EmployerStoreMgr mStoreMgr = null;

        /// <summary>
        /// Built on first access; its InitData seeds it from the cached employer-store file.
        /// </summary>
        public EmployerStoreMgr storeMgr
        {
            get
            {
                if (mStoreMgr == null)
                {
                    mStoreMgr = new EmployerStoreMgr();
                    mStoreMgr.InitData();
                }
                return mStoreMgr;
            }
        }

        #region 接收服务器通知
        /// <summary>
        /// Each incoming friend not yet listed, matched on both SrvId and SumId, is appended only
        /// if still valid. EndTime counts seconds from ServerTime.minTime: with EndTime 3600 the
        /// end is minTime plus one hour, and the item is kept only if that is later than the
        /// current server time. Entries already in the list are left as they are.
        /// </summary>
        internal void OnServerNotifyEmployerFriendList(List<EmployerFriendData> list)
        {
            if (list == null)
            {
                return;
            }

            // 添加，更新好友数据
            foreach (var item in list)
            {
                if (item == null) continue;
                if (employerFriendDataList.Find(x => { return x.SrvId == item.SrvId && x.SumId == item.SumId; }) == null)
                {
                    int leftsec = item.EndTime;
                    DateTime endTime = ServerTime.minTime;
                    endTime = endTime.AddSeconds(leftsec);
                    DateTime curTime = ServerTime.CurServerTime;
                    // 剩余时间无效就删除
                    if (endTime > curTime)
                    {
                        employerFriendDataList.Add(item);
                    }
                }


            }

            if (notifyShowEmployerFriendList != null)
            {
                notifyShowEmployerFriendList();
            }

        }

        /// <summary>
        /// SumId 0 is rejected before anything changes. Here an end time exactly equal to the
        /// current server time still counts as valid, while the list handler above needs it to be
        /// later. Duplicates are matched on SumId alone: a friend already listed is not inserted
        /// again, but the listener and the flag still fire.
        /// </summary>
        internal void OnServerNotifyEmployMeFriend(EmployerFriendData friendData)
        {
            if (friendData == null)
            {
                return;
            }

            // 放到第一位
            if (friendData.SumId == 0)
            {
                return;
            }

            employerID = friendData.SumId;

            int leftsec = friendData.EndTime;
            DateTime endTime = ServerTime.minTime;
            endTime = endTime.AddSeconds(leftsec);
            DateTime curTime = ServerTime.CurServerTime;

            // 剩余时间无效不通知
            if (endTime < curTime)
            {
                return;
            }

            if (!employerFriendDataList.Exists(data =>
            {
                return data.SumId == friendData.SumId;
            }))
            {
                employerFriendDataList.Insert(0, friendData);
            }


            if (addNewEmployerFriendAct != null)
            {
                addNewEmployerFriendAct();
            }

            bEmployerFriendAct = true;
        }

        /// <summary>
        /// A result of 0 means success. If a friend with the same SumId and SrvId is already
        /// present, the method returns before any notification. No expiry check is made on this
        /// path.
        /// </summary>
        internal void OnServerNotifyReqBecomeEmolyer(int result, EmployerFriendData friendData)
        {
            // 成功添加到好友栏
            if (result == 0 && friendData != null)
            {
                employerID = friendData.SumId;

                foreach (var item in employerFriendDataList)
                {
                    if (item.SumId == friendData.SumId && item.SrvId == friendData.SrvId)
                    {
                        return;
                    }
                }

                employerFriendDataList.Insert(0, friendData);
                if (addNewEmployerFriendAct != null)
                {
                    addNewEmployerFriendAct();
                }

                bEmployerFriendAct = true;
            }

        }

        #endregion 

        #region 给界面提供的数据

        /// <summary>
        /// Returns the live list, so callers see later changes and can also alter it.
        /// </summary>
        public List<EmployerFriendData> GetEmployerFriendDataList
        {
            get
            {
                return employerFriendDataList;
            }
        }

        /// <summary>
        /// 添加监听新的雇员提示
        /// </summary>
        public void AddListenerAddEmployerFriendAct(Action addEmployerFriendAct)
        {
            // Adding the same handler twice makes it run twice.
            if (addNewEmployerFriendAct == null)
                addNewEmployerFriendAct = addEmployerFriendAct;
            else
                addNewEmployerFriendAct += addEmployerFriendAct;
        }

        /// <summary>
        /// 去除雇员提示
        /// </summary>
        public void RemoveListenerAddEmployerFriendAct(Action addEmployerFriendAct)
        {
            if (addNewEmployerFriendAct != null)
                addNewEmployerFriendAct -= addEmployerFriendAct;
        }

        /// <summary>
        /// 加入通知更新有新好雇佣朋友信息
        /// </summary>
        public void AddListenerShowEmployerFriendAct(System.Action EmployerFriendAct)
        {
            if (notifyShowEmployerFriendList == null)
                notifyShowEmployerFriendList = EmployerFriendAct;
            else
                notifyShowEmployerFriendList += EmployerFriendAct;
        }

        public void RemoveListenerShowEmployerFriendAct(System.Action EmployerFriendAct)
        {
            if (notifyShowEmployerFriendList != null)
                notifyShowEmployerFriendList -= EmployerFriendAct;
        }

        #endregion

        /// <summary>
        /// 请求下载雇佣朋友信息
        /// </summary>
        public void ReqMyEmployerFriendDataList()
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol((int)MSmiSocialProtocol.REQ_EMPLOYED_ADMIRER_LIST, null);
        }

        /// <summary>
        /// 请求申请雇佣信息
        /// </summary>
        public void ReqEmployMeFriendDataList()
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol((int)MSmiSocialProtocol.REQ_EMPLOYED_ME_ADMIRER_LIST, null);
        }

        /// <summary>
        /// 请求成为雇佣
        /// </summary>
        public void ReqBecomeEmployFriend(int sumId, short serId)
        {
            // Arguments go in the order sumId, then server id, the same SumId/SrvId pair the
            // friend list is matched on.
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol((int)MSmiSocialProtocol.REQ_EMPLOY_ADMIRER, new object[] { sumId, serId });
        }


        /// <summary>
        /// 申请添加好友
        /// </summary>
        public void ReqAddFriend(int sumId, short surId)
        {
            TSingleton<NetManager>.GetInstance().SendToServerSocialProtcol((int)MSmiSocialProtocol.REQ_ADD_NEW_ADMIRER, new object[] { sumId, surId });
        }

        /// <summary>
        /// Only the store manager is released; the friend list, listeners and flag stay. mStoreMgr
        /// is kept, so storeMgr afterwards returns the emptied instance without reloading from
        /// file.
        /// </summary>
        public void Dispose()
        {
            if (mStoreMgr != null)
            {
                mStoreMgr.Dispose();
            }
        }
    }
}
