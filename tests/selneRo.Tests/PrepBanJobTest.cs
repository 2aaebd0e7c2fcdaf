using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.SelectHero;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.LevelScript.LevelConfig;
using selneRo.Project.UIScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    // Pre-battle preparation (recommended builds) and the hero ban: no first-commit screen asks for
    // them, so they run through the server's answers as the receive loop hands them on.
    public class PrepBanJobTest
    {
        static void Items(Project.Assets.Scripts.RemoteScript.BaseStructSend s, int first)
        {
            for (int i = 0; i < 6; i++) s.WriteInt(first + i);
        }

        // 1/156: the saved builds by match type (server mode 1 = 5v5: hero 211 and its six items) reach the
        // preparation manager; 1/157 (result 0) saves a new build for a hero of a type the list holds, and a
        // build for a type the list does not hold is not kept.
        [Fact]
        public void SavedBuildsReachThePreparationAndASavedBuildReplacesTheHeros()
        {
            PrepareBattleManager prep = TSingleton<PrepareBattleManager>.GetInstance();
            List<object> done = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_InitPrepareBattleDataFinsh, () =>
                HallPackets.Deliver(1, 156, s => { s.WriteByte(1); s.WriteByte(1); s.WriteShort(1); s.WriteInt(211); Items(s, 10001); }));

            Assert.Single(done);
            Assert.Equal(new[] { 10001, 10002, 10003, 10004, 10005, 10006 }, prep.GetBattleRecommendEquipmentByTypeAndHeroId(PrepareBattleRecomendType.match5v5, 211).BagItems);

            HallPackets.Deliver(1, 157, s => { s.WriteInt(0); s.WriteByte(1); s.WriteInt(211); Items(s, 20001); });
            Assert.Equal(20006, prep.GetBattleRecommendEquipmentByTypeAndHeroId(PrepareBattleRecomendType.match5v5, 211).BagItems[5]);

            HallPackets.Deliver(1, 157, s => { s.WriteInt(0); s.WriteByte(3); s.WriteInt(211); Items(s, 30001); });
            Assert.Null(prep.GetBattleRecommendEquipmentByTypeAndHeroId(PrepareBattleRecomendType.match3v3Pro, 211));
        }

        // 50/147: the ban snapshot (per camp: the players' picks and the banned heroes; the phase, the operators)
        // puts each camp's bans in its team's slots: the player's camp is the friend team, the other the enemy.
        [Fact]
        public void BanSnapshotFillsEachTeamsBanSlots()
        {
            TSingleton<LevelInfoManager>.GetInstance().PlayerTeamID = 1;
            HallPackets.Deliver(50, 147, s =>
            {
                s.WriteShort(2);
                s.WriteShort(1); s.WriteShort(1); s.WriteInt(1001); s.WriteShort(211); s.WriteByte(0); s.WriteShort(1); s.WriteShort(213);
                s.WriteShort(2); s.WriteShort(1); s.WriteInt(1002); s.WriteShort(0); s.WriteByte(0); s.WriteShort(1); s.WriteShort(214);
                s.WriteByte(0); s.WriteShort(0); s.WriteShort(30);
            });

            BanSelHeroSystem ban = TSingleton<BanSelHeroSystem>.GetInstance();
            Assert.Equal(213, ban.GetBanTeamInfo(TeamType.FriendTeam)[0].SelectHeroID);
            Assert.True(ban.GetBanTeamInfo(TeamType.FriendTeam)[0].IsConfirmed);
            Assert.Equal(214, ban.GetBanTeamInfo(TeamType.EnemyTeam)[0].SelectHeroID);
        }
    }
}
