// Stand-in for the game's server: the combat server, main command 50 (log in, hero select, load, start).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// Runs battles: the player's team 1 (with the players of his team or room, CombatMate, on
    /// their teams) against team 2's buildings and soldiers. It answers the select-hero and loading
    /// steps, relays the battle sync a client sends to every player of the combat (a client acts on
    /// its own moves, skills and damage only when the server sends them back, as in any server-run
    /// battle, and on the other players' heroes by the same packets), pays kills to the killer's
    /// hero, revives the heroes, and ends the battle when a base falls, the player gives up or
    /// quits, or the clock runs out.
    /// </summary>
    public partial class CombatServer : TcpService
    {
        public const int ERR_BAD_LOGIN = 2001;
        public const int ERR_NOT_OWNED = 2002;

        /// <summary>Seconds of the select countdown after every player confirmed.</summary>
        public const int SELECT_COUNTDOWN = 3;
        /// <summary>Seconds of the hero select (the client's SelectHeroTimeMgr runs the same clock).</summary>
        public const int SELECT_SECONDS = 60;
        public const int REVIVE_SECONDS = 8;
        public const int RECONNECT_SECONDS = 30;

        /// <summary>Role ids of the buildings and soldiers (the client's configs, as its LAN host spawns them).</summary>
        public const int ROLE_BASE_1 = 10000;
        public const int ROLE_BASE_2 = 11000;
        public const int ROLE_TOWER_1 = 14000;
        public const int ROLE_TOWER_2 = 15000;
        public const int ROLE_SOLDIER_1 = 16000;
        public const int ROLE_SOLDIER_2 = 17000;
        public static readonly int[] NeutralRoles = { 61000, 61001, 61003 };

        private readonly Config mCfg;
        public static CombatServer Instance;

        public CombatServer(Config cfg)
            : base("combat", cfg.CombatPort)
        {
            mCfg = cfg;
            Instance = this;
            On(50, 3, "LoginCombatServer", Login);
            On(50, 70, "Heart", Heart);
            On(50, 44, "PvpSelectHero", SelectHero);
            On(50, 73, "PvpConfigHeroSelect", ConfirmHero);
            On(50, 176, "PvpResetSelectHero", ResetSelect);
            On(50, 12, "SetCurCombatSkin", SetSkin);
            On(50, 55, "PvpChooseInscriptionPage", (c, r) => Answer(c, 55, new PacketWriter().Int(0), "inscription page chosen"));
            On(50, 65, "SetHeroWeapon", (c, r) => Answer(c, 65, new PacketWriter().Int(0), "weapon " + r.Int() + " set"));
            On(50, 166, "PvpPreBattleTeamList", PreBattleTeamList);
            On(50, 167, "PvpPreBattlePrepare", (c, r) => { CombatMatch m = M(c); return m == null ? "refused: no combat" : Answer(c, 167, new PacketWriter().Int(m.CharId), "ready"); });
            On(50, 171, "ReqCombatCheckStart", CheckStart);
            On(50, 27, "PvpLoadProgress", LoadProgress);
            On(50, 32, "CombatInit", CombatInit);
            RegisterBattle();
            RegisterShop();
        }

        protected CombatMatch M(Connection c)
        {
            return c.Tag as CombatMatch;
        }

        private static string Answer(Connection c, int sub, PacketWriter w, string done)
        {
            c.Send(50, sub, w);
            return done;
        }

        protected override void Closed(Connection c)
        {
            CombatMatch m = M(c);
            if (MateOf(m, c) != null) MateOf(m, c).Combat = null;
            if (m == null || m.Combat != c)
            {
                return;
            }
            m.Combat = null;
            if (m.State == CombatMatch.Phase.Ended)
            {
                Game.GameServer.Instance.EndMatch(m);
            }
            else if (m.State == CombatMatch.Phase.Fighting || m.State == CombatMatch.Phase.Loading)
            {
                // The player may come back (the game login tells the client to reconnect); if
                // not, the battle is lost and the result waits for main 78.
                Scheduler.After(RECONNECT_SECONDS, Name, () =>
                {
                    if (m.Combat != null || m.State == CombatMatch.Phase.Ended) return null;
                    return EndBattle(m, CombatMatch.EnemyTeam, 4, "player left and did not come back");
                });
                Log.Line(Name, "combat " + m.Id + ": player gone, " + RECONNECT_SECONDS + " s to come back");
            }
            else
            {
                Game.GameServer.Instance.EndMatch(m);
                Log.Line(Name, "combat " + m.Id + " dropped before the battle");
            }
        }

        private string Login(Connection c, PacketReader r)
        {
            int sign = r.Int();
            int combatId = r.Int();
            r.Byte();
            r.Byte();
            int back = r.Byte();
            CombatMatch m;
            if (W.Combats.TryGetValue(combatId, out m) && m.State != CombatMatch.Phase.Ended && m.Mates.Exists(x => x.Sign == sign)) return MateLogin(c, m, m.Mates.Find(x => x.Sign == sign), back);
            if (!W.Combats.TryGetValue(combatId, out m) || m.Sign != sign || m.State == CombatMatch.Phase.Ended)
            {
                c.Send(50, 107, new PacketWriter().Int(ERR_BAD_LOGIN));
                return "refused: bad combat " + combatId + " or sign " + sign;
            }
            Player p = W.GetPlayer(m.CharId);
            if (m.Combat != null && m.Combat != c)
            {
                m.Combat.Tag = null;
                m.Combat.Close();
            }
            m.Combat = c;
            c.Tag = m;
            if (m.State == CombatMatch.Phase.Selecting && !m.Pve) Scheduler.After(SELECT_SECONDS, Name, () => SelectTimeUp(m));
            c.Send(50, 11, TeamInfo(m, p, back != 0 && m.State != CombatMatch.Phase.Selecting));
            if (back != 0 && m.State == CombatMatch.Phase.Fighting)
            {
                // Back into a running battle: the roster again, marked as a reconnect.
                c.Send(50, 109, RoleInit(m, true));
                return "combat " + m.Id + ": " + p.Name + " back in the battle";
            }
            return "combat " + m.Id + ": " + p.Name + " logged in, team info sent";
        }

        /// <summary>50/11 CombatTeamInfoRev: team 1 holds the player (its main member runs the AI), team 2 listed only when a player is on it.</summary>
        private PacketWriter TeamInfo(CombatMatch m, Player p, bool reconnect)
        {
            // A team is listed with its players: the client looks for a listed team's heroes (the score board's names).
            bool enemies = m.Mates.Exists(x => x.TeamId == CombatMatch.EnemyTeam);
            PacketWriter w = new PacketWriter();
            w.Int(m.Id).Int(m.MapId).Byte(enemies ? 2 : 1);
            TeamOf(w, m, CombatMatch.PlayerTeam);
            if (enemies) TeamOf(w, m, CombatMatch.EnemyTeam);
            w.Int(p.CharId);
            w.Short(0);
            w.Byte(reconnect ? 1 : 0);
            return w;
        }

        private string Heart(Connection c, PacketReader r)
        {
            int delay = r.Short();
            // HeartRev is main 1/1; the client reads it as the combat heart when it comes on the combat socket.
            c.Send(1, 1, new PacketWriter().Long(World.NowMs()));
            return null;
        }

        private string SelectHero(Connection c, PacketReader r)
        {
            int heroId = r.Int();
            int pos = r.Int();
            int charId = r.Int();
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Selecting) return "refused: not selecting";
            if (MateOf(m, c) != null) return MateSelect(c, m, MateOf(m, c), heroId, pos);
            Player p = W.GetPlayer(m.CharId);
            OwnedHero h = p.FindHero(heroId);
            bool free = System.Array.IndexOf(Catalogue.WeekFreeHeroes, heroId) >= 0;
            if (h == null && !free)
            {
                return "refused: hero " + heroId + " is not owned";
            }
            m.HeroId = heroId;
            m.HeroInstance = h != null ? h.InstanceId : 0;
            ToAll(m, 44, new PacketWriter().Int(heroId).Int(pos).Int(p.CharId).Int(m.HeroInstance));
            return p.Name + " picks hero " + heroId + (h == null ? " (free this week)" : string.Empty);
        }

        /// <summary>50/12: the skin the player's hero wears in the battle (HeroInfo), one he owns.</summary>
        private string SetSkin(Connection c, PacketReader r)
        {
            int skin = r.Int();
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            Player p = PlayerOf(m, c);
            if (!p.HasSkin(skin)) return Answer(c, 12, new PacketWriter().Int(ERR_NOT_OWNED), "refused: skin " + skin + " is not owned");
            p.CurrentSkin = skin;
            return Answer(c, 12, new PacketWriter().Int(0), p.Name + " wears skin " + skin);
        }

        private string ConfirmHero(Connection c, PacketReader r)
        {
            int giveUp = r.Int();
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Selecting) return "refused: not selecting";
            if (MateOf(m, c) != null && giveUp == 0) return MateConfirm(c, m, MateOf(m, c));
            Player p = W.GetPlayer(m.CharId);
            if (giveUp != 0)
            {
                m.State = CombatMatch.Phase.Ended;
                Game.GameServer.Instance.EndMatch(m);
                return p.Name + " gave up the hero select: combat " + m.Id + " dropped";
            }
            if (m.HeroId == 0)
            {
                // Nothing picked: the first owned hero that no mate holds is taken.
                OwnedHero h = FreeHero(m, p, null);
                m.HeroId = h.HeroId;
                m.HeroInstance = h.InstanceId;
                ToAll(m, 44, new PacketWriter().Int(m.HeroId).Int(0).Int(p.CharId).Int(m.HeroInstance));
            }
            m.Confirmed = true;
            c.Send(50, 73);
            ConfirmTold(m, CombatMatch.PlayerTeam, p.CharId, m.HeroId);
            return p.Name + " confirms hero " + m.HeroId + StartWhenAllConfirmed(m);
        }

        /// <summary>
        /// The select clock's end (in PVP the client leaves it to the server): each player not yet confirmed confirms
        /// as by 50/73, with his pick or else his first hero, neither one a mate's (HeroSelection's rule), and the battle loads.
        /// </summary>
        private string SelectTimeUp(CombatMatch m)
        {
            if (m.State != CombatMatch.Phase.Selecting) return null;
            List<Connection> open = new List<Connection>();
            if (!m.Confirmed && m.Combat != null) open.Add(m.Combat);
            foreach (CombatMate x in m.Mates) if (!x.Confirmed && x.Combat != null) open.Add(x.Combat);
            string done = "hero select time up";
            foreach (Connection c in open)
            {
                DropMatesHero(m, MateOf(m, c));
                done += "; " + ConfirmHero(c, new PacketReader(new byte[4]));
            }
            return done;
        }

        private string ResetSelect(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Selecting) return "refused: not selecting";
            Player p = W.GetPlayer(m.CharId);
            m.HeroId = 0;
            m.HeroInstance = 0;
            m.Confirmed = false;
            PacketWriter w = new PacketWriter();
            w.Short(1).Short(CombatMatch.PlayerTeam).Short(1).Int(p.CharId).Short(0).Byte(0).Short(0);
            w.Byte(0).Short(1).Int(p.CharId).Short(30);
            c.Send(50, 176, w);
            return "hero select reset";
        }

        private string PreBattleTeamList(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            Player p = W.GetPlayer(m.CharId);
            PacketWriter w = new PacketWriter();
            w.Byte(m.CombatMod).Byte(30).Short(1);
            w.Byte(CombatMatch.PlayerTeam).Short(1).Int(p.CharId).Short(0).Int(p.Power).Int(m.HeroId).Byte(m.Confirmed ? 1 : 0);
            c.Send(50, 166, w);
            return "team list";
        }

        private string StartLoading(CombatMatch m)
        {
            if (m.State != CombatMatch.Phase.Selecting || m.Combat == null)
            {
                return null;
            }
            Player p = W.GetPlayer(m.CharId);
            m.State = CombatMatch.Phase.Loading;
            m.Actors.Clear();
            int id = 1;
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = m.HeroId, TeamId = CombatMatch.PlayerTeam, SpawnId = 1, RespawnId = 3, DepotRoleId = m.HeroInstance });
            AddMateHeroes(m, ref id);
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_SOLDIER_1, TeamId = CombatMatch.PlayerTeam, SpawnId = 29, RespawnId = 29 });
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_SOLDIER_2, TeamId = CombatMatch.EnemyTeam, SpawnId = 30, RespawnId = 30 });
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_BASE_1, TeamId = CombatMatch.PlayerTeam, SpawnId = 9, RespawnId = 9 });
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_BASE_2, TeamId = CombatMatch.EnemyTeam, SpawnId = 10, RespawnId = 10 });
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_TOWER_1, TeamId = CombatMatch.PlayerTeam, SpawnId = 13, RespawnId = 13 });
            m.Actors.Add(new CombatActor { ActorId = id++, RoleId = ROLE_TOWER_2, TeamId = CombatMatch.EnemyTeam, SpawnId = 14, RespawnId = 14 });
            int spawn = 25;
            foreach (int role in NeutralRoles)
            {
                m.Actors.Add(new CombatActor { ActorId = id++, RoleId = role, TeamId = 3, SpawnId = spawn, RespawnId = spawn });
                spawn += spawn == 26 ? 2 : 1;
            }
            InitFight(m);
            ToAll(m, 67, HeroInfo(m, p));
            ToAll(m, 109, RoleInit(m, false));
            return "combat " + m.Id + ": roster of " + m.Actors.Count + " actors sent, loading";
        }

        /// <summary>50/67 CombatHeroInfoRev: the player's hero with its skin and talents.</summary>
        private PacketWriter HeroInfo(CombatMatch m, Player p)
        {
            OwnedHero h = p.FindHero(m.HeroId);
            int skin = 0;
            foreach (OwnedSkin s in p.Skins)
            {
                if (Catalogue.SkinHero(s.SkinId) == m.HeroId && s.SkinId == p.CurrentSkin) skin = s.SkinId;
            }
            PacketWriter w = new PacketWriter();
            w.Byte(1 + m.Mates.Count);
            w.Int(m.HeroInstance).Int(m.HeroId).Int(p.CharId);
            w.Int(0);                                   // equipment count
            w.Int(skin).Int(h != null ? h.WeaponId : 0).Int(0);
            List<int> talents = h != null ? h.Talents : new List<int>();
            w.Short(talents.Count);
            foreach (int t in talents)
            {
                w.Int(t);
            }
            w.Short(0).Short(0);                        // inscription page, inscriptions
            w.Int(0).BString(string.Empty);             // effect, corps name
            foreach (CombatMate x in m.Mates) MateHeroInfo(w, x);
            return w;
        }

        /// <summary>50/109 PvpRoleInitRev: every actor to spawn.</summary>
        private PacketWriter RoleInit(CombatMatch m, bool reconnect)
        {
            PacketWriter w = new PacketWriter();
            w.Int(m.Actors.Count);
            foreach (CombatActor a in m.Actors)
            {
                w.Int(a.ActorId).Int(a.RoleId).Byte(a.TeamId).Short(a.SpawnId).Short(a.RespawnId).Int(a.DepotRoleId);
            }
            w.Byte(reconnect ? 1 : 0);
            return w;
        }

        private string LoadProgress(Connection c, PacketReader r)
        {
            int team = r.Byte();
            int progress = r.Byte();
            int charId = r.Int();
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            ToAll(m, 27, new PacketWriter().Byte(team).Byte(progress).Int(charId));
            return progress == 100 ? "loaded 100%" : null;
        }

        /// <summary>
        /// 50/171: the client has loaded the battle (it sends this after its 100% progress). The
        /// one player is everybody, so the battle starts (50/6 with the clock); once running, the
        /// check is answered as it is.
        /// </summary>
        private string CheckStart(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            if (m.State == CombatMatch.Phase.Loading) return AllLoaded(m, c) ? CombatInit(c, r) : "loaded, waiting for the others";
            return Answer(c, 171, null, "combat running");
        }

        private string CombatInit(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Loading) return "refused: not loading";
            m.State = CombatMatch.Phase.Fighting;
            m.StartTime = World.Now();
            int ms = mCfg.BattleSeconds * 1000;
            ToAll(m, 32, null);
            // The client counts the time left of a 7200-second budget down (PvpCombatStartetRev; elapsed = 7200 - left).
            ToAll(m, 6, new PacketWriter().Int(7200 * 1000).Long(World.NowMs() + ms));
            int combatId = m.Id;
            StartTowers(m);
            StartGold(m);
            Scheduler.After(mCfg.BattleSeconds, c.ToString(), () =>
            {
                if (m.State != CombatMatch.Phase.Fighting) return null;
                // At the bell the side that lost fewer buildings wins; even goes to the defenders.
                int win = m.BuildingsLost[CombatMatch.PlayerTeam] < m.BuildingsLost[CombatMatch.EnemyTeam] ? CombatMatch.PlayerTeam : CombatMatch.EnemyTeam;
                return EndBattle(m, win, 5, "time is up");    // BattleEndReason.BattleEnd_OutTime
            });
            return "combat " + combatId + " started, " + mCfg.BattleSeconds + " s on the clock";
        }
    }
}
