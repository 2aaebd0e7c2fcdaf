/*
 * Runs a local-network game room on top of an ILanImp transport: the host creates a room, clients
 * scan and join, and members are tracked both as DmUserHandle entries keyed by MAC and as Summoner
 * objects in the inherited player list. Platform callbacks such as startGroupDone, joinGroupDone,
 * LanUserList and ReceiveGroupMessage drive the state. Peers exchange GroupMsg_t JSON that carries
 * summoner data, ready flags and seat positions. Once every handle has a ready summoner, the host
 * calls startPay to hand the user list to the native library and payBegin2 to make every member
 * connect to the host's combat server. simPay runs the same start path for one local player.
 */
namespace selneRo.Others
{
    using React;
    using System;
    using System.Runtime.InteropServices;
    using System.Collections.Generic;
    using UnityEngine;
    using selneRo;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.DataManager.Combat;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using selneRo.RemoteScript.DataMgr;
    using xGameUtility;

    public class ZapyaAndroid : SummonerManager
    {
        /// <summary>
        /// Command names carried in GroupMsg_t.cmd. Several senders below repeat these values as
        /// string literals, such as "noti_room", "req_pos", "addSummoner" and "req_ready", so a
        /// renamed constant must be changed there too, or ReceiveGroupMessage will stop matching.
        /// </summary>
        private const string SUMMONER_UPDATE = "UpdateSummoner";
        private const string SUMMONER_ADD = "addSummoner";
        private const string PAY_BEGIN = "beginPay";
        private const string PAY_MSG = "msg";
        private const string PAY_REQ_SUM = "req_sum";
        private const string PAY_READY = "req_ready";
        private const string PAY_POS_REQ = "req_pos";
        private const string PAY_POS = "noti_pos";
        private const string PAY_ROOM = "noti_room";
        /// <summary>
        /// Platform transport. Every room operation below does nothing while it is null, and only
        /// InitLan logs an error.
        /// </summary>
        public ILanImp m_LanImp;
        private static ZapyaAndroid _instance;
        /// <summary>
        /// Native start functions: startGroupDoneImp passes the host IP and port to F_Pay8 and a
        /// map id to F_Pay9, and startPay passes the serialized user list to F_Pay0, where a
        /// nonzero result counts as failure.
        /// </summary>
        [DllImport("360Pay", EntryPoint="F_Pay8")]
        public static extern int F_Pay8(int type, string szParam1, int nLen);
        [DllImport("360Pay", EntryPoint="F_Pay9")]
        public static extern int F_Pay9(int mapId, string s, int n);
        [DllImport("360Pay", EntryPoint="F_Pay0")]
        public static extern int F_Pay0(byte[] s, int n);
        [DllImport("360Pay", EntryPoint="F_Pay4")]
        public static extern int F_Pay4(byte[] s, int n);
        [DllImport("360Pay", EntryPoint="F_Pay12")]
        public static extern uint F_Pay12(string s);
        public string m_Mac = string.Empty;
        /// <summary>
        /// Defaults are two players, client mode 1 and server mode 60. setMaxPlayers and
        /// setClientMode keep the three in step, but until one of them runs, server mode 60 maps to
        /// CMM_DotaBVS, CPNM_Dota3V3 and map id 4.
        /// </summary>
        public byte m_MaxPlayer = 2;
        public byte m_ClientRoomMode = 1;
        public byte m_ServerMode = 60;
        /// <summary>
        /// Room members as reported by the LAN layer, keyed by MAC. Each handle's pSumm is bound
        /// lazily to the matching Summoner from the player list.
        /// </summary>
        private DmUserList m_DmUserList = new DmUserList();
        /// <summary>
        /// Rooms found by the last scan. UpdateRoomList replaces this list wholesale and JoinRoom
        /// searches it.
        /// </summary>
        public List<HotspotInfo> _spotList = new List<HotspotInfo>();
        /// <summary>
        /// Bit flags: 1 once startPay has built the start buffer, 2 once F_Pay0 returned 0, and 4
        /// once connectHost found a host. Init, Shutdown and LanUserList reset it to 0.
        /// </summary>
        public byte mStartState;
        public bool Conneted;
        public EHotState _HotState;
        /// <summary>
        /// Port used both for the native server started in startGroupDoneImp and for the combat
        /// connection in connectHost.
        /// </summary>
        private static int PORT_DEF = 6750;
        /// <summary>
        /// Only simPay increments this. startPay writes 2 into the start buffer once it exceeds 2,
        /// and 1 otherwise.
        /// </summary>
        public int m_nPayCount = 0;

        /// <summary>
        /// True while connected to a room or while any start flag is set, so a started session
        /// still counts after Conneted is cleared.
        /// </summary>
        public bool isLBS()
        {
            return (this.Conneted || (this.mStartState != 0));
        }

