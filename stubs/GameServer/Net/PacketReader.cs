// Stand-in for the game's server: the body reader, in the layout the client's BaseCons writes.
using System;
using System.Text;

namespace GameServer.Net
{
    /// <summary>
    /// Reads the values of one request body in order. Reading past the end throws, and the
    /// connection logs the request as malformed.
    /// </summary>
    public class PacketReader
    {
        private readonly byte[] mData;
        private int mPos;

        public PacketReader(byte[] data)
        {
            mData = data ?? new byte[0];
        }

        public int Left { get { return mData.Length - mPos; } }

        public bool Has(int n) { return Left >= n; }

        private int Take(int n)
        {
            if (n < 0 || n > Left)
            {
                throw new IndexOutOfRangeException(string.Format("{0} bytes wanted at {1}, {2} left", n, mPos, Left));
            }
            int at = mPos;
            mPos += n;
            return at;
        }

        public byte Byte() { return mData[Take(1)]; }
        public short Short() { int a = Take(2); return (short)(mData[a] | mData[a + 1] << 8); }
        public ushort UShort() { return (ushort)Short(); }
        public int Int() { int a = Take(4); return mData[a] | mData[a + 1] << 8 | mData[a + 2] << 16 | mData[a + 3] << 24; }
        public long Long() { uint lo = (uint)Int(); uint hi = (uint)Int(); return (long)((ulong)hi << 32 | lo); }
        public float Float() { return BitConverter.Int32BitsToSingle(Int()); }
        public string BString() { return Fixed(Short()); }

        public string Fixed(int n)
        {
            int at = Take(n);
            int end = Array.IndexOf(mData, (byte)0, at, n);
            return Encoding.UTF8.GetString(mData, at, (end < 0 ? at + n : end) - at);
        }

        public byte[] Bytes(int n)
        {
            byte[] b = new byte[n];
            Array.Copy(mData, Take(n), b, 0, n);
            return b;
        }
    }
}
