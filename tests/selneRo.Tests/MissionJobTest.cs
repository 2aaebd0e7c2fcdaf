using selneRo.Project.Assets.Scripts.GameLogic.MasterMission;
using Xunit;

namespace selneRo.Tests
{
    public class MissionJobTest
    {
        // The missions the server sends (1/50: mission, times done) are the player's, each done to the percent
        // its goal in configs/Quest sets (a mission the data does not know is left out); a granted reward
        // (1/51 result 0) takes the mission off, a refused one leaves it.
        [Fact]
        public void MissionProgressAndRewardsReachThePlayer()
        {
            HallPackets.Deliver(1, 50, s =>
            {
                s.WriteInt(3);
                s.WriteInt(1001); s.WriteInt(1);
                s.WriteInt(1002); s.WriteInt(0);
                s.WriteInt(9999); s.WriteInt(5);
            });
            MasterMission missions = MasterMission.Instance;
            Assert.Equal(2, missions.GetMissions().Count);
            Assert.Equal(1, missions.GetFinishCount());
            Assert.Equal(100, missions.GetMissions()[0].Percent);
            Assert.Equal(0, missions.GetMissions()[1].Percent);

            HallPackets.Deliver(1, 51, s => { s.WriteInt(1017); s.WriteInt(1002); });
            Assert.Equal(2, missions.GetMissions().Count);
            HallPackets.Deliver(1, 51, s => { s.WriteInt(0); s.WriteInt(1001); });
            Assert.Single(missions.GetMissions());
            Assert.Equal(1002, missions.GetMissions()[0].ID);
        }
    }
}
