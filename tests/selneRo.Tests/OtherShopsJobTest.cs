using System;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class OtherShopsJobTest
    {
        // The chip exchange: the chips owned come with the player's properties (1/5), the exchange stores with
        // 1/150 (key, version, begin, end, goods); a store whose time is over is not offered, and the
        // exchange's answer (1/151) reaches the listeners.
        [Fact]
        public void ChipCountsAndOpenStoresReachTheExchange()
        {
            HallPackets.Deliver(1, 73, s => s.WriteInt((int)DateTimeOffset.UtcNow.ToUnixTimeSeconds()));
            HallPackets.Deliver(1, 5, s => { s.WriteInt((int)UserData.USERDATETYPE.CHAR_HERO_CHIP); s.WriteInt(30); });
            HallPackets.Deliver(1, 150, s =>
            {
                s.WriteShort(2);
                s.WriteInt(1); s.WriteInt(1); s.WriteBString(""); s.WriteBString(""); s.WriteBString("212_20");
                s.WriteInt(2); s.WriteInt(1); s.WriteBString("2001-01-01 00:00:00"); s.WriteBString("2002-01-01 00:00:00"); s.WriteBString("213_20");
            });
            ChipSystem chips = TSingleton<ChipSystem>.GetInstance();
            Assert.Equal(30, chips.GetChipCount(ChipType.Hero));
            Assert.Equal(new[] { 1 }, chips.validChipStoreList.ConvertAll(x => x.key));

            int answer = -1;
            UnityEngine.Events.UnityAction<int> onResult = r => answer = r;
            chips.onExchangeResult += onResult;
            HallPackets.Deliver(1, 151, s => s.WriteInt(0));
            chips.onExchangeResult -= onResult;
            Assert.Equal(0, answer);
        }
    }
}