        /// <summary>
        /// Derives the client mode as half the player count and the server mode from that. For
        /// example, 6 players give client mode 3 and server mode 8, and an odd count such as 3
        /// rounds down to client mode 1 and server mode 1.
        /// </summary>
        private void setMaxPlayers(int n)
        {
            this.m_MaxPlayer = (byte) n;
            this.m_ClientRoomMode = (byte) (this.m_MaxPlayer / 2);
            this.m_ServerMode = this.clientmode_to_servermode(this.m_ClientRoomMode);
        }

        /// <summary>
        /// Inverse of setMaxPlayers: client mode 3 gives 6 players and server mode 8. A client mode
        /// outside 1, 2, 3 and 5, such as 4, still sets 8 players but gives server mode 0.
        /// </summary>
        private void setClientMode(int client_mode)
        {
            this.m_ClientRoomMode = (byte) client_mode;
            this.m_MaxPlayer = (byte) this.clientmode_to_players(client_mode);
            this.m_ServerMode = this.clientmode_to_servermode(this.m_ClientRoomMode);
        }

        /// <summary>
        /// Server modes not listed, including 0, fall back to CMM_DotaPVP.
        /// </summary>
        private CombatMapMode GetCombatMapMode()
        {
            switch (this.m_ServerMode)
            {
                case 1:
                    return CombatMapMode.CMM_DotaPVP;

                case 4:
                    return CombatMapMode.CMM_DotaGVG;

                case 8:
                    return CombatMapMode.CMM_DotaBVS;

                case 15:
                    return CombatMapMode.CMM_DotaPK5;

                case 60:
                    return CombatMapMode.CMM_DotaBVS;

                case 80:
                    return CombatMapMode.CMM_DotaPVP5;

                case 0x5c:
                    return CombatMapMode.CMM_HeroContend77;
            }
            return CombatMapMode.CMM_DotaPVP;
        }

        /// <summary>
        /// Uses the same keys as GetCombatMapMode; any other server mode gives CPNM_Dota1V1.
        /// </summary>
        private CombatPlayerNumberMode GetCombatPlayerNumberMode()
        {
            switch (this.m_ServerMode)
            {
                case 1:
                    return CombatPlayerNumberMode.CPNM_Dota1V1;

                case 4:
                    return CombatPlayerNumberMode.CPNM_Dota2V2;

                case 8:
                    return CombatPlayerNumberMode.CPNM_Dota3V3;

                case 15:
                    return CombatPlayerNumberMode.CPNM_Dota5V5;

                case 60:
                    return CombatPlayerNumberMode.CPNM_Dota3V3;

                case 80:
                    return CombatPlayerNumberMode.CPNM_Dota5V5;

                case 0x5c:
                    return CombatPlayerNumberMode.CPNM_Dota5V5;
            }
            return CombatPlayerNumberMode.CPNM_Dota1V1;
        }

        /// <summary>
        /// Gives the map id that startGroupDoneImp hands to F_Pay9; unlisted modes give 0.
        /// </summary>
        private int servermode_to_mapid(int server_mode)
        {
            switch (server_mode)
            {
                case 1:
                    return 2;

                case 4:
                    return 3;

                case 8:
                    return 4;

                case 15:
                    return 7;

                case 60:
                    return 4;

                case 80:
                    return 7;

                case 0x5c:
                    return 10;
            }
            return 0;
        }

        /// <summary>
        /// Only client modes 1, 2, 3 and 5 have a server mode; every other value, including 4,
        /// returns 0.
        /// </summary>
        private byte clientmode_to_servermode(int client_mode)
        {
            switch (client_mode)
            {
                case 1:
                    return 1;

                case 2:
                    return 4;

                case 3:
                    return 8;

                case 5:
                    return 15;
            }
            return 0;
        }

        private int clientmode_to_players(int client_mode)
        {
            return (client_mode * 2);
        }

        /// <summary>
        /// Resets members, scan results and start flags, but leaves Conneted and the LAN transport
        /// untouched.
        /// </summary>
        public void Init()
        {
            this.ClearDm();
            this._spotList.Clear();
            this.mStartState = 0;
        }

        /// <summary>
        /// Returns whether a room was open. A host removes its room and a connected client leaves
        /// it; both paths clear the member lists through ClearDm before the flags are reset.
        /// </summary>
        public bool Shutdown()
        {
            bool flag = this.bHost || this.Conneted;
            if (this.bHost)
            {
                this.RemoveRoom();
            }
            else if (this.Conneted)
            {
                this.LeaveRoom();
            }
            this.bHost = false;
            this.Conneted = false;
            this.mStartState = 0;
            return flag;
        }

