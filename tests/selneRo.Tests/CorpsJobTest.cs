/*
 * Checks that founding a corps works through the request and the server's reply on 35/1. The
 * reply's first int is a result code, where 0 accepts, and the second becomes the corps id. The
 * name "Knights" is not in the reply, so it must come from the earlier RequestCreateCorps call.
 */
using selneRo.GameLogic.Others.CorpsSystem;
using Xunit;

namespace selneRo.Tests
{
    public class CorpsJobTest
    {
        // a corps the player founds is his corps once the server accepts it (corps 1); a refusal leaves him without
        [Fact]
        public void FoundedCorpsBecomesThePlayersCorps()
        {
            CorpsSystem corps = CorpsSystem.GetInstance();
            try
            {
                corps.RequestCreateCorps("Knights", "Hello", CorpsDefine.CorpsType.All, 0, 1005);
                HallPackets.Deliver(35, 1, s => { s.WriteInt(0); s.WriteInt(7); s.WriteShort(1); s.WriteInt(0); });
                Assert.Equal(7, corps.myCorpsInfo.corpsID);
                Assert.Equal("Knights", corps.myCorpsInfo.name);
                Assert.True(corps.isJoinCorps);

                // Destory drops the singleton, so GetInstance gives a fresh system with no corps
                // before the refused founding is tried.
                CorpsSystem.Destory();
                corps = CorpsSystem.GetInstance();
                corps.RequestCreateCorps("Knights", "Hello", CorpsDefine.CorpsType.All, 0, 1005);
                // A non-zero result (1011) refuses the founding, so no corps info is set.
                HallPackets.Deliver(35, 1, s => { s.WriteInt(1011); s.WriteInt(0); s.WriteShort(0); s.WriteInt(0); });
                Assert.Null(corps.myCorpsInfo);
                Assert.False(corps.isJoinCorps);
            }
            finally
            {
                corps.Dispose();
                CorpsSystem.Destory();
            }
        }
    }
}
