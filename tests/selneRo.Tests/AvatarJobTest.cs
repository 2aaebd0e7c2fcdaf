using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.Prop.GameProp;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class AvatarJobTest
    {
        // the owned frames (main 58) are the head frames the avatar panel lists; a frame the item table
        // does not know is dropped
        [Fact]
        public void OwnedFramesAreListedAsHeadFrames()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            try
            {
                HallPackets.Deliver(1, 58, s =>
                {
                    s.WriteShort(3);
                    foreach (int id in new[] { 1, 3, 999 }) { s.WriteInt(id); s.WriteInt(0); s.WriteInt(0); }
                });

                Assert.Equal(new[] { 1, 3 }, user.ShapeFrameData.GetFrameListByType(PropSubClass_Decoration.HeadFrame));
            }
            finally
            {
                user.ShapeFrameData.OnServerNotifyInitFrameList(new List<int>());
            }
        }

        // an accepted avatar change (main 105, result 1) sets the player's head icon; a refused one leaves it
        [Fact]
        public void AvatarChangeSetsTheHeadOnlyWhenAccepted()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            int before = user.charHead;
            try
            {
                var results = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUpdateSummonerIcon, () =>
                    HallPackets.Deliver(1, 105, s => { s.WriteByte(1); s.WriteInt(3); }));
                Assert.Equal(3, user.charHead);
                Assert.Equal(3, Assert.Single(results));

                HallPackets.Deliver(1, 105, s => s.WriteByte(0));
                Assert.Equal(3, user.charHead);
            }
            finally
            {
                user.setCharHead(before);
            }
        }
    }
}
