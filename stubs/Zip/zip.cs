// Stand-in for the native zlib plug-in "zip": zlib-format uncompress of byte buffers (System.IO.Compression).
using System.IO;
using System.IO.Compression;

/// <summary>
/// Each call works on the first sourceLen bytes of source and writes into dest. It returns the
/// number of bytes written, or a zlib error code (below 0): Z_BUF_ERROR when dest is too small,
/// Z_DATA_ERROR when source is not zlib data. Uncompress and AFC02 are the iOS and Android
/// entries of uncompress.
/// </summary>
public class zip
{
    private const int Z_DATA_ERROR = -3;
    private const int Z_BUF_ERROR = -5;

    public static int uncompress(byte[] source, int sourceLen, byte[] dest, int destLen)
    {
        try
        {
            using (ZLibStream z = new ZLibStream(new MemoryStream(source, 0, sourceLen), CompressionMode.Decompress))
            {
                int total = 0;
                while (total < destLen)
                {
                    int read = z.Read(dest, total, destLen - total);
                    if (read <= 0)
                    {
                        return total;
                    }
                    total += read;
                }
                // dest is full: it was big enough only if nothing is left
                return z.ReadByte() < 0 ? total : Z_BUF_ERROR;
            }
        }
        catch (InvalidDataException)
        {
            return Z_DATA_ERROR;
        }
    }

    public static int Uncompress(byte[] source, int sourceLen, byte[] dest, int destLen)
    {
        return uncompress(source, sourceLen, dest, destLen);
    }

    public static int AFC02(byte[] source, int sourceLen, byte[] dest, int destLen)
    {
        return uncompress(source, sourceLen, dest, destLen);
    }
}
