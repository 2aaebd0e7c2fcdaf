using System.Collections.Generic;
using selneRo.GameLogic.Others.GemSystem;
using selneRo.GameLogic.Others.TalentSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Char;
using selneRo.Project.Assets.Scripts.RemoteScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class TalentJobTest
    {
        // The talent screen's stone count is the hero's own talent stone (1/63: stone 60211 belongs to hero 211);
        // lighting a talent (the active button, answered 1/65 result 0) adds it to the hero, and the stones the
        // server then sends (1/64) are the new count.
        [Fact]
        public void LitTalentAndStonesReachTheTalentScreen()
        {
            HallPackets.Deliver(1, 63, s => { s.WriteShort(1); s.WriteInt(60211); s.WriteInt(3); });
            TalentSystem talents = TSingleton<TalentSystem>.GetInstance();
            Assert.Equal(3, talents.GetTalentInfoByHeroID(211).TalentStoneTotalCount);

            talents.RequestActiveTalent(211, 21101);
            HallPackets.Deliver(1, 65, s => s.WriteInt(0));
            HallPackets.Deliver(1, 64, s => { s.WriteShort(1); s.WriteInt(60211); s.WriteInt(2); });

            Assert.Contains(21101, talents.GetTalentInfoByHeroID(211).ActivedTalentList);
            Assert.Equal(2, talents.GetTalentInfoByHeroID(211).TalentStoneTotalCount);
        }

        // A refused talent is not lit; the tiers open one after another until the last is reached.
        [Fact]
        public void TalentTiersOpenInTurn()
        {
            HallPackets.Deliver(1, 63, s => { s.WriteShort(1); s.WriteInt(60212); s.WriteInt(3); });
            TalentSystem talents = TSingleton<TalentSystem>.GetInstance();
            HeroTalentInfo hero = talents.GetTalentInfoByHeroID(212);

            talents.RequestActiveTalent(212, 21201);
            HallPackets.Deliver(1, 65, s => s.WriteInt(1011));
            Assert.DoesNotContain(21201, hero.ActivedTalentList);
            Assert.Equal(1, hero.GetCanActivedRank());

            hero.AddActivedTalentID(21201);
            Assert.Equal(2, hero.GetCanActivedRank());
            hero.AddActivedTalentID(21203);
            Assert.Equal(-1, hero.GetCanActivedRank());
        }

        // A reset (main 66) as the talent screen makes it: the lit talents' stones come back and the list empties
        // (PreResetHeroTalent), two others are lit, and that new list is what goes to the server; its answer (66
        // result 0, the stones on 1/64) leaves the new list and the stones on the hero.
        [Fact]
        public void ResetSendsTheNewlyLitTalents()
        {
            HallPackets.Deliver(1, 63, s => { s.WriteShort(1); s.WriteInt(60211); s.WriteInt(0); });
            TalentSystem talents = TSingleton<TalentSystem>.GetInstance();
            HeroTalentInfo hero = talents.GetTalentInfoByHeroID(211);
            hero.ClearActivedTalentList();
            hero.AddActivedTalentID(21101);
            hero.AddActivedTalentID(21103);

            talents.PreResetHeroTalent(211);
            Assert.Empty(hero.ActivedTalentList);
            Assert.Equal(3, hero.TalentStoneTotalCount);
            hero.AddActivedTalentID(21102);
            hero.AddActivedTalentID(21104);
            List<BaseStructRev> sent = HallWire.Sent(() => talents.RequestResetHeroTalent(ResetTalentCostType.ChargeCredit, 211, hero.ActivedTalentList));
            Assert.Equal((1, 66), (sent[0].mCommand, sent[0].mSubCommand));
            Assert.Equal(new[] { 2, 211 }, new[] { sent[0].ReadInt(), sent[0].ReadInt() });
            Assert.Equal(new[] { 2, 21102, 21104 }, new[] { sent[0].ReadShort(), sent[0].ReadInt(), sent[0].ReadInt() });

            HallPackets.Deliver(1, 66, s => s.WriteInt(0));
            HallPackets.Deliver(1, 64, s => { s.WriteShort(1); s.WriteInt(60211); s.WriteInt(0); });
            Assert.Equal(new[] { 21102, 21104 }, hero.ActivedTalentList);
            Assert.Equal(0, hero.TalentStoneTotalCount);
        }

        // The offline profile (the UserData file the client saves when the store's list comes) keeps each
        // hero's lit talents and the gem pages: read back, the heroes have the talents they had and the pages are there,
        // a page name with '_' and '/' and a character name with '_' whole, and the page's slots too.
        [Fact]
        public void OfflineProfileKeepsTheLitTalentsAndGemPages()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            List<CharHeroData> heroes = new List<CharHeroData>(user.heroDic);
            List<GemPageInfo> pageList = TSingleton<GemSystem>.GetInstance().pageMgr.pageList;
            List<GemPageInfo> pages = new List<GemPageInfo>(pageList);
            string charName = user.charName;
            string crc = PlayerPrefs.GetString(GlobalDefine.OFFLINE_USERDATA_CRC, string.Empty);
            try
            {
                user.charName = "Ash_Blade";
                CharHeroData hero = new CharHeroData(211, 211);
                hero.ActivedTalentList.Add(21101);
                hero.ActivedTalentList.Add(21103);
                user.heroDic.Clear();
                user.heroDic.Add(hero);
                GemPageInfo page = new GemPageInfo(1);
                page.ModifyName("Mid_lane/AP");
                for (int i = 0; i < page.slotArray.Length; i++)
                {
                    page.slotArray[i] = new GemPageSlotInfo(1, i);
                    page.slotArray[i].equipInstanceID = 700 + i;
                }
                pageList.Clear();
                pageList.Add(page);

                user.WriteUserLocalData();
                user.ReadUserLocalData();
                Assert.NotSame(hero, user.GetHeroByHeroID(211));
                Assert.Equal(new[] { 21101, 21103 }, user.GetHeroByHeroID(211).ActivedTalentList);
                Assert.Equal("Ash_Blade", user.charName);
                GemPageInfo read = Assert.Single(pageList);
                Assert.Equal("Mid_lane/AP", read.name);
                Assert.Equal(page.slotInstanceIDArray, read.slotInstanceIDArray);
            }
            finally
            {
                user.charName = charName;
                user.heroDic.Clear();
                user.heroDic.AddRange(heroes);
                pageList.Clear();
                pageList.AddRange(pages);
                PlayerPrefs.SetString(GlobalDefine.OFFLINE_USERDATA_CRC, crc);
            }
        }

    }
}
