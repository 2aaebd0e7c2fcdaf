/*
 * Delivers the combat server's offer, change and pick replies, then checks the system's stored
 * fields, the events raised for the death panel and the order of the requests sent. It also covers
 * how a refused change or pick leaves the price and the on-screen offer as they were.
 */
using System.Collections.Generic;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// The death free-equipment pick: the combat server's offer (50/125: seconds, candidates, the offered
    /// item, the change price), the change (50/126) and the pick (50/127) as the death panel's buttons ask them.
    /// </summary>
    public class FreeEquipJobTest : System.IDisposable
    {
        /// <summary>
        /// xUnit disposes each test's instance after the test, so the shared system's offer state
        /// is reset between tests.
        /// </summary>
        public void Dispose()
        {
            TSingleton<BattleFreeEquipSystem>.GetInstance().ResetGetFreeEquipState();
        }

        /// <summary>
        /// The offer packet reads seconds 8, candidate count 3, three ids, offered item 10002 and
        /// price 100, matching the values asserted below.
        /// </summary>
        [Fact]
        public void OfferChangeAndPick()
        {
            BattleFreeEquipSystem system = TSingleton<BattleFreeEquipSystem>.GetInstance();
            List<object> offered = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.FreeEquipReceiveNotice, () => HallPackets.DeliverCombat(125, s =>
            {
                s.WriteByte(8); s.WriteShort(3); s.WriteInt(10001); s.WriteInt(10002); s.WriteInt(10003); s.WriteInt(10002); s.WriteInt(100);
            }));
            Assert.Single(offered);
            Assert.True(system.couldGetFreeEquip);
            Assert.Equal(new[] { 10001, 10002, 10003 }, system.GetRandonmEquipArray());
            Assert.Equal(new[] { 8, 10002, 100 }, new[] { system.getTime, system.equipItemID, system.costMoney });

            // CombatSent captures the packets sent while the action runs, so their order shows the
            // change request (126) goes out before the pick request (127).
            List<BaseStructRev> sent = HallWire.CombatSent(() =>
            {
                system.RequestChangedEquip();
                system.RequestGetEquip();
            });
            Assert.Equal(new short[] { 126, 127 }, new[] { sent[0].mSubCommand, sent[1].mSubCommand });

            // The change reply carries the new item 10003 and the new price 200; the event's
            // single argument is the new item.
            List<object> changed = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.FreeEquipChangeNotice, () => HallPackets.DeliverCombat(126, s => { s.WriteInt(10003); s.WriteInt(200); }));
            Assert.Equal(10003, Assert.Single(changed));
            Assert.Equal(200, system.costMoney);

            // A pick result of 1 is raised as the event's only argument.
            List<object> got = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.FreeEquipGetNotice, () => HallPackets.DeliverCombat(127, s => s.WriteByte(1)));
            Assert.Equal(1, Assert.Single(got));
        }

        /// <summary>
        /// A change reply of item 0 and price 0 raises no change event and keeps the offer's price
        /// of 100.
        /// </summary>
        [Fact]
        public void AChangeTheServerRefusedKeepsThePrice()
        {
            BattleFreeEquipSystem system = TSingleton<BattleFreeEquipSystem>.GetInstance();
            HallPackets.DeliverCombat(125, s => { s.WriteByte(8); s.WriteShort(1); s.WriteInt(10001); s.WriteInt(10001); s.WriteInt(100); });
            List<object> changed = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.FreeEquipChangeNotice, () => HallPackets.DeliverCombat(126, s => { s.WriteInt(0); s.WriteInt(0); }));
            Assert.Empty(changed);
            Assert.Equal(100, system.costMoney);
        }

        // a pick the server refuses for want of money (50/127 result 0) leaves the death panel's offer open
        [Fact]
        public void APickRefusedForMoneyKeepsTheOffer()
        {
            // The death panel prefab is loaded from Resources and destroyed in finally, so it does
            // not outlive the test.
            GameObject panel = (GameObject)Object.Instantiate(Resources.Load("UIPrefab/BattleView0613/GetEquip"));
            try
            {
                // One frame is run before the offer packet is delivered.
                EngineLoop.RunFrame(0.02f);
                HallPackets.DeliverCombat(125, s => { s.WriteByte(8); s.WriteShort(1); s.WriteInt(10001); s.WriteInt(10001); s.WriteInt(100); });
                GameObject offer = panel.transform.Find("Left").gameObject;
                Assert.True(offer.activeSelf);
                HallPackets.DeliverCombat(127, s => s.WriteByte(0));
                Assert.True(offer.activeSelf);
            }
            finally
            {
                Object.DestroyImmediate(panel);
            }
        }
    }
}
