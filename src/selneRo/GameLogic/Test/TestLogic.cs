/*
 * Feeds hard-coded sample data into game systems. Chip counts go straight to ChipSystem. Each
 * ranking method builds twenty fixed entries in a reused list field and passes that list to
 * PlayerFightSystem or HeroFightSystem, as if the server had sent it.
 */
using System;
using System.Collections.Generic;
using selneRo.GameLogic.GameHallLogic.Chip;
using selneRo.GameLogic.Others.Rank;
using xGameUtility;

namespace selneRo.GameLogic.Test
{
    public class TestLogic : TSingleton<TestLogic>, IDisposable
    {
        /// <summary>
        /// This list is reused by every call to OnServerNotifyPlayerFightRank: it is cleared and
        /// refilled, so PlayerFightSystem receives the same list object each time.
        /// </summary>
        private List<PlayerFightInfo> list = new List<PlayerFightInfo>();
        private List<HeroFightInfo> heroKingList = new List<HeroFightInfo>();
        public TestLogic()
        {
        }

        /// <summary>
        /// Sends one count per chip type, in the order hero, skin, weapon, talent stone.
        /// </summary>
        public void TestChipCount(int hero, int skin, int weapon, int talent)
        {
            TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Hero, hero);
            TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Skin, skin);
            TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.Weapon, weapon);
            TSingleton<ChipSystem>.GetInstance().UpdateChipCount(ChipType.TalentStone, talent);
        }

        public void OnServerNotifyPlayerFightRank()
        {
            list.Clear();
            byte fightList = 20;
            for (byte i = 0; i < fightList; i++)
            {
                PlayerFightInfo info = new PlayerFightInfo();
                // Entries get charID 200 to 219 and rank 1 to 20 in the same order, so the first
                // entry ranks first.
                info.charID = 200 + i;
                info.serverID = 3;
                info.charIconID = 1;
                info.charFrameID = 2;
                info.countryID = 1;
                info.charName = "fsdfas" + i;
                info.kingHeros = new int[] { 214, 412, 415 };
                info.rank = i + 1;
                list.Add(info);
            }
            TSingleton<PlayerFightSystem>.GetInstance().OnServerNotifyPlayerFightList(list);
        }

        public void OnServerNotifyHeroFightRank(int heroId)
        {
            heroKingList.Clear();
            byte fightList = 20;
            for (byte i = 0; i < fightList; i++)
            {
                HeroFightInfo info = new HeroFightInfo();
                info.charID = heroId + i;
                info.serverID = 1;
                info.charIconID = 2;
                info.charFrameID = 4;
                info.countryID = 2;
                info.charName = "hero " + i;
                // Each stat grows linearly from heroId. For heroId 100, entry 3 gets fight 130,
                // KDA 101.2, winCount 130 and rank 109.
                info.fight = heroId + i * 10;
                info.KDA = heroId + i * 0.4f;
                info.winCount = heroId + i * 10;
                info.rank = heroId + i * 3;
                heroKingList.Add(info);
            }
            TSingleton<HeroFightSystem>.GetInstance().OnServerNotifyHeroKingList(heroId, heroKingList);
        }
        public void Dispose()
        {

        }

    }
}
