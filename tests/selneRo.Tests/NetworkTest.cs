using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using selneRo.GameLogic.GameStrategy;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class NetworkTest
    {
        // a packet as the server sends it; inside a batch the bodies are plain, which the client's writer makes
        // for command 0 only, so the command byte is set after
        static byte[] Packet(short command, short sub, int value, bool encrypt)
        {
            BaseStructSend send = new BaseStructSend(encrypt ? command : (short)0, sub);
            send.WriteInt(value);
            byte[] bytes = (byte[])send.packge(null, 0).Clone();
            bytes[3] = (byte)command;
            return bytes;
        }

        // a server-time packet is written with its header and RC4 body, split off the stream, decrypted and
        // handed by NetManager to SyncServerTimeRev, which sets the server clock
        [Fact]
        public void ServerTimePacketReachesItsReceiver()
        {
            byte[] bytes = Packet(1, 73, 1700000000, true);
            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, bytes.Length, null, got);

            Assert.Single(got);
            Assert.Equal(1, got[0].mCommand);
            Assert.Equal(73, got[0].mSubCommand);
            TSingleton<NetManager>.GetInstance().OnNotifyRemoteEvent(got[0], got[0].mCommand, got[0].mSubCommand);
            Assert.Equal(1700000000, ServerTime.LastSyncTime);
        }

        // a 57/0 batch is a zlib stream of plain packets: each comes out as its own message
        [Fact]
        public void BatchIsUnpackedIntoItsPackets()
        {
            MemoryStream inner = new MemoryStream();
            inner.Write(Packet(1, 73, 11, false));
            inner.Write(Packet(1, 73, 22, false));
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                z.Write(inner.ToArray());
            }
            BaseStructSend batch = new BaseStructSend(57, 0);
            batch.WriteFixedData(packed.ToArray(), (int)packed.Length);
            byte[] bytes = batch.packge(null, 0);

            List<BaseStructRev> got = new List<BaseStructRev>();
            RemoteManager.SplitPackage(bytes, 0, batch.mPakLen, null, got);

            Assert.Equal(2, got.Count);
            Assert.Equal(11, got[0].ReadInt());
            Assert.Equal(22, got[1].ReadInt());
        }
    }
}
