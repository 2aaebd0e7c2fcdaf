using selneRo.GameLogic.Employer;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class HireFriendsJobTest
    {
        static void Hire(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend s, int charId, int endTime, string name)
        {
            s.WriteInt(charId); s.WriteShort(1); s.WriteInt(1); s.WriteInt(1); s.WriteInt(endTime); s.WriteBString(name); s.WriteInt(0);
        }

        // the friends the player has hired (social 20) are listed while their hire runs; an ended hire is dropped
        [Fact]
        public void HiredFriendsAreListedWhileTheHireRuns()
        {
            EmployerFriendMgr hires = TSingleton<EmployerFriendMgr>.GetInstance();
            int now = 1700000000;
            try
            {
                HallPackets.Deliver(1, 73, s => s.WriteInt(now));
                HallPackets.Deliver(26, 20, s =>
                {
                    s.WriteShort(2);
                    Hire(s, 10002, now + 86400, "Buddy");
                    Hire(s, 10003, now - 60, "Carol");
                });
                Assert.Equal("Buddy", Assert.Single(hires.GetEmployerFriendDataList).Name);

                // a new hire (social 21) goes first, and the hired friend becomes the employer
                HallPackets.Deliver(26, 21, s => { s.WriteInt(0); Hire(s, 10003, now + 86400, "Carol"); });
                Assert.Equal(new[] { "Carol", "Buddy" }, hires.GetEmployerFriendDataList.ConvertAll(f => f.Name));
                Assert.Equal(10003, hires.employerID);
            }
            finally
            {
                hires.Dispose();
                TSingleton<EmployerFriendMgr>.Destory();
            }
        }
    }
}
