using selneRo.Project.Assets.Scripts.RemoteScript;
using Xunit;

namespace selneRo.Tests
{
    public class PacketBytesTest
    {
        // the packet header is written little-endian through ZBitConverter
        [Fact]
        public void IntIsWrittenLowByteFirst()
        {
            byte[] b = ZBitConverter.GetBytes(0x01020304);
            Assert.Equal(new byte[] { 4, 3, 2, 1 }, new[] { b[0], b[1], b[2], b[3] });
        }
    }
}
