// Stand-in for the game's server: a listener on 127.0.0.1 that runs the handlers of one server part.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using GameServer.State;

namespace GameServer.Net
{
    /// <summary>
    /// A request handler: reads the request body, acts on the world and answers; returns the
    /// text of the log line (what was done), or null when the request's name says it all (a
    /// relayed battle sync).
    /// </summary>
    public delegate string Handler(Connection c, PacketReader r);

    /// <summary>
    /// Accepts connections on 127.0.0.1 and runs each request's handler under the world lock,
    /// printing one line per request.
    /// </summary>
    public abstract class TcpService
    {
        public readonly string Name;
        public readonly int Port;
        private readonly Dictionary<int, KeyValuePair<string, Handler>> mHandlers = new Dictionary<int, KeyValuePair<string, Handler>>();
        private TcpListener mListener;

        protected TcpService(string name, int port)
        {
            Name = name;
            Port = port;
        }

        protected World W { get { return World.Instance; } }

        protected void On(int cmd, int sub, string what, Handler h)
        {
            mHandlers[cmd << 8 | sub] = new KeyValuePair<string, Handler>(what, h);
        }

        /// <summary>The command/sub pairs this part answers, for the start-up listing.</summary>
        public IEnumerable<string> Handled()
        {
            List<int> keys = new List<int>(mHandlers.Keys);
            keys.Sort();
            foreach (int k in keys)
            {
                yield return string.Format("{0}/{1} {2}", k >> 8, k & 0xff, mHandlers[k].Key);
            }
        }

        public void Start()
        {
            mListener = new TcpListener(IPAddress.Loopback, Port);
            mListener.Start();
            Thread t = new Thread(AcceptLoop);
            t.IsBackground = true;
            t.Name = Name + "-accept";
            t.Start();
            Log.Line(Name, "listening on 127.0.0.1:" + Port);
        }

        private void AcceptLoop()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = mListener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Connection c = new Connection(this, client);
                Log.Line(c.ToString(), "connected");
                lock (World.Sync)
                {
                    Connected(c);
                }
                Thread t = new Thread(c.Run);
                t.IsBackground = true;
                t.Name = c.ToString();
                t.Start();
            }
        }

        internal void Dispatch(Connection c, int cmd, int sub, byte[] body)
        {
            KeyValuePair<string, Handler> h;
            if (!mHandlers.TryGetValue(cmd << 8 | sub, out h))
            {
                Log.Line(c.ToString(), string.Format("{0}/{1} not handled ({2} bytes)", cmd, sub, body.Length));
                return;
            }
            string done;
            lock (World.Sync)
            {
                c.BeginBatch();
                try
                {
                    done = h.Value(c, new PacketReader(body));
                }
                catch (Exception e)
                {
                    done = "failed: " + e.GetType().Name + ": " + e.Message;
                }
                finally
                {
                    c.EndBatch();
                }
            }
            Log.Line(c.ToString(), string.Format(done == null ? "{0}/{1} {2}" : "{0}/{1} {2}: {3}", cmd, sub, h.Key, done));
        }

        internal void Disconnected(Connection c)
        {
            Log.Line(c.ToString(), "closed");
            lock (World.Sync)
            {
                Closed(c);
            }
        }

        protected virtual void Connected(Connection c)
        {
        }

        protected virtual void Closed(Connection c)
        {
        }
    }
}
