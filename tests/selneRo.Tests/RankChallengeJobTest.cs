using selneRo.GameLogic.Others.ChallengeSystem;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class RankChallengeJobTest
    {
        // The ladder's next opponent (24/10: no error, found, level, fight power, amulet reward, coin reward,
        // icon, name) is the challenge list; a search that finds no one (result 1) empties it.
        [Fact]
        public void FoundOpponentIsTheChallengeList()
        {
            HallPackets.Deliver(24, 10, s =>
            {
                s.WriteInt(0); s.WriteByte(0); s.WriteInt(1); s.WriteInt(100); s.WriteInt(50); s.WriteInt(5); s.WriteByte(2); s.WriteBString("Buddy");
            });
            ChallengeSystem challenge = TSingleton<ChallengeSystem>.GetInstance();
            Assert.Single(challenge.ChallengePlayerList);
            Assert.Equal("Buddy", challenge.ChallengePlayerList[0].PlayerName);
            Assert.Equal(50, challenge.ChallengePlayerList[0].RewardAmulet);
            Assert.Equal(5, challenge.ChallengePlayerList[0].RewardCoin);

            HallPackets.Deliver(24, 10, s => { s.WriteInt(0); s.WriteByte(1); });
            Assert.Empty(challenge.ChallengePlayerList);
        }
    }
}
