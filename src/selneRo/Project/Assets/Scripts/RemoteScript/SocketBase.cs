using System;
using System.Net;
using System.Net.Sockets;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Transport under a SocketManager. The events are raised with the owning SocketManager as
    /// sender, since RemoteManager keys its packet buffers and socket states by manager. They
    /// can come from a transport thread; RemoteManager queues what they bring under its locks.
    /// </summary>
    public abstract class SocketBase : IDisposable
    {
        /// <summary>
        /// Shared packet buffer of the transport: large enough for the biggest packet (a 16-bit
        /// length) plus one leading byte.
        /// </summary>
        protected static byte[] s_Buffer = new byte[65536 + 4];

        public event EventHandler Connected;
        public event EventHandler TimeOut;
        public event EventHandler<DataEventArgs> DataReceived;
        public event EventHandler Closed;

        protected SOCKET_STATUS m_Status = SOCKET_STATUS.CLOSED;
        protected SocketManager m_Mgr;
        protected string tcpServerIp;
        protected int tcpPort;

        public virtual void connectServer(string ip, int port, SocketManager mgr)
        {
            tcpServerIp = ip;
            tcpPort = port;
            m_Mgr = mgr;
        }

        public abstract bool SendTcpMessage(BaseStructSend msgSend);

        public abstract bool Isconnected();

        public virtual void Update()
        {
        }

        public virtual void Dispose()
        {
            m_Status = SOCKET_STATUS.CLOSED;
        }

        protected void OnConnected()
        {
            m_Status = SOCKET_STATUS.CONNECTED;
            EventHandler handler = Connected;
            if (handler != null)
            {
                handler(m_Mgr, EventArgs.Empty);
            }
        }

        protected void OnTimeOut()
        {
            EventHandler handler = TimeOut;
            if (handler != null)
            {
                handler(m_Mgr, EventArgs.Empty);
            }
        }

        protected void OnClosed()
        {
            m_Status = SOCKET_STATUS.CLOSED;
            EventHandler handler = Closed;
            if (handler != null)
            {
                handler(m_Mgr, EventArgs.Empty);
            }
        }

        protected void OnDataReceived(byte[] buffer, int offset, int length)
        {
            EventHandler<DataEventArgs> handler = DataReceived;
            if (handler != null)
            {
                handler(m_Mgr, new DataEventArgs { Data = buffer, Offset = offset, Length = length });
            }
        }

        protected void LogError(string message)
        {
            UnityEngine.Debug.LogError(message);
        }

        /// <summary>
        /// The address text of a host name (an address is returned as it is); IPv4 is preferred.
        /// </summary>
        public static string domain2ip(string host)
        {
            IPAddress address;
            if (IPAddress.TryParse(host, out address))
            {
                return address.ToString();
            }
            IPAddress[] list = Dns.GetHostAddresses(host);
            foreach (IPAddress ip in list)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ip.ToString();
                }
            }
            return list[0].ToString();
        }
    }
}
