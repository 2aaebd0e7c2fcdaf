/*
 * Wraps one connection behind a SocketBase chosen at construction: Windows and macOS players and
 * editors always get TcpSocketImp, and other platforms get TCP or UDP depending on bTcp. Its four
 * events pass subscriptions straight to the inner socket. Connect, send, update and status calls
 * also delegate to it, with null guards where shown. Callers construct it with an address, call
 * connectServer, then call Update regularly so the inner socket's own Update runs. Dispose tears
 * down the inner socket and clears the static IPV4ToIPV6Dic shared by every instance; static
 * helpers expose native iOS lookups for device and host IP addresses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selneRo.GameLogic.GameHallLogic.PreBattle;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using xGameUtility;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class SocketManagerInfo
    {
        public string ip;
        public int port;
        public int delay;
    }

    public class SocketManager : IDisposable
    {
        /// <summary>
        /// Static, so a single map is shared by all SocketManager instances, and any instance's
        /// Dispose empties it.
        /// </summary>
        public static Dictionary<string, string> IPV4ToIPV6Dic = new Dictionary<string, string>();
        private const int HEAD_LENGTH = 4;
        /// <summary>
        /// The handler is attached to whichever inner socket exists when subscribing, and nothing
        /// is stored here; if m_pSocket were null the handler would be silently dropped. The same
        /// holds for the other three events.
        /// </summary>
        public event EventHandler Connected
        {
            add
            {
                if (m_pSocket != null)
                {
                    m_pSocket.Connected += value;
                }
            }

            remove
            {
                if (m_pSocket != null)
                {
                    m_pSocket.Connected -= value;
                }
            }
        }

        public event EventHandler TimeOut
        {
            add
            {
                if (m_pSocket != null)
                {
                    m_pSocket.TimeOut += value;
                }
            }

            remove
            {
                if (m_pSocket != null)
                {
                    m_pSocket.TimeOut -= value;
                }
            }
        }

        public event EventHandler<DataEventArgs> DataReceived
        {
            add
            {
                if (m_pSocket != null)
                {
                    m_pSocket.DataReceived += value;
                }
            }

            remove
            {
                if (m_pSocket != null)
                {
                    m_pSocket.DataReceived -= value;
                }
            }
        }

        public event EventHandler Closed
        {
            add
            {
                if (m_pSocket != null)
                {
                    m_pSocket.Closed += value;
                }
            }

            remove
            {
                if (m_pSocket != null)
                {
                    m_pSocket.Closed -= value;
                }
            }
        }


        /// <summary>
        /// Type, ip and port are only stored here; no connection is made until connectServer.
        /// </summary>
        public SocketManager(string ip, int port, SocketManagerType _type, bool bTcp)
        {
            mType = _type;
                tcpServerIp = ip;
                tcpPort = port;
            // On these desktop platforms bTcp is ignored.
            if (Application.platform == RuntimePlatform.WindowsPlayer ||
                Application.platform == RuntimePlatform.WindowsEditor ||
                Application.platform == RuntimePlatform.OSXPlayer ||
                Application.platform == RuntimePlatform.OSXEditor)
            {
                m_pSocket = new TcpSocketImp();
            }
            else
            {
                if (bTcp)
                {
                    m_pSocket = new TcpSocketImp();
                }
                else
                {
                    m_pSocket = new UdpSocketImp();
                }
            }
        }
        private SocketBase m_pSocket;

        /// <summary>
        /// "__Internal" binds to functions statically linked into the app, so these resolve only in
        /// builds that link them, as on iOS; elsewhere the call fails at runtime.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern String GetDeviceIPAddress();

        [System.Runtime.InteropServices.DllImport("__Internal")]
        private static extern String GetHostIPAddress(string strDomain);

        public static String IOSGetDeviceIPAddress()
        {
            return GetDeviceIPAddress();
        }
        public static String IOSGetHostIPAddress(string strDomain)
        {
            return GetHostIPAddress(strDomain);
        }
        /// <summary>
        /// Only the constructor or a subclass sets it; UdpSocketImp includes it in its
        /// disconnection log.
        /// </summary>
        public SocketManagerType mType
        {
            get;
            protected set;
        }

        public string tcpServerIp
        {
            get;
            set;
        }

        public int tcpPort
        {
            get;
            set;
        }

        /// <summary>
        /// Passing this gives the inner socket a route back to its manager; UdpSocketImp later
        /// hands it to RemoteManager.DelayDisposeSocket.
        /// </summary>
        public void connectServer()
        {
            m_pSocket.connectServer(this.tcpServerIp, this.tcpPort, this);
        }

        /// <summary>
        /// A reconnect is just a fresh connectServer with the stored ip and port; the inner socket
        /// is not disposed or replaced first.
        /// </summary>
        public void ReconnectServer()
        {
            connectServer();
        }

        /// <summary>
        /// Returns false when there is no inner socket; otherwise it returns the inner socket's own
        /// result.
        /// </summary>
        public bool SendTcpMessage(BaseStructSend msgSend)
        {
            return m_pSocket != null && m_pSocket.SendTcpMessage(msgSend);
        }

        public bool Isconnected()
        {
            return m_pSocket != null && m_pSocket.Isconnected();
        }

        public void Update()
        {
            if (m_pSocket != null)
            {
                m_pSocket.Update();
            }
        }

        /// <summary>
        /// m_pSocket is not set to null afterwards, so later calls still reach the disposed inner
        /// socket.
        /// </summary>
        public void Dispose()
        {
            if (m_pSocket != null)
            {
                m_pSocket.Dispose();
            }
            // Clears the shared map even if other managers are still in use.
            IPV4ToIPV6Dic.Clear();
        }


    }
}