        /// <summary>
        /// Order matters here: InitSelfSummoner sets the local seat to 0, then the inner CreateRoom
        /// overrides it to seat 1. The host flag is set before the transport creates the room, and
        /// the link limit equals the derived player count.
        /// </summary>
        public void CreateRoom(int client_mode, bool is_hotspot)
        {
            DevDebug.Log("CreateRoom: client_mode=" + client_mode);
            this.InitSelfSummoner(true);
            this.setClientMode(client_mode);
            this.bHost = true;
            this.SetMaxLinkNum(this.m_MaxPlayer);
            this.CreateRoom(is_hotspot);
        }

        /// <summary>
        /// Binds any unbound handle to its summoner by MAC along the way. If no handle is bound,
        /// the list holds just the result of getMySummoner, so it always has at least one entry.
        /// </summary>
        public List<Summoner> getMembers()
        {
            List<Summoner> list = new List<Summoner>();
            for (int i = 0; i < this.m_DmUserList.list.Count; i++)
            {
                DmUserHandle handle = this.m_DmUserList.list[i];
                if (handle.pSumm == null)
                {
                    handle.pSumm = this.findPlayerByMac(handle.mac, false);
                }
                if (handle.pSumm != null)
                {
                    list.Add(handle.pSumm);
                }
            }
            if (list.Count == 0)
            {
                list.Add(this.getMySummoner());
            }
            return list;
        }

        public Summoner getMySummoner()
        {
            Summoner item = this.findPlayer(this.m_MyAccount, false);
            return item;
        }

        /// <summary>
        /// Reads the account id from UserData, reuses the matching summoner or creates and
        /// registers one, then refreshes its user data, MAC, seat 0 and ready flag.
        /// </summary>
        private void InitSelfSummoner(bool bReady)
        {
            UserData instance = TSingleton<UserData>.GetInstance();
            this.m_MyAccount = instance.accountId;
            Summoner summoner = this.findPlayer(this.m_MyAccount, false);
            if (summoner == null)
            {
                summoner = new Summoner();
                base.addSummoner(summoner, true);
            }
            summoner.addUserData(instance);
            summoner.Mac = this.m_Mac;
            summoner.byPos = 0;
            summoner.IsReady = bReady;
        }

        /// <summary>
        /// Clears the inherited player list and the handle list and drops the host flag; Conneted
        /// is not changed here.
        /// </summary>
        public void ClearDm()
        {
            base.Clear(false);
            this.m_DmUserList.Clear();
            this.bHost = false;
        }

