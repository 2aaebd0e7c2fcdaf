using selneRo.Project.Assets.Scripts.GameLogic.PlayerDepot;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class DepotJobTest
    {
        // a bag item as the server adds, updates or deletes it (1/42): type, instance, item, count, holder,
        // holder kind (3 the character's depot), slot, level, exp, no extra attributes
        static void Item(int type, int count)
        {
            HallPackets.Deliver(1, 42, s =>
            {
                s.WriteInt(type); s.WriteInt(100901); s.WriteInt(30001); s.WriteInt(count); s.WriteInt(0); s.WriteInt(3);
                s.WriteInt(0); s.WriteInt(0); s.WriteInt(0); s.WriteByte(0);
            });
        }

        // The depot holds what the server puts in the character's bag: an added item, its new count after an
        // update, and nothing once it is deleted (e.g. sold).
        [Fact]
        public void BagUpdatesReachTheDepot()
        {
            PlayerDepot depot = TSingleton<PlayerDepot>.GetInstance();
            Item(1, 3);
            Assert.Equal(3, depot.GetPropItemByInstanceID(100901).Count);
            Item(2, 1);
            Assert.Equal(1, depot.GetPropItemByInstanceID(100901).Count);
            Item(3, 0);
            Assert.Null(depot.GetPropItemByInstanceID(100901));
        }
    }
}
