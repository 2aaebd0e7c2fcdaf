// Stand-in for the game's server: a character (summoner) and everything it owns.
using System.Collections.Generic;
using GameServer.Net;

namespace GameServer.State
{
    public class OwnedHero
    {
        public int InstanceId;
        public int HeroId;
        public int StoreLevel;
        public int UseTimes;
        /// <summary>Seconds (server time) the trial ends; 0 for a hero owned for good.</summary>
        public int TryoutEnd;
        /// <summary>1 forever, 2 free this week, 3 time limited (the client's HeroUseType).</summary>
        public int UseType = 1;
        public List<int> Talents = new List<int>();
        public int WeaponId;
    }

    public class OwnedSkin
    {
        public int SkinId;
        /// <summary>Seconds the skin is valid to; 0 for ever.</summary>
        public int ValidTime;
        public int CreateTime;
    }

    public class DepotItem
    {
        public int InstanceId;
        public int ItemId;
        public int Count;
        public int Level;
        public int Exp;
    }

    public class Mail
    {
        public int Id;
        public int Type;
        public string Sender;
        public string Title;
        public string Text;
        public int SendTime;
        public bool Read;
        /// <summary>Attachments as (id, count): 1004 gold, 1005 diamonds, else a prop id; taken once.</summary>
        public List<int[]> Accessories = new List<int[]>();
        public bool Taken;
    }

    /// <summary>A gem (inscription) page: the gem instances in its slots.</summary>
    public class GemPage
    {
        public int Id;
        public string Name;
        public List<int> Slots = new List<int>();
    }

    /// <summary>One battle of the player's record.</summary>
    public class BattleRecord
    {
        public int CombatId;
        public int HeroId;
        public bool Win;
        public int Mode;
        public int Kills;
        public int Deaths;
        public int Damage;
        public int Money;
        public int Towers;
        public int Soldiers;
        public int Time;
        public int Seconds;
    }

    public class Player
    {
        public int CharId;
        public int AccountId;
        public int ServerId;
        public string Name;
        public int Head;
        public int HeadFrame;
        public int Gold;
        /// <summary>The diamonds (CHAR_CREDIT).</summary>
        public int Credit;
        public int GodMoney;
        public int CreditValue;
        public int Honor;
        public int LadderHonor;
        public int LadderTotal;
        public int LadderWins;
        public int BattleTimes;
        public int Wins;
        public int Country;
        public int Language;
        public int CreateTime;
        /// <summary>When the player last went off line, 0 if never.</summary>
        public int LeaveTime;
        public int TeachStep;
        public bool JumpTeach;
        public bool FirstLogin = true;
        public int Power = 100;
        public int PowerBuyTimes;
        public int TotalCharge;
        public int LuckyStone;
        public int HeroChip;
        public int SkinChip;
        public int GemStone;
        public int TaskScore;
        public int Commission;
        public int CorpsId;
        public int ApplyCorpsId;
        public int CurrentSkin;
        public int NextInstance = 1;
        public int CombatAwardEnd;
        public int LadderTickets;
        public int LuckyDay;
        public Dictionary<int, int> ChargeBought = new Dictionary<int, int>();
        public List<BattleRecord> History = new List<BattleRecord>();
        /// <summary>Mission id to progress, and the missions whose reward was taken.</summary>
        public Dictionary<int, int> Missions = new Dictionary<int, int>();
        public HashSet<int> MissionsTaken = new HashSet<int>();
        public List<int> Tags = new List<int>();
        public int ShareDay;
        public int RankRewardDay;
        public int DailyAwardDay;
        public int SignDay;
        public int SignDays;
        public HashSet<string> GiftCodes = new HashSet<string>();
        public int TreasureCoinFree;
        public int TreasureDiamondFree;
        /// <summary>Everyday tasks whose award was taken, by day * 100 + task id.</summary>
        public HashSet<int> TasksTaken = new HashSet<int>();
        /// <summary>The day the everyday score award was taken.</summary>
        public int ScoreAwardDay;
        public int WeekAwardTaken;
        public List<int> ShopBuyTimes = new List<int>();
        /// <summary>Where the player stood when they asked for players nearby (GPS), or null.</summary>
        public int[] Location;
        /// <summary>Gem instance id to gem item id.</summary>
        public SortedDictionary<int, int> Gems = new SortedDictionary<int, int>();
        public List<GemPage> GemPages = new List<GemPage>();
        /// <summary>Gem page slots that are open: all ten, as the screens fill them (InscriptionSystem.SetTempEquipInscription knows no locked slot).</summary>
        public HashSet<int> OpenGemSlots = new HashSet<int> { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9 };
        public Dictionary<int, int> TalentStones = new Dictionary<int, int>();
        /// <summary>Weapon id to attribute level.</summary>
        public Dictionary<int, int> Weapons = new Dictionary<int, int>();
        public int RankFrame;
        public HashSet<int> CheckedFriends = new HashSet<int>();
        /// <summary>Friends hired as helpers: char id to the end of the hire.</summary>
        public Dictionary<int, int> Employed = new Dictionary<int, int>();
        /// <summary>Private messages that came while off line: (from char id, time, text).</summary>
        public List<object[]> Unread = new List<object[]>();
        public int LoadingFrame;

        public List<OwnedHero> Heroes = new List<OwnedHero>();
        public List<OwnedSkin> Skins = new List<OwnedSkin>();
        public List<DepotItem> Items = new List<DepotItem>();
        public List<int> Frames = new List<int>();
        public Dictionary<int, int> StoreBought = new Dictionary<int, int>();
        public List<int> Friends = new List<int>();
        /// <summary>Char ids that asked to become this player's friend.</summary>
        public List<int> Applies = new List<int>();
        public List<Mail> Mails = new List<Mail>();
        public Dictionary<int, int> Settings = new Dictionary<int, int>();

        /// <summary>The game-server connection while the player is online.</summary>
        public Connection Game;
        public int RoomId;
        public int GroupId;
        /// <summary>The combat the player is matched into, 0 when none.</summary>
        public int CombatId;
        /// <summary>A battle result not yet shown to the player (answered on main 78).</summary>
        public PacketWriter PendingResult;
        /// <summary>The gold of a battle's reward, taken with it (19/5).</summary>
        public int AwardGold;

        public bool Online { get { return Game != null && !Game.Closed; } }

        public OwnedHero FindHero(int heroId)
        {
            foreach (OwnedHero h in Heroes)
            {
                if (h.HeroId == heroId) return h;
            }
            return null;
        }

        public DepotItem FindItem(int itemId)
        {
            foreach (DepotItem i in Items)
            {
                if (i.ItemId == itemId) return i;
            }
            return null;
        }

        public DepotItem FindInstance(int instanceId)
        {
            foreach (DepotItem i in Items)
            {
                if (i.InstanceId == instanceId) return i;
            }
            return null;
        }

        /// <summary>Ladder challenges (mode 3 or 4) fought today.</summary>
        public int ChallengesToday()
        {
            int today = World.Now() / 86400;
            return History.FindAll(b => (b.Mode == 3 || b.Mode == 4) && b.Time / 86400 == today).Count;
        }

        public bool HasSkin(int skinId)
        {
            foreach (OwnedSkin s in Skins)
            {
                if (s.SkinId == skinId) return true;
            }
            return false;
        }
    }
}
