// Stand-in for the game's server: one client socket, framed the way the client's RemoteManager splits packets.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;

namespace GameServer.Net
{
    /// <summary>
    /// A packet is a 4-byte little-endian header, whose high 16 bits are (command &lt;&lt; 8) | sub and
    /// low 16 bits the body length + 4, then the body, RC4-encrypted except for command 0. Between
    /// BeginBatch and EndBatch the packets are gathered and sent as one 57/0 packet whose body is
    /// the zlib-packed plain packets (the client decrypts the 57/0 body, unpacks it and reads the
    /// inner packets unencrypted).
    /// </summary>
    public class Connection
    {
        private static int s_NextId;

        public readonly int Id;
        public readonly TcpService Service;
        private readonly TcpClient mClient;
        private readonly NetworkStream mStream;
        private readonly object mSendLock = new object();
        private List<byte[]> mBatch;
        private int mBatchDepth;
        private volatile bool mClosed;

        /// <summary>What the owning service keeps for this socket (the account, player or combat seat).</summary>
        public object Tag;

        public Connection(TcpService service, TcpClient client)
        {
            Id = System.Threading.Interlocked.Increment(ref s_NextId);
            Service = service;
            mClient = client;
            mClient.NoDelay = true;
            mStream = client.GetStream();
        }

        public bool Closed { get { return mClosed; } }

        public override string ToString()
        {
            return Service.Name + "#" + Id;
        }

        public void Send(int cmd, int sub, PacketWriter body)
        {
            byte[] raw = body == null ? new byte[0] : body.ToArray();
            lock (mSendLock)
            {
                if (mBatchDepth > 0)
                {
                    mBatch.Add(Frame(cmd, sub, raw, false));
                    return;
                }
            }
            Write(Frame(cmd, sub, raw, cmd != 0));
        }

        public void Send(int cmd, int sub)
        {
            Send(cmd, sub, null);
        }

        public void BeginBatch()
        {
            lock (mSendLock)
            {
                if (mBatchDepth++ == 0)
                {
                    mBatch = new List<byte[]>();
                }
            }
        }

        public void EndBatch()
        {
            List<byte[]> batch;
            lock (mSendLock)
            {
                if (--mBatchDepth > 0)
                {
                    return;
                }
                batch = mBatch;
                mBatch = null;
            }
            if (batch.Count < 3)
            {
                WritePlain(batch);
                return;
            }
            MemoryStream plain = new MemoryStream();
            foreach (byte[] p in batch)
            {
                plain.Write(p, 0, p.Length);
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                plain.Position = 0;
                plain.CopyTo(z);
            }
            byte[] body = packed.ToArray();
            if (body.Length + 4 > 0xffff)
            {
                WritePlain(batch);
                return;
            }
            Write(Frame(57, 0, body, true));
        }

        /// <summary>
        /// Sends gathered packets one by one, each body encrypted unless its command is 0.
        /// </summary>
        private void WritePlain(List<byte[]> batch)
        {
            foreach (byte[] p in batch)
            {
                if (p[3] != 0)
                {
                    Rc4.Apply(p, 4, p.Length - 4);
                }
                Write(p);
            }
        }

        private static byte[] Frame(int cmd, int sub, byte[] body, bool encrypt)
        {
            if (body.Length + 4 > 0xffff)
            {
                throw new InvalidOperationException(string.Format("packet {0}/{1} body of {2} bytes is too long", cmd, sub, body.Length));
            }
            int head = ((cmd & 0xff) << 8 | (sub & 0xff)) << 16 | (body.Length + 4);
            byte[] p = new byte[body.Length + 4];
            p[0] = (byte)head;
            p[1] = (byte)(head >> 8);
            p[2] = (byte)(head >> 16);
            p[3] = (byte)(head >> 24);
            Array.Copy(body, 0, p, 4, body.Length);
            if (encrypt)
            {
                Rc4.Apply(p, 4, body.Length);
            }
            return p;
        }

        private void Write(byte[] p)
        {
            if (mClosed) return;
            try
            {
                lock (mSendLock)
                {
                    mStream.Write(p, 0, p.Length);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        /// <summary>
        /// Reads packets until the socket closes and hands each to the service.
        /// </summary>
        internal void Run()
        {
            byte[] head = new byte[4];
            try
            {
                while (!mClosed)
                {
                    if (!ReadFull(head, 4)) break;
                    int h = head[0] | head[1] << 8 | head[2] << 16 | head[3] << 24;
                    int cmd = (h >> 24) & 0xff;
                    int sub = (h >> 16) & 0xff;
                    int len = (h & 0xffff) - 4;
                    if (len < 0) break;
                    byte[] body = new byte[len];
                    if (len > 0 && !ReadFull(body, len)) break;
                    if (cmd != 0)
                    {
                        Rc4.Apply(body, 0, len);
                    }
                    Service.Dispatch(this, cmd, sub, body);
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            Close();
            // Told once, from the reader thread, so a send that fails inside a handler never
            // changes the world under that handler.
            Service.Disconnected(this);
        }

        private bool ReadFull(byte[] buf, int n)
        {
            int got = 0;
            while (got < n)
            {
                int r = mStream.Read(buf, got, n - got);
                if (r <= 0) return false;
                got += r;
            }
            return true;
        }

        /// <summary>Closes the socket; the reader thread then reports the connection gone.</summary>
        public void Close()
        {
            if (mClosed) return;
            mClosed = true;
            try { mClient.Close(); } catch (Exception) { }
        }
    }
}
