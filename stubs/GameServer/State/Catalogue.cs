// Stand-in for the game's server: the seed ids, prices and shop rows the server hands out.
using System.Collections.Generic;

namespace GameServer.State
{
    /// <summary>One row of the shop as StoreItem.LoadFromServer reads it.</summary>
    public class StoreRow
    {
        public int Id;
        public int ItemId;
        /// <summary>StoreItem.BelongingType: 1 hero, 4 prop, 5 skin, 3 package.</summary>
        public int Belonging;
        public int PriceType1;
        public int Price1;
        public int PriceType2;
        public int Price2;
        /// <summary>Most a player may buy, 0 for no limit.</summary>
        public int MaxBuy;
        public string Name;
    }

    public static class Catalogue
    {
        public const int GOLD = 1004;       // UserData.USERDATETYPE.CHAR_GOLD
        public const int CREDIT = 1005;     // UserData.USERDATETYPE.CHAR_CREDIT (diamonds)
        public const int GOD_MONEY = 1006;
        public const int HONOR = 5008;      // CHAR_HONOR
        public const int HERO_CHIP = 5020;
        public const int SKIN_CHIP = 5021;
        public const int GEM_STONE = 5024;
        public const int BATTLE_TIME = 100001;

        public const int ServerOpenId = 1;
        public const int ServerClosedId = 2;

        /// <summary>Hero ids (the client's configs/Heros): the two a new character gets, then the ones sold.</summary>
        public static readonly int[] StarterHeroes = { 211, 214 };
        public static readonly int[] AllHeroes = { 211, 212, 213, 214, 215 };
        /// <summary>Skin ids (configs/Skins) with the hero they dress.</summary>
        public static readonly int[][] Skins = { new[] { 21101, 211 }, new[] { 21201, 212 }, new[] { 21401, 214 } };
        /// <summary>Prop ids (configs/Item): 30001 win double card, 30002 rename card, 40001 gold box.</summary>
        public const int ItemDoubleCard = 30001;
        public const int ItemRenameCard = 30002;
        public const int ItemGoldBox = 40001;
        /// <summary>Gold found in one gold box.</summary>
        public const int GoldBoxGold = 500;
        /// <summary>Head frames a new character owns.</summary>
        public static readonly int[] StarterFrames = { 1 };
        /// <summary>Heroes free to try this week.</summary>
        public static readonly int[] WeekFreeHeroes = { 213 };

        public const int NewGold = 10000;
        public const int NewCredit = 200;
        public const int RenameCost = 100;  // diamonds, when no rename card is owned

        /// <summary>Missions (configs/Quest): id, goal, gold reward. 1001 play a battle, 1002 win a battle, 1003 buy in the shop.</summary>
        public static readonly int[][] Missions = { new[] { 1001, 1, 100 }, new[] { 1002, 1, 200 }, new[] { 1003, 1, 50 } };
        /// <summary>Gems (configs/Item): level-1 gem ids, three of each kind at start; a fused or upgraded gem is the id + 1, up to level 5.</summary>
        public static readonly int[] StarterGems = { 50001, 50011, 50021, 50001, 50011, 50021, 50001, 50011, 50021 };
        public const int GemFusionCount = 5;    // InscriptionSystem.FUSION_INSCRIPTION_COUNT: gems of one level a fusion takes
        public const int GemMaxLevel = 5;
        public const int GemPageSlots = 10;     // GemPageInfo.SLOT_COUT: three for each gem type 1-3, one purple
        public const int GemSlotOpenGold = 2000;
        public const int GemPagePrice = 50;     // diamonds (or ten times that in gold) for a new page: lua/Inscription/Inscription.lua OpenSpellPageCost
        public const int GemPolishGold = 200;   // gold for one polish, at every gem level
        /// <summary>The attribute of the red, blue and green gem kinds (configs/AttributeModifier ModifyTypeValue of 101, 111, 121).</summary>
        public static readonly int[] GemKindAttributes = { 2105, 2401, 2421 };
        public const int StarterTalentStones = 3;  // of each starter hero's stone

        /// <summary>A hero's talent stone (configs/Item, UserHero).</summary>
        public static int TalentStoneOf(int heroId)
        {
            return 60000 + heroId;
        }

        /// <summary>Stones a talent costs (configs/Ability DepleteCount): talents 1-2 of a hero 1, 3-4 2.</summary>
        public static int TalentStoneCost(int talentId)
        {
            return talentId % 100 <= 2 ? 1 : 2;
        }
        /// <summary>Weapons (configs/Weapons) a new character owns, and the cost of one attribute level.</summary>
        public static readonly int[] StarterWeapons = { 2110 };
        public const int WeaponLevelGold = 1000;
        public const int WeaponMaxLevel = 5;

