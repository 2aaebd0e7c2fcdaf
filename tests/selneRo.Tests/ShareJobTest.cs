/*
 * Registers two listeners on the UI logic manager, delivers the share result (1/82) and the rate
 * link (1/122) as hall packets, then checks what the listeners captured and the link the server
 * info manager kept. The listeners are removed in finally so later tests are not affected by them.
 */
using System;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ShareJobTest
    {
        // The share reward's answer (1/82) reaches the share screen's listeners with its result, and the
        // rate-the-app link (1/122) is kept for the rate button, which is then told.
        [Fact]
        public void ShareAnswerAndRateLinkReachTheScreens()
        {
            object shared = null;
            bool rateShown = false;
            // These are kept in variables so the same delegate objects given to AddEventListener
            // can be passed to RemoveEventListener in finally.
            Action<object> onShared = p => shared = p;
            Action<object> onRate = p => rateShown = true;
            UILogicManager ui = TSingleton<UILogicManager>.GetInstance();
            ui.AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_WeChatShareResult, onShared);
            ui.AddEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_AppStar, onRate);
            try
            {
                HallPackets.Deliver(1, 82, s => s.WriteInt(0));
                HallPackets.Deliver(1, 122, s => s.WriteBString("http://127.0.0.1/rate"));

                // shared holds the boxed result code written into the 1/82 packet, so 0 is
                // compared as an object.
                Assert.Equal(0, shared);
                Assert.True(rateShown);
                Assert.Equal("http://127.0.0.1/rate", TSingleton<ServerInfoManager>.GetInstance().AppStarUrl);
            }
            finally
            {
                ui.RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_WeChatShareResult, onShared);
                ui.RemoveEventListener(UILogicEventDefine.EUILogicEvent.UILogicEvent_AppStar, onRate);
            }
        }
    }
}
