/*
 * Manages up to three client connections (publish, game and combat), turns their raw byte streams
 * into BaseStructRev messages and hands them to NetManager once per UpdateMessage call. Socket
 * callbacks split incoming bytes into packets, keeping any incomplete tail per socket, decrypting
 * bodies and expanding compressed batches, then append the results to mQueue under a lock.
 * UpdateMessage moves them to mProcessList and dispatches them in order. Connection events are
 * queued as command 127 messages (subcommand 0 connected, 1 closed, 2 timeout, 3 delayed dispose),
 * so they reach the handlers in the same stream as data. Heartbeat wait timers raise timeout UI
 * events after RECEIVETIME seconds without traffic, and a background thread measures TCP connect
 * latency to ping targets, which UpdateMessage then reports one at a time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameStates;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.OB;
using selneRo.GameLogic.UILogic;
using static selneRo.GameLogic.UILogic.UILogicEventDefine;
using selneRo.RemoteScript;
using selneRo.RemoteScript.DataMgr;
using selneRo.Project.Assets.Scripts.LevelScript;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Singleton owning the three sockets and their receive state; Dispose closes all of them
    /// through CloseSockets.
    /// </summary>
    public class RemoteManager : TSingleton<RemoteManager>, IDisposable
    {
        /// <summary>
        /// Native initializer bound by library name; the constructor calls it on every platform
        /// except Windows and macOS players and editors.
        /// </summary>
        [DllImport("360Nt")]
        public static extern int Nt_InitLib();

        public float HEARTNEEDTIME = 1f;
        /// <summary>
        /// Size of each packet header: two bytes of total length (header included), one byte
        /// subcommand and one byte command. Fewer bytes than this at the read position are kept as
        /// a leftover tail.
        /// </summary>
        private const int HEAD_LENGTH = 4;
        /// <summary>
        /// Reported latency in milliseconds. It is sent with each combat heartbeat as a short and
        /// is forced to 3000 when the combat socket is not connected.
        /// </summary>
        public TSimpleNotifier<int> ServerDelay = new TSimpleNotifier<int>(0);
        public bool isLoginOut = false;
        /// <summary>
        /// Ping targets by id, filled by AddPingIp with port 80 and a default delay of 3000 ms.
        /// </summary>
        public Dictionary<int, SocketManagerInfo> PingDict = new Dictionary<int, SocketManagerInfo>();
        /// <summary>
        /// Snapshot of PingDict that the ping thread measures and SendCombatServerPing then
        /// reports. PingCombatServer starts a new round only once this is empty again.
        /// </summary>
        public Dictionary<int, SocketManagerInfo> WaitPingDict = new Dictionary<int, SocketManagerInfo>();
        public DateTime mStartTime;
        /// <summary>
        /// Set from the SAVE_PACKGE_STATE global parameter in the constructor; when true, each
        /// dispatched message other than command 127 is handed to ServerPackInfo.
        /// </summary>
        public bool needSavePack = false;
        /// <summary>
        /// Last game server address and port, stored by ConnectGameServer and reused by
        /// ReConnectGameServer.
        /// </summary>
        public string autoIp = string.Empty;
        public int autoReconect;
        public int autoPort;
        /// <summary>
        /// Raised by newPackage when the combat stream has to be resynchronised. UpdateMessage
        /// clears it and sends combat protocol 86 from the main loop.
        /// </summary>
        public bool needSync = false;
        /// <summary>
        /// Seconds without any dispatched message before UpdateMessage raises a game or combat
        /// timeout event.
        /// </summary>
        public float RECEIVETIME = 5f;
        /// <summary>
        /// Platform specific decompressor chosen in the constructor; while it is null, Uncompress
        /// returns -1.
        /// </summary>
        private t_uncompress _uncompress = null;

        public SocketManager publishSocket { get; private set; }
        public SocketManager gameSocket { get; private set; }
        public SocketManager combatSocket { get; private set; }

        /// <summary>
        /// zlib解压算法
        /// </summary>
        /// <param name="source"></param>
        /// <param name="outStr"></param>
        /// <returns></returns>
        public int Uncompress(byte[] source, ref byte[] outStr)
        {
            // Returns the decompressed byte count, or -1 when no decompressor is set, when every
            // buffer size fails or when an exception is thrown. In the failure cases outStr holds
            // the last buffer tried.
            if (_uncompress == null)
                return -1;


            int destLen = 0;
            int ret = 0;
            try
            {
                //2的（muti）次幂进制尝试去解压字节数组，直到解压成功返回
                for (int muti = 1; muti < 8; muti++)
                {
                    //解压缓冲长度 = ((源字节数组长度 * 8) << muti) + 256
                    destLen = (source.Length << 3 << muti) + 256;
                    // Each pass allocates a fresh buffer that doubles in size. For a 100-byte
                    // source, pass 1 gives (100*8*2)+256 = 1856 bytes and pass 7 gives
                    // (100*8*128)+256 = 102656 bytes.
                    outStr = new byte[destLen];
                    ret = _uncompress(source, source.Length, outStr, destLen);
                    // A positive return is the decompressed length. Any other value is treated as
                    // a buffer that was too small, so the next, larger size is tried.
                    if (ret > 0)
                        return ret;
                }
            }
            catch (Exception)
            {
            }
            return -1;
        }
        public void CloseSockets(int nAuto)
        {
            // nAuto is only stored; the sockets are disposed and nulled whatever its value.
            autoReconect = nAuto;

            if (this.publishSocket != null)
            {
                this.publishSocket.Dispose();
                this.publishSocket = null;
            }

            if (this.gameSocket != null)
            {
                this.gameSocket.Dispose();
                this.gameSocket = null;
            }

            if (this.combatSocket != null)
            {
                this.combatSocket.Dispose();
                this.combatSocket = null;
            }
            // Dropping the partial-packet tails keeps bytes from a closed connection from being
            // prefixed to the first read of a new one.
            lastLeftByteCombat = null;
            lastLeftByteGame = null;
            lastLeftBytePublish = null;

            // Messages already moved out of mQueue but not yet dispatched are discarded here;
            // mQueue itself is left as it is.
            mProcessList.Clear();
        }

        public void Dispose()
        {
            // Disposing closes all three sockets with the auto-reconnect value set to 0.
            CloseSockets(0);
        }

        /// <summary>
        /// 连接公共服
        /// </summary>
        public void ConnectPublishServer()
        {
            // A known publish gate selects the connect path. With no gate, the else branch asks
            // the UI layer to request one.
            ServerInfo info = TSingleton<ServerInfoManager>.GetInstance().GetPublisGate();
            if (info != null)
            {
                // A non-empty address and port in ServerInfoManager's Php fields override the
                // gate's own values. Convert.ToInt32 throws FormatException if the port text is
                // not numeric.
                if (TSingleton<ServerInfoManager>.GetInstance().PhpRetIp != string.Empty &&
                    TSingleton<ServerInfoManager>.GetInstance().PhpRetPort != string.Empty)
                {
                    publishSocket = new SocketManager(TSingleton<ServerInfoManager>.GetInstance().PhpRetIp,
                        Convert.ToInt32(TSingleton<ServerInfoManager>.GetInstance().PhpRetPort), 
                        SocketManagerType.PUBLISH_SOCKET, true);
                }
                else
                {
                    publishSocket = new SocketManager(info.Ip, info.Port, SocketManagerType.PUBLISH_SOCKET, true);
                }
                
                // Handlers are attached before connectServer is called, so any event it raises is
                // already routed into the queue.
                publishSocket.Connected += clientTcpSocket_Connected;
                publishSocket.Closed += clientTcpSocket_Closed;
                publishSocket.DataReceived += clientTcpSocket_DataReceived;
                publishSocket.TimeOut += clientTcpSocket_TimeOut;
                publishSocket.connectServer();


                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_ConnectPublicServer, null);
            }
            else
            {
                // With no gate, the ip of the Public entry travels with the request event; if that
                // entry is missing, nothing happens.
                if (TSingleton<ServerInfoManager>.GetInstance().GetServerInfo("Public", out info))
                {
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_RequestPublicGate,
                            info.Ip);
                }
            }
        }

        /**
         * 连接游戏服
         *
         * @param tcpServerIp
         * @param tcpPort
         */
        public void ConnectGameServer(string tcpServerIp, int tcpPort)
        {
            // The publish socket is dropped first because SendMessage prefers publishSocket
            // whenever it exists; after this, commands other than 0 go to the new game socket.
            if (this.publishSocket != null)
            {
                this.publishSocket.Dispose();
                this.publishSocket = null;
            }
            autoIp = tcpServerIp;
            autoPort = tcpPort;
            
            // Game sockets always connect over TCP (last argument true), while combat sockets take
            // bTcp from the caller.
            gameSocket = new SocketManager(tcpServerIp, tcpPort, SocketManagerType.GAME_SOCKET, true);
            
            gameSocket.Connected += clientTcpSocket_Connected;
            gameSocket.Closed += clientTcpSocket_Closed;
            gameSocket.DataReceived += clientTcpSocket_DataReceived;
            gameSocket.TimeOut += clientTcpSocket_TimeOut;
            gameSocket.connectServer();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_ConnectGameServer, null);
        }

        public void ReConnectGameServer()
        {
            UnityEngine.Debug.Log(string.Format("ReConnectGameServer: {0},{1}", autoIp, autoPort));
            // Reuses the last stored address. The connect event raised by ConnectGameServer is
            // followed by the reconnect event below.
            ConnectGameServer(autoIp, autoPort);
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_ReConnectGameServer, null);
        }

        public int ReConnectCombat()
        {
            // The old combat socket is disposed before any new one is made.
            if (combatSocket != null)
                combatSocket.Dispose();
            DumpBS("ReConnectCombat");
            // aCount counts ConnectCombatServer calls since combat data last arrived, and
            // BS_DataReceived zeroes it. A reconnect therefore starts only when no attempt is
            // outstanding; otherwise -1 is returned and nothing connects.
            if (aCount < 1)
            {
                ConnectCombatServer(TSingleton<RemoteDataMgr>.GetInstance().CombatServerIp, 
                    TSingleton<RemoteDataMgr>.GetInstance().CombatServerPort,
                    TSingleton<RemoteDataMgr>.GetInstance().CombatTcp);
                return 0;
            }
            return -1;
        }
        private void DumpBS(string prefix)
        {
        }
        /// <summary>
        /// 连接战斗（tcp/ udp）
        /// </summary>
        /// <param name="ip">ip</param>
        /// <param name="port">端口</param>
        /// <param name="bTcp">是否是tcp连接</param>
        public void ConnectCombatServer(string ip, int port, bool bTcp)
        {
            // Each attempt increments aCount; BS_DataReceived resets it to 0 once the combat
            // server sends data.
            aCount++;
            combatSocket = new SocketManager(ip, port, SocketManagerType.COMBAT_SOCKET, bTcp);
            // The combat socket uses the BS_ handlers, which add attempt counters around the same
            // queueing the other sockets use.
            combatSocket.Connected += BS_Connected;
            combatSocket.Closed += BS_Closed;
            combatSocket.DataReceived += BS_DataReceived;
            combatSocket.TimeOut += BS_TimeOut;
            combatSocket.connectServer();
            TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_ConnectCombatServer, null);
        }
        public void ReConnectCombatServer()
        {
            // Unlike ReConnectCombat, this connects without checking aCount, though it still
            // increments it.
            ConnectCombatServer(TSingleton<RemoteDataMgr>.GetInstance().CombatServerIp,
                TSingleton<RemoteDataMgr>.GetInstance().CombatServerPort,
                TSingleton<RemoteDataMgr>.GetInstance().CombatTcp);
        }
        void BS_Connected(object sender, EventArgs e)
        {
            DumpBS("BS_Connected");
            // bCount counts successful combat connects since the last combat data and is reset
            // together with aCount.
            bCount++;
            EnqueueImp(new BaseStructRev(127, 0, sender as SocketManager));
        }
        void BS_DataReceived(object sender, DataEventArgs e)
        {
            // Any combat data shows the link works, so the pending-attempt counters are cleared
            // before the bytes go through the shared splitter.
            cCount = 1;
            aCount = bCount = 0;
            clientTcpSocket_DataReceived(sender, e);
        }
        void BS_TimeOut(object sender, EventArgs e)
        {
            DumpBS("BS_TimeOut");
            // Subcommand 2 reports the timeout through the main-loop queue, as
            // clientTcpSocket_TimeOut does for the other sockets.
            EnqueueImp(new BaseStructRev(127, 2, sender as SocketManager));
        }
        void BS_Closed(object sender, EventArgs e)
        {
            DumpBS("BS_Closed");
            EnqueueImp(new BaseStructRev(127, 1, sender as SocketManager));
        }
        /// <summary>
        /// 释放游戏服
        /// </summary>
        public void DisposeGameServer()
        {
            if (gameSocket != null)
            {
                gameSocket.Dispose();
                gameSocket = null;
            }
        }
        /// <summary>
        /// 释放战斗服
        /// </summary>
        public void DisposeCombatServer()
        {
            if (combatSocket != null)
            {
                combatSocket.Dispose();
                combatSocket = null;
            }
        }
        /// <summary>
        /// 延迟关闭重连状态的tcp socket
        /// </summary>
        public void DelayDisposeSocket(SocketManager socketManager)
        {
            // The socket is carried through the queue as a command 127 subcommand 3 notification,
            // so it is handled at the next UpdateMessage dispatch rather than at call time.
            EnqueueImp(new BaseStructRev(127, 3, socketManager));
        }
        /// <summary>
        /// 断开某个连接
        /// </summary>
        /// <param name="sType"></param>
        public void DisposeSocket(SocketManagerType sType)
        {
            // Socket types other than these three are ignored.
            if (sType == SocketManagerType.PUBLISH_SOCKET)
            {
                if (publishSocket != null)
                {
                    publishSocket.Dispose();
                    publishSocket = null;
                }
            }
            else if (sType == SocketManagerType.GAME_SOCKET)
            {
                if (gameSocket != null)
                {
                    gameSocket.Dispose();
                    gameSocket = null;
                }
            }
            else if (sType == SocketManagerType.COMBAT_SOCKET)
            {
                if (combatSocket != null)
                {
                    combatSocket.Dispose();
                    combatSocket = null;
                }
            }
        }
        public void ReConnectServer()
        {
        }

        public void SendMessage(BaseStructSend mSend)
        {
            // CheckNet runs before routing, so a pending game timeout turns into BNeedReconnect on
            // the first send that is not a heartbeat.
            CheckNet(mSend);

            // Command 0 goes only to the publish socket. With no publish socket it is neither sent
            // nor queued, and after a successful send it is not returned to the pool here.
            if (mSend.mCommand == 0)
            {
                if (publishSocket != null)
                {
                    if (!publishSocket.SendTcpMessage(mSend))
                        AppendWaitMessage(mSend);
                }
                return;
            }

            // Other commands prefer the publish socket and fall back to the game socket, so while
            // both exist, game traffic still goes through publish.
            SocketManager mSocket = null;
            if (publishSocket != null)
                mSocket = publishSocket;
            else if (gameSocket != null)
                mSocket = gameSocket;
            if (mSocket != null)
            {
                // A message returns to the pool only after a successful send. A failed one goes to
                // AppendWaitMessage, which keeps it only if it is the 19/23 chat message.
                if (!mSocket.SendTcpMessage(mSend))
                    AppendWaitMessage(mSend);
                else
                    TPoolClass<BaseStructSend>.Recycle(mSend);
            }
            else
            {
                // With no socket at all, the message is offered to the wait queue and a game
                // disconnect event is raised, except for command 1/1, which CheckNet treats as a
                // heartbeat.
                AppendWaitMessage(mSend);
                if (mSend.mCommand == 1 && mSend.mSubCommand == 1)
                    return;
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.LogicEvent_Disconnect, 
                    SocketManagerType.GAME_SOCKET);
            }
        }

        void AppendWaitMessage(BaseStructSend mSend)
        {
            // Only command 19 subcommand 23 is kept for ReSendMessage. The Contains check stops
            // the same object from being queued twice when a resend fails again.
            if (mSend.mCommand == 19 && mSend.mSubCommand == 23)    //发送聊天
            {
                if (!mWaitQueue.Contains(mSend))
                    mWaitQueue.Enqueue(mSend);
            }
        }
        void CheckNet(BaseStructSend mSend)
        {
            // These four command pairs are heartbeats and never touch the timeout state.
            if ((mSend.mCommand == 1 && mSend.mSubCommand == 1) || (mSend.mCommand == 1 && mSend.mSubCommand == 109)
                || (mSend.mCommand == 29 && mSend.mSubCommand == 204) || (mSend.mCommand == 29 && mSend.mSubCommand == 206))
            {
                // 心跳不处理
            }
            else
            {
                // A game timeout flag is converted once into BNeedReconnect at the next real send.
                // UpdateMessage clears BNeedReconnect again when it dispatches any server message
                // other than command 127.
                if (BSendTimeOut)
                {
                    BSendTimeOut = false;
                    BNeedReconnect = true;
                }
            }
        }
        public void ReSendMessage()
        {
            // The queue is drained into a local copy first because SendMessage can put a failed
            // chat message back into mWaitQueue; looping on mWaitQueue directly would retry that
            // message endlessly while the link is down.
            Queue<BaseStructSend> lstSend = new Queue<BaseStructSend>();
            while (mWaitQueue.Count > 0)
                lstSend.Enqueue(mWaitQueue.Dequeue());
            while (lstSend.Count > 0)
                SendMessage(lstSend.Dequeue());
        }
        public void SendCombatMessage(BaseStructSend mSend)
        {
            // Combat messages are sent only on a connected combat socket and are otherwise neither
            // queued nor recycled. When sent, the result of SendTcpMessage is ignored and the
            // message is recycled.
            bool isNetAvailable = combatSocket != null && combatSocket.Isconnected();
            if (isNetAvailable)
            {
                combatSocket.SendTcpMessage(mSend);
                TPoolClass<BaseStructSend>.Recycle(mSend);
            }
        }

        /// <summary>
        /// 消息更新
        /// </summary>
        /// <param name="fElpaseTime"></param>
        public void UpdateMessage(float fElpaseTime)
        {
            // Combat wait timer: it grows by the frame time while a combat heartbeat is
            // outstanding. After RECEIVETIME seconds it raises UILogicEvent_CombatTimeOut once,
            // guarded by BSendCTimeOut, and it stays silent while OBRecordSystem is in play mode.
            if (BWaitCHeart)
            {
                m_lastCReceiveTime += fElpaseTime;
                if (m_lastCReceiveTime > RECEIVETIME && 
                    !TSingleton<OBRecordSystem>.GetInstance().
                    CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play) && 
                    !BSendCTimeOut)
                {
                    BSendCTimeOut = true;
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_CombatTimeOut, null);
                }
            }
            // The game wait timer works the same way with BSendTimeOut. The dispatch loop below
            // resets it to 0 for every message handled in this call.
            if (BWaitHeart)
            {
                m_lastReceiveTime += fElpaseTime;
                if (m_lastReceiveTime > RECEIVETIME && !TSingleton<OBRecordSystem>.GetInstance().
                    CheckMode(OBRecordSystem.eRecordMode.eRecordMode_Play) && !BSendTimeOut)
                {
                    BSendTimeOut = true;
                    TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_GameTimeOut, null);
                }
            }

            // A resync request from newPackage is sent here on the main loop rather than from the
            // receive callback.
            if (needSync)
            {
                needSync = false;
                TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(86, new object[0]);
            }

            // Sockets are updated before the queue is drained, so notifications raised
            // synchronously by these updates are dispatched in this same call.
            if (publishSocket != null)
            {
                publishSocket.Update();
            }

            if (gameSocket != null)
            {
                gameSocket.Update();
            }

            if (combatSocket != null)
            {
                combatSocket.Update();
            }

            // Pending messages are moved under the same lock that EnqueueImp uses, then processed
            // outside it, so receive callbacks wait only for the copy.
            lock (((System.Collections.ICollection)mQueue).SyncRoot)
            {
                for (int i = 0; i < mQueue.Count; ++i)
                {
                    mProcessList.Add(mQueue[i]);
                }
                mQueue.Clear();
            }

            //執行所有接收到的網路通知
            int HeartCount = 0;
            for (int i = 0; i < mProcessList.Count; ++i)
            {
                // Every dispatched message, connection notifications included, counts as traffic
                // and restarts the game wait timer.
                m_lastReceiveTime = 0;

                BaseStructRev message = mProcessList[i];
                // Only server messages clear BNeedReconnect; command 127 notifications are
                // generated locally.
                if (message.mCommand != 127)
                    BNeedReconnect = false;

                // Command 50 messages are counted, so the combat heartbeat acknowledgement is
                // raised at most once per call however many of them arrived.
                if (message.mCommand == 50)
                    ++HeartCount;


                TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(message, message.mCommand, message.mSubCommand);

                // Each message is dispatched before it is recorded, and command 127 notifications
                // are never recorded.
                if (needSavePack)
                {
                    if (message.mCommand == 127)
                    {
                        continue;
                    }
                    TSingleton<ServerPackInfo>.GetInstance().AddPackage(message);
                }


            }

            // A received command 50 ends the combat wait, which lets GetCombatServerTime send the
            // next heartbeat.
            if (HeartCount > 0)
            {
                TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_RevCombatHeart, null);
                TSingleton<RemoteManager>.GetInstance().BWaitCHeart = false;
            }

            mProcessList.Clear();

            if (needSavePack)
                TSingleton<ServerPackInfo>.GetInstance().Update(fElpaseTime);

            // Ping results are reported one per call until WaitPingDict is empty.
            if (BNeedSendPing)
                SendCombatServerPing();
        }

        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public void GetCombatServerTime()
        {
            // Combat heartbeats are managed only in a PVP battle with no winner yet (WinTeam 0),
            // or during hero selection when MapMode is above 1. The two blocks below differ only
            // in that condition.
            if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Battle &&
                TSingleton<CombatDataRemoteManager>.GetInstance().comBatModel == CombatModel.PVP && TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value == 0)
            {
                if ((combatSocket != null) && combatSocket.Isconnected())
                {
                    // Only one heartbeat is outstanding at a time: BWaitCHeart stays true until a
                    // command 50 message is dispatched or ResetRecieveTime runs.
                    if (!BWaitCHeart)
                    {
                        // Protocol 70 carries the current delay as a short and FPS as a byte;
                        // UserData.mTime records the moment of sending.
                        TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(70,
                            new object[] { (short)ServerDelay.Value, (byte)FPS }, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, 1);
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_SendCombatHeart, null);
                        TSingleton<UserData>.GetInstance().mTime = UnityEngine.Time.time;
                        m_lastCReceiveTime = 0;
                        BWaitCHeart = true;
                        BSendCTimeOut = false;
                    }

                }
                else
                {
                    // Without a live combat socket, the delay is forced to 3000 and the wait timer
                    // starts anyway, so UpdateMessage raises the combat timeout after RECEIVETIME
                    // seconds.
                    ServerDelay.Value = 3000;
                    if (!BWaitCHeart)
                    {
                        m_lastCReceiveTime = 0;
                        BWaitCHeart = true;
                        BSendCTimeOut = false;
                    }
                }
            }

            if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_SeleteHero && 
                ((int)TSingleton<CombatDataRemoteManager>.GetInstance().MapMode > 1))
            {
                if ((combatSocket != null) && combatSocket.Isconnected())
                {
                    if (!BWaitCHeart)
                    {
                        TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(70,
                            new object[] { (short)ServerDelay.Value, (byte)FPS }, TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID, 1);
                        TSingleton<UILogicManager>.GetInstance().RaiseUIEvent(EUILogicEvent.UILogicEvent_SendCombatHeart, null);
                        TSingleton<UserData>.GetInstance().mTime = UnityEngine.Time.time;
                        m_lastCReceiveTime = 0;
                        BWaitCHeart = true;
                        BSendCTimeOut = false;
                    }

                }
                else
                {
                    ServerDelay.Value = 3000;

                    if (!BWaitCHeart)
                    {
                        m_lastCReceiveTime = 0;
                        BWaitCHeart = true;
                        BSendCTimeOut = false;
                    }
                }

            }
        }
        public void ResetRecieveTime()
        {
            // Clears both wait timers and the combat wait, but leaves BWaitHeart and both timeout
            // flags unchanged.
            m_lastReceiveTime = 0;
            m_lastCReceiveTime = 0;
            TSingleton<RemoteManager>.GetInstance().BWaitCHeart = false;
        }
        /// <summary>
        /// 获取服务器时间
        /// </summary>
        public void GetServerTime()
        {
            // The 1/1 message goes out through SendMessage only while the game socket is
            // connected; the wait-state logic that follows is the same in both branches.
            if ((gameSocket != null) && gameSocket.Isconnected())
            {
                BaseStructSend mSend = BaseStructSendPool.AutoCreate(1, 1);
                SendMessage(mSend);
                TSingleton<UserData>.GetInstance().mTime = UnityEngine.Time.time;

                // In battle, the game wait timer starts only once a winner exists (WinTeam above
                // 0), with BSendTimeOut false, so a timeout event can fire. Outside battle it
                // starts with BSendTimeOut true. That keeps UpdateMessage from raising
                // UILogicEvent_GameTimeOut and makes the next non-heartbeat send set
                // BNeedReconnect through CheckNet.
                if (!BWaitHeart)
                {
                    if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Battle)
                    {
                        if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value > 0)
                        {
                            m_lastReceiveTime = 0;
                            BWaitHeart = true;
                            BSendTimeOut = false;
                        }
                    }
                    else
                    {
                        m_lastReceiveTime = 0;
                        BWaitHeart = true;
                        BSendTimeOut = true;
                    }
                }
            }
            else
            {
                if (!BWaitHeart)
                {
                    if (TSingleton<GameStateMgr>.GetInstance().CurrentState == GameState.GameState_Battle)
                    {
                        if (TSingleton<LevelInfoManager>.GetInstance().WinTeam.Value > 0)
                        {
                            m_lastReceiveTime = 0;
                            BWaitHeart = true;
                            BSendTimeOut = false;
                        }
                    }
                    else
                    {
                        m_lastReceiveTime = 0;
                        BWaitHeart = true;
                        BSendTimeOut = true;
                    }
                }
            }
        }

        public void SendCombatHert()
        {
            // Sends protocol 70 with fixed values in place of the measured delay and FPS.
            TSingleton<NetManager>.GetInstance().SendToServerCombatProtcol(
                70, new object[] { (short)20, (byte)30 }, 1, 1);
        }

        public void AddPingIp(int id, string ip)
        {
            // Adding an id that already exists keeps the entry but overwrites its ip, resets the
            // port to 80 and resets the delay to 3000 ms.
            if (!PingDict.ContainsKey(id))
                PingDict[id] = new SocketManagerInfo();
            PingDict[id].ip = ip;
            PingDict[id].port = 80;
            PingDict[id].delay = 3000;
        }

        public void PingCombatServer()
        {
            // A new round starts only after the previous one has been fully reported. The thread
            // then reads only the WaitPingDict snapshot, not PingDict.
            if (WaitPingDict.Count == 0)
            {
                foreach (int id in PingDict.Keys)
                {
                    WaitPingDict[id] = new SocketManagerInfo();
                    WaitPingDict[id].ip = PingDict[id].ip;
                    WaitPingDict[id].port = PingDict[id].port;
                    WaitPingDict[id].delay = PingDict[id].port;
                }

                // The measurement runs on its own thread because each probe is a blocking TCP
                // connect. It signals completion through BNeedSendPing, which UpdateMessage polls.
                Thread myThread = new Thread(new ThreadStart(ThreadPingCombatServer));
                myThread.Start();
            }
        }

        public void setReceiveTime(bool bIsLoading)
        {
            // Both branches set the same limit of 5 seconds.
            if (bIsLoading)
            {
                RECEIVETIME = 5f;
            }
            else
            {
                RECEIVETIME = 5f;
            }
        }
        private void ThreadPingCombatServer()
        {
            // Each target gets five connect probes; the fastest and slowest readings are dropped
            // and the remaining three are averaged.
            int nCountConnectTimes = 5;
            int[] time = new int[nCountConnectTimes];
            int index1, index2;
            foreach (int id in WaitPingDict.Keys)
            {
                int sum = 0;
                for (int i = 0; i < nCountConnectTimes; ++i)
                {
                    try
                    {
                        // Host names are resolved before parsing. Any failure here or in Connect,
                        // including an address family that leaves tmpSocket null, records 3000 ms
                        // for that probe.
                        String ip = SocketBase.domain2ip(WaitPingDict[id].ip);
                        int port = WaitPingDict[id].port;
                        IPAddress tmpIp = IPAddress.Parse(ip);
                        Socket tmpSocket = null;
                        if (tmpIp.AddressFamily == AddressFamily.InterNetwork)
                        {
                            tmpSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                        }
                        else if (tmpIp.AddressFamily == AddressFamily.InterNetworkV6)
                        {
                            tmpSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                        }

                        tmpSocket.Blocking = true;
                        IPEndPoint endpoint = new IPEndPoint(tmpIp, port);
                        Stopwatch sw = new Stopwatch();
                        sw.Start();
                        // The Stopwatch times only the blocking Connect call, so the figure is
                        // connection setup time.
                        tmpSocket.Connect(endpoint);
                        sw.Stop();
                        time[i] = (int)sw.Elapsed.TotalMilliseconds;
                        tmpSocket.Close();
                        Thread.Sleep(10);
                    }
                    catch (Exception)
                    {
                        time[i] = 3000;
                    }
                }

                // index1 tracks the minimum and index2 the maximum. For readings 40, 30, 50, 35,
                // 45 they end on 30 and 50; those are zeroed, leaving 40+35+45 = 120 and a delay
                // of 120/3 = 40.
                index1 = index2 = 0;
                for (int i = 1; i < nCountConnectTimes; ++i)
                {
                    // Both indexes start at 0, and each later reading moves at most one of them,
                    // onto its own position. The two therefore always end on different positions,
                    // so exactly two readings are dropped.
                    if (time[i] >= time[index2])
                        index2 = i;
                    else if (time[i] < time[index1])
                        index1 = i;
                }
                time[index1] = 0;
                time[index2] = 0;
                for (int i = 0; i < nCountConnectTimes; ++i)
                {
                    sum += time[i];
                }

                // Dividing by nCountConnectTimes - 2 averages the three kept readings; if all five
                // probes fail, the result is 3000.
                WaitPingDict[id].delay = sum / (nCountConnectTimes - 2);
            }

            BNeedSendPing = true;
        }
        private void SendCombatServerPing()
        {
            // Only the first entry is sent and removed per call. The break leaves the loop right
            // after Remove, before the enumerator is used again.
            foreach (int id in WaitPingDict.Keys)
            {
                TSingleton<NetManager>.GetInstance().SendToSeverMainProtcol(121,
                    new object[] { (short)id, (short)WaitPingDict[id].delay });
                WaitPingDict.Remove(id);
                break;
            }
            // BNeedSendPing stays set until the last entry has been reported.
            if (WaitPingDict.Keys.Count == 0)
                BNeedSendPing = false;
        }

        #region client callback
        void clientTcpSocket_TimeOut(object sender, EventArgs e)
        {
            // Socket callbacks only queue notifications; NetManager sees them on the next
            // UpdateMessage.
            EnqueueImp(new BaseStructRev(127, 2, sender as SocketManager));
        }

        void clientTcpSocket_Connected(object sender, EventArgs e)
        {
            EnqueueImp(new BaseStructRev(127, 0, sender as SocketManager));
        }

        void clientTcpSocket_Closed(object sender, EventArgs e)
        {
            EnqueueImp(new BaseStructRev(127, 1, sender as SocketManager));
        }

        void clientTcpSocket_DataReceived(object sender, DataEventArgs e)
        {
            // queueLock serialises splitting across all sockets, so no two callbacks read or write
            // the per-socket leftover buffers at the same time.
            lock (queueLock)
            {
                byte[] bytes = e.Data;
                int index = e.Offset;
                int bufferlength = e.Length;

                SplitPackage(bytes, index, bufferlength, sender as SocketManager);
            }
        }
        #endregion

        /// <summary>
        /// aCount counts combat connect attempts and bCount counts combat connects since combat
        /// data last arrived; cCount is set to 1 whenever combat data arrives.
        /// </summary>
        private int aCount, bCount, cCount;

        /// <summary>
        /// Seconds since a message was last dispatched while a game heartbeat is outstanding;
        /// m_lastCReceiveTime is the combat counterpart.
        /// </summary>
        public float m_lastReceiveTime = 0;
        public float m_lastCReceiveTime = 0;
        public bool WaitReconnectCombat = false;
        private int reenter = 0;

        public bool BNeedSendPing = false;
        public bool BReConnected = false;
        public bool BReConnectCombat = false;
        /// <summary>
        /// True while a combat heartbeat awaits its command 50 reply.
        /// </summary>
        public bool BWaitCHeart = false;
        private bool BSendCTimeOut = false;
        public bool BWaitHeart = false;
        /// <summary>
        /// Set once a game timeout event has been raised, or by GetServerTime outside battle;
        /// CheckNet turns it into BNeedReconnect.
        /// </summary>
        private bool BSendTimeOut = false;
        private object queueLock;
        public bool OffLine = false;

        /// <summary>
        /// Set when a real send follows a game timeout, and cleared by the next server message that
        /// is dispatched.
        /// </summary>
        public bool BNeedReconnect = false;

        /// <summary>
        /// Filled by receive callbacks under its SyncRoot and emptied by UpdateMessage.
        /// </summary>
        private List<BaseStructRev> mQueue = new List<BaseStructRev>();
        /// <summary>
        /// Main-loop copy of mQueue, dispatched and cleared on each UpdateMessage call.
        /// </summary>
        private TBetterList<BaseStructRev> mProcessList = new TBetterList<BaseStructRev>();
        /// <summary>
        /// Incomplete packet tail for each socket, prepended to that socket's next read by
        /// SplitPackage.
        /// </summary>
        private byte[] lastLeftBytePublish = null;
        private byte[] lastLeftByteGame = null;
        private byte[] lastLeftByteCombat = null;

        /// <summary>
        /// Sent as a byte with each combat heartbeat.
        /// </summary>
        public int FPS;

        #region round message queue

        /// <summary>
        /// Holds only chat messages (command 19/23) that could not be sent, for ReSendMessage.
        /// </summary>
        private Queue<BaseStructSend> mWaitQueue = new Queue<BaseStructSend>();

        #endregion

        /// <summary>
        /// 将数据分包，按照|2个字节的包长度|1个字节的subcommand|1个字节的command|(包长度-4)个字节的包体|的顺序进行分包，直到粘包数据全部读取为止
        /// </summary>
        /// <param name="bytes">粘包的byte数据</param>
        /// <param name="index">数组游标</param>
        /// <param name="bufferlength">数组长度</param>
        private void SplitPackage(byte[] bytes, int index, int bufferlength, SocketManager mSocket)
        {
            // The tail is chosen by comparing the sender with the current socket fields. Bytes
            // from a socket no longer assigned to any field get no tail, and none is stored for
            // them.
            byte[] lastleftbyte = null;//最后截断的byte
            if (mSocket == publishSocket)
                lastleftbyte = lastLeftBytePublish;
            else if (mSocket == gameSocket)
                lastleftbyte = lastLeftByteGame;
            else if (mSocket == combatSocket)
                lastleftbyte = lastLeftByteCombat;

            byte[] newbytes = null;
            // Example: a 3-byte tail plus a 20-byte read gives a 23-byte buffer whose first packet
            // starts at the tail's first byte. The stored tail is cleared once it has been merged.
            if (lastleftbyte != null && lastleftbyte.Length > 0)//合并包
            {
                newbytes = new byte[lastleftbyte.Length + bufferlength];
                Array.Copy(lastleftbyte, 0, newbytes, 0, lastleftbyte.Length);

                Array.Copy(bytes, index, newbytes, lastleftbyte.Length, bufferlength);
                SetLastByte(null, mSocket);
            }
            else
            {
                newbytes = new byte[bufferlength];
                Array.Copy(bytes, index, newbytes, 0, bufferlength);
            }

            int _position = 0;
            while (_position < newbytes.Length)
            {
                // Fewer than four remaining bytes cannot hold a header, so they become the new
                // tail.
                if (_position + HEAD_LENGTH > newbytes.Length)
                {
                    break;
                }

                BaseStructRev mStruct = null;
                // newPackage returns the position after the packet. When the body is incomplete it
                // returns the header start, and on a combat resync it returns the buffer length;
                // mStruct is null in both of those cases, which ends the loop.
                _position = newPackage(out mStruct, _position, newbytes, newbytes.Length, mSocket, 1);
                if (mStruct == null)
                {
                    break;
                }
                Enqueue(mStruct, mSocket);
            }

            // Everything not yet parsed from _position onward is kept for this socket. After a
            // resync, _position equals the length and nothing is kept.
            int leftCount = newbytes.Length - _position;
            if (leftCount > 0)
            {
                // The new array is registered before it is filled; since both refer to the same
                // array, the stored tail receives the copied bytes.
                lastleftbyte = new byte[leftCount];

                SetLastByte(lastleftbyte, mSocket);

                Array.Copy(newbytes, _position, lastleftbyte, 0, leftCount);
            }
        }

        /// <summary>
        /// Static variant outside the receive path. It parses one self-contained buffer into lstBs,
        /// carries no tail between calls and drops any incomplete remainder.
        /// </summary>
        public static void SplitPackage(byte[] bytes, int index, int bufferlength, SocketManager mSocket, List<BaseStructRev> lstBs)
        {
            byte[] newbytes = new byte[bufferlength];
            Array.Copy(bytes, index, newbytes, 0, bufferlength);
            
            int _position = 0;
            while (_position < newbytes.Length)
            {
                if (_position + HEAD_LENGTH > newbytes.Length)
                {
                    break;
                }

                BaseStructRev mStruct = null;
                _position = TSingleton<RemoteManager>.GetInstance().newPackage(out mStruct, _position, newbytes, newbytes.Length, mSocket, 1);
                if (mStruct == null)
                {
                    break;
                }
                TSingleton<RemoteManager>.GetInstance().Enqueue(mStruct, mSocket, lstBs);
            }
        }

        private int newPackage(out BaseStructRev mStruct, int _position, byte[] currentByte, int buffLen, SocketManager mSocket, int tag)
        {
            //获得头文件判断command、subCommand
            byte[] header = new byte[4];
            // BitConverter follows host byte order, so on little-endian hosts the header bytes 0A
            // 00 02 03 give head 0x0302000A. That yields a length of 10 (a 6-byte body),
            // subCommand 2 and command 3.
            int pos = _position;//游标先停留在(len|command|subCommand)的位置，准备取出头四个字节
            _position += 4;//获取头4个字节之后，游标往后移4位

            //4字节分割
            Array.Copy(currentByte, pos, header, 0, 4);

            //将4位byte转换为32位数字，第一个16位是command和SubCommand第二个16位是包体的长度
            int head = BitConverter.ToInt32(header, 0);

            //取出前16位得到16进制的command
            short commandWithSubCommand = (short)((head >> 16) & 0xffff);

            //获取command
            short command = (short)((commandWithSubCommand >> 8) & 0xff);
            //获取subCommand
            short subCommand = (short)(commandWithSubCommand & 0xff);

            //构造BaseStructRev,开始构造消息体
            mStruct = null;

            //取后16位得到的是包体长度
            ushort dataLength = (ushort)((head & 0xffff) - 4);

            // A 0/0 header on the combat socket stops parsing of this buffer. needSync is raised,
            // and returning buffLen makes the caller discard the rest, tail included.
            if (command == 0x00 && subCommand == 0x00 && mSocket.mType == SocketManagerType.COMBAT_SOCKET)
            {
                needSync = true;
                return buffLen;
            }

            // The 16-bit length includes the 4 header bytes, so a length of 4 means an empty body.
            if (dataLength > 0)
            {
                //如果当前buff容量不够读取出消息头和消息体
                if (_position + dataLength > buffLen)
                {
                    // An incomplete combat body larger than 12*1024 bytes is not waited for: the
                    // stream is resynchronised and the buffer dropped. Any other incomplete body
                    // returns pos, so the header stays in the tail and is read again with the next
                    // data.
                    if (dataLength > 1024 && dataLength > 12 * 1024 && mSocket.mType == SocketManagerType.COMBAT_SOCKET)
                    {
                        needSync = true;
                        return buffLen;
                    }
                    return pos;
                }
                mStruct = new BaseStructRev(command, subCommand, mSocket);

                byte[] data = new byte[dataLength];

                Array.Copy(currentByte, _position, data, 0, dataLength);
                // tag is 1 for packets read straight from a socket and 0 for packets unpacked from
                // a decompressed batch. Only outer bodies with a non-zero command are RC4
                // decrypted; command 0 bodies stay as received.
                if (tag == 1 && command != 0)
                    data = RC4Crypt.RC4.DecryptEx(data);
                mStruct.data = data;
                _position += dataLength;
            }
            else
            {
                if (dataLength == 0)
                    mStruct = new BaseStructRev(command, subCommand, mSocket);
            }

            return _position;
        }

        private void Enqueue(BaseStructRev pStruct, SocketManager mSocket, List<BaseStructRev> lstBs = null)
        {
            // Command 57/0 carries a compressed batch of packets. It is expanded with the same
            // growing buffer sizes as Uncompress, and each inner packet is parsed with tag 0, so
            // it is not decrypted a second time.
            if (pStruct.mCommand == 57 && pStruct.mSubCommand == 0)
            {
                int destLen = 0;
                byte[] destByte = null;
                int ret = 0;

                //2的（muti）次幂进制尝试去解压字节数组，直到解压成功返回
                for (int muti = 1; muti < 8; muti++)
                {
                    //解压缓冲长度 = ((源字节数组长度 * 8) << muti) + 256
                    destLen = (pStruct.data.Length << 3 << muti) + 256;
                    destByte = new byte[destLen];
                    ret = _uncompress(pStruct.data, pStruct.data.Length, destByte, destLen);
                    if (ret > 0)
                        break;
                }

                // ret holds the decompressed length. If every buffer size failed, ret is not
                // positive and this loop adds nothing.
                int _position = 0;
                while (_position < ret)
                {
                    if (_position + HEAD_LENGTH > ret)
                    {
                        break;
                    }

                    BaseStructRev mStruct = null;
                    _position = newPackage(out mStruct, _position, destByte, ret, mSocket, 0);
                    if (mStruct == null)
                    {
                        break;
                    }
                    // Inner packets go to the same place as the outer one would: the caller's list
                    // when given, otherwise the shared queue.
                    if (lstBs != null)
                        lstBs.Add(mStruct);
                    else
                        EnqueueImp(mStruct);
                }
            }
            else
            {
                if ((lstBs != null))
                    lstBs.Add(pStruct);
                else
                    EnqueueImp(pStruct);
            }
        }

        private void EnqueueImp(BaseStructRev pStruct)
        {
            // Every producer, connection callbacks included, appends through this lock, and
            // UpdateMessage drains the queue under the same SyncRoot.
            lock (((System.Collections.ICollection)mQueue).SyncRoot)
            {
                mQueue.Add(pStruct);
            }
        }

        //设置当前socket最后剩余的字节
        private void SetLastByte(byte[] mbyte, SocketManager mSocket)
        {
            // A socket matching none of the fields is ignored, so its tail is not stored.
            if (mSocket == publishSocket)
                lastLeftBytePublish = mbyte;
            else if (mSocket == gameSocket)
                lastLeftByteGame = mbyte;
            else if (mSocket == combatSocket)
                lastLeftByteCombat = mbyte;
        }
        /// <summary>
        /// zlib解压算法函数 声明
        /// </summary>
        /// <param name="source"></param>
        /// <param name="sourceLen"></param>
        /// <param name="outStr"></param>
        /// <param name="outBuffLen"></param>
        /// <returns></returns>
        private delegate int t_uncompress(Byte[] source, int sourceLen, Byte[] outStr, int outBuffLen);


        /// <summary>
        /// Construction initializes RemoteEvent, the start time and the receive lock, then selects
        /// the decompressor for the current platform.
        /// </summary>
        public RemoteManager()
        {
            RemoteEvent.InitRemoteEvent();
            mStartTime = DateTime.Now;
            queueLock = new object();

            int tempAns;
            // needSavePack is enabled only when the global parameter exists and equals 1.
            if (TSingleton<LevelInfoManager>.GetInstance().GetGloableParam("SAVE_PACKGE_STATE", out tempAns))
            {
                if (tempAns == 1)
                    needSavePack = true;
            }

            // iOS, Android and all other platforms each bind a different zip entry point to the
            // same delegate signature.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer)
            {
                _uncompress = new t_uncompress(zip.Uncompress);
            }
            else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                _uncompress = new t_uncompress(zip.AFC02);
            }
            else
            {
                _uncompress = new t_uncompress(zip.uncompress);
            }
            // The native initializer is skipped on Windows and macOS players and editors and
            // called on every other platform.
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsEditor ||
                UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXPlayer || UnityEngine.Application.platform == UnityEngine.RuntimePlatform.OSXEditor)
            {
            }
            else
            {
                Nt_InitLib();
            }
        }
    }
}
