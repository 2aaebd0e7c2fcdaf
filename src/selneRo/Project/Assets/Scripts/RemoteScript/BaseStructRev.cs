using System;
using System.Text;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// One received packet: its command, sub-command, the socket it came on and its decrypted
    /// body. The Read methods take values one after another from the start of data, in the
    /// layout BaseCons writes (little-endian; a string is a short byte count and its UTF-8
    /// bytes). Reading past the end throws, which the receivers catch as a read error.
    /// </summary>
    public class BaseStructRev
    {
        public short mCommand;
        public short mSubCommand;
        public SocketManager mSocket;
        public byte[] data;

        private int mPosition;

        public BaseStructRev(short command, short subCommand, SocketManager socket)
        {
            mCommand = command;
            mSubCommand = subCommand;
            mSocket = socket;
        }

        /// <summary>
        /// Offset of the next byte to read.
        /// </summary>
        public int Position()
        {
            return mPosition;
        }

        public int LeftBytes()
        {
            return data == null ? 0 : data.Length - mPosition;
        }

        /// <summary>
        /// True while at least count more bytes remain, so optional trailing fields can be read.
        /// </summary>
        public bool CheckEnded(int count)
        {
            return LeftBytes() >= count;
        }

        private int _Take(int count)
        {
            if (count < 0 || count > LeftBytes())
            {
                throw new IndexOutOfRangeException(string.Format("packet {0}/{1}: {2} bytes wanted at {3}, {4} left",
                    mCommand, mSubCommand, count, mPosition, LeftBytes()));
            }
            int at = mPosition;
            mPosition += count;
            return at;
        }

        public byte ReadByte()
        {
            return data[_Take(1)];
        }

        public short ReadShort()
        {
            return (short)ReadUnShort();
        }

        public ushort ReadUnShort()
        {
            int at = _Take(2);
            return (ushort)(data[at] | data[at + 1] << 8);
        }

        public int ReadInt()
        {
            int at = _Take(4);
            return data[at] | data[at + 1] << 8 | data[at + 2] << 16 | data[at + 3] << 24;
        }

        public uint ReadUnInt()
        {
            return (uint)ReadInt();
        }

        public long ReadInt64()
        {
            uint low = ReadUnInt();
            uint high = ReadUnInt();
            return (long)((ulong)high << 32 | low);
        }

        public float ReadFloat()
        {
            return BitConverter.Int32BitsToSingle(ReadInt());
        }

        /// <summary>
        /// A short byte count, then that many UTF-8 bytes.
        /// </summary>
        public string ReadBString()
        {
            return ReadFixedString(ReadShort());
        }

        /// <summary>
        /// Takes exactly count bytes; the text ends at the first zero byte inside them.
        /// </summary>
        public string ReadFixedString(int count)
        {
            int at = _Take(count);
            int end = Array.IndexOf(data, (byte)0, at, count);
            return Encoding.UTF8.GetString(data, at, (end < 0 ? at + count : end) - at);
        }
    }
}
