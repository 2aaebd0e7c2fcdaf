/*
 * Feeds a corps list message (main 35, sub 41) through HallPackets and checks that CorpsSystem's
 * BJLeagueCorpsList then holds the one corps written, with the first string as its name and the
 * last as its BJName; the singleton is disposed and destroyed in finally whatever the asserts do.
 */
using selneRo.GameLogic.Others.CorpsSystem;
using Xunit;

namespace selneRo.Tests
{
    public class AfreecaJobTest
    {
        // the corps a streamer leads in the league (corps 41) are the streamer's corps list
        [Fact]
        public void StreamerCorpsAreListed()
        {
            CorpsSystem corps = CorpsSystem.GetInstance();
            try
            {
                HallPackets.Deliver(35, 41, s =>
                {
                    s.WriteShort(1);
                    s.WriteInt(7); s.WriteInt(300); s.WriteInt(0); s.WriteInt(1); s.WriteInt(1); s.WriteShort(1);
                    s.WriteByte(3); s.WriteByte(30); s.WriteByte(0);
                    // The asserts read back the first of these four strings as name and the fourth
                    // as BJName.
                    s.WriteBString("Knights"); s.WriteBString("Hello"); s.WriteBString("KN"); s.WriteBString("bjTwo");
                });

                // Assert.Single fails unless exactly one corps is listed, and it returns that
                // corps for the checks below.
                CorpsInfo info = Assert.Single(corps.BJLeagueCorpsList);
                Assert.Equal("Knights", info.name);
                Assert.Equal("bjTwo", info.BJName);
            }
            finally
            {
                // Runs even when an assert throws, then Destory drops the singleton itself.
                corps.Dispose();
                CorpsSystem.Destory();
            }
        }
    }
}
