// Stand-in for the game's server: the whole in-memory state every server part reads and changes.
using System;
using System.Collections.Generic;

namespace GameServer.State
{
    public class World
    {
        /// <summary>Every handler and timer runs holding this lock.</summary>
        public static readonly object Sync = new object();
        public static World Instance;

        public readonly Config Cfg;
        public readonly Dictionary<int, Account> Accounts = new Dictionary<int, Account>();
        public readonly Dictionary<int, Player> Players = new Dictionary<int, Player>();
        public readonly HashSet<string> UnusedCodes = new HashSet<string>(Catalogue.ActivationCodes);
        public readonly List<StoreRow> Store = Catalogue.Store();
        public readonly Random Rand = new Random();
        public readonly Dictionary<int, CombatMatch> Combats = new Dictionary<int, CombatMatch>();
        public readonly List<string> Feedback = new List<string>();
        public readonly Dictionary<int, Room> Rooms = new Dictionary<int, Room>();
        public readonly Dictionary<int, Corps> Corps = new Dictionary<int, Corps>();
        public readonly Dictionary<int, Group> Groups = new Dictionary<int, Group>();
        /// <summary>The cloud store rows: key id to (item id, price in diamonds, places, places sold, winner char id, period).</summary>
        public readonly Dictionary<int, int[]> Cloud = new Dictionary<int, int[]>
        {
            { 1, new[] { 21401, 5, 10, 0, 0, 1 } },
            { 2, new[] { Catalogue.ItemGoldBox, 1, 5, 0, 0, 1 } },
        };
        /// <summary>Cloud store places bought: (key id, period, char id, count).</summary>
        public readonly List<int[]> CloudBuys = new List<int[]>();
        /// <summary>Past cloud store winners: (key id, period, winner name, places they held).</summary>
        public readonly List<object[]> CloudWinners = new List<object[]>();
        /// <summary>Corps chat by corps id: (from char id, time, text).</summary>
        public readonly Dictionary<int, List<object[]>> CorpsChat = new Dictionary<int, List<object[]>>();

        private int mNextAccount = 1000;
        private int mNextChar = 10000;
        private int mNextMail = 1;
        private int mNextId = 1;

        public World(Config cfg)
        {
            Cfg = cfg;
        }

        public static int Now()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }

        public static long NowMs()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>A fresh id for rooms, groups, corps, combats and the like.</summary>
        public int NextId()
        {
            return mNextId++;
        }

