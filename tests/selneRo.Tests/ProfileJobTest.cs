/*
 * Delivers two hall answers and checks where each one lands. The battle record (1/110) is stored
 * by CharInfoSystem in CharBattleInformation, with one UI notice. The character reply (1/4)
 * carries code 3 and must leave UserData's name alone. The record test disposes and destroys
 * CharInfoSystem afterwards and the character test restores the saved name, because both
 * singletons outlive a test.
 */
using selneRo.GameLogic.Others.CharactorInfoSystem;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ProfileJobTest
    {
        // the battle record the profile page asks for (main 110) fills the record its labels show
        [Fact]
        public void BattleRecordFillsTheProfileRecord()
        {
            CharInfoSystem system = TSingleton<CharInfoSystem>.GetInstance();
            try
            {
                var notices = HallPackets.Raised(UILogicEventDefine.EUILogicEvent.UILogicEvent_NotifyUserBattleInfo, () =>
                    HallPackets.Deliver(1, 110, s =>
                    {
                        // Of these ints, the second, third, fourth and sixth land in TotalTimes
                        // 12, WinTimes 7, KillHeroNum 30 and GameTime 3600.
                        s.WriteInt(10001); s.WriteInt(12); s.WriteInt(7); s.WriteInt(30); s.WriteInt(400); s.WriteInt(3600);
                        // Two hero records follow, each of four ints led by the hero id, so
                        // UseHeroList holds 211 and then 214, in that order.
                        s.WriteByte(2);
                        s.WriteInt(211); s.WriteInt(8); s.WriteInt(5); s.WriteInt(1);
                        s.WriteInt(214); s.WriteInt(4); s.WriteInt(2); s.WriteInt(2);
                        // The last int of this closing pair, 1, is read as ladderWinNum.
                        s.WriteInt(3); s.WriteInt(1);
                    }));

                CharBattleInfo info = system.CharBattleInformation;
                Assert.Single(notices);
                Assert.Equal(12, info.TotalTimes);
                Assert.Equal(7, info.WinTimes);
                Assert.Equal(30, info.KillHeroNum);
                Assert.Equal(3600, info.GameTime);
                Assert.Equal(new[] { 211, 214 }, new[] { info.UseHeroList[0].HeroID, info.UseHeroList[1].HeroID });
                Assert.Equal(1, info.ladderWinNum);
            }
            finally
            {
                system.Dispose();
                TSingleton<CharInfoSystem>.Destory();
            }
        }

        // a character reply (1/4) with a code other than 0 (the profile) or 5 (no character yet) carries no profile:
        // the name the player had stays
        [Fact]
        public void CharInfoWithAnotherCodeKeepsTheProfile()
        {
            UserData user = TSingleton<UserData>.GetInstance();
            string name = user.charName;
            // Setting a distinct name first makes any overwrite by the reply detectable.
            user.charName = "Ren";
            try
            {
                HallPackets.Deliver(1, 4, s => s.WriteInt(3));
                Assert.Equal("Ren", user.charName);
            }
            finally
            {
                user.charName = name;
            }
        }
    }
}
