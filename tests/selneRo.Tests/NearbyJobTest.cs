using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class NearbyJobTest
    {
        // the players found near the player's location (near-friend 3) are what the nearby list shows
        [Fact]
        public void SearchAnswerListsThePlayersNearby()
        {
            NearFriendData near = TSingleton<NearFriendData>.GetInstance();
            try
            {
                var found = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyResearch, () =>
                    HallPackets.Deliver(32, 3, s =>
                    {
                        s.WriteByte(1);
                        s.WriteInt(10002); s.WriteShort(1); s.WriteInt(1); s.WriteInt(3); s.WriteInt(120); s.WriteBString("Buddy"); s.WriteInt(1);
                    }));

                Assert.Equal(1, Assert.Single(found));
                Assert.Equal("Buddy", near.GetNearFriendInfoFromIdx(0).name);
                Assert.Equal("Buddy", near.GetNearFriendInfoFromCharId(10002).name);
            }
            finally
            {
                near.Dispose();
                TSingleton<NearFriendData>.Destory();
            }
        }
    }
}
