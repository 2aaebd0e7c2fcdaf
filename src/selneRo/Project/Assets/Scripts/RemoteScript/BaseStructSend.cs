/*
 * Turns a command's accumulated body bytes into a wire packet: a 4-byte little-endian header
 * followed by the body, RC4-encrypted unless the main command is 0. BaseStructSendPool hands out
 * pooled instances reset to a given command pair.
 */
#define DEBUG_LOG
using System;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class BaseStructSend : BaseCons
    {
        public BaseStructSend()
            : base()
        {

        }
        public BaseStructSend(short mainCommand, short subCommand)
            : base(mainCommand, subCommand, 64)
        {

        }

        /// <summary>
        /// head and s_Buffer are static scratch shared by every instance, so packge calls must not
        /// overlap.
        /// </summary>
        static byte[] s_Buffer = new byte[512];
        static byte[] head = new byte[4];
        /// <summary>
        /// The header's high 16 bits are mCommand&lt;&lt;8|mSubCommand and its low 16 bits are
        /// Length+4. For example, command 2, sub 5 and Length 10 give 0x0205000E, written as 0E 00
        /// 05 02. mPakLen ends as offset plus header plus body.
        /// </summary>
        public byte[] packge(byte[] buffer, int offset)
        {
            int val = 0;
            ushort wOp = (ushort)((ushort)mCommand << 8 | (ushort)mSubCommand);
            val = wOp << 16 | Length + 4;
            head[0] = (byte)val;
            head[1] = (byte)((uint)val >> 8);
            head[2] = (byte)((uint)val >> 16);
            head[3] = (byte)((uint)val >> 24);
            byte[] og = null;
            if (Length == 0)
            {
                og = buffer != null ? buffer : new byte[head.Length];
                Array.Copy(head, 0, og, offset, head.Length);
                mPakLen = head.Length + offset;
                return og;
            }

            // Bodies under 512 bytes go through the shared buffer; larger ones get their own
            // array.
            byte[] b = Length >= 512 ? new byte[Length] : s_Buffer;
            Array.Copy(mByte, 0, b, 0, Length);
            if (mCommand != 0)
            {
                b = RC4Crypt.RC4.FastEncrypt(b, Length);
            }
            
            mPakLen = head.Length + Length + offset;
            // The caller's buffer is reused only when it can hold offset plus the whole packet;
            // otherwise a new array is returned.
            if (buffer == null || mPakLen > buffer.Length)
                og = new byte[mPakLen];
            else
                og = buffer;
            Array.Copy(head, 0, og, offset, head.Length);
            Array.Copy(b, 0, og, head.Length + offset, Length);
            return og;
        }
    }

    class BaseStructSendPool : xGameUtility.TPoolClass<BaseStructSend>
    {
        public static BaseStructSend AutoCreate(short mainCommand, short subCommand)
        {
            var triger = xGameUtility.TPoolClass<BaseStructSend>.AutoCreate() ;
            triger.initParam(mainCommand, subCommand, 64);
            return triger;
        }
    }
}
