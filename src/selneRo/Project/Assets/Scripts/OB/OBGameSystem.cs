/*
 * Holds the list of games that can be watched and starts watching one of them. OBGameListRev fills
 * mMapRoom and mGameType from a server reply and then calls OnUpdateData, which runs every
 * delegate added through AddListListener. RequestGameList sends room protocol 201 with a game
 * type, or 203 with a team name. RequestOBGame looks up a room by its map key, stores that room's
 * combat endpoint in RemoteDataMgr and connects to it. OnResult forwards a bool to the delegates
 * added through AddResListener.
 */
using System;
using System.Collections.Generic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using UnityEngine;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.OB
{

    /// <summary>
    /// One player row of a watchable game, filled field by field by OBGameListRev in wire order;
    /// the team fields repeat on every player, and the first player's copy becomes the team's own
    /// data.
    /// </summary>
    public struct OBPlayerInfo
    {
        public string PlayerName { get; internal set; }
        public int HeroID { get; internal set; }
        public int nSumSrvID { get; internal set; }
        public int nSumID { get; internal set; }
        public int HeadIcon { get; internal set; }//头像
        public int HeadFrame { get; internal set; }//头像框

        public string TeamName { get; internal set; }
        public int TeamScore { get; internal set; }
        public int TeamIcon { get; internal set; }
        public int TeamID { get; internal set; }

        public int TeamServerID { get; internal set; }
    }


    /// <summary>
    /// Per-team summary; mLstPlayerInfos is left null when the reply reports zero players for the
    /// team, so readers must check it before iterating.
    /// </summary>
    public struct OBTeamInfo
    {
        public string TeamName { get; internal set; }
        public int Score { get; internal set; }

        public int TEAMID { get; internal set; }
        public int HeadIcon { get; internal set; }
        public List< OBPlayerInfo > mLstPlayerInfos;

        public int TeamServerID { get; internal set; }
    }

    public class OBGameInfo
    {
        /// <summary>
        /// Values are sent and received as a single byte by the list and record protocols, so every
        /// member must stay within 0 to 255.
        /// </summary>
        public enum eOBGameType : int
        {
            eOBGameType_FPL = 51,
            eOBGameType_WCA = 50,
			eOBGameType_NEST = 52,

			eOBGameType_Friend = 100,
			eOBGameType_Elite = 101,
			eOBGameType_Search = 102,
			eOBGameType_Tourment = 103,
			eOBGameType_Local = 254,
			eOBGameType_None = 255,
        }
        /// <summary>
        /// Always two slots, one per team; because the elements are structs held in an array, code
        /// such as m_ObTeamInfo[0].Score = x changes the stored element in place.
        /// </summary>
        public OBTeamInfo[] m_ObTeamInfo = new OBTeamInfo[2];

        public OBGameInfo()
        {
           
        }
        public int GameID { get; internal set; }
        public int ServerID { get; internal set; }

        /// <summary>
        /// Port
        /// </summary>
        public int Port { get; internal set; }

        /// <summary>
        /// IP
        /// </summary>
        public string IP { get; internal set; }

        /// <summary>
        /// Protocol
        /// </summary>
        public int Protocl { get; internal set; }


        public int PVPMode { get; internal set; }
        public int ElapseTime { get; internal set; }
    }

    public class OBGameSystem : TSingleton< OBGameSystem >, IDisposable
    {
        public OBGameInfo.eOBGameType mGameType; 

        /// <summary>
        /// Keyed by (ServerID &lt;&lt; 32) + GameID as built in OBGameListRev, and cleared and
        /// rebuilt on each list reply.
        /// </summary>
        public Dictionary< long, OBGameInfo > mMapRoom = new Dictionary< long, OBGameInfo >();
        public delegate void ListUpdateFun();
        public delegate void OBResFun(bool b);

        /// <summary>
        /// Multicast delegates; they are null until the first listener is added and become null
        /// again when the last one is removed, hence the null checks before Invoke.
        /// </summary>
        private ListUpdateFun mListUpdateFun;
        private OBResFun mObResFun;
        /// <summary>
        /// Reset to 0 at the start of every RequestOBGame and set only when the room key is found,
        /// so 0 after a call means the lookup failed unless the game id is itself 0.
        /// </summary>
        public int m_iRequestGameID = 0;

        


        public void Dispose()
        {
           
        }
        
        public void OnUpdateData()
        {
            if (this.mListUpdateFun != null)
                this.mListUpdateFun.Invoke();
        }

        public void OnResult(bool b)
        {
            if (this.mObResFun != null)
                this.mObResFun.Invoke(b);
        }

        /// <summary>
        /// The new listener is run at once with the current list, but OnUpdateData runs every
        /// registered list listener, not only the new one.
        /// </summary>
        public void AddListListener(ListUpdateFun onListUpdated)
        {
            this.mListUpdateFun += onListUpdated;
             
            OnUpdateData();
        }

        public void RemoveListListener(ListUpdateFun onListUpdated)
        {
            this.mListUpdateFun -= onListUpdated;
             
        }

        /// <summary>
        /// Calls OnUpdateData, so adding a result listener runs the list listeners; the new result
        /// listener only runs on a later OnResult.
        /// </summary>
        public void AddResListener(OBResFun onRes)
        {
            this.mObResFun += onRes;

            OnUpdateData();
        }

        public void RemoveResListener(OBResFun onRes)
        {
            this.mObResFun -= onRes;

        }

        public void RequestGameList(OBGameInfo.eOBGameType e)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(201, new object[]{ e});
        }

        public void RequestGameList(string strTeamName)
        {
            NetManager.GetInstance().SendToServerRoomProtcal(203, new object[] { strTeamName });
        }
        
        /// <summary>
        /// An unknown id leaves the connection untouched and m_iRequestGameID at 0.
        /// </summary>
        public void RequestOBGame(long id)
        {
            //观战
            m_iRequestGameID = 0;
            OBGameInfo obGameInfo;
            if (mMapRoom.TryGetValue(id, out obGameInfo))
            {
                m_iRequestGameID = obGameInfo.GameID;
                RemoteDataMgr remotedatamgr = selneRo.RemoteScript.DataMgr.RemoteDataMgr.GetInstance();
                // The endpoint is stored in RemoteDataMgr before connecting; CombatTcp is set to
                // true whatever Protocl holds.
                remotedatamgr.CombatServerIp = obGameInfo.IP;
                remotedatamgr.CombatServerPort = obGameInfo.Port;
                remotedatamgr.CombatTcp = true;
                // The third argument is true only when the room's Protocl is 0.
                RemoteManager.GetInstance().ConnectCombatServer(obGameInfo.IP, obGameInfo.Port, obGameInfo.Protocl == 0);
            }
        }
    }
}
