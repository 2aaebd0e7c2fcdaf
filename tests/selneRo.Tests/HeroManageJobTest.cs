using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class HeroManageJobTest
    {
        static void Hero(int type, int heroId)
        {
            HallPackets.Deliver(1, 43, s =>
            {
                s.WriteInt(type); s.WriteInt(8000 + heroId); s.WriteInt(heroId); s.WriteInt(0); s.WriteByte(0);
                s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteShort(0);
            });
        }

        // A skin bought on the hero's skin page (1/56: the skin, no end time) is owned for good, so the page
        // shows it owned instead of its price.
        [Fact]
        public void BoughtSkinIsOwned()
        {
            HallPackets.Deliver(1, 56, s => { s.WriteShort(1); s.WriteInt(21401); s.WriteInt(0); });

            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Skin, 21401));
            Assert.True(TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Skin, 21401));
        }

        // A hero the server takes back (1/43 type 3, e.g. a tryout that ended) is no longer owned; added again
        // (type 1) it is.
        [Fact]
        public void DeletedHeroIsNoLongerOwned()
        {
            Hero(1, 211);
            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
            Hero(3, 211);
            Assert.False(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
            Hero(1, 211);
            Assert.True(UserItemOwnStateMgr.GetInstance().GetItemOwnState(StoreItem.BelongingType.Hero, 211));
        }
    }
}
