using System;
using System.Collections.Generic;
using selneRo.GameLogic.Store.BattleShop;
using selneRo.Project.Assets.Scripts.DataManager.Combat;
using selneRo.Project.Assets.Scripts.GameLogic.GameStrategy.Combat.EventProcesser;
using selneRo.Project.Assets.Scripts.GameLogic.PlayerBag.ConcreateBag;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.Assets.Scripts.RemoteScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    /// <summary>
    /// The battle shop: the player's hero (the main hero of team 1) in a PVP battle on map 1 with its
    /// bags; the combat server's answers go through NetManager, the shop's requests are caught off the combat socket.
    /// </summary>
    public class BattleShopJobTest : IDisposable
    {
        private const int GOLD = 2541;          // battle gold (ACTORDATA2541)
        private const int MOVE_SPEED = 2451;    // what Swift Boots (10001, modifier 8) raise by 40
        private readonly BattleTestSides m_sides;
        private readonly int m_team;

        public BattleShopJobTest()
        {
            m_sides = new BattleTestSides(CombatMapMode.PVP);
            LevelInfoManager level = TSingleton<LevelInfoManager>.GetInstance();
            m_team = level.PlayerTeamID;
            level.PlayerTeamID = 1;
            level.SetTeamActiveHeroID(1, BattleTestSides.HERO);
            level.ChangeCurrentLevel(1, null);
            TSingleton<BattlePlayerBagManager>.GetInstance().AddPlayerBag(m_sides.Hero);
        }

        public void Dispose()
        {
            TSingleton<BattlePlayerBagManager>.GetInstance().Dispose();
            TSingleton<LevelInfoManager>.GetInstance().SetTeamActiveHeroID(1, 0);
            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID = m_team;
            m_sides.Dispose();
        }

        // 50/31 UpdateBackPackItemRev: the hero's equipment bag slot as the server holds it
        private static void Slot(int index, int update, int model, int stack)
        {
            HallPackets.DeliverCombat(31, s =>
            {
                s.WriteInt(2); s.WriteInt(BattleTestSides.HERO); s.WriteInt(update); s.WriteInt(index);
                s.WriteInt(model); s.WriteInt(stack); s.WriteInt(7); s.WriteShort(0);
            });
        }


        private bool Buy(int item)
        {
            return new PVPEventProcesser().RequestBuyBattleShopItem(m_sides.Hero, item);
        }

        [Fact]
        public void BuyAnswerFillsTheBagSlotEquipsTheItemAndTakesTheGold()
        {
            int speed = m_sides.Value(m_sides.Hero, MOVE_SPEED);
            HallPackets.DeliverCombat(81, s => { s.WriteInt(0); s.WriteInt(2); s.WriteInt(BattleTestSides.HERO); s.WriteInt(0); s.WriteInt(7); s.WriteInt(10001); s.WriteInt(1); });
            Slot(0, 1, 10001, 1);
            HallPackets.DeliverCombat(85, s => { s.WriteInt(BattleTestSides.HERO); s.WriteInt(GOLD); s.WriteInt(16); });

            var slot = TSingleton<BattlePlayerBagManager>.GetInstance().GetPlayerBag(BattleTestSides.HERO, BattleBagType.BattleEquipBag).getSlot(0);
            Assert.Equal(10001, slot.PropItem.ID);
            Assert.Equal(speed + 40, m_sides.Value(m_sides.Hero, MOVE_SPEED));
            Assert.Equal(16, m_sides.Value(m_sides.Hero, GOLD));

            // sold: the server empties the slot and the boots' speed goes
            HallPackets.DeliverCombat(105, s => { s.WriteInt(0); s.WriteInt(2); s.WriteInt(BattleTestSides.HERO); s.WriteInt(0); });
            Slot(0, 2, 0, 0);
            Assert.Null(slot.PropItem);
            Assert.Equal(speed, m_sides.Value(m_sides.Hero, MOVE_SPEED));
        }

        [Fact]
        public void BuyClickSendsTheItemForTheHerosEquipmentBag()
        {
            m_sides.SetValue(m_sides.Hero, GOLD, 300);
            List<BaseStructRev> sent = HallWire.CombatSent(() => Assert.True(Buy(10001)));

            BaseStructRev buy = Assert.Single(sent);
            Assert.Equal(81, buy.mSubCommand);
            Assert.Equal(new[] { 2, BattleTestSides.HERO, 10001, 2 }, new[] { buy.ReadInt(), buy.ReadInt(), buy.ReadInt(), buy.ReadInt() });
        }

        [Fact]
        public void ShopRulesOnGoldBagPartsAndSelling()
        {
            // short of the price: nothing is asked
            m_sides.SetValue(m_sides.Hero, GOLD, 299);
            Assert.Empty(HallWire.CombatSent(() => Assert.False(Buy(10001))));

            // a part in the bag comes off the price (Great Sword 10003 is built from Iron Sword 10002) and is taken back
            Slot(0, 1, 10002, 1);
            List<int> recycle = new List<int>();
            Assert.Equal(1200 - 400, TSingleton<BattleShopManager>.GetInstance().GetItemSellPrice(10003, BattleTestSides.HERO, recycle).GoldPrice);
            Assert.Equal(new[] { 10002 }, recycle);

            // a full bag takes no other item, though there is gold enough
            for (int i = 1; i < 6; i++) Slot(i, 1, 10001, 1);
            m_sides.SetValue(m_sides.Hero, GOLD, 5000);
            Assert.Empty(HallWire.CombatSent(() => Assert.False(Buy(10004))));

            // selling asks for the slot the item is in; an empty slot is not asked for
            Slot(5, 2, 0, 0);
            PVPEventProcesser shop = new PVPEventProcesser();
            List<BaseStructRev> sold = HallWire.CombatSent(() =>
            {
                Assert.False(shop.RequestSellBattleShopItem(m_sides.Hero, 5));
                Assert.True(shop.RequestSellBattleShopItem(m_sides.Hero, 0));
            });
            BaseStructRev sell = Assert.Single(sold);
            Assert.Equal(105, sell.mSubCommand);
            Assert.Equal(new[] { 2, BattleTestSides.HERO, 0 }, new[] { sell.ReadInt(), sell.ReadInt(), sell.ReadInt() });
        }
    }
}
