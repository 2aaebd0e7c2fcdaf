/*
 * Compresses and decompresses whole files with the 7-Zip SDK's LZMA coder. The public CompressFile
 * and DecompressFile forward to private LZMA routines. A compressed file holds a header followed
 * by the LZMA stream: first the 5 encoder property bytes, then the original length as 8 bytes. The
 * decompressor reads that header back in the same order, so both sides must keep this layout.
 */
using SevenZip;
using System.IO;
using System;


public class CompressMgr
{
    public CompressMgr()
    {
    }

    public static void CompressFile(string pathSrc, string pathDst)
    {
        //目前使用LZMA，LZO压缩比李相差不大，但是LZO解压速度是LZMA的3-5倍。所以先不用了。
        //如果游戏在移动平台，CPU性能较差，LZO可以考虑使用。
        DevDebug.Log("CompressFile");
        DevDebug.Log("pathSrc:" + pathSrc);
        DevDebug.Log("pathDst:" + pathDst);

        CompressFileLZMA(pathSrc, pathDst);
    }

    public static void DecompressFile(string pathSrc, string pathDst)
    {
        DecompressFileLZMA(pathSrc, pathDst);
    }

    static void CompressFileLZMA(string inFile, string outFile)
    {

        SevenZip.Compression.LZMA.Encoder coder = new SevenZip.Compression.LZMA.Encoder();
        // Opens the source for reading and creates or truncates the destination. Both streams are
        // closed once coding ends.
        FileStream input = new FileStream(inFile, FileMode.Open);
        FileStream output = new FileStream(outFile, FileMode.Create);

        // Write the encoder properties
        coder.WriteCoderProperties(output);

        // Write the decompressed file size.
        output.Write(BitConverter.GetBytes(input.Length), 0, 8);

        // Encode the file.
        coder.Code(input, output, input.Length, -1, null);
        output.Flush();
        output.Close();
        input.Flush();
        input.Close();
    }

    static void DecompressFileLZMA(string inFile, string outFile)
    {
        SevenZip.Compression.LZMA.Decoder coder = new SevenZip.Compression.LZMA.Decoder();
        FileStream input = new FileStream(inFile, FileMode.Open);
        FileStream output = new FileStream(outFile, FileMode.Create);

        // Read the decoder properties
        byte[] properties = new byte[5];
        // These 5 bytes are the properties that WriteCoderProperties wrote at the head of the
        // file, and the decoder needs them before it can decode.
        input.Read(properties, 0, 5);

        // Read in the decompress file size.
        byte[] fileLengthBytes = new byte[8];
        input.Read(fileLengthBytes, 0, 8);
        // The length was written by BitConverter in machine byte order, so it reads back correctly
        // only on a machine with the same byte order.
        long fileLength = BitConverter.ToInt64(fileLengthBytes, 0);

        // Decompress the file.
        coder.SetDecoderProperties(properties);
        // fileLength is the original size taken from the header and tells the decoder how many
        // bytes to produce.
        coder.Code(input, output, input.Length, fileLength, null);
        output.Flush();
        output.Close();
        input.Flush();
        input.Close();
    }

}
