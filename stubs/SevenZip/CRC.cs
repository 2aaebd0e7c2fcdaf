// Stand-in for the LZMA SDK's CRC (SevenZip): the CRC-32 of a byte range (System.IO.Hashing).
using System;
using System.IO.Hashing;

namespace SevenZip
{
    public class CRC
    {
        public static uint CalculateDigest(byte[] data, uint offset, uint size)
        {
            return Crc32.HashToUInt32(new ReadOnlySpan<byte>(data, (int)offset, (int)size));
        }
    }
}
