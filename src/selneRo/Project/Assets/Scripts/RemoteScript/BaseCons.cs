using System;
using System.Text;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Write buffer of an outgoing packet body. Every value is appended little-endian at Length,
    /// the buffer grows as needed, and BaseStructRev reads the same layout back: a string is a
    /// short byte count followed by its UTF-8 bytes, a fixed string is exactly the given number
    /// of bytes, zero-padded.
    /// </summary>
    public class BaseCons
    {
        public short mCommand;
        public short mSubCommand;
        /// <summary>
        /// Set by BaseStructSend.packge: the end position of the packet in the buffer it built.
        /// </summary>
        public int mPakLen;
        /// <summary>
        /// Passed to the UDP transport as its ordering mode.
        /// </summary>
        public int mReliability = (int)PacketReliability.RELIABLE_ORDERED;
        public byte[] mByte;

        private int mLength;

        /// <summary>
        /// Number of body bytes written so far; mByte can be longer.
        /// </summary>
        public int Length
        {
            get { return mLength; }
        }

        public BaseCons()
        {
            mByte = new byte[64];
        }

        public BaseCons(short mainCommand, short subCommand)
            : this(mainCommand, subCommand, 64)
        {
        }

        public BaseCons(short mainCommand, short subCommand, int capacity)
        {
            initParam(mainCommand, subCommand, capacity);
        }

        /// <summary>
        /// Makes a pooled buffer fresh for a new packet: new commands and an empty body.
        /// </summary>
        public void initParam(short mainCommand, short subCommand, int capacity)
        {
            mCommand = mainCommand;
            mSubCommand = subCommand;
            mLength = 0;
            mPakLen = 0;
            if (mByte == null || mByte.Length < capacity)
            {
                mByte = new byte[capacity];
            }
        }

        private void _Reserve(int count)
        {
            if (mLength + count <= mByte.Length)
            {
                return;
            }
            int size = mByte.Length * 2;
            while (size < mLength + count)
            {
                size *= 2;
            }
            byte[] bigger = new byte[size];
            Array.Copy(mByte, 0, bigger, 0, mLength);
            mByte = bigger;
        }

        public void WriteByte(byte value)
        {
            _Reserve(1);
            mByte[mLength++] = value;
        }

        public void WriteShort(short value)
        {
            WriteUnshort((ushort)value);
        }

        public void WriteUnshort(ushort value)
        {
            _Reserve(2);
            mByte[mLength++] = (byte)value;
            mByte[mLength++] = (byte)(value >> 8);
        }

        public void WriteInt(int value)
        {
            WriteUint((uint)value);
        }

        public void WriteUint(uint value)
        {
            _Reserve(4);
            mByte[mLength++] = (byte)value;
            mByte[mLength++] = (byte)(value >> 8);
            mByte[mLength++] = (byte)(value >> 16);
            mByte[mLength++] = (byte)(value >> 24);
        }

        public void WriteLong(long value)
        {
            WriteUint((uint)value);
            WriteUint((uint)(value >> 32));
        }

        public void WriteFloat(float value)
        {
            WriteInt(BitConverter.SingleToInt32Bits(value));
        }

        /// <summary>
        /// A short byte count, then the UTF-8 bytes; null is written as an empty string.
        /// </summary>
        public void WriteBString(string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            WriteShort((short)bytes.Length);
            WriteFixedData(bytes, bytes.Length);
        }

        /// <summary>
        /// Exactly len bytes: the UTF-8 bytes of value, cut at len or padded with zeros.
        /// </summary>
        public void WriteFixedString(string value, int len)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? string.Empty);
            _Reserve(len);
            int count = Math.Min(len, bytes.Length);
            Array.Copy(bytes, 0, mByte, mLength, count);
            Array.Clear(mByte, mLength + count, len - count);
            mLength += len;
        }

        public void WriteFixedData(byte[] data, int len)
        {
            _Reserve(len);
            Array.Copy(data, 0, mByte, mLength, len);
            mLength += len;
        }
    }
}
