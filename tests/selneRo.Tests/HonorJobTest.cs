using System.Collections.Generic;
using selneRo.GameLogic.Others.HonorSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine.Events;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class HonorJobTest
    {
        // one player of the strongest list (31/3): id, honor, rank, wins, battles, rank change, name, frame,
        // icon, server, country
        static void Player(BaseStructSend s, int id, int honor, int wins, int total, string name)
        {
            s.WriteInt(id); s.WriteInt(honor); s.WriteInt(0); s.WriteInt(wins); s.WriteInt(total); s.WriteInt(0);
            s.WriteBString(name); s.WriteInt(1); s.WriteInt(1); s.WriteInt(1); s.WriteInt(0);
        }

        // The honor screen's strongest list is the server's page (31/3), each player with wins and losses;
        // the next page adds only the players not listed yet.
        [Fact]
        public void StrongestListPagesReachTheHonorScreen()
        {
            PlayerHonorSystem honor = TSingleton<PlayerHonorSystem>.GetInstance();
            List<PlayerHonorInfo> shown = new List<PlayerHonorInfo>();
            UnityAction<IList<PlayerHonorInfo>> onList = list => { shown.Clear(); shown.AddRange(list); };
            honor.AddStrongestHonorListChangedCallback(onList);
            try
            {
                honor.RequestStrongestHonorLevelPlayer(true);
                HallPackets.Deliver(31, 3, s => { s.WriteShort(2); Player(s, 10002, 340, 4, 6, "Buddy"); Player(s, 10001, 120, 3, 5, "Tester"); });
                Assert.Equal(2, shown.Count);
                Assert.Equal("Buddy", shown[0].PlayerName);
                Assert.Equal(2, shown[1].LoseTimes);

                honor.RequestStrongestHonorLevelPlayer();
                HallPackets.Deliver(31, 3, s => { s.WriteShort(2); Player(s, 10001, 120, 3, 5, "Tester"); Player(s, 10003, 80, 0, 1, "Carol"); });
                Assert.Equal(3, shown.Count);
                Assert.Equal("Carol", shown[2].PlayerName);
            }
            finally
            {
                honor.RemoveStrongestHonorListChangedCallback(onList);
            }
        }

        // The honor screen's god-kings page asks for its list (31/50) and is shown the server's page of it.
        [Fact]
        public void GodKingsPageReachesTheHonorScreen()
        {
            PlayerHonorSystem honor = TSingleton<PlayerHonorSystem>.GetInstance();
            List<PlayerHonorInfo> shown = new List<PlayerHonorInfo>();
            UnityAction<IList<PlayerHonorInfo>> onList = list => { shown.Clear(); shown.AddRange(list); };
            honor.AddGodKingRankListChangedCallback(onList);
            try
            {
                honor.RequestGodKingsList(true);
                HallPackets.Deliver(31, 50, s => { s.WriteShort(2); Player(s, 10002, 340, 4, 6, "Buddy"); Player(s, 10001, 120, 3, 5, "Tester"); });
                Assert.Equal(2, shown.Count);
                Assert.Equal("Buddy", shown[0].PlayerName);
            }
            finally
            {
                honor.RemoveGodKingRankListChangedCallback(onList);
            }
        }

        // After the honor lists are let go (as at a log-out), the strongest list is asked for again from the
        // first rank.
        [Fact]
        public void StrongestListStartsAgainAfterALogOut()
        {
            PlayerHonorSystem honor = TSingleton<PlayerHonorSystem>.GetInstance();
            honor.RequestStrongestHonorLevelPlayer(true);
            HallPackets.Deliver(31, 3, s => { s.WriteShort(2); Player(s, 10002, 340, 4, 6, "Buddy"); Player(s, 10001, 120, 3, 5, "Tester"); });
            honor.Dispose();

            List<BaseStructRev> sent = HallWire.Sent(() => honor.RequestStrongestHonorLevelPlayer());
            Assert.Equal((31, 3), (sent[0].mCommand, sent[0].mSubCommand));
            Assert.Equal(new[] { 1, 20 }, new[] { sent[0].ReadInt(), sent[0].ReadInt() });
        }
    }
}
