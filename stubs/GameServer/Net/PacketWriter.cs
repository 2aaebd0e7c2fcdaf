// Stand-in for the game's server: the body writer, in the layout the client's BaseStructRev reads.
using System;
using System.Text;

namespace GameServer.Net
{
    /// <summary>
    /// Little-endian values appended one after another; a BString is a short byte count and its
    /// UTF-8 bytes, a fixed string exactly the given number of bytes, zero-padded.
    /// </summary>
    public class PacketWriter
    {
        private byte[] mBuf = new byte[64];
        private int mLen;

        public int Length { get { return mLen; } }

        public byte[] ToArray()
        {
            byte[] b = new byte[mLen];
            Array.Copy(mBuf, b, mLen);
            return b;
        }

        private void Reserve(int n)
        {
            if (mLen + n <= mBuf.Length) return;
            int size = mBuf.Length * 2;
            while (size < mLen + n) size *= 2;
            Array.Resize(ref mBuf, size);
        }

        public PacketWriter Byte(int v) { Reserve(1); mBuf[mLen++] = (byte)v; return this; }
        public PacketWriter Bool(bool v) { return Byte(v ? 1 : 0); }
        public PacketWriter Short(int v) { Reserve(2); mBuf[mLen++] = (byte)v; mBuf[mLen++] = (byte)(v >> 8); return this; }

        public PacketWriter Int(int v)
        {
            Reserve(4);
            mBuf[mLen++] = (byte)v;
            mBuf[mLen++] = (byte)(v >> 8);
            mBuf[mLen++] = (byte)(v >> 16);
            mBuf[mLen++] = (byte)(v >> 24);
            return this;
        }

        public PacketWriter Long(long v) { Int((int)v); return Int((int)(v >> 32)); }
        public PacketWriter Float(float v) { return Int(BitConverter.SingleToInt32Bits(v)); }

        public PacketWriter BString(string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            Short(b.Length);
            return Bytes(b);
        }

        public PacketWriter Fixed(string s, int len)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? string.Empty);
            Reserve(len);
            int n = Math.Min(len, b.Length);
            Array.Copy(b, 0, mBuf, mLen, n);
            Array.Clear(mBuf, mLen + n, len - n);
            mLen += len;
            return this;
        }

        public PacketWriter Bytes(byte[] b)
        {
            Reserve(b.Length);
            Array.Copy(b, 0, mBuf, mLen, b.Length);
            mLen += b.Length;
            return this;
        }
    }
}
