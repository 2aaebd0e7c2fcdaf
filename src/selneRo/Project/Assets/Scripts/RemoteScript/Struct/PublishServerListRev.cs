/*
 * Receives the server list during login and picks the entry with the latest lastTime as the
 * current selection. Read builds a fresh list from an int count and per-server records. Invoke
 * then does one of three things: it shows a message when the list is empty; it asks the UI to
 * select the chosen server directly when RemoteManager reports a reconnect; otherwise it stores
 * the list in RemoteDataMgr and reports the get-server-list login step as succeeded. mList is set
 * to null after the empty and normal paths but kept on the reconnect path.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using xGameEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript.Struct
{

    class PublishServerListRev : AutoIReceriver<PublishServerListRev>, IReceriver
    {
        /// <summary>
        /// 接受到的服务器数量
        /// </summary>
        private int _serverCount;

        /// <summary>
        /// 接受到的服务器数据
        /// </summary>
        private List<RemoteDataMgr.ServerListInfo> mList;

        public PublishServerListRev()
        {
            
        }

        /// <summary>
        /// 读取操作
        /// </summary>

        public bool Read(BaseStructRev mRev)
        {
            // The list is allocated before the try, so Invoke's Count check finds a list after any
            // Read, even a failed one.
            mList = new List<RemoteDataMgr.ServerListInfo>();
            try
            {
                _serverCount = mRev.ReadInt();

                // A count of zero or below leaves the list empty, and Invoke then treats it as the
                // no-servers case.
                for (int i = 0; i < _serverCount; i++)
                {
                    RemoteDataMgr.ServerListInfo info = new RemoteDataMgr.ServerListInfo();
                    // Record layout: int ID, uint lastTime, string name, byte state, ushort icon,
                    // byte type.
                    info.serverID = mRev.ReadInt();
                    info.lastTime = mRev.ReadUnInt();
                    info.serverName = mRev.ReadBString();
                    byte tempState = mRev.ReadByte();
                    info.state = tempState;
                    info.icon = mRev.ReadUnShort();
                    info.type = (RemoteDataMgr.ServerType)mRev.ReadByte();
                    mList.Add(info);
                }
            }
            catch (Exception e)
            {
                ConnectProtocoolHelper.ReadError(this, e);
                return false;
            }
            return true;
        }

        public void Invoke()
        {
            // Empty list: show UI string 552 as a message and stop, without changing the selection
            // or reporting any login step.
            if (mList.Count <= 0)
            {
                xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(
                    UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyMessage, 
                    UIStringHelper.GetUIStringInfo(552));

                mList = null;
                return;
            }

            // time starts at 0 and the comparison is >=, so any entry qualifies and ties go to the
            // later index. For example, lastTimes 5, 9, 9 select index 2.
            uint time = 0;    
            int maxTimeIndex = -1;
            for (int i = 0; i < mList.Count; i++)
            {
                if (mList[i].lastTime >= time)
                {
                    time = mList[i].lastTime;
                    maxTimeIndex = i;
                }
            }

            if (maxTimeIndex >= 0)
            {
                xGameUtility.TSingleton<selneRo.RemoteScript.DataMgr.RemoteDataMgr>.GetInstance().CurrentSelectServerIndex.Value = maxTimeIndex;
            }

            // On reconnect, selection of the most recent server is requested at once instead of
            // publishing the list, and none of the login-process steps below are reported.
            if (xGameUtility.TSingleton<RemoteManager>.GetInstance().BReConnected)
            {
                if (maxTimeIndex >= 0)
                {
                    stSelectServerParam param = new stSelectServerParam();
                    param.serverId = mList[maxTimeIndex].serverID;
                    xGameUtility.TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(UILogicEventDefine.EUILogicEvent.UILogicEvent_RequestSelectServer, param);
                }
            }
            else
            {
                xGameUtility.TSingleton<RemoteDataMgr>.GetInstance().OnServerNotifyUpdateServerList(mList);
                if (mList.Count == 0)
                {
                    UserData.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.GetServerList, false);

                    xGameUtility.TSingleton<NetManager>.GetInstance().SendToServerPublicProtcol(15, 1);

                    UserData.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.SelectServer, true);
                }
                else
                {
                    UserData.GetInstance().LoginData.OnServerNotifyLoginProcessResult(selneRo.DataManager.LoginProcess.GetServerList, true);
                }
                // The reference is dropped once RemoteDataMgr has the list; the next Read
                // allocates a new one.
                mList = null;
            }
        }


        public bool ShouldInvoke()
        {
            return true;
        }

    }
}
