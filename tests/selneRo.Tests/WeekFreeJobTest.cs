using System;
using selneRo.GameLogic.Others.WeekFree;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class WeekFreeJobTest
    {
        // The week's free heroes (1/75: the free week's end, then the heroes) join the player's heroes until the
        // end of the week; the hall's hero items then show their week-free mark.
        [Fact]
        public void FreeHeroIsPlayableUntilTheWeekEnds()
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            HallPackets.Deliver(1, 73, s => s.WriteInt(now));
            HallPackets.Deliver(1, 75, s => { s.WriteInt(now + 86400); s.WriteShort(1); s.WriteInt(214); });

            Assert.True(TSingleton<WeekFreeHeroManager>.GetInstance().IsWeekFreeHero(214));
            Assert.NotNull(TSingleton<UserData>.GetInstance().GetHeroByHeroID(214));
            Assert.True(TSingleton<TimeLimitItemMgr>.GetInstance().CheckItemCanUse(StoreItem.BelongingType.Hero, 214));
            Assert.False(TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Hero, 214));
            Assert.False(TSingleton<WeekFreeHeroManager>.GetInstance().IsWeekFreeHero(211));
        }
    }
}
