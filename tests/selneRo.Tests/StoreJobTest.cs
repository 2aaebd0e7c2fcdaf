using System;
using selneRo.GameLogic.Store;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Stroe;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class StoreJobTest
    {
        // a hero as the server adds or updates it (1/43 UpdateUserHeroRev): type, instance, hero, position, level,
        // uses, five-star battles, end time (0 for ever), talents
        static void HeroUpdate(int heroId, int endTime)
        {
            HallPackets.Deliver(1, 43, s =>
            {
                s.WriteInt(1); s.WriteInt(9000 + heroId); s.WriteInt(heroId); s.WriteInt(0); s.WriteByte(0);
                s.WriteInt(0); s.WriteInt(0); s.WriteInt(endTime); s.WriteShort(0);
            });
        }

        // Buying a hero with gold: the server sends the new gold (1/5) and the hero (1/43); the player's gold is
        // lower and the hero is owned for good (the store shows it owned instead of its price).
        [Fact]
        public void BoughtHeroIsOwnedAndGoldIsLower()
        {
            HallPackets.Deliver(1, 5, s => { s.WriteInt((int)UserData.USERDATETYPE.CHAR_GOLD); s.WriteInt(5200); });
            HeroUpdate(213, 0);

            Assert.Equal(5200, TSingleton<UserData>.GetInstance().charGold);
            Assert.NotNull(TSingleton<UserData>.GetInstance().GetHeroByHeroID(213));
            Assert.True(TSingleton<TimeLimitItemMgr>.GetInstance().IsPermanentItem(StoreItem.BelongingType.Hero, 213));
        }

        // A hero with an end time is owned but not permanent: usable until then, not after; a hero the data
        // does not know is never owned.
        [Fact]
        public void TimeLimitedHeroIsUsableOnlyUntilItsEnd()
        {
            int now = (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            HallPackets.Deliver(1, 73, s => s.WriteInt(now));
            HeroUpdate(212, now + 3600);
            HeroUpdate(215, now - 3600);
            TimeLimitItemMgr limits = TSingleton<TimeLimitItemMgr>.GetInstance();

            Assert.False(limits.IsPermanentItem(StoreItem.BelongingType.Hero, 212));
            Assert.True(limits.CheckItemCanUse(StoreItem.BelongingType.Hero, 212));
            Assert.False(limits.CheckItemCanUse(StoreItem.BelongingType.Hero, 215));
            Assert.False(limits.IsPermanentItem(StoreItem.BelongingType.Hero, 216));
        }
    }
}
