// Stand-in for the LZMA SDK's LZMA Decoder (SevenZip.Compression.LZMA): raw LZMA decompression (SharpCompress).
using System.IO;

namespace SevenZip.Compression.LZMA
{
    public class Decoder
    {
        private readonly SharpCompress.Compressors.LZMA.Decoder m_decoder = new SharpCompress.Compressors.LZMA.Decoder();

        /// <summary>Takes the 5 property bytes an Encoder wrote.</summary>
        public void SetDecoderProperties(byte[] properties)
        {
            m_decoder.SetDecoderProperties(properties);
        }

        /// <summary>Decompresses from inStream into outStream until outSize bytes are written.</summary>
        public void Code(Stream inStream, Stream outStream, long inSize, long outSize, ICodeProgress progress)
        {
            long start = inStream.CanSeek ? inStream.Position : 0;
            m_decoder.Code(inStream, outStream, inSize, outSize, null);
            if (progress != null)
            {
                progress.SetProgress(inStream.CanSeek ? inStream.Position - start : -1, outSize);
            }
        }
    }
}
