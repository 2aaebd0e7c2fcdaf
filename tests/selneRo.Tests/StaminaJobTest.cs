using selneRo.GameLogic.Others.PowerSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class StaminaJobTest
    {
        // The stamina the server sends (1/67: stamina, 2 when a battle used it) is the player's; a bought
        // stamina (1/68 result 0, the stamina added, then the new stamina on 1/67) counts one more purchase
        // today, a refused one (1/68 with an error) does not.
        [Fact]
        public void StaminaAndPurchasesReachThePlayer()
        {
            HallPackets.Deliver(1, 67, s => { s.WriteInt(80); s.WriteInt(2); });
            Assert.Equal(80, TSingleton<UserData>.GetInstance().charWinDoubleCardCount);
            Assert.True(TSingleton<PowerSystem>.GetInstance().IsBattleConsumed);

            int bought = TSingleton<UserData>.GetInstance().BuyPowerTime;
            HallPackets.Deliver(1, 68, s => { s.WriteInt(0); s.WriteInt(20); });
            HallPackets.Deliver(1, 67, s => { s.WriteInt(100); s.WriteInt(0); });
            Assert.Equal(100, TSingleton<UserData>.GetInstance().charWinDoubleCardCount);
            Assert.Equal(bought + 1, TSingleton<UserData>.GetInstance().BuyPowerTime);

            HallPackets.Deliver(1, 68, s => s.WriteInt(1013));
            Assert.Equal(bought + 1, TSingleton<UserData>.GetInstance().BuyPowerTime);
            Assert.Equal(100, TSingleton<UserData>.GetInstance().charWinDoubleCardCount);
        }
    }
}
