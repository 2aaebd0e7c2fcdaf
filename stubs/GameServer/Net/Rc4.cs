// Stand-in for the game's server: the RC4 body cipher of the client's packets (RC4Crypt.RC4).
namespace GameServer.Net
{
    /// <summary>
    /// RC4 keyed as the client's shared RC4Crypt.RC4 instance is: with no pass, so the key
    /// schedule adds 0 for the key byte. Every packet body starts a fresh key stream, so the same
    /// call encrypts and decrypts.
    /// </summary>
    public static class Rc4
    {
        private static readonly byte[] s_InitState = _Schedule();

        private static byte[] _Schedule()
        {
            byte[] s = new byte[256];
            for (int i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
            }
            int j = 0;
            for (int i = 0; i < 256; i++)
            {
                j = (j + s[i]) & 0xff;
                byte t = s[i];
                s[i] = s[j];
                s[j] = t;
            }
            return s;
        }

        public static void Apply(byte[] data, int offset, int len)
        {
            byte[] s = (byte[])s_InitState.Clone();
            int i = 0;
            int j = 0;
            for (int n = 0; n < len; n++)
            {
                i = (i + 1) & 0xff;
                j = (j + s[i]) & 0xff;
                byte t = s[i];
                s[i] = s[j];
                s[j] = t;
                data[offset + n] ^= s[(s[i] + s[j]) & 0xff];
            }
        }
    }
}
