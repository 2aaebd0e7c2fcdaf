/*
 * Runs a TCP connection on one background thread per connect: the thread resolves the host,
 * connects, then loops on blocking receives until the socket ends. Each socket is checked against
 * m_Socket under m_Lock before it raises an event, so a newer connect or a Dispose silences an
 * older thread. Sends run on the caller's thread under the same lock.
 */
using System;
using System.Net;
using System.Net.Sockets;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// TCP transport. Connecting runs in the background: success raises Connected, a refused or
    /// unanswered connect (CONNECT_TIMEOUT_MS) raises TimeOut, and a connection the other side
    /// ends or breaks raises Closed. Received bytes are handed on as they arrive; RemoteManager
    /// splits them into packets. Dispose closes the connection without raising Closed.
    /// </summary>
    public class TcpSocketImp : SocketBase
    {
        /// <summary>
        /// Bounds only the connect itself; the name lookup in domain2ip runs before the wait
        /// starts.
        /// </summary>
        private const int CONNECT_TIMEOUT_MS = 5000;

        private Socket m_Socket;
        /// <summary>
        /// Reused by every receive on the connection thread, so a DataReceived handler must copy
        /// the bytes before returning.
        /// </summary>
        private readonly byte[] m_RecvBuffer = new byte[65536];
        /// <summary>
        /// Replaced by whatever packge returns, and that array is kept for the next send.
        /// </summary>
        private byte[] m_SendBuffer = new byte[1024];
        private readonly object m_Lock = new object();

        public override void connectServer(string ip, int port, SocketManager mgr)
        {
            base.connectServer(ip, port, mgr);
            Socket socket;
            // Closing the old socket first makes its receive fail and find itself no longer
            // current, so it exits without raising Closed.
            lock (m_Lock)
            {
                _Close();
                m_Status = SOCKET_STATUS.CONNECTING;
                socket = m_Socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
            }
            System.Threading.Thread thread = new System.Threading.Thread(() => _Connect(socket));
            thread.IsBackground = true;
            thread.Start();
        }

        private void _Connect(Socket socket)
        {
            try
            {
                IPAddress address = IPAddress.Parse(domain2ip(tcpServerIp));
                // Wait returns false if 5000 ms pass with no result and throws if the connect
                // fails; both cases reach the catch below.
                if (!socket.ConnectAsync(address, tcpPort).Wait(CONNECT_TIMEOUT_MS))
                {
                    throw new TimeoutException();
                }
            }
            catch (Exception ex)
            {
                // Only the current socket reports a failure; a socket superseded or disposed
                // meanwhile ends silently.
                if (_IsCurrent(socket))
                {
                    LogError(string.Format("TcpSocketImp: connect {0}:{1} failed: {2}", tcpServerIp, tcpPort, ex.Message));
                    lock (m_Lock)
                    {
                        _Close();
                    }
                    OnTimeOut();
                }
                return;
            }
            // A Dispose or new connect during the connect leaves this socket orphaned, so it is
            // closed here.
            if (!_IsCurrent(socket))
            {
                socket.Close();
                return;
            }
            socket.NoDelay = true;
            OnConnected();
            _Receive(socket);
        }

        private void _Receive(Socket socket)
        {
            while (true)
            {
                int count;
                try
                {
                    // Blocks on this thread; a close from another thread makes it throw, which is
                    // handled as a zero-byte read.
                    count = socket.Receive(m_RecvBuffer);
                }
                catch (Exception)
                {
                    count = 0;
                }
                if (!_IsCurrent(socket))
                {
                    return;
                }
                if (count <= 0)
                {
                    lock (m_Lock)
                    {
                        _Close();
                    }
                    OnClosed();
                    return;
                }
                OnDataReceived(m_RecvBuffer, 0, count);
            }
        }

        private bool _IsCurrent(Socket socket)
        {
            lock (m_Lock)
            {
                return socket == m_Socket;
            }
        }

        /// <summary>
        /// Callers hold m_Lock; afterwards no socket is current, which is what stops the threads of
        /// older sockets.
        /// </summary>
        private void _Close()
        {
            if (m_Socket != null)
            {
                m_Socket.Close();
                m_Socket = null;
            }
            m_Status = SOCKET_STATUS.CLOSED;
        }

        public override bool SendTcpMessage(BaseStructSend msgSend)
        {
            lock (m_Lock)
            {
                // Refuses while connecting: the status only becomes CONNECTED once OnConnected
                // runs.
                if (m_Socket == null || m_Status != SOCKET_STATUS.CONNECTED)
                {
                    return false;
                }
                m_SendBuffer = msgSend.packge(m_SendBuffer, 0);
                try
                {
                    // Holding the lock across the send keeps packets from two threads from
                    // interleaving or sharing the buffer mid-write.
                    m_Socket.Send(m_SendBuffer, 0, msgSend.mPakLen, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    LogError("TcpSocketImp: send failed: " + ex.Message);
                    return false;
                }
                return true;
            }
        }

        public override bool Isconnected()
        {
            lock (m_Lock)
            {
                return m_Socket != null && m_Status == SOCKET_STATUS.CONNECTED;
            }
        }

        public override void Dispose()
        {
            lock (m_Lock)
            {
                _Close();
            }
            base.Dispose();
        }
    }
}
