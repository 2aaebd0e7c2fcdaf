/*
 * Writes integers little-endian into one shared 8-byte static array and returns that array. Each
 * call therefore overwrites the last result, and the array is always 8 long with only the first 1,
 * 2 or 4 bytes set; the rest keep older values.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    public class ZBitConverter
    {
        static byte[] _bbb = new byte[8];
        public static byte[] GetBytes(byte u)
        {
            _bbb[0] = u;
            return _bbb;
        }

        /// <summary>
        /// For example, 0x1234 gives 34 12 in the first two bytes.
        /// </summary>
        public static byte[] GetBytes(short u)
        {
            _bbb[0] = (byte)u;
            _bbb[1] = (byte)(u >> 8);
            return _bbb;
        }

        public static byte[] GetBytes(ushort u)
        {
            _bbb[0] = (byte)u;
            _bbb[1] = (byte)(u >> 8);
            return _bbb;
        }

        public static byte[] GetBytes(int u)
        {
            _bbb[0] = (byte)u;
            _bbb[1] = (byte)(u >> 8);
            _bbb[2] = (byte)(u >> 16);
            _bbb[3] = (byte)(u >> 24);
            return _bbb;
        }

        public static byte[] GetBytes(uint u)
        {
            _bbb[0] = (byte)u;
            _bbb[1] = (byte)(u >> 8);
            _bbb[2] = (byte)(u >> 16);
            _bbb[3] = (byte)(u >> 24);
            return _bbb;
        }
    }
}
