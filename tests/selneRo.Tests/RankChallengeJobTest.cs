using System.Collections.Generic;
using selneRo.GameLogic.Others.ChallengeSystem;
using selneRo.Project.Assets.Scripts.DataManager.Rank;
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

        // The ladder's challenge log (24/8: count, then win, reward, exp, time, attacker, defender) asked for twice:
        // the second reply (the whole log again, one fight more) leaves the log with just its two fights.
        [Fact]
        public void ChallengeLogAskedAgainHoldsOnlyTheLatestReply()
        {
            RankDataManager rank = RankDataManager.GetInstance();
            try
            {
                HallWire.Sent(() => rank.RequestRankLog());
                HallPackets.Deliver(24, 8, s => { s.WriteByte(1); Fight(s, 100, "Ann"); });
                Assert.Single(rank.GetMyChallengeLogList());

                HallWire.Sent(() => rank.RequestRankLog());
                HallPackets.Deliver(24, 8, s => { s.WriteByte(2); Fight(s, 100, "Ann"); Fight(s, 200, "Bob"); });
                IList<RankLogData> log = rank.GetMyChallengeLogList();
                Assert.Equal(2, log.Count);
                Assert.Equal("Ann", log[0].defCharName);
                Assert.Equal("Bob", log[1].defCharName);
            }
            finally
            {
                HallWire.Sent(() => rank.RequestRankLog());
            }
        }

        static void Fight(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend s, int time, string defender)
        {
            s.WriteByte(1); s.WriteInt(10); s.WriteInt(5); s.WriteInt(time); s.WriteBString("Me"); s.WriteBString(defender);
        }
    }
}
