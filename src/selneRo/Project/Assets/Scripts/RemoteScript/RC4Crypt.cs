using System;
using System.Text;

namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// The RC4 stream cipher. Each call starts a fresh key stream, so every packet body is
    /// encrypted on its own and encrypting twice with the same pass gives the data back.
    /// The shared instance RC4 is keyed with no pass: the packet calls (FastEncrypt, DecryptEx)
    /// name none, and its key schedule then adds 0 for the key byte.
    /// </summary>
    public class RC4Crypt
    {
        public static readonly RC4Crypt RC4 = new RC4Crypt(string.Empty);

        /// <summary>
        /// The state after the key schedule of this instance's pass, copied for every call.
        /// </summary>
        private readonly byte[] mInitState;

        public RC4Crypt(string pass)
        {
            mInitState = _Schedule(pass);
        }

        private static byte[] _Schedule(string pass)
        {
            byte[] key = Encoding.UTF8.GetBytes(pass ?? string.Empty);
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + s[i] + (key.Length == 0 ? 0 : key[i % key.Length])) & 0xff;
                byte t = s[i];
                s[i] = s[j];
                s[j] = t;
            }
            return s;
        }

        private static void _Apply(byte[] initState, byte[] data, int len)
        {
            byte[] s = (byte[])initState.Clone();
            int i = 0;
            int j = 0;
            for (int n = 0; n < len; n++)
            {
                i = (i + 1) & 0xff;
                j = (j + s[i]) & 0xff;
                byte t = s[i];
                s[i] = s[j];
                s[j] = t;
                data[n] ^= s[(s[i] + s[j]) & 0xff];
            }
        }

        /// <summary>
        /// Encrypts the first len bytes of data in place and returns data.
        /// </summary>
        public byte[] FastEncrypt(byte[] data, int len)
        {
            _Apply(mInitState, data, len);
            return data;
        }

        /// <summary>
        /// Decrypts the whole of data in place and returns it.
        /// </summary>
        public byte[] DecryptEx(byte[] data)
        {
            _Apply(mInitState, data, data.Length);
            return data;
        }

        /// <summary>
        /// The UTF-8 bytes of data encrypted with pass, as Base64 text.
        /// </summary>
        public string Encrypt(string data, string pass)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(data ?? string.Empty);
            _Apply(_Schedule(pass), bytes, bytes.Length);
            return Convert.ToBase64String(bytes);
        }
    }
}
