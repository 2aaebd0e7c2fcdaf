using System.Collections.Generic;
using selneRo.GameLogic.UILogic;
using selneRo.Project.UIScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    // Jobs 24 (pre-battle preparation, recommended builds) and 26 (hero ban): no first-commit screen asks for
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
    }
}