        public void InitLan()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.InitLan();
            }
            else
            {
                DevDebug.LogError("InitLan:m_LanImp == null");
            }
        }

        /// <summary>
        /// Calls CloseSockets(1) on RemoteManager before the transport opens the room, and marks
        /// the local summoner ready in seat 1.
        /// </summary>
        public void CreateRoom(bool is_hotspot)
        {
            TSingleton<RemoteManager>.GetInstance().CloseSockets(1);
            Summoner mySummoner = this.getMySummoner();
            if (mySummoner != null)
            {
                mySummoner.IsReady = true;
                mySummoner.byPos = 1;
            }
            if (this.m_LanImp != null)
            {
                this.m_LanImp.CreateRoom(is_hotspot);
            }
        }

        public void RemoveRoom()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.RemoveRoom();
            }
            this.ClearDm();
        }

        public void StartScanRoom()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.StartScanRoom();
            }
        }

        public void StopScanRoom()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.StopScanRoom();
            }
        }

        public void _JoinRoomImp(int index)
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp._JoinRoomImp(index);
            }
        }

        public void _JoinRoomImp(string name)
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp._JoinRoomImp1(name);
            }
        }

        /// <summary>
        /// Takes the first scanned room whose match accepts the name, adopts its player count when
        /// that is positive, and joins by the scanned room's own name. With no match, only the
        /// local summoner and the host flag are reset.
        /// </summary>
        public void JoinRoom(string name)
        {
            this.InitSelfSummoner(false);
            this.bHost = false;
            for (int i = 0; i < this._spotList.Count; i++)
            {
                if (this._spotList[i].match(name))
                {
                    if (this._spotList[i].nMaxPlayers > 0)
                    {
                        this.setMaxPlayers(this._spotList[i].nMaxPlayers);
                    }
                    this._JoinRoomImp(this._spotList[i].name);
                    break;
                }
            }
        }

        public void LeaveRoom()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.LeaveRoom();
            }
            this.ClearDm();
        }

        public void SetMaxLinkNum(int iMax)
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.SetMaxLinkNum(iMax);
            }
        }

        public void Destroyed()
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.Destroyed();
            }
        }

        private void SendGroupMessage(string msg)
        {
            if (this.m_LanImp != null)
            {
                this.m_LanImp.SendGroupMessage(msg);
            }
        }

        /// <summary>
        /// Parses one room per line from key=value pairs separated by '/', for example
        /// "name=RoomA/index=0/nMaxPlayers=6/nPlayers=2". Unknown keys and pairs without a value
        /// are skipped, a non-numeric number makes Convert.ToInt32 throw, and a blank line still
        /// adds a room with default fields.
        /// </summary>
        public void UpdateRoomList(string str)
        {
            List<HotspotInfo> list = new List<HotspotInfo>();
            // An empty string leaves an empty list, which clears the previous results.
            if (str != string.Empty)
            {
                string[] strArray = str.Split(new char[] { '\n' });
                string[] separator = new string[] { "/" };
                string[] strArray3 = new string[] { "=" };
                for (int i = 0; i < strArray.Length; i++)
                {
                    string[] strArray4 = strArray[i].Split(separator, StringSplitOptions.RemoveEmptyEntries);
                    HotspotInfo item = new HotspotInfo();
                    for (int j = 0; j < strArray4.Length; j++)
                    {
                        // Extra '=' pieces are dropped, so a value that itself contains '=' keeps
                        // only its first part.
                        string[] strArray5 = strArray4[j].Split(strArray3, StringSplitOptions.RemoveEmptyEntries);
                        if (strArray5.Length < 2)
                        {
                            continue;
                        }
                        if (strArray5[0] == "name")
                        {
                            item.name = strArray5[1];
                        }
                        else if (strArray5[0] == "index")
                        {
                            item.index = Convert.ToInt32(strArray5[1]);
                        }
                        else if (strArray5[0] == "nMaxPlayers")
                        {
                            item.nMaxPlayers = Convert.ToInt32(strArray5[1]);
                        }
                        else if (strArray5[0] == "nPlayers")
                        {
                            item.nPlayers = Convert.ToInt32(strArray5[1]);
                        }
                    }
                    list.Add(item);
                }
            }
            this._spotList = list;
        }

        public void startGroupDone(string str)
        {
            // Fallback address used when no transport is set; otherwise the transport reports the
            // local IP.
            string ip = "192.168.43.1";
            if (this.m_LanImp != null)
            {
                ip = this.m_LanImp.GetMyIP();
            }
            this.startGroupDoneImp(str, null, ip);
        }

        /// <summary>
        /// Completes hosting: sets the combat player number mode and marks this side as the
        /// connected host in seat 1. It then starts the native side with the IP and PORT_DEF before
        /// giving it the map id for the current server mode. The path is null except when simPay
        /// passes a data path.
        /// </summary>
        private void startGroupDoneImp(string str, string path, string ip)
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = this.GetCombatPlayerNumberMode();
            this.Conneted = true;
            this.bHost = true;
            Summoner mySummoner = this.getMySummoner();
            if (mySummoner != null)
            {
                mySummoner.IsReady = true;
                mySummoner.byPos = 1;
            }
            int errorCode = F_Pay8(1, ip, PORT_DEF);
            int num2 = F_Pay9(this.servermode_to_mapid(this.m_ServerMode), path, 0);
        }

        public void stopGroupDone(string str)
        {
            this.bHost = false;
            this.Conneted = false;
        }

        /// <summary>
        /// The client clears its seat to 0 and broadcasts its summoner as addSummoner. The host
        /// then registers it, assigns a free seat through syncAllSum and sends back noti_room.
        /// </summary>
        public void joinGroupDone(string str)
        {
            TSingleton<CombatDataRemoteManager>.GetInstance().PlayerNumberMode = this.GetCombatPlayerNumberMode();
            this.bHost = false;
            Summoner mySummoner = this.getMySummoner();
            if (mySummoner != null)
            {
                mySummoner.byPos = 0;
                this.notiSelfSum();
            }
            this.Conneted = true;
        }

        public void leaveGroupDone(string str)
        {
            this.Conneted = false;
        }

        public void SetMac(string str)
        {
            this.m_Mac = str;
        }

        public void JoinFailed(string str)
        {
            this._HotState = EHotState.EHotState_Null;
        }

        /// <summary>
        /// The argument is the departing member's MAC.
        /// </summary>
        public void userQuitRoom(string str)
        {
            this.RemoveMac(str);
        }

        /// <summary>
        /// Messages are GroupMsg_t JSON with cmd and value. Undecodable text is ignored, as is any
        /// command not handled below.
        /// </summary>
        public void ReceiveGroupMessage(string str)
        {
            GroupMsg_t cs2 = null;
            try
            {
                cs2 = React.JsonSerializer.Decode<GroupMsg_t>(str);
            }
            catch (Exception)
            {
                cs2 = null;
            }
            if (cs2 != null)
            {
                string cmd = cs2.cmd;
                switch (cmd)
                {
                    case SUMMONER_ADD:
                    {
                        Summoner obj3 = Summoner.Decode(cs2.value);
                        if (obj3 != null)
                        {
                            this.LocalAddSummoner(obj3);
                        }
                        // Only the host answers a new member: it sends the room size and an
                        // UpdateSummoner for every known summoner, and assigns a seat to each one
                        // still at 0.
                        if (this.bHost)
                        {
                            this.SendMsg("noti_room", string.Empty + this.m_MaxPlayer);
                            this.syncAllSum(null);
                        }
                        break;
                    }
                    case SUMMONER_UPDATE:
                    {
                        Summoner pp = Summoner.Decode(cs2.value);
                        if (pp != null)
                        {
                            this.LocalAddSummoner(pp);
                        }
                        break;
                    }
                    // Sent by the host's payBegin2; each receiver connects to the host's combat
                    // server.
                    case PAY_BEGIN:
                        this.connectHost();
                        break;

                    case PAY_MSG:
                        break;

                    // The value is a MAC; only the member it names rebroadcasts its summoner.
                    case PAY_REQ_SUM:
                    {
                        Summoner summoner3 = this.getMySummoner();
                        if ((summoner3 != null) && (summoner3.Mac == cs2.value))
                        {
                            this.notiSelfSum();
                        }
                        break;
                    }
                    // Only m_MaxPlayer changes; client and server modes keep the values set when
                    // joining.
                    case PAY_ROOM:
                    {
                        int result = 0;
                        if (int.TryParse(cs2.value, out result))
                        {
                            this.m_MaxPlayer = (byte) result;
                        }
                        break;
                    }
                    // The value is "mac|flag", for example "mac1|1" for ready. The host sends the
                    // change on again as req_ready.
                    case PAY_READY:
                    {
                        char[] separator = new char[] { '|' };
                        if (cs2.value == null)
                        {
                            break;
                        }
                        string[] strArray = cs2.value.Split(separator);
                        if (strArray.Length < 2)
                        {
                            break;
                        }
                        string mac = strArray[0];
                        DmUserHandle handle = this.findMac(mac);
                        if ((handle != null) && (handle.pSumm != null))
                        {
                            int num4 = 0;
                            if (int.TryParse(strArray[1], out num4))
                            {
                                handle.pSumm.IsReady = num4 > 0;
                                if (this.bHost)
                                {
                                    this.Noti_IsReadyMsg(handle.pSumm, handle.pSumm.IsReady);
                                }
                            }
                        }
                        break;
                    }
                    // The value is "mac|pos" from a client's ReqestPostion. Only the host decides:
                    // if the seat is free, it applies the seat and broadcasts noti_pos.
                    case PAY_POS_REQ:
                    {
                        char[] chArray2 = new char[] { '|' };
                        if (cs2.value == null)
                        {
                            break;
                        }
                        string[] strArray2 = cs2.value.Split(chArray2);
                        if (strArray2.Length < 2)
                        {
                            break;
                        }
                        string str3 = strArray2[0];
                        if (this.bHost)
                        {
                            int num5 = 0;
                            if (int.TryParse(strArray2[1], out num5))
                            {
                                this.AdjustPostion("noti_pos", str3, num5, string.Empty, 0);
                            }
                        }
                        break;
                    }
                    // The value is "mac|pos|mac2|pos2" and needs all four parts. It is applied
                    // with an empty command so it is not broadcast again, and an unparsable number
                    // becomes seat 0.
                    case PAY_POS:
                    {
                        char[] chArray3 = new char[] { '|' };
                        if (cs2.value == null)
                        {
                            break;
                        }
                        string[] strArray3 = cs2.value.Split(chArray3);
                        if (strArray3.Length < 4)
                        {
                            break;
                        }
                        string who_mac = strArray3[0];
                        int result = 0;
                        int num7 = 0;
                        int.TryParse(strArray3[1], out result);
                        int.TryParse(strArray3[3], out num7);
                        this.AdjustPostion(string.Empty, strArray3[0], result, strArray3[2], num7);
                        break;
                    }
                }
            }
        }

        public DmUserHandle findHost()
        {
            return ((this.m_DmUserList == null) ? null : this.m_DmUserList.findHost());
        }

        public DmUserHandle findMac(string mac)
        {
            return this.m_DmUserList.findMac(mac);
        }

        /// <summary>
        /// Replaces the whole handle list with the decoded one and binds handles to summoners
        /// without asking for missing ones. The hot state and start flags are reset even when
        /// decoding fails.
        /// </summary>
        public void LanUserList(string str)
        {
            this._HotState = EHotState.EHotState_JoinDone;
            this.mStartState = 0;
            try
            {
                DmUserList list = React.JsonSerializer.Decode(str) as DmUserList;
                if (list == null)
                {
                    DevDebug.LogError("LanUserList: decode failed");
                    return;
                }
                this.m_DmUserList = list;
                this.checkDmUserList_SumBind(false);
            }
            catch (Exception exception)
            {
                DevDebug.LogError("LanUserList: " + exception.Message);
            }
        }

        private bool isSelf(DmUserHandle pp)
        {
            return pp.isMe();
        }

        private void updateSum(Summoner pp, string cmd)
        {
            if (pp != null)
            {
                string str = pp.Encode();
                this.SendMsg(cmd, str);
            }
        }

        private void notiSelfSum()
        {
            Summoner mySummoner = this.getMySummoner();
            this.updateSum(mySummoner, "addSummoner");
        }

        /// <summary>
        /// Returns -1 without a list, -2 for a null summoner, 1 when a handle with the same MAC was
        /// bound, and 0 when none matches.
        /// </summary>
        private int _SetDmUserSummonerPtr(Summoner obj3)
        {
            if ((this.m_DmUserList == null) || (this.m_DmUserList.list == null))
            {
                return -1;
            }
            if (obj3 == null)
            {
                return -2;
            }
            for (int i = 0; i < this.m_DmUserList.list.Count; i++)
            {
                DmUserHandle handle = this.m_DmUserList.list[i];
                if (handle.mac == obj3.Mac)
                {
                    handle.pSumm = obj3;
                    return 1;
                }
            }
            return 0;
        }

        /// <summary>
        /// Registers or replaces the summoner in the player list, then binds it to its handle if
        /// that handle already exists.
        /// </summary>
        private void LocalAddSummoner(Summoner obj3)
        {
            base.addSummoner(obj3, true);
            this._SetDmUserSummonerPtr(obj3);
        }

        /// <summary>
        /// Walks the player list backwards and skips ppNew. Each summoner still at seat 0 gets the
        /// first free seat, and every summoner visited is broadcast as UpdateSummoner.
        /// </summary>
        private void syncAllSum(Summoner ppNew)
        {
            for (int i = this.m_PlayerList.Count - 1; i >= 0; i--)
            {
                Summoner item = this.m_PlayerList[i];
                if (!ReferenceEquals(item, ppNew))
                {
                    if (item.byPos == 0)
                    {
                        item.byPos = this.getNewPos();
                    }
                    this.updateSum(this.m_PlayerList[i], "UpdateSummoner");
                }
            }
        }

        /// <summary>
        /// Broadcasts every summoner except pSumm, without changing seats.
        /// </summary>
        private void notiAllSumState(Summoner pSumm)
        {
            for (int i = this.m_PlayerList.Count - 1; i >= 0; i--)
            {
                if (!ReferenceEquals(this.m_PlayerList[i], pSumm))
                {
                    this.updateSum(this.m_PlayerList[i], "UpdateSummoner");
                }
            }
        }

        /// <summary>
        /// Counts handles whose bound summoner sits in the given seat; summoners not yet bound to a
        /// handle are not counted.
        /// </summary>
        private int getPosCount(int pos)
        {
            int num = 0;
            for (int i = 0; i < this.m_DmUserList.list.Count; i++)
            {
                DmUserHandle handle = this.m_DmUserList.list[i];
                if (((handle.pSumm != null) && (handle.pSumm.byPos == pos)) && (handle.pSumm.byPos == pos))
                {
                    num++;
                }
            }
            return num;
        }

        /// <summary>
        /// Seats are numbered from 1. With no handles it returns 2; otherwise it returns the lowest
        /// empty seat from 1 to m_MaxPlayer, or 0 when all are taken. For example, 4 players with
        /// seats 1 and 2 occupied give 3.
        /// </summary>
        private byte getNewPos()
        {
            if (this.m_DmUserList.list.Count == 0)
            {
                return 2;
            }
            for (int i = 0; i < this.m_MaxPlayer; i++)
            {
                int posCount = this.getPosCount(i + 1);
                if (posCount == 0)
                {
                    return (byte) (i + 1);
                }
            }
            return 0;
        }

        public void SendIsReadyMsg(bool bReady)
        {
            this.Noti_IsReadyMsg(this.getMySummoner(), bReady);
        }

        /// <summary>
        /// Sends "mac|1" or "mac|0" as req_ready; receivers look the MAC up in their handle list.
        /// </summary>
        private void Noti_IsReadyMsg(Summoner pSum, bool bReady)
        {
            string mac = pSum.Mac;
            int num = !bReady ? 0 : 1;
            string msg = $"{mac}|{num}";
            this.SendMsg("req_ready", msg);
        }

        private bool isPosFree(int pos)
        {
            int posCount = this.getPosCount(pos);
            return (posCount == 0);
        }

        private bool isPosValidate(int pos)
        {
            return true;
        }

        /// <summary>
        /// Returns false if the seat is taken in the local view. Otherwise the seat is applied
        /// locally at once: the host broadcasts noti_pos, while a client sends req_pos for the host
        /// to confirm.
        /// </summary>
        public bool ReqestPostion(int pos)
        {
            if (!this.isPosFree(pos))
            {
                return false;
            }
            Summoner me = this.getMySummoner();
            string mac = me.Mac;
            this.AdjustPostion(!this.bHost ? "req_pos" : "noti_pos", me.Mac, pos, string.Empty, 0);
            return true;
        }

        /// <summary>
        /// A non-empty who_mac with an occupied target seat makes the call do nothing. Otherwise
        /// both summoners found by MAC take their seats, and the pair is sent as
        /// "who_mac|pos|who2_mac|pos2" only when cmd is not empty.
        /// </summary>
        public void AdjustPostion(string cmd, string who_mac, int pos, string who2_mac, int pos2)
        {
            if ((who_mac != string.Empty) && !this.isPosFree(pos))
            {
            }
            else
            {
                Summoner summoner = this.findPlayerByMac(who_mac, false);
                if (summoner != null)
                {
                    summoner.byPos = (byte) pos;
                }
                Summoner summoner2 = this.findPlayerByMac(who2_mac, false);
                if (summoner2 != null)
                {
                    summoner2.byPos = (byte) pos2;
                }
                if (cmd.Length > 0)
                {
                    string msg = $"{who_mac}|{pos}|{who2_mac}|{pos2}";
                    this.SendMsg(cmd, msg);
                }
            }
        }

        /// <summary>
        /// The room is ready to start when it holds at least m_MaxPlayer handles and each one has a
        /// bound summoner marked ready.
        /// </summary>
        public bool checkAllSumOk(bool bNeedReq)
        {
            return (((this.m_DmUserList != null) && (this.m_DmUserList.list != null)) && ((this.m_DmUserList.list.Count >= this.m_MaxPlayer) && this.checkDmUserList_SumBind(bNeedReq)));
        }

        /// <summary>
        /// Checks every handle without stopping early, so with bNeedReq a req_sum goes out for each
        /// MAC whose summoner is still unknown. Unready summoners only fail the check.
        /// </summary>
        private bool checkDmUserList_SumBind(bool bNeedReq)
        {
            bool flag = true;
            for (int i = 0; i < this.m_DmUserList.list.Count; i++)
            {
                DmUserHandle handle = this.m_DmUserList.list[i];
                if (handle.pSumm == null)
                {
                    handle.pSumm = this.findPlayerByMac(handle.mac, false);
                }
                if (handle.pSumm == null)
                {
                    flag = false;
                    if (bNeedReq)
                    {
                        this.SendMsg("req_sum", handle.mac);
                    }
                }
                else if (!handle.pSumm.IsReady)
                {
                    flag = false;
                }
            }
            return flag;
        }

        /// <summary>
        /// Starts a one-player session on the local address. A default MAC is set if none exists,
        /// the server mode comes straight from nMode and a simulated user list is built. The host
        /// handle takes this MAC, and each handle's summoner is bound and marked ready before the
        /// normal host start path runs. Returns 0 whatever startPay returns.
        /// </summary>
        public int simPay(int nMode, string data_path)
        {
            if (this.m_Mac == string.Empty)
            {
                this.SetMac("mac0");
            }
            string ip = "127.0.0.1";
            this.m_nPayCount += 1;
            this.m_ServerMode = (byte) nMode;
            this.m_MaxPlayer = 1;
            this.m_DmUserList.Clear();
            this.m_DmUserList.simData(this.m_MaxPlayer, this.m_Mac, ip);
            DmUserHandle handle = this.findHost();
            if (handle != null)
            {
                handle.mac = this.m_Mac;
            }
            this.InitSelfSummoner(true);
            for (int i = 0; i < this.m_DmUserList.list.Count; i++)
            {
                DmUserHandle handle2 = this.m_DmUserList.list[i];
                if (handle2.pSumm == null)
                {
                    handle2.pSumm = this.findPlayerByMac(handle2.mac, false);
                    handle2.pSumm.IsReady = true;
                }
            }
            this.startGroupDoneImp("onstart", data_path, ip);
            this.startPay(true);
            return 0;
        }

        /// <summary>
        /// Only a host with at least m_MaxPlayer handles can start. The buffer holds the server
        /// mode as an int, a 0 byte, a byte of 1 or 2 from m_nPayCount, then the user list written
        /// by construct. Returns -1 when not allowed or when construct fails, F_Pay0's nonzero
        /// result on failure, and 0 on success.
        /// </summary>
        public int startPay(bool bConnectHost)
        {
            if (this.bHost && (this.m_DmUserList.list.Count >= this.m_MaxPlayer))
            {
                BaseCons cons = new BaseCons(0, 0, 0x1000);
                cons.WriteInt(this.m_ServerMode);
                byte writeData = 0;
                cons.WriteByte(writeData);
                // For example, the third simPay call makes m_nPayCount 3, so 2 is written.
                writeData = (this.m_nPayCount > 2) ? ((byte) 2) : ((byte) 1);
                cons.WriteByte(writeData);
                cons = this.m_DmUserList.construct(this.m_MaxPlayer, cons);
                if (cons == null)
                {
                    return -1;
                }
                this.mStartState = (byte) (this.mStartState | 1);
                int num = 0;
                num = F_Pay0(cons.mByte, cons.Length);
                if (num != 0)
                {
                    return num;
                }
                this.mStartState = (byte) (this.mStartState | 2);
                return 0;
            }
            return -1;
        }

        /// <summary>
        /// Tells every member to connect, then connects this side too.
        /// </summary>
        public void payBegin2()
        {
            GroupMsg_t cs = new GroupMsg_t("beginPay", string.Empty);
            this.SendGroupMessage(React.JsonSerializer.Encode(cs));
            this.connectHost();
        }

        /// <summary>
        /// Without a host handle nothing happens and bit 4 stays clear. Otherwise the combat
        /// settings are filled with the host's IP and PORT_DEF over TCP, the server mode is cast
        /// directly to RemoteCombatMode, and the connection is opened.
        /// </summary>
        public void connectHost()
        {
            DmUserHandle handle = this.findHost();
            if (handle != null)
            {
                this.mStartState = (byte) (this.mStartState | 4);
                TSingleton<CombatDataRemoteManager>.GetInstance().BReStartConnect = false;
                TSingleton<CombatDataRemoteManager>.GetInstance().SetRemoteMode((RemoteCombatMode) this.m_ServerMode);
                TSingleton<RemoteDataMgr>.GetInstance().CombatLoginSign = TSingleton<UserData>.GetInstance().charId;
                TSingleton<RemoteDataMgr>.GetInstance().CombatServerIp = handle.IpAddr;
                TSingleton<RemoteDataMgr>.GetInstance().CombatServerPort = PORT_DEF;
                TSingleton<RemoteDataMgr>.GetInstance().CombatTcp = true;
                TSingleton<RemoteManager>.GetInstance().ConnectCombatServer(handle.IpAddr, PORT_DEF, true);
            }
        }

        public void SendMsg(string key, string msg)
        {
            GroupMsg_t cs = new GroupMsg_t(key, msg);
            this.SendGroupMessage(React.JsonSerializer.Encode(cs));
        }

        public void SendMsg(string msg)
        {
            this.SendMsg("msg", msg);
        }

        /// <summary>
        /// Builds the JSON of a req_ready message without sending it.
        /// </summary>
        public string GetRevMsg(string msg)
        {
            GroupMsg_t cs = new GroupMsg_t("req_ready", msg);
            return React.JsonSerializer.Encode(cs);
        }

        /// <summary>
        /// Removes the handle for the MAC and, if that handle was bound, removes its summoner from
        /// the player list.
        /// </summary>
        public void RemoveMac(string mac)
        {
            if (this.m_DmUserList != null)
            {
                DmUserHandle handle = this.m_DmUserList.removeMac(mac);
                if ((handle != null) && (handle.pSumm != null))
                {
                    this.m_PlayerList.Remove(handle.pSumm);
                }
            }
        }

        /// <summary>
        /// Encodes, decodes and re-encodes a summoner built from the local UserData; nothing is
        /// compared or returned.
        /// </summary>
        public static void TestSummonCodec()
        {
            Summoner summoner = new Summoner();
            summoner.addUserData(TSingleton<UserData>.GetInstance());
            summoner.Mac = "Mac1";
            string str = summoner.Encode();
            Summoner summoner2 = Summoner.Decode(str);
            string str2 = summoner2.Encode();
        }

        /// <summary>
        /// Created on first access and shared afterwards.
        /// </summary>
        public static ZapyaAndroid Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ZapyaAndroid();
                }
                return _instance;
            }
        }

        /// <summary>
        /// LanUserList sets this to JoinDone and JoinFailed sets it back to Null.
        /// </summary>
        public enum EHotState
        {
            EHotState_Null,
            EHotState_JoinDone
        }

        private class CommCmd_t
        {
            public string cmd;

            public CommCmd_t(string ss)
            {
                this.cmd = ss;
            }
        }
    }
}
