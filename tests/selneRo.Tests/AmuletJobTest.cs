using selneRo.GameLogic.Others.AmuletSystem;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class AmuletJobTest
    {
        // an amulet slot as the server changes it (1/102): add 1, update 2 (levelled up), delete 3; instance,
        // item (configs/Amulet level item), slot counted from 1
        static void Slot(byte type, int item, byte slot)
        {
            HallPackets.Deliver(1, 102, s => { s.WriteByte(type); s.WriteInt(77001); s.WriteInt(item); s.WriteByte(slot); });
        }

        // An equipped amulet sits in the slot the server names, levels up in place and goes when removed; an
        // item the amulet data does not know changes nothing.
        [Fact]
        public void AmuletSlotsFollowTheServer()
        {
            AmuletPackage amulets = TSingleton<AmuletSystemMgr>.GetInstance().GetClientOwnerPackage();
            Slot(1, 70101, 2);
            Assert.Equal(1, amulets.GetSlotIndexOfItem(77001));
            Assert.Equal(1, amulets.GetLevelDataByInstanceID(77001).Level);

            Slot(2, 70102, 2);
            Assert.Equal(2, amulets.GetLevelDataByInstanceID(77001).Level);
            Slot(3, 99999, 2);
            Assert.True(amulets.HasItem(77001));
            Slot(3, 70102, 2);
            Assert.False(amulets.HasItem(77001));
        }
    }
}
