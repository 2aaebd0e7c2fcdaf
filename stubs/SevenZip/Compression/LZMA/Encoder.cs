// Stand-in for the LZMA SDK's LZMA Encoder (SevenZip.Compression.LZMA): raw LZMA compression (SharpCompress).
using System.IO;
using SharpCompress.Compressors.LZMA;

namespace SevenZip.Compression.LZMA
{
    public class Encoder
    {
        private readonly LzmaEncoderProperties m_properties = LzmaEncoderProperties.Default;

        /// <summary>Writes the 5 property bytes (lc/lp/pb, dictionary size) a Decoder needs.</summary>
        public void WriteCoderProperties(Stream outStream)
        {
            byte[] properties = new LzmaStream(m_properties, false, Stream.Null).Properties;
            outStream.Write(properties, 0, properties.Length);
        }

        /// <summary>
        /// Compresses inSize bytes of inStream (all of it when inSize is -1) into outStream, which
        /// stays open.
        /// </summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long done = 0;
            using (LzmaStream lzma = new LzmaStream(m_properties, false, outStream))
            {
                byte[] buffer = new byte[1 << 16];
                while (inSize < 0 || done < inSize)
                {
                    int want = inSize < 0 ? buffer.Length : (int)System.Math.Min(buffer.Length, inSize - done);
                    int read = inStream.Read(buffer, 0, want);
                    if (read <= 0)
                    {
                        break;
                    }
                    lzma.Write(buffer, 0, read);
                    done += read;
                }
            }
            if (progress != null)
            {
                progress.SetProgress(done, outStream.CanSeek ? outStream.Position : -1);
            }
        }
    }
}
