// Stand-in for the game's server: the game server, main command 1 (login, character, player data).
using System;
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Game
{
    /// <summary>
    /// The game (hall) server. Each request is answered from the world's state with the Rev
    /// struct the client reads for it; the other files of this class hold the rest of the hall's requests.
    /// </summary>
    public partial class GameServer : TcpService
    {
        /// <summary>A sign the server does not know (e.g. given before a restart): LoginGameServerRev logs out on 1000.</summary>
        public const int ERR_BAD_SIGN = 1000;
        public const int ERR_NAME_TAKEN = 1008;
        public const int ERR_BAD_NAME = 1009;
        public const int ERR_BAD_CODE = 1010;
        public const int ERR_NO_MONEY = 1011;
        public const int ERR_NOT_FOUND = 1012;
        public const int ERR_LIMIT = 1013;
        public const int ERR_OWNED = 1014;
        public const int ERR_UNPAID = 1015;
        public const int ERR_NOT_ACTIVE = 1016;
        public const int ERR_STATE = 1017;

        /// <summary>PublicNotifyUpdateRev types: 1 no update (the client checks _type != 1), 2 forced.</summary>
        public const int UPDATE_NONE = 1;
        public const int UPDATE_FORCE = 2;

        public const int MAX_TEACH_STEP = 1000;

        private readonly Config mCfg;
        public static GameServer Instance;

        public GameServer(Config cfg)
            : base("game", cfg.GamePort)
        {
            mCfg = cfg;
            Instance = this;
            On(1, 1, "Heart", Heart);
            On(1, 2, "LoginGameServer", Login);
            On(1, 3, "CreatChar", CreateChar);
            On(1, 4, "GetCharInfo", CharInfo);
            On(1, 7, "UserHeroInfo", HeroInfo);
            On(1, 11, "UserSkinInfo", SkinInfo);
            On(1, 54, "RequestAllUserDepotInfos", DepotInfos);
            On(1, 52, "InitStoreItemBuyCount", StoreBuyCounts);
            On(1, 115, "PublicGameActive", Activate);
            On(1, 126, "ReqNormalVersion", NormalVersion);
            On(1, 15, "ExplorerVersion", (c, r) => { r.Short(); return "noted"; });
            On(1, 109, "NotifyClientHangupState", (c, r) => "hang-up state " + r.Byte());
            On(1, 121, "CombatServerPingList", (c, r) => "ping of combat server " + r.Short() + ": " + r.Short() + " ms");
            RegisterHall();
        }

        protected GameSession S(Connection c)
        {
            return c.Tag as GameSession;
        }

        /// <summary>The logged-in player of the socket, or null (the handler then refuses).</summary>
        protected Player P(Connection c)
        {
            GameSession s = S(c);
            return s == null || s.Outdated ? null : s.Player;
        }

        protected override void Closed(Connection c)
        {
            GameSession s = S(c);
            if (s != null && s.Player != null && s.Player.Game == c)
            {
                s.Player.Game = null;
                s.Player.LeaveTime = World.Now();
                PlayerLeft(s.Player);
            }
        }

        /// <summary>1/5 UpdateCharInfoRev: one property (UserData.USERDATETYPE) changed.</summary>
        public static void SendProperty(Player p, int type, int value)
        {
            if (p.Online)
            {
                p.Game.Send(1, 5, new PacketWriter().Int(type).Int(value));
            }
        }

        public static void SendGold(Player p)
        {
            SendProperty(p, Catalogue.GOLD, p.Gold);
        }

        public static void SendCredit(Player p)
        {
            SendProperty(p, Catalogue.CREDIT, p.Credit);
        }

        /// <summary>1/55 NotifyErrorRev: the client shows the error text of the id.</summary>
        public static void SendError(Connection c, int error)
        {
            c.Send(1, 55, new PacketWriter().Int(error));
        }

        private string Heart(Connection c, PacketReader r)
        {
            c.Send(1, 1, new PacketWriter().Long(World.NowMs()));
            return "server time sent";
        }

        private string Login(Connection c, PacketReader r)
        {
            int accountId = r.Int();
            string sign = r.Fixed(8);
            int back = r.Byte();
            r.Byte();
            string version = r.BString();
            r.BString();
            int loginFlags = r.Byte();

            Account a;
            W.Accounts.TryGetValue(accountId, out a);
            int result = 0;
            if (a == null || a.Sign == string.Empty || a.Sign != sign)
            {
                result = ERR_BAD_SIGN;
            }
            PacketWriter w = new PacketWriter();
            GameSession s = null;
            Player p = null;
            if (result == 0)
            {
                s = new GameSession { Account = a, Version = version, Outdated = mCfg.IsOutdated(version) };
                p = W.FindPlayer(a.Id, a.SelectedServer);
                if (p != null && p.Online && p.Game != c)
                {
                    // Logged in again elsewhere: the old socket is told it was put off line.
                    Connection old = p.Game;
                    old.Tag = null;
                    old.Send(1, 13);
                    old.Close();
                }
                s.Player = p;
                if (p != null)
                {
                    p.Game = c;
                }
                c.Tag = s;
            }
            w.Int(result).Int(0).Byte(0).Byte(p != null && p.CombatId != 0 ? 1 : 0);
            w.Int(0).Short(0).Byte(0).Byte(0).BString(string.Empty);
            c.Send(1, 2, w);
            if (result != 0)
            {
                return "refused: unknown sign for account " + accountId + ", log in again";
            }
            c.Send(1, 73, new PacketWriter().Int(World.Now()));
            PacketWriter up = new PacketWriter();
            up.Byte(s.Outdated ? UPDATE_FORCE : UPDATE_NONE);
            up.BString(s.Outdated ? mCfg.UpdateUrl : string.Empty);
            up.Int(0).BString(string.Empty).BString(string.Empty).BString(string.Empty);
            c.Send(1, 116, up);
            if (s.Outdated)
            {
                return "account " + a.Name + " logged in with outdated client " + version + ": forced update (needs " + mCfg.MinVersion + ")";
            }
            c.Send(1, 114, new PacketWriter().Byte(a.NeedsActivation ? 1 : 0));
            if (p != null)
            {
                // The client never asks for its gem (inscription) pages; they come with the login.
                c.Send(1, 37, PageList(p));
                PlayerEntered(p);
            }
            return "account " + a.Name + (back != 0 ? " (back)" : string.Empty) + (p != null ? ", character " + p.Name + " (" + p.CharId + ")" : ", no character yet")
                + (a.NeedsActivation ? ", activation needed" : string.Empty) + ((loginFlags & 1) != 0 ? ", reconnect" : string.Empty);
        }

        private string Activate(Connection c, PacketReader r)
        {
            string code = r.BString().Trim();
            GameSession s = S(c);
            if (s == null)
            {
                return "ignored: not logged in";
            }
            int result;
            string done;
            if (!s.Account.NeedsActivation)
            {
                result = 0;
                done = "account " + s.Account.Name + " is already active";
            }
            else if (W.UnusedCodes.Remove(code.ToUpperInvariant()))
            {
                s.Account.NeedsActivation = false;
                result = 0;
                done = "account " + s.Account.Name + " activated with " + code;
            }
            else
            {
                result = ERR_BAD_CODE;
                done = "refused: code '" + code + "' is wrong or used";
            }
            c.Send(1, 115, new PacketWriter().Int(result));
            return done;
        }

        private string NormalVersion(Connection c, PacketReader r)
        {
            c.Send(1, 126, new PacketWriter().BString(mCfg.UpdateUrl).Byte(30).Int(0));
            return "version url and frame limit 30";
        }

        private string CharInfo(Connection c, PacketReader r)
        {
            GameSession s = S(c);
            if (s == null || s.Outdated)
            {
                return "refused: " + (s == null ? "not logged in" : "client must update");
            }
            if (s.Player == null)
            {
                c.Send(1, 4, new PacketWriter().Int(5));
                return "no character: create one";
            }
            c.Send(1, 4, CharInfoOf(s.Player));
            c.Send(1, 67, new PacketWriter().Int(s.Player.Power).Int(0));
            return "character " + s.Player.Name + " gold " + s.Player.Gold + " diamonds " + s.Player.Credit;
        }

        /// <summary>1/4 UserDataCharInfoRev, field by field as the client reads it.</summary>
        private PacketWriter CharInfoOf(Player p)
        {
            int doubleCards = 0;
            DepotItem dc = p.FindItem(Catalogue.ItemDoubleCard);
            if (dc != null) doubleCards = dc.Count;
            PacketWriter w = new PacketWriter();
            w.Int(0);
            w.Int(p.CharId).Short(p.ServerId).Fixed(p.Name, 64);
            w.Int(doubleCards).Int(p.Head).Int(p.Gold).Int(p.Credit).Int(p.GodMoney);
            w.Byte(0).Byte(0).Byte(0).Byte(0);                      // ladder promotion: active, total, wins, result
            w.Int(p.LadderHonor).Int(p.LadderTotal).Int(p.LadderWins);
            w.Int(p.CreateTime).Int(p.Country).Int(p.CreditValue);
            w.Byte(0).Byte(0).Byte(0);                              // king skin 301/410/425 states
            w.Byte(0);                                              // mode state
            w.Int(0).Int(p.LuckyStone);                             // money AS, lucky stone
            w.Byte(0).Byte(0);                                      // prepare battle open, country changes
            w.Short(0);                                             // area id
            w.Int(p.TotalCharge).Int(p.Honor);
            w.Byte(p.FirstLogin ? 1 : 0).Int(p.HeadFrame);
            w.Short(p.ChargeBought.Count);
            foreach (var kv in p.ChargeBought)
            {
                w.Int(kv.Key).Int(kv.Value);
            }
            w.Int(0).Int(p.CombatAwardEnd);                         // power / combat award month card end
            w.Int(p.BattleTimes);
            w.Short(p.TeachStep).Byte(p.JumpTeach ? 1 : 0);
            w.Int(p.CorpsId).Int(p.ApplyCorpsId).Int(0);
            w.Byte(0);                                              // function flag
            w.Int(0);                                               // expend friend time
            w.Int(0).Int(0).Int(0);                                 // 5v5 ladder honor, total, wins
            w.Byte(0).Byte(0).Byte(0).Byte(0);                      // 5v5 promotion
            w.Byte(0);                                              // one year award
            w.Int(0).Int(0);                                        // server / config time zone
            w.Byte(0);                                              // function flag 2
            w.Short(0).Short(0);                                    // polish counts
            w.Int(p.HeroChip).Int(p.SkinChip).Int(0).Int(0);        // hero, skin, weapon, talent chips
            w.Int(p.TaskScore).Int(0).Int(0).Int(0).Int(0);         // task score, sign-up, commission, employer, week score
            w.Byte(p.WeekAwardTaken).Int(p.GemStone).Int(0).Byte(0).Byte(0); // week award, gem stone, cloud buys, 5v5 played, video hall off
            return w;
        }

        private string CreateChar(Connection c, PacketReader r)
        {
            string name = r.Fixed(32).Trim();
            int head = r.Int();
            r.Byte();
            r.BString();
            int language = r.Byte();
            int country = r.Int();
            GameSession s = S(c);
            if (s == null || s.Outdated)
            {
                return "refused: " + (s == null ? "not logged in" : "client must update");
            }
            int result = 0;
            if (s.Player != null)
            {
                result = ERR_STATE;
            }
            else if (name.Length == 0 || name.Length > 16)
            {
                result = ERR_BAD_NAME;
            }
            else if (W.FindPlayerByName(name) != null)
            {
                result = ERR_NAME_TAKEN;
            }
            c.Send(1, 3, new PacketWriter().Int(result));
            if (result != 0)
            {
                return "refused: " + (result == ERR_STATE ? "already has a character" : result == ERR_BAD_NAME ? "bad name" : "name " + name + " is taken");
            }
            Player p = W.CreatePlayer(s.Account, s.Account.SelectedServer, name, head);
            p.Language = language;
            p.Country = country;
            p.Game = c;
            s.Player = p;
            c.Send(1, 4, CharInfoOf(p));
            c.Send(1, 67, new PacketWriter().Int(p.Power).Int(0));
            // The client asked for its bag and bought counts before it had a character.
            DepotInfos(c, r);
            StoreBuyCounts(c, r);
            c.Send(1, 37, PageList(p));
            PlayerEntered(p);
            return "character " + name + " (" + p.CharId + ") created, char info, bag and bought counts sent";
        }

        private string HeroInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            c.Send(1, 7, HeroListOf(p));
            return p.Heroes.Count + " heroes";
        }

        private PacketWriter HeroListOf(Player p)
        {
            PacketWriter w = new PacketWriter();
            w.Int(p.Heroes.Count);
            foreach (OwnedHero h in p.Heroes)
            {
                WriteHero(w, h);
            }
            return w;
        }

        /// <summary>One hero as UserHeroInfoRev (and UpdateUserHeroRev) read it.</summary>
        public static void WriteHero(PacketWriter w, OwnedHero h)
        {
            w.Int(h.InstanceId).Int(h.HeroId).Int(h.StoreLevel).Int(h.UseTimes);
            w.Short(h.Talents.Count);
            foreach (int t in h.Talents)
            {
                w.Int(t);
            }
            w.Short(0).Int(h.TryoutEnd).Short(h.UseType).Int(h.TryoutEnd).Short(0);
        }

        private string SkinInfo(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            PacketWriter w = new PacketWriter();
            w.Short(p.Skins.Count);
            foreach (OwnedSkin s in p.Skins)
            {
                w.Int(s.SkinId).Int(s.ValidTime).Int(s.CreateTime);
            }
            c.Send(1, 11, w);
            return p.Skins.Count + " skins";
        }

        private string DepotInfos(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            foreach (DepotItem i in p.Items)
            {
                SendDepotItem(p, i, 1);
            }
            return p.Items.Count + " depot items";
        }

        /// <summary>1/42 UpdatePlayerDepotRev for one item of the character's own bag (type 1 add, 2 update, 3 delete).</summary>
        public static void SendDepotItem(Player p, DepotItem i, int type)
        {
            if (!p.Online) return;
            PacketWriter w = new PacketWriter();
            w.Int(type).Int(i.InstanceId).Int(i.ItemId).Int(i.Count).Int(0).Int(3).Int(0).Int(i.Level).Int(i.Exp).Byte(0);
            p.Game.Send(1, 42, w);
        }

        private string StoreBuyCounts(Connection c, PacketReader r)
        {
            Player p = P(c);
            if (p == null) return "refused: no character";
            // only rows with a purchase limit (MaxBuy) are counted by the client
            List<KeyValuePair<int, int>> limited = new List<KeyValuePair<int, int>>(p.StoreBought).FindAll(kv => W.Store.Exists(s => s.Id == kv.Key && s.MaxBuy > 0));
            PacketWriter w = new PacketWriter();
            w.Int(limited.Count);
            foreach (var kv in limited)
            {
                w.Int(kv.Key).Int(kv.Value);
            }
            c.Send(1, 52, w);
            return limited.Count + " bought counts";
        }
    }
}
