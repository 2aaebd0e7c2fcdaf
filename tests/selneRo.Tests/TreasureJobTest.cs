/*
 * Checks that raffle packets reach listeners on the shared UILogicManager: a free-time packet
 * (18/10) arrives as a FreeTime, and a draw (18/11) arrives as a list of result items. The
 * listeners are removed in finally so that later tests are not affected.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.Others.TreasureSystem;
using selneRo.GameLogic.UILogic;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class TreasureJobTest
    {
        // The raffle's free times (18/10) and a draw's goods (18/11: result 0, then each item, count, price,
        // bound, shown time) reach the screen's listeners; a refused draw (result not 0) gives them no goods.
        [Fact]
        public void FreeTimesAndDrawnGoodsReachTheRaffleScreen()
        {
            object times = null;
            List<string> drawn = null;
            Action<object> onTimes = p => times = p;
            // Each item becomes "id x count", so a whole draw is checked in one assert; for
            // example, item 30001 with count 1 gives "30001x1". A null payload stays null so that
            // a refused draw shows.
            Action<object> onGoods = p => drawn = p == null ? null : ((List<TreasureResultItemData>)p).ConvertAll(d => d.ItemID + "x" + d.ItemCount);
            UILogicManager ui = TSingleton<UILogicManager>.GetInstance();
            ui.AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureFreeTime, onTimes);
            ui.AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureRaffleResult, onGoods);
            try
            {
                HallPackets.Deliver(18, 10, s => { s.WriteInt(3600); s.WriteInt(0); });
                Assert.Equal(3600, ((FreeTime)times).CoinTime);

                HallPackets.Deliver(18, 11, s =>
                {
                    // Result 0 is followed by a short item count of 2, which must match the two
                    // item records below.
                    s.WriteInt(0); s.WriteShort(2);
                    s.WriteInt(30001); s.WriteShort(1); s.WriteInt(300); s.WriteByte(0); s.WriteShort(0);
                    s.WriteInt(40001); s.WriteShort(2); s.WriteInt(10); s.WriteByte(0); s.WriteShort(0);
                });
                Assert.Equal(new[] { "30001x1", "40001x2" }, drawn);

                // Passes only if the result event fires again with a null payload, replacing the
                // earlier list.
                HallPackets.Deliver(18, 11, s => s.WriteInt(1011));
                Assert.Null(drawn);
            }
            finally
            {
                ui.RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureFreeTime, onTimes);
                ui.RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyTreasureRaffleResult, onGoods);
            }
        }
    }
}
