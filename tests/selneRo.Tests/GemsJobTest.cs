using System;
using System.Collections.Generic;
using PlayerUIManager;
using selneRo.GameLogic.Helper;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.Others.InscriptionSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class GemsJobTest
    {
        // The gem screen lists the inscription pages the server sends (1/37); renaming one (the page item's
        // input, then 1/117 with the page id) shows the new name, and a refused rename keeps the old one.
        [Fact]
        public void PageListAndRenameReachTheGemScreen()
        {
            HallPackets.Deliver(1, 37, s =>
            {
                s.WriteShort(1);
                s.WriteInt(7); s.WriteBString("Page 7"); s.WriteShort(0); s.WriteByte(0);
            });
            InscriptionSystem gems = TSingleton<InscriptionSystem>.GetInstance();
            Assert.Equal("Page 7", gems.GetInscriptionPageByID(7).Name);

            gems.ReqModifyInscriptionPageName(7, "Sniper");
            HallPackets.Deliver(1, 117, s => { s.WriteInt(0); s.WriteInt(7); });
            Assert.Equal("Sniper", gems.GetInscriptionPageByID(7).Name);

            gems.ReqModifyInscriptionPageName(7, "Bad");
            HallPackets.Deliver(1, 117, s => s.WriteInt(1009));
            Assert.Equal("Sniper", gems.GetInscriptionPageByID(7).Name);
        }

        // The gems the server sends (1/32) are the gem screens' gems, by colour; a new page the server opens (1/39)
        // joins the page list; the polish price of a gem's level is the server's table (1/132 type 3: 200 gold).
        [Fact]
        public void OwnedGemsNewPageAndPolishPriceReachTheGemScreens()
        {
            HallPackets.Deliver(1, 32, s =>
            {
                s.WriteShort(2);
                s.WriteInt(200001); s.WriteInt(50001); s.WriteShort(0);
                s.WriteInt(200002); s.WriteInt(50011); s.WriteShort(1);
            });
            InscriptionSystem gems = TSingleton<InscriptionSystem>.GetInstance();
            Dictionary<int, List<InscriptionItem>> byColour = gems.GetInscriptionListByLevel(1);
            Assert.Equal(200001, Assert.Single(byColour[(int)GemItemInfo.GemType.Red]).InstanceID);
            Assert.Equal(200002, Assert.Single(byColour[(int)GemItemInfo.GemType.Blue]).InstanceID);

            gems.ReqNewInscriptionPage("Page 9");
            HallPackets.Deliver(1, 39, s => { s.WriteInt(0); s.WriteInt(9); });
            Assert.Equal("Page 9", gems.GetInscriptionPageByID(9).Name);

            Assert.NotNull(gems.polishMgr);
            HallPackets.Deliver(1, 132, s => HallPackets.Text(s, "3_1_0_200"));
            int coin, diamond;
            gems.GetPolishCostInClient(1, out coin, out diamond);
            Assert.Equal(200, coin);
            Assert.Equal(0, diamond);
        }

        // A blue gem the equip page's list puts on a page goes to the first blue slot (3) of the setting that leaving the
        // page sends (1/33, all ten slots); the next login's page list (1/37, the slots the server kept) shows it there.
        [Fact]
        public void BlueGemEquippedIsSentInItsSlotAndKept()
        {
            HallPackets.Deliver(1, 32, s => { s.WriteShort(1); s.WriteInt(200004); s.WriteInt(50011); s.WriteShort(0); });
            HallPackets.Deliver(1, 37, s =>
            {
                s.WriteShort(1);
                s.WriteInt(3); s.WriteBString("Page 3"); s.WriteShort(0); s.WriteByte(0);
            });
            InscriptionSystem gems = TSingleton<InscriptionSystem>.GetInstance();
            gems.SetTempEquipInscription(3, (int)GemItemInfo.GemType.Blue, 200004);

            List<BaseStructRev> sent = HallWire.Sent(() => gems.ConfirmInscriptionPageModify(3));
            Assert.Equal((1, 33), (sent[0].mCommand, sent[0].mSubCommand));
            Assert.Equal(new[] { 3, 10 }, new[] { sent[0].ReadInt(), sent[0].ReadShort() });
            List<int> slots = new List<int>();
            for (int i = 0; i < 10; i++) slots.Add(sent[0].ReadInt());
            Assert.Equal(new[] { 0, 0, 0, 200004, 0, 0, 0, 0, 0, 0 }, slots);

            HallPackets.Deliver(1, 37, s =>
            {
                s.WriteShort(1);
                s.WriteInt(3); s.WriteBString("Page 3"); s.WriteShort(10); slots.ForEach(s.WriteInt); s.WriteByte(0);
            });
            Assert.Equal(200004, gems.GetInscriptionPageByID(3).EquipInscriptions[3]);
        }

        // A polish whose reply (1/35) comes while the polish page is closed leaves the page usable: back on it,
        // the next gem in the slot is polished (1/35 sent).
        [Fact]
        public void PolishAnsweredWhileThePageIsClosedLetsTheNextPolishGo()
        {
            HallPackets.Deliver(1, 32, s =>
            {
                s.WriteShort(2);
                s.WriteInt(200005); s.WriteInt(50001); s.WriteShort(0);
                s.WriteInt(200006); s.WriteInt(50001); s.WriteShort(0);
            });
            InscriptionSystem gems = TSingleton<InscriptionSystem>.GetInstance();
            GemPolishPanel panel = UIManager.Instance.GetPanel<GemPolishPanel>(GemMainPanel.PolishPrefab);
            GameObject polish = panel.transform.Find("Anchor_Center/Center/Content/Polish/OnePrice/Button_Polish").gameObject;
            try
            {
                panel.Show();
                gems.TempConsumeInscription(200005);
                panel.UpdatePolishPanel();
                Assert.Contains(HallWire.Sent(() => NGUIInput.Click(polish)), p => p.mCommand == 1 && p.mSubCommand == 35);
                panel.Hide();
                HallPackets.Deliver(1, 35, s => { s.WriteInt(0); s.WriteInt(200007); s.WriteInt(50001); s.WriteInt(0); s.WriteShort(0); });

                panel.Show();
                gems.TempConsumeInscription(200006);
                panel.UpdatePolishPanel();
                Assert.Contains(HallWire.Sent(() => NGUIInput.Click(polish)), p => p.mCommand == 1 && p.mSubCommand == 35);
            }
            finally
            {
                gems.CancelTempConsumeInscription();
                UIManager.Instance.RemovePanel(GemMainPanel.PolishPrefab);
            }
        }

        // The polish discounts' time window takes the latest end and the earliest start of the discounts (TimeHelper);
        // a time left unset (no ticks) gives way to the one that is set.
        [Fact]
        public void DiscountWindowTakesTheSetTimeOverAnUnsetOne()
        {
            DateTime set = new DateTime(2024, 5, 1), unset = new DateTime();
            Assert.Equal(set, TimeHelper.MaxDateTime(set, unset));
            Assert.Equal(set, TimeHelper.MaxDateTime(unset, set));
            Assert.Equal(set, TimeHelper.MinDateTime(set, unset));
        }

        // A page has three slots for each of the red, blue and green gems, in that order, and one for purple.
        [Fact]
        public void EachGemTypeHasItsOwnSlots()
        {
            GemPageInfo page = new GemPageInfo(1);

            Assert.Equal(GemPageInfo.SLOT_COUT, page.slotArray.Length);
            Assert.Equal(0, page.StartSlotIndex(GemItemInfo.GemType.Red));
            Assert.Equal(3, page.StartSlotIndex(GemItemInfo.GemType.Blue));
            Assert.Equal(3, page.SlotCount(GemItemInfo.GemType.Green));
            Assert.Equal(9, page.StartSlotIndex(GemItemInfo.GemType.Purple));
            Assert.Equal(1, page.SlotCount(GemItemInfo.GemType.Purple));
        }
    }
}
