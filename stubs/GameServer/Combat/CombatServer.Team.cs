// Stand-in for the game's server: the combat server's side of a team (or a room) that plays one combat together.
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    public partial class CombatServer
    {
        public const int MATE_INSTANCE = 1000000;

        /// <summary>50/3 of a team member the combat was not opened for: known by its own sign.</summary>
        private string MateLogin(Connection c, CombatMatch m, CombatMate mate, int back)
        {
            if (mate.Combat != null && mate.Combat != c)
            {
                mate.Combat.Tag = null;
                mate.Combat.Close();
            }
            mate.Combat = c;
            c.Tag = m;
            c.Send(50, 11, TeamInfo(m, W.GetPlayer(m.CharId), back != 0 && m.State != CombatMatch.Phase.Selecting));
            return "combat " + m.Id + ": " + W.GetPlayer(mate.CharId).Name + " logged in with the team, team info sent";
        }

        /// <summary>
        /// The depot id a mate's hero carries in the combat (50/44, 50/67, 50/109), by which each client knows its own
        /// hero: one of the mate's own, as every account numbers its heroes from 1 and a hero free this week has none.
        /// </summary>
        private static int MateInstance(CombatMate mate)
        {
            return MATE_INSTANCE + mate.CharId;
        }

        private static CombatMate MateOf(CombatMatch m, Connection c)
        {
            return m == null ? null : m.Mates.Find(x => x.Combat == c);
        }

        /// <summary>The player on the connection: a team mate, or the one the combat was opened for.</summary>
        private Player PlayerOf(CombatMatch m, Connection c)
        {
            CombatMate mate = MateOf(m, c);
            return W.GetPlayer(mate != null ? mate.CharId : m.CharId);
        }

        /// <summary>Sends to every player of the combat.</summary>
        private static void ToAll(CombatMatch m, int sub, PacketWriter w)
        {
            if (m.Combat != null) m.Combat.Send(50, sub, w);
            foreach (CombatMate x in m.Mates)
            {
                if (x.Combat != null) x.Combat.Send(50, sub, w);
            }
        }

        /// <summary>Sends to the players of one team.</summary>
        private static void ToTeam(CombatMatch m, int team, int sub, PacketWriter w)
        {
            if (m.Combat != null && team == CombatMatch.PlayerTeam) m.Combat.Send(50, sub, w);
            foreach (CombatMate x in m.Mates)
            {
                if (x.Combat != null && x.TeamId == team) x.Combat.Send(50, sub, w);
            }
        }

        /// <summary>Some player of the combat is connected.</summary>
        private static bool AnyPlayer(CombatMatch m)
        {
            return Connected(m) > 0;
        }

        /// <summary>How many players of the combat are connected.</summary>
        private static int Connected(CombatMatch m)
        {
            return (m.Combat != null ? 1 : 0) + m.Mates.FindAll(x => x.Combat != null).Count;
        }

        /// <summary>One team of CombatTeamInfoRev: its players (the one the combat was opened for first, on team 1).</summary>
        private void TeamOf(PacketWriter w, CombatMatch m, int team)
        {
            System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
            if (team == CombatMatch.PlayerTeam) ids.Add(m.CharId);
            foreach (CombatMate x in m.Mates)
            {
                if (x.TeamId == team) ids.Add(x.CharId);
            }
            w.Byte(team).Int(ids.Count > 0 ? ids[0] : 0).Byte(ids.Count);
            foreach (int id in ids)
            {
                Player p = W.GetPlayer(id);
                w.Int(p.CharId).Short(p.ServerId).Int(p.Head).Int(p.HeadFrame).Int(p.Country).Fixed(p.Name, 32).Int(p.LadderHonor);
            }
        }

        private string MateSelect(Connection c, CombatMatch m, CombatMate mate, int heroId, int pos)
        {
            Player p = W.GetPlayer(mate.CharId);
            OwnedHero h = p.FindHero(heroId);
            if (h == null && System.Array.IndexOf(Catalogue.WeekFreeHeroes, heroId) < 0) return "refused: hero " + heroId + " is not owned";
            mate.HeroId = heroId;
            mate.HeroInstance = MateInstance(mate);
            ToAll(m, 44, new PacketWriter().Int(heroId).Int(pos).Int(p.CharId).Int(mate.HeroInstance));
            return p.Name + " picks hero " + heroId;
        }

        private string MateConfirm(Connection c, CombatMatch m, CombatMate mate)
        {
            Player p = W.GetPlayer(mate.CharId);
            if (mate.HeroId == 0)
            {
                mate.HeroId = FreeHero(m, p, mate).HeroId;
                mate.HeroInstance = MateInstance(mate);
                ToAll(m, 44, new PacketWriter().Int(mate.HeroId).Int(0).Int(p.CharId).Int(mate.HeroInstance));
            }
            mate.Confirmed = true;
            c.Send(50, 73);
            ConfirmTold(m, mate.TeamId, p.CharId, mate.HeroId);
            return p.Name + " confirms hero " + mate.HeroId + StartWhenAllConfirmed(m);
        }

        /// <summary>A confirm told to the others: 50/49 (who, which hero) to the confirmer's team, 50/51 (how many of it confirmed) to the other.</summary>
        private static void ConfirmTold(CombatMatch m, int team, int charId, int heroId)
        {
            ToTeam(m, team, 49, new PacketWriter().Int(charId).Int(heroId));
            int confirmed = (team == CombatMatch.PlayerTeam && m.Confirmed ? 1 : 0) + m.Mates.FindAll(x => x.TeamId == team && x.Confirmed).Count;
            ToTeam(m, team == CombatMatch.PlayerTeam ? CombatMatch.EnemyTeam : CombatMatch.PlayerTeam, 51, new PacketWriter().Short(confirmed));
        }

        /// <summary>
        /// The heroes that the other players of a player's team hold (picked or confirmed), or only those they confirmed;
        /// self is that player, a mate, or null for the one the combat was opened for.
        /// </summary>
        private static System.Collections.Generic.List<int> MatesHeroes(CombatMatch m, CombatMate self, bool confirmedOnly)
        {
            int team = self != null ? self.TeamId : CombatMatch.PlayerTeam;
            System.Collections.Generic.List<int> ids = new System.Collections.Generic.List<int>();
            if (self != null && team == CombatMatch.PlayerTeam && (m.Confirmed || !confirmedOnly)) ids.Add(m.HeroId);
            foreach (CombatMate x in m.Mates)
            {
                if (x != self && x.TeamId == team && (x.Confirmed || !confirmedOnly)) ids.Add(x.HeroId);
            }
            return ids;
        }

        /// <summary>The first hero the player owns that no mate of his team holds (HeroSelection lets no two confirm one), else his first.</summary>
        private static OwnedHero FreeHero(CombatMatch m, Player p, CombatMate self)
        {
            System.Collections.Generic.List<int> held = MatesHeroes(m, self, false);
            return p.Heroes.Find(h => !held.Contains(h.HeroId)) ?? p.Heroes[0];
        }

        /// <summary>At the select clock's end, a pick that a mate of the player's team has confirmed is dropped.</summary>
        private static void DropMatesHero(CombatMatch m, CombatMate self)
        {
            if (!MatesHeroes(m, self, true).Contains(self != null ? self.HeroId : m.HeroId)) return;
            if (self != null) self.HeroId = 0;
            else m.HeroId = 0;
        }

        /// <summary>Once every player confirmed: the countdown, then the battle roster.</summary>
        private string StartWhenAllConfirmed(CombatMatch m)
        {
            if (!m.Confirmed || m.Mates.Exists(x => !x.Confirmed)) return ", waiting for the others";
            ToAll(m, 72, new PacketWriter().Int(SELECT_COUNTDOWN));
            Scheduler.After(SELECT_COUNTDOWN, Name, () => StartLoading(m));
            return ", battle in " + SELECT_COUNTDOWN + " s";
        }

        /// <summary>The mates' heroes in the roster, each at its team's hero spawn.</summary>
        private void AddMateHeroes(CombatMatch m, ref int id)
        {
            foreach (CombatMate x in m.Mates)
            {
                int spawn = x.TeamId == CombatMatch.PlayerTeam ? 1 : 2;
                m.Actors.Add(new CombatActor { ActorId = id++, RoleId = x.HeroId, TeamId = x.TeamId, SpawnId = spawn, RespawnId = spawn + 2, DepotRoleId = x.HeroInstance });
            }
        }

        /// <summary>A mate's hero in CombatHeroInfoRev: no equipment, skin or inscriptions, its talents.</summary>
        private void MateHeroInfo(PacketWriter w, CombatMate x)
        {
            Player p = W.GetPlayer(x.CharId);
            OwnedHero h = p.FindHero(x.HeroId);
            w.Int(x.HeroInstance).Int(x.HeroId).Int(p.CharId).Int(0);
            w.Int(0).Int(h != null ? h.WeaponId : 0).Int(0);
            w.Short(h != null ? h.Talents.Count : 0);
            if (h != null) foreach (int t in h.Talents) w.Int(t);
            w.Short(0).Short(0).Int(0).BString(string.Empty);
        }

        /// <summary>The battle starts when every player has loaded.</summary>
        private bool AllLoaded(CombatMatch m, Connection c)
        {
            CombatMate mate = MateOf(m, c);
            if (mate != null) mate.Loaded = true;
            else m.Loaded = true;
            return m.Loaded && !m.Mates.Exists(x => !x.Loaded);
        }

        /// <summary>
        /// The battle's end for the other players: each is paid as its team fared and its hero
        /// scored, and gets 50/39 and its own 50/62, or the result waits for main 78.
        /// </summary>
        private void MatesEnd(CombatMatch m, int winTeam, int reason, int exp, int seconds)
        {
            foreach (CombatMate x in m.Mates)
            {
                Player p = W.GetPlayer(x.CharId);
                bool win = x.TeamId == winTeam;
                int i = 1 + m.Mates.IndexOf(x);
                CombatActor hero = i < m.Actors.Count ? m.Actors[i] : new CombatActor();
                int gold = (win ? 150 : 50) + hero.Kills * 10 + hero.SoldierKills;
                int honor = win ? 10 : 2;
                p.AwardGold += gold;
                p.Honor += honor;
                p.BattleTimes++;
                if (win) p.Wins++;
                p.History.Add(new BattleRecord { CombatId = m.Id, HeroId = x.HeroId, Win = win, Mode = m.CombatMod, Kills = hero.Kills, Deaths = hero.Deaths, Damage = hero.Damage,
                    Money = hero.Money, Soldiers = hero.SoldierKills, Time = m.StartTime, Seconds = seconds });
                Game.GameServer.SendGold(p);
                Game.GameServer.SendProperty(p, Catalogue.HONOR, p.Honor);
                Game.GameServer.SendProperty(p, Catalogue.BATTLE_TIME, p.BattleTimes);
                SendResult(x.Combat, m, p, hero, winTeam, win, reason, exp, gold, honor, seconds);
            }
        }
    }
}
