/*
 * Implements SocketBase over a native reliable-UDP library reached through P/Invoke. connectServer
 * starts the library with Nt_Init, passing the shared s_Buffer and a static callback, and Update
 * calls Nt_Update. The library reports events through Nt_Cb, which routes them to the single
 * instance held in _Instance. Nt_Cb_Imp reads an event id from the first byte of s_Buffer and maps
 * it to the base class's connected, timeout, closing and data-received paths. Outgoing messages
 * are packed into the same buffer, stamped with the user-packet id and sent with their own
 * reliability setting. Each constructor replaces _Instance, and Dispose clears it.
 */
using System;
using System.Runtime.InteropServices;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class UdpSocketImp : SocketBase
    {

        /// <summary>
        /// Static target of the native callbacks; whichever instance was constructed last receives
        /// them.
        /// </summary>
        public static UdpSocketImp _Instance = null;

        // Held for as long as the native plugin may call back.
        private static readonly TF_CB1 s_NtCb = Nt_Cb;

        [DllImport("360Nt")]
        public static extern int Nt_Init(string ip, int port, byte[] pBuf, TF_CB1 fcb);

        [DllImport("360Nt")]
        public static extern int Nt_Update();

        [DllImport("360Nt")]
        public static extern int Nt_Update2(byte[] szBuf);

        [DllImport("360Nt")]
        public static extern int Nt_isConnected();

        [DllImport("360Nt")]
        public static extern int Nt_Send(byte[] szBuf, int nLen, int ORDERED);

        [DllImport("360Nt")]
        public static extern int Nt_Shutdown();

        public UdpSocketImp()
        {
            _Instance = this;
        }

        public override void connectServer(string ip, int port, SocketManager mgr)
        {
            // The base call must come first, because Nt_Init below reads tcpServerIp and tcpPort
            // rather than the ip and port arguments.
            base.connectServer(ip, port, mgr);

            // The status is set before Nt_Init; the outcome arrives later through the callback,
            // with id 16 or 18 for connected and 17 for failed.
            m_Status = SOCKET_STATUS.CONNECTING;

            Nt_Init(tcpServerIp, tcpPort, s_Buffer, s_NtCb);
        }

        public override bool SendTcpMessage(BaseStructSend msgSend)
        {
            // The message is packed into s_Buffer, the same buffer Nt_Init was given for incoming
            // data.
            byte[] pbuf = msgSend.packge(s_Buffer, 1);

            //要求所有协议都需要纪录
            if (TSingleton<RemoteManager>.GetInstance().needSavePack)
            {
                // Every outgoing message is recorded while needSavePack is set, whatever its type.
                TSingleton<ServerPackInfo>.GetInstance().AddPackage(msgSend);
            }

            //mark the package as user packet
            pbuf[0] = (byte)ID_CMD.ID_USER_PACKET_ENUM;
            // Byte 0 has just been overwritten with the user-packet id so the peer can tell it
            // from control ids. Nt_Send then sends mPakLen bytes from the start of the buffer,
            // with mReliability choosing the delivery mode.
            Nt_Send(pbuf, msgSend.mPakLen, msgSend.mReliability);
            return false;
        }

        /// <summary>
        /// Parses a "cmd:arg" string, for example "134:20" gives cmd 134 and arg 20, then forwards
        /// it. Null or colon-less input is ignored, and a non-numeric part makes int.Parse throw
        /// FormatException.
        /// </summary>
        public static void Nt_CbS(string param)
        {
            if (param == null)
            {
                return;
            }
            int p = param.IndexOf(":");
            if (p == -1)
            {
                return;
            }

            int cmd = int.Parse(param.Substring(0, p));
            int arg = int.Parse(param.Substring(p + 1));
            Nt_Cb(cmd, arg);
        }

        /// <summary>
        /// cmd is not used: the event id is re-read from s_Buffer[0], and arg0 is passed on as the
        /// length. After Dispose clears _Instance, callbacks are dropped.
        /// </summary>
        public static void Nt_Cb(int cmd, int arg0)
        {
            if (_Instance != null)
            {
                _Instance.Nt_Cb_Imp(arg0, s_Buffer);
            }
        }

        public override void Update()
        {
            Nt_Update();
        }

        public override bool Isconnected()
        {
            return Nt_isConnected() == 1;
        }


        /// <summary>
        /// The native side is shut down first and OnClosed is raised. _Instance is cleared before
        /// the base dispose, so any late native callbacks are dropped.
        /// </summary>
        public override void Dispose()
        {
            Nt_Shutdown();
            OnClosed();
            _Instance = null;
            base.Dispose();
        }

        /// <summary>
        /// The callback signature the native library calls; the s_NtCb field keeps one delegate
        /// instance reachable for it.
        /// </summary>
        public delegate void TF_CB1(int cmd, int arg0);

        private enum ID_CMD
        {
            ID_CONNECTION_REQUEST_ACCEPTED = 16, // 被允许连接完成. 此时应用可以开始发包
            ID_CONNECTION_ATTEMPT_FAILED = 17, // 应用无法连接对皱, 连接发生超时
            ID_ALREADY_CONNECTED = 18, // 已经是连接状态
            ID_DISCONNECTION_NOTIFICATION = 21, // 连接已关闭
            ID_CONNECTION_LOST = 22, // 检测到服务器掉线
            ID_USER_PACKET_ENUM = 0x86,
        }

        /// <summary>
        /// len includes the id byte, so the payload is delivered from offset 1 with length len - 1;
        /// for example len 21 delivers 20 bytes.
        /// </summary>
        public void Nt_Cb_Imp(int len, byte[] pBuf)
        {
            int cmd = pBuf[0];
            switch (cmd)
            {
                case (int)ID_CMD.ID_CONNECTION_REQUEST_ACCEPTED: // 被允许连接完成. 此时应用可以开始发包
                    LogError("Nt_Cb_Imp: ID_CONNECTION_REQUEST_ACCEPTED");
                    OnConnected();
                    break;

                case (int)ID_CMD.ID_CONNECTION_ATTEMPT_FAILED:
                    LogError("Nt_Cb_Imp:  ID_CONNECTION_ATTEMPT_FAILED");
                    // A failed connection attempt is reported through the timeout path, not the
                    // closed path.
                    OnTimeOut();
                    break;
                case (int)ID_CMD.ID_ALREADY_CONNECTED:
                    LogError("Nt_Cb_Imp:  ID_ALREADY_CONNECTED");
                    OnConnected();
                    break;
                case (int)ID_CMD.ID_DISCONNECTION_NOTIFICATION:
                    {
                        // Only if the native side still reports a connection is the socket marked
                        // CLOSING and its manager queued for delayed disposal; otherwise the
                        // notice is just logged.
                        bool con = Isconnected();
                        LogError("服务器断开连接: ID_DISCONNECTION_NOTIFICATION " + this.m_Mgr.mType +";bCon="+con);
                        if (con)
                        {
                            m_Status = SOCKET_STATUS.CLOSING;
                            TSingleton<RemoteManager>.GetInstance().DelayDisposeSocket(m_Mgr);
                        }
                    }
                    break;

                case (int)ID_CMD.ID_CONNECTION_LOST:
                    LogError("Nt_Cb_Imp:  ID_CONNECTION_LOST");
                    // A lost connection only marks the socket CLOSING; unlike a disconnection
                    // notice, no disposal is requested here.
                    this.m_Status = SOCKET_STATUS.CLOSING;
                    break;
                case (int)ID_CMD.ID_USER_PACKET_ENUM:
                    OnDataReceived(pBuf, 1, len - 1);
                    break;
                // Any other id is ignored.
                default:
                    break;
            }
        }
    }
}