        public Account FindAccount(string name)
        {
            foreach (Account a in Accounts.Values)
            {
                if (string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase)) return a;
            }
            return null;
        }

        public Account CreateAccount(string name, string password)
        {
            Account a = new Account();
            a.Id = ++mNextAccount;
            a.Name = name;
            a.Password = password ?? string.Empty;
            a.NeedsActivation = Cfg.ActivateNewAccounts;
            a.IsNew = true;
            Accounts[a.Id] = a;
            return a;
        }

        /// <summary>A name no account holds yet, e.g. "guest1003".</summary>
        public string FreeAccountName()
        {
            string name;
            do
            {
                name = "guest" + (mNextAccount + 1 + Rand.Next(1000));
            }
            while (FindAccount(name) != null);
            return name;
        }

        public Player FindPlayer(int accountId, int serverId)
        {
            foreach (Player p in Players.Values)
            {
                if (p.AccountId == accountId && p.ServerId == serverId) return p;
            }
            return null;
        }

        public Player FindPlayerByName(string name)
        {
            foreach (Player p in Players.Values)
            {
                if (string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase)) return p;
            }
            return null;
        }

        public Player GetPlayer(int charId)
        {
            Player p;
            Players.TryGetValue(charId, out p);
            return p;
        }

        public Player CreatePlayer(Account a, int serverId, string name, int head)
        {
            Player p = new Player();
            p.CharId = ++mNextChar;
            p.AccountId = a.Id;
            p.ServerId = serverId;
            p.Name = name;
            p.Head = head;
            p.Gold = Catalogue.NewGold;
            p.Credit = Catalogue.NewCredit;
            p.CreateTime = Now();
            foreach (int heroId in Catalogue.StarterHeroes)
            {
                GiveHero(p, heroId);
                p.TalentStones[Catalogue.TalentStoneOf(heroId)] = Catalogue.StarterTalentStones;
            }
            p.Frames.AddRange(Catalogue.StarterFrames);
            p.HeadFrame = Catalogue.StarterFrames[0];
            GiveItem(p, Catalogue.ItemDoubleCard, 3);
            foreach (int gem in Catalogue.StarterGems)
            {
                p.Gems[200000 + p.NextInstance++] = gem;
            }
            p.GemPages.Add(new GemPage { Id = 1, Name = "Page 1" });
            foreach (int weapon in Catalogue.StarterWeapons)
            {
                p.Weapons[weapon] = 1;
            }
            Players[p.CharId] = p;
            SendMail(p, "System", "Welcome", "Welcome to selneRo. A gift of gold is attached.", new[] { Catalogue.GOLD, 1000 });
            return p;
        }

        public OwnedHero GiveHero(Player p, int heroId)
        {
            OwnedHero h = p.FindHero(heroId);
            if (h == null)
            {
                h = new OwnedHero { InstanceId = p.NextInstance++, HeroId = heroId };
                p.Heroes.Add(h);
            }
            if (!p.HasSkin(Catalogue.DefaultSkin(heroId)))
            {
                // A hero comes with its default skin (configs/Skins SkinType 1), which the skin pages show as owned.
                p.Skins.Add(new OwnedSkin { SkinId = Catalogue.DefaultSkin(heroId), CreateTime = Now() });
            }
            h.TryoutEnd = 0;
            h.UseType = 1;
            return h;
        }

        public DepotItem GiveItem(Player p, int itemId, int count)
        {
            DepotItem i = p.FindItem(itemId);
            if (i == null)
            {
                i = new DepotItem { InstanceId = 100000 + p.NextInstance++, ItemId = itemId };
                p.Items.Add(i);
            }
            i.Count += count;
            return i;
        }

        public Mail SendMail(Player to, string sender, string title, string text, params int[][] accessories)
        {
            Mail m = new Mail { Id = mNextMail++, Sender = sender, Title = title, Text = text, SendTime = Now() };
            m.Accessories.AddRange(accessories);
            to.Mails.Add(m);
            return m;
        }

        /// <summary>
        /// The seed: accounts test/buddy/carol with characters on server 1 (test and buddy are
        /// friends; Carol was made 30 days ago and last played 5 days ago), alice with a password and no character yet, locked who must activate.
        /// </summary>
        public void Seed()
        {
            Account test = CreateAccount("test", "");
            Account buddy = CreateAccount("buddy", "");
            Account carol = CreateAccount("carol", "");
            Account alice = CreateAccount("alice", "alice123");
            Account locked = CreateAccount("locked", "");
            foreach (Account a in Accounts.Values)
            {
                a.IsNew = false;
                a.NeedsActivation = false;
            }
            locked.NeedsActivation = true;

            Player pt = CreatePlayer(test, Catalogue.ServerOpenId, "Tester", 1);
            pt.TeachStep = Game.GameServer.MAX_TEACH_STEP;
            Player pb = CreatePlayer(buddy, Catalogue.ServerOpenId, "Buddy", 2);
            pb.TeachStep = Game.GameServer.MAX_TEACH_STEP;
            Player pc = CreatePlayer(carol, Catalogue.ServerOpenId, "Carol", 3);
            pc.TeachStep = Game.GameServer.MAX_TEACH_STEP;
            pc.CreateTime = Now() - 30 * 86400;
            pc.LeaveTime = Now() - 5 * 86400;
            pt.Friends.Add(pb.CharId);
            pb.Friends.Add(pt.CharId);
            pt.Applies.Add(pc.CharId);
            pt.Honor = 120;
            pb.Honor = 340;
            pc.Honor = 80;
        }
    }
}