        /// <summary>Head frames for sale or reward (configs: decoration ids).</summary>
        public static readonly int[] AllFrames = { 1, 2, 3 };

        /// <summary>Gift codes (activity 8), each good once per player, and what they hold: (item id, count).</summary>
        public static readonly Dictionary<string, int[][]> GiftCodes = new Dictionary<string, int[][]>
        {
            { "SELNERO-GIFT-2024", new[] { new[] { ItemDoubleCard, 2 }, new[] { ItemGoldBox, 1 } } },
            { "SELNERO-WELCOME", new[] { new[] { ItemRenameCard, 1 } } },
        };
        /// <summary>Everyday tasks: id, goal, award score. 1 fight a battle, 2 win a battle, 3 buy in the shop.</summary>
        public static readonly int[][] DailyTasks = { new[] { 1, 1, 10 }, new[] { 2, 1, 20 }, new[] { 3, 1, 10 } };
        /// <summary>The everyday score award: id, task score needed, item id, count (once a day).</summary>
        public static readonly int[] DailyScoreAward = { 1, 40, ItemDoubleCard, 1 };
        /// <summary>Week awards 1..WeekAwards, award n needing n * WeekAwardScore task score; each is a gold box.</summary>
        public const int WeekAwards = 3;
        public const int WeekAwardScore = 50;
        /// <summary>Treasure raffle pool: (item id, count) picked at random; a raffle costs 200 gold or 20 diamonds.</summary>
        public static readonly int[][] TreasurePool = { new[] { ItemDoubleCard, 1 }, new[] { ItemGoldBox, 1 }, new[] { ItemRenameCard, 1 } };

        /// <summary>Activation codes, each good once.</summary>
        public static readonly string[] ActivationCodes = { "SELNERO-ACT-0001", "SELNERO-ACT-0002", "SELNERO-ACT-0003" };

        public static List<StoreRow> Store()
        {
            List<StoreRow> rows = new List<StoreRow>();
            // Every hero is on sale, owned ones too: the talent and hero lists show the store's heroes.
            rows.Add(new StoreRow { Id = 104, ItemId = 211, Belonging = 1, PriceType1 = GOLD, Price1 = 3150, PriceType2 = CREDIT, Price2 = 40, Name = "hero 211" });
            rows.Add(new StoreRow { Id = 101, ItemId = 212, Belonging = 1, PriceType1 = GOLD, Price1 = 4800, PriceType2 = CREDIT, Price2 = 60, Name = "hero 212" });
            rows.Add(new StoreRow { Id = 102, ItemId = 213, Belonging = 1, PriceType1 = GOLD, Price1 = 6300, PriceType2 = CREDIT, Price2 = 80, Name = "hero 213" });
            rows.Add(new StoreRow { Id = 105, ItemId = 214, Belonging = 1, PriceType1 = GOLD, Price1 = 6300, PriceType2 = CREDIT, Price2 = 80, Name = "hero 214" });
            rows.Add(new StoreRow { Id = 103, ItemId = 215, Belonging = 1, PriceType1 = GOLD, Price1 = 7800, PriceType2 = CREDIT, Price2 = 100, Name = "hero 215" });
            rows.Add(new StoreRow { Id = 201, ItemId = 21101, Belonging = 5, PriceType1 = CREDIT, Price1 = 120, Name = "skin 21101" });
            rows.Add(new StoreRow { Id = 202, ItemId = 21201, Belonging = 5, PriceType1 = CREDIT, Price1 = 150, Name = "skin 21201" });
            rows.Add(new StoreRow { Id = 203, ItemId = 21401, Belonging = 5, PriceType1 = CREDIT, Price1 = 150, Name = "skin 21401" });
            rows.Add(new StoreRow { Id = 301, ItemId = ItemDoubleCard, Belonging = 4, PriceType1 = GOLD, Price1 = 300, PriceType2 = CREDIT, Price2 = 5, Name = "win double card" });
            rows.Add(new StoreRow { Id = 302, ItemId = ItemRenameCard, Belonging = 4, PriceType1 = CREDIT, Price1 = 80, MaxBuy = 1, Name = "rename card" });
            rows.Add(new StoreRow { Id = 303, ItemId = ItemGoldBox, Belonging = 4, PriceType1 = CREDIT, Price1 = 10, MaxBuy = 5, Name = "gold box" });
            return rows;
        }

        /// <summary>A hero's default skin (configs/Skins SkinType 1): hero id * 100.</summary>
        public static int DefaultSkin(int heroId)
        {
            return heroId * 100;
        }

        public static int SkinHero(int skinId)
        {
            foreach (int[] s in Skins)
            {
                if (s[0] == skinId) return s[1];
            }
            return 0;
        }
    }
}
