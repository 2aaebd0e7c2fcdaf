/*
 * Keeps the most recently pushed server list, a per-type grouping of it, the chosen server and
 * assorted combat connection values. OnServerNotifyUpdateServerList rebuilds the list and the
 * grouping, restores the selection index from the server id saved in PlayerPrefs and subscribes to
 * the select-server UI event again. It then calls each list-update listener with the new count.
 * When that event fires, _OnRequestSelectServer records the chosen id and unsubscribes itself.
 * Index getters read the flat list, and type queries read the grouping.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;
using System.Collections.Generic;
using System;
using xGameUtility;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.RemoteScript.DataMgr
{
    public class RemoteDataMgr : TSingleton<RemoteDataMgr>, IDisposable
    {
        public int CombatLoginSign;
        public int CombatServerPort;
        public int TryChangeCount;
        public int ActiveHeroInstanceId;
        public int CombatId;

        public string CombatServerIp = string.Empty;

        private int selectServerID;
        public int GetSelectServerID { get { return selectServerID; } }
        /// <summary>
        /// Starts at -1, meaning no entry has matched the saved server id; a later list without a
        /// match leaves the old value in place.
        /// </summary>
        public TSimpleNotifier<int> CurrentSelectServerIndex = new TSimpleNotifier<int>(-1);
        public bool CombatTcp = true;
        public bool PreCombatTcp = true;

        List<ServerListInfo> m_ServerList = new List<ServerListInfo>();
        private UnityAction<int> m_UpdateAction;

        public struct ServerListInfo
        {
            public int serverID;
            public uint lastTime;
            public string serverName;
            public int state;
            public int icon;
            public ServerType type;
            public ServerListInfo(int id, uint ilastTime, string name, int istate, int iIcon, ServerType type)
            {
                serverID = id;
                lastTime = ilastTime;
                serverName = name;
                state = istate;
                icon = iIcon;
                this.type = type;
            }
        }

        public RemoteDataMgr()
        {
        }
      public void Dispose()
        {
            m_ServerList.Clear();
            mServerDic.Clear();
            m_UpdateAction = null;
        }

     public void OnServerNotifyUpdateServerList(List<ServerListInfo> mList)
        {
            m_ServerList.Clear();
            // The listener removes itself on first use, so it is added again on every list update.
            TSingleton<UILogicManager>.GetInstance().AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_RequestSelectServer, _OnRequestSelectServer);
            mServerDic.Clear();
          for (int i = 0; i < mList.Count; ++i)
            {
                ServerListInfo serverInfo = new ServerListInfo(mList[i].serverID, mList[i].lastTime, mList[i].serverName, mList[i].state, mList[i].icon, mList[i].type);
                m_ServerList.Add(serverInfo);
                UpdateServerDict(serverInfo.type, serverInfo);
                // The saved id and the entry id are compared as strings. For example, a saved "12"
                // and a third entry with id 12 set the index to 2; with duplicate ids the last
                // match wins.
                string lastServerSid = PlayerPrefs.GetString(GlobalDefine.GAME_USER_SID);
              if (lastServerSid == mList[i].serverID.ToString())
                {
                    CurrentSelectServerIndex.Value = i;
                }
          }
          if (m_UpdateAction != null)
          {
              // Each listener in the invocation list is called in turn with the new entry count.
              var array = m_UpdateAction.GetInvocationList();
              for (int i = 0; i < array.Length; ++i)
              {
                  var action = ((UnityAction<int>)array[i]);
                  action(m_ServerList.Count);
              }
          }
        }
        void _OnRequestSelectServer(object param)
        {
            TSingleton<UILogicManager>.GetInstance().RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_RequestSelectServer, _OnRequestSelectServer);
          // param must be a stSelectServerParam; anything else, null included, throws here or on
          // the next line.
          stSelectServerParam selectServerParam = (stSelectServerParam)param;
            selectServerID = selectServerParam.serverId;
        }
        public int ServerCount
        {
            get { return m_ServerList.Count; }
        }
        /// <summary>
        /// Returns the live list itself, so callers see and can change the stored entries.
        /// </summary>
        public List<ServerListInfo> ServerList
        {
            get{ return m_ServerList; }
        }
        public string GetServerNameByIndex(int index)
        {
            // Out-of-range indexes give an empty name instead of throwing; GetServerIDByIndex
            // gives 0 in the same case.
            if (index < 0 || index >= m_ServerList.Count) return string.Empty;
            return m_ServerList[index].serverName;
        }
        public int GetServerIDByIndex(int index)
        {
            if (index < 0 || index >= m_ServerList.Count) return 0;
            return m_ServerList[index].serverID;
        }
        public int GetServerIndexByName(string name)
        {
          for (int i = 0; i < m_ServerList.Count; ++i)
          {
              // Returns the first entry with this name, or -1 when none matches.
              if (m_ServerList[i].serverName == name) return i;
          }
          return -1;
        }
        public void AddServerListUpdateListener(UnityAction<int> listener)
        {
            // Null listeners are ignored, and the others are combined into one multicast delegate.
            if (null == listener) return;
            if (m_UpdateAction == null)
            {
                m_UpdateAction = listener;
            }
            else
            {
                m_UpdateAction += listener;
            }
        }
        public void RemoveServerListUpdataListener(UnityAction<int> listener)
        {
            if (m_UpdateAction != null)
            {
                // Removing a listener that was never added leaves the delegate unchanged; removing
                // the last one sets it back to null.
                m_UpdateAction -= listener;
            }
        }

        /// <summary>
        /// Holds one list per ServerType in arrival order and skips a second entry with the same
        /// serverID within a type, although the flat list keeps such duplicates.
        /// </summary>
        private Dictionary<ServerType, List<ServerListInfo> > mServerDic = new Dictionary<ServerType, List<ServerListInfo>>();

        /// <summary>
        /// Hands out the live dictionary, so changes made through it alter this manager's grouping.
        /// </summary>
        public IDictionary<ServerType, List<ServerListInfo>> serverDic
        {
            get { return mServerDic; }
        }

        /// <summary>
        /// No member has the value 0, so a default-initialized ServerType matches neither name.
        /// </summary>
        public enum ServerType
        {
            Native = 1,
            Abroad = 2
        }
        /// <summary>
        /// 根据serverData中serverInfo信息进行serverdict分组
        /// </summary>
        /// <param name="type">List-serverDict</param>
        /// <param name="info">serverDict-List</param>
        private void UpdateServerDict(ServerType type, ServerListInfo info)
        {
            if(mServerDic != null)
            {
                if(mServerDic.ContainsKey(type))
                {
                    var list = mServerDic[type];
                    // For example, two Native entries with id 5 leave a single entry in the Native
                    // list.
                    if (!list.Exists(data => data.serverID == info.serverID))
                    {
                        list.Add(info);
                    }
                }
                else
                {
                    mServerDic.Add(type, new List<ServerListInfo>());
                    mServerDic[type].Add(info);
                }
            }           
        }

        /// <summary>
        /// 根据serverID获取serverInfo
        /// </summary>
        /// <param name="srvId"></param>
        /// <returns></returns>
        public ServerListInfo GetServerInfoByID(int srvId)
        {
            // With no match, List.Find returns a default struct: serverID 0, a null name and type
            // 0.
            return m_ServerList.Find(srv => srv.serverID == srvId);
        }

        public List<ServerListInfo> GetServerListByType(ServerType type)
        {
            // An unknown type yields null rather than an empty list, so callers must check for it.
            if (mServerDic == null) return null;

            if (mServerDic.ContainsKey(type))
                return mServerDic[type];

            return null;
        }
    }
};
