// Stand-in for the game's server: the battle sync of the combat server (moves, skills, damage, deaths, shop, end).
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    public partial class CombatServer
    {
        public const int BAG_SLOTS = 6;
        public const int ATTR_HP = 2101;            // EACTORDATA ACTOR_DATA_HP
        public const int ATTR_MAXHP = 2105;
        public const int ATTR_REVIVE_TIME = 2551;   // ACTORDATA2551, seconds to revive

        private int mNextItemInstance = 1;

        private void RegisterBattle()
        {
            // Sync whose answer has the layout of the request: sent straight back.
            Relay(13, "PvpDamageSyn");
            Relay(16, "PvpJoyStateSyn");
            Relay(53, "Pvp_RoleVisibleSyn");
            Relay(68, "PvpPickUpItem");
            Relay(69, "PvpGamePause");
            Relay(92, "PvpTargetSyn");
            Relay(93, "PvpOpMsgSyn");
            Relay(100, "PvpUseSkillSyn");
            Relay(114, "PvpMiniMapWarnPos");
            Relay(117, "PvpSynActionState");
            Relay(144, "HeroFlash");
            Relay(155, "PvpUseItemSkill");
            Relay(200, "PvnSoliderMoveTarget");
            Relay(202, "PvnCombatAddGold");
            On(50, 76, "PvpRoleMove", Move);
            On(50, 85, "Pvp_HeroAttributeSyn", Attribute);
            On(50, 9, "PvpRolePosition", Position);
            On(50, 14, "PvpRoleDie", Die);
            On(50, 45, "PvpAddHealSyn", Heal);
            On(50, 52, "UpgradeHeroSkill", UpgradeSkill);
            On(50, 58, "PvpCombatRoleBorn", Born);
            On(50, 60, "PvpAddEffectSyn", AddEffect);
            On(50, 112, "PvpRemoveBuffSyn", RemoveBuff);
            On(50, 115, "PvpSkillStartKey", SkillStartKey);
            On(50, 77, "BuyItemFromStore", (c, r) => M(c) == null ? "refused: no combat" : Game.GameServer.Instance.Buy(c, r.Int(), r.Int(), r.Int(), 77));
            On(50, 164, "PvpChatMessage", (c, r) => { CombatMatch m = M(c); if (m == null) return "refused: no combat"; int id = r.Int(); CombatMate x = MateOf(m, c); ToTeam(m, x != null ? x.TeamId : CombatMatch.PlayerTeam, 164, new PacketWriter().Int(x != null ? x.CharId : m.CharId).Int(id)); return "quick chat " + id; });
            On(50, 36, "PvpByRelive", BuyRelive);
            On(50, 82, "PvpQuitPvp", Quit);
            On(50, 201, "PvnCombatEnd", (c, r) => { CombatMatch m = M(c); int win = r.Int(); return m == null || m.State != CombatMatch.Phase.Fighting ? "refused: no battle" : EndBattle(m, win, 1, "the level ended it"); });
            On(50, 153, "HeroAttributeAllInfo", (c, r) => { CombatMatch m = M(c); return m == null ? "refused: no combat" : Answer(c, 153, new PacketWriter().Short(1).Short(0), "no extra attributes"); });
            RegisterFreeEquip();
            On(50, 86, "PvpSyncBing", (c, r) => "resync asked: the client state stands");
            On(50, 146, "PvpOpenRoleMove", (c, r) => "role moves open");
            On(50, 35, "PvpDeh", (c, r) => "progress check " + r.Int() + " type " + r.Byte());
            On(50, 25, "PvpGmCommand", GmCommand);
            On(50, 59, "CombatBuyWeapon", (c, r) => { int id = r.Int(); int n = r.Int(); return Answer(c, 59, new PacketWriter().Int(Game.GameServer.ERR_NOT_FOUND).Int(id).Int(n), "refused: weapon " + id + " is not sold"); });
            // The ban/swap picks belong to the 5v5 ban modes; this one-player battle has no ban phase.
            On(50, 137, "SelectBan", (c, r) => { int h = r.Short(); return Answer(c, 137, new PacketWriter().Int(Game.GameServer.ERR_STATE).Short(h), "refused: no ban phase"); });
            On(50, 139, "ConfirmBan", (c, r) => { int h = r.Short(); return Answer(c, 139, new PacketWriter().Int(Game.GameServer.ERR_STATE).Short(h), "refused: no ban phase"); });
            On(50, 160, "BanHeroSwap", (c, r) => { int t = r.Byte(); int ch = r.Int(); return Answer(c, 160, new PacketWriter().Int(Game.GameServer.ERR_STATE).Byte(t).Int(ch), "refused: no one to swap with"); });
            On(50, 161, "BanHeroSwapDeal", (c, r) => { int t = r.Byte(); int ch = r.Int(); return Answer(c, 161, new PacketWriter().Int(Game.GameServer.ERR_STATE).Byte(t).Int(ch), "refused: no swap asked"); });
            On(50, 163, "BanTeamHeroList", TeamHeroList);
            On(50, 147, "RefreshBan", (c, r) => Answer(c, 147, new PacketWriter().Short(0).Byte(0).Short(0).Short(0), "no ban phase: empty ban state"));
            On(50, 20, "PvpEffectSyn", (c, r) => M(c) == null ? "refused: no combat" : "effect " + r.Int() + "/" + r.Int() + " shown on the client");
        }

        private void Relay(int sub, string what)
        {
            On(50, sub, what, (c, r) =>
            {
                CombatMatch m = M(c);
                if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
                byte[] body = r.Bytes(r.Left);
                if (sub == 13 && body.Length >= 17)
                {
                    // PvpDamageSynSend: attacker short, team, type, defender short, team, type,
                    // source type, source id int, damage int at offset 13, ...
                    int defender = body[4] | body[5] << 8;
                    int damage = body[13] | body[14] << 8 | body[15] << 16 | body[16] << 24;
                    int[] hp;
                    if (m.Hp.TryGetValue(defender, out hp)) hp[0] -= damage;
                    CombatActor a = m.Actor(defender);
                    CombatActor by = m.Actor(body[0] | body[1] << 8);
                    if (a != null && by != null && a.TeamId != by.TeamId) by.Damage += damage;
                }
                // A minimap ping (x, y, the kind, a team byte the client leaves 0) is for the sender's team, marked with
                // it (PvpMiniMapWarnPosRev shows no ping of team 0); the rest is about an actor every player sees.
                if (sub == 114 && body.Length >= 10) body[9] = (byte)HeroOf(m, c).TeamId;
                if (sub == 114) ToTeam(m, HeroOf(m, c).TeamId, sub, new PacketWriter().Bytes(body));
                else ToAll(m, sub, new PacketWriter().Bytes(body));
                return sub == 114 ? "minimap ping sent to team " + HeroOf(m, c).TeamId : null;
            });
        }

        /// <summary>
        /// 50/25: a GM command of the battle (PvpGmCommandSend adds the main hero's id). "$sethp
        /// ACTOR HP" puts an actor's HP at a value (50/85 attribute 2101 to the client); at 0 the
        /// actor falls as if the hero (or, for the player's side, nobody) had struck it.
        /// </summary>
        private string GmCommand(Connection c, PacketReader r)
        {
            string text = r.Fixed(r.Short());
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            string[] args = text.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
            int id;
            int value;
            if (args.Length >= 3 && args[0] == "$sethp" && int.TryParse(args[1], out id) && int.TryParse(args[2], out value))
            {
                CombatActor a = m.Actor(id);
                int[] hp;
                if (a == null || a.Dead || !m.Hp.TryGetValue(id, out hp)) return "GM " + text + ": no living actor " + id;
                hp[0] = System.Math.Max(0, System.Math.Min(value, hp[1]));
                ToAll(m, 85, new PacketWriter().Int(id).Int(ATTR_HP).Int(hp[0]));
                if (hp[0] > 0) return "GM: actor " + id + " HP " + hp[0];
                CombatActor hero = HeroOf(m, c);
                bool byHero = a.TeamId != hero.TeamId;
                return "GM: actor " + id + " HP 0; " + Kill(m, byHero ? hero.ActorId : 0, byHero ? hero.TeamId : 0, id, 0, EDST_SKILL, 0);
            }
            return "GM command '" + text + "' not known in battle (known: $sethp ACTOR HP)";
        }

        private CombatActor HeroOf(CombatMatch m)
        {
            return m.Actors.Count > 0 ? m.Actors[0] : null;
        }

        private string Move(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            byte[] body = r.Bytes(r.Left);
            PacketReader b = new PacketReader(body);
            int actor = b.Short();
            float x = b.Short() / 100f;
            float z = b.Short() / 100f;
            b.Short(); b.Byte();
            CombatActor a = m.Actor(actor);
            if (a != null && b.Has(4))
            {
                // The position the client puts the actor at (else the point it heads for).
                x = b.Short() / 100f;
                z = b.Short() / 100f;
            }
            if (a != null)
            {
                if (!a.Seen)
                {
                    // The first place an actor is seen is its spawn point: revives put it back there.
                    a.X = x;
                    a.Z = z;
                    a.Seen = true;
                }
                a.PosX = x;
                a.PosZ = z;
            }
            ToAll(m, 76, new PacketWriter().Bytes(body));
            return a != null && m.Mates.Count > 0 && PlayerHeroes(m).Contains(a) ? "hero " + a.ActorId + " of team " + a.TeamId + " at (" + (int)x + ", " + (int)z + "), sent to " + Connected(m) + " players" : null;
        }

        private string Attribute(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int actor = r.Int();
            int attr = r.Int();
            int value = r.Int();
            if (attr == ATTR_HP || attr == ATTR_MAXHP)
            {
                int[] hp;
                if (!m.Hp.TryGetValue(actor, out hp))
                {
                    hp = new[] { value, value };
                    m.Hp[actor] = hp;
                }
                hp[attr == ATTR_HP ? 0 : 1] = value;
            }
            ToAll(m, 85, new PacketWriter().Int(actor).Int(attr).Int(value));
            return null;
        }

        private string Position(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int actor = r.Int();
            float x = r.Float();
            float z = r.Float();
            r.Float();
            int state = r.Byte();
            CombatActor a = m.Actor(actor);
            if (a != null)
            {
                a.PosX = x;
                a.PosZ = z;
            }
            ToAll(m, 9, new PacketWriter().Int(actor).Float(x).Float(0).Float(z).Byte(state));
            return null;
        }

        private string Heal(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int raiser = r.Short();
            int target = r.Short();
            int type = r.Byte();
            int value = r.Int();
            int source = r.Int();
            // The client puts the server's current value in place of its own (clamped to the
            // limit): the known HP plus the heal, or the top when the HP is not known.
            int cur = short.MaxValue;
            int[] hp;
            if (type == 1 && m.Hp.TryGetValue(target, out hp))
            {
                hp[0] = System.Math.Min(hp[0] + value, hp[1]);
                cur = System.Math.Min(hp[0], short.MaxValue);
            }
            ToAll(m, 45, new PacketWriter().Short(raiser).Short(target).Byte(type).Int(value).Int(source).Short(cur));
            return null;
        }

        private string UpgradeSkill(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int actor = r.Int();
            int skill = r.Int();
            long k = (long)actor << 32 | (uint)skill;
            // A skill starts at its basic level (the data's); each upgrade raises it by one.
            int level;
            SkillInfo info;
            if (!m.SkillLevels.TryGetValue(k, out level) && CombatData.Skills.TryGetValue(skill, out info)) level = info.BasicLevel;
            m.SkillLevels[k] = ++level;
            ToAll(m, 52, new PacketWriter().Int(actor).Int(skill).Byte(level));
            return "actor " + actor + " skill " + skill + " to level " + level;
        }

        private string Born(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            CombatActor a = new CombatActor();
            a.ActorId = r.Int();
            a.RoleId = r.Int();
            a.TeamId = r.Byte();
            a.SpawnId = r.Byte();
            a.RespawnId = r.Byte();
            a.DepotRoleId = r.Int();
            CombatActor old = m.Actor(a.ActorId);
            if (old != null) m.Actors.Remove(old);
            m.Actors.Add(a);
            ToAll(m, 58, new PacketWriter().Int(a.ActorId).Int(a.RoleId).Byte(a.TeamId).Short(a.SpawnId).Short(a.RespawnId).Int(a.DepotRoleId));
            return null;
        }

        private string AddEffect(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int attacker = r.Short();
            int defender = r.Short();
            int effect = r.Int();
            int param = r.Int();
            float x = r.Float();
            float z = r.Float();
            int skill = r.Int();
            int instance = m.NextEffect++;
            m.Effects[instance] = new[] { defender, effect, attacker, param };
            ToAll(m, 60, new PacketWriter().Int(instance).Short(attacker).Short(defender).Int(effect).Int(param).Float(x).Float(z).Int(skill).Int(0));
            return null;
        }

        private string RemoveBuff(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int unit = r.Int();
            int buff = r.Int();
            foreach (KeyValuePair<int, int[]> e in m.Effects)
            {
                if (e.Value[0] == unit && e.Value[1] == buff)
                {
                    m.Effects.Remove(e.Key);
                    ToAll(m, 112, new PacketWriter().Int(e.Key).Short(e.Value[2]).Short(unit).Int(buff).Int(e.Value[3]));
                    return null;
                }
            }
            return "effect " + buff + " on actor " + unit + " not found";
        }

        private string SkillStartKey(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int skill = r.Int();
            int target = r.Has(2) ? r.Short() : 0;
            int state = r.Has(1) ? r.Byte() : 2;
            CombatActor hero = HeroOf(m, c);
            if (state == 1)
            {
                // A hit key of the hero's attack or skill: the server resolves the effects.
                return SkillHit(m, hero, skill, target) + (m.Mates.Count > 0 ? " (sent to " + Connected(m) + " players)" : string.Empty);
            }
            // The skill's cooldown point (state 2): confirmed, the client then spends its cost and starts its cooldown.
            ToAll(m, 115, new PacketWriter().Short(hero.ActorId).Int(skill));
            return "actor " + hero.ActorId + " skill " + skill + " used";
        }

        private Dictionary<int, int[]> BagOf(CombatMatch m, int actorId)
        {
            Dictionary<int, int[]> bag;
            if (!m.Bags.TryGetValue(actorId, out bag))
            {
                bag = new Dictionary<int, int[]>();
                m.Bags[actorId] = bag;
            }
            return bag;
        }

        private string Die(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            int killer = r.Int();
            int killerTeam = r.Byte();
            r.Byte();
            int deadId = r.Int();
            int source = r.Int();
            int damageType = r.Byte();
            int skill = r.Int();
            return Kill(m, killer, killerTeam, deadId, source, damageType, skill);
        }

        /// <summary>
        /// An actor falls (its HP reached 0 on the server, or a near-field host reported it): 50/14
        /// PvpRoleDieRev with the dead role's gold and experience for the killer's side, the
        /// hero's revive timer, and the end when a base falls.
        /// </summary>
        private string Kill(CombatMatch m, int killer, int killerTeam, int deadId, int source, int damageType, int skill)
        {
            CombatActor dead = m.Actor(deadId);
            if (dead == null || dead.Dead)
            {
                return "actor " + deadId + " is already dead";
            }
            dead.Dead = true;
            // The kill's gold and experience go to the killer when it is a player's hero, else to its team's first player's hero.
            CombatActor hero = PlayerHeroes(m).Find(x => x.ActorId == killer) ?? PlayerHeroes(m).Find(x => x.TeamId == killerTeam);
            int money = 0;
            int exp = 0;
            if (dead.RoleId == ROLE_TOWER_1 || dead.RoleId == ROLE_BASE_1 || dead.RoleId == ROLE_TOWER_2 || dead.RoleId == ROLE_BASE_2)
            {
                m.BuildingsLost[dead.TeamId]++;
            }
            int[] hp;
            if (m.Hp.TryGetValue(deadId, out hp)) hp[0] = 0;
            RoleLevel deadStats = Stats(dead);
            string what = string.Empty;
            if (PlayerHeroes(m).Contains(dead))
            {
                dead.Deaths++;
                int revive = deadStats.ReviveTime > 0 ? deadStats.ReviveTime : REVIVE_SECONDS;
                what = "the hero of a player (actor " + dead.ActorId + ") fell, revive in " + revive + " s; ";
                // The revive time first (50/85 attribute 2551): the client's dead state counts it down.
                ToAll(m, 85, new PacketWriter().Int(dead.ActorId).Int(ATTR_REVIVE_TIME).Int(revive));
                long at = World.NowMs() + revive * 1000L;
                dead.ReviveAt = at;
                Scheduler.After(revive, Name, () => dead.ReviveAt == at ? Revive(m, dead) : null);
                OfferFreeEquip(m, dead, revive);
            }
            if (hero == null || dead.TeamId == hero.TeamId)
            {
                what += "role " + dead.RoleId + " of team " + dead.TeamId + " fell";
            }
            else
            {
                // The dead role's gold and experience (its level's DeadMoney, DeadExp).
                money = deadStats.DeadMoney;
                exp = deadStats.DeadExp;
                if (PlayerHeroes(m).Contains(dead)) hero.Kills++;
                else if (dead.RoleId != ROLE_TOWER_2 && dead.RoleId != ROLE_BASE_2 && dead.RoleId != ROLE_TOWER_1 && dead.RoleId != ROLE_BASE_1 && System.Array.IndexOf(NeutralRoles, dead.RoleId) < 0) hero.SoldierKills++;
                hero.Money += money;
                string up = GiveExp(m, hero, exp);
                what += "role " + dead.RoleId + " fell: " + money + " gold, " + exp + " exp to actor " + hero.ActorId + up;
            }
            ToAll(m, 14, new PacketWriter().Int(killer).Int(deadId).Int(source).Byte(damageType).Int(skill).Short(money).Short(exp).Byte(0).Short(0));
            KillNotice(m, killer, killerTeam, dead);
            if (dead.RoleId == ROLE_BASE_2)
            {
                return what + "; " + EndBattle(m, CombatMatch.PlayerTeam, 3, "enemy base destroyed");
            }
            if (dead.RoleId == ROLE_BASE_1)
            {
                return what + "; " + EndBattle(m, CombatMatch.EnemyTeam, 3, "own base destroyed");
            }
            return what;
        }

        private string Revive(CombatMatch m, CombatActor a)
        {
            if (m.State != CombatMatch.Phase.Fighting || !a.Dead || !AnyPlayer(m)) return null;
            a.Dead = false;
            int[] hp;
            if (m.Hp.TryGetValue(a.ActorId, out hp)) hp[0] = hp[1];
            a.PosX = a.X;
            a.PosZ = a.Z;
            ToAll(m, 21, new PacketWriter().Short(a.ActorId).Short((int)a.X).Short(0).Short((int)a.Z));
            return "50/21 CombatHeroRevive: actor " + a.ActorId + " back at (" + (int)a.X + ", " + (int)a.Z + ")";
        }

        private string BuyRelive(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null || m.State != CombatMatch.Phase.Fighting) return "refused: no battle";
            CombatActor hero = HeroOf(m, c);
            Player p = PlayerOf(m, c);
            if (!hero.Dead)
            {
                return "refused: hero is alive";
            }
            // One diamond a whole second still to wait (lua/BattleEnd.lua Battle_Relive_Consume of the dead state's ReliveCD,
            // the seconds cut down to whole ones: the price the revive panel shows).
            int cost = (int)System.Math.Max(1, (hero.ReviveAt - World.NowMs()) / 1000);
            if (p.Credit < cost)
            {
                c.Send(50, 107, new PacketWriter().Int(Game.GameServer.ERR_NO_MONEY));
                return "refused: " + p.Credit + " diamonds, " + cost + " needed";
            }
            p.Credit -= cost;
            Game.GameServer.SendCredit(p);
            return "bought a revive for " + cost + " diamonds; " + Revive(m, hero);
        }

        private string Quit(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            if (m.State == CombatMatch.Phase.Fighting || m.State == CombatMatch.Phase.Loading)
            {
                return EndBattle(m, CombatMatch.EnemyTeam, 4, "player quit");
            }
            Game.GameServer.Instance.EndMatch(m);
            return "left combat " + m.Id;
        }

        private string TeamHeroList(Connection c, PacketReader r)
        {
            CombatMatch m = M(c);
            if (m == null) return "refused: no combat";
            Player p = W.GetPlayer(m.CharId);
            PacketWriter w = new PacketWriter();
            w.Byte(1).Int(p.CharId).Short(p.Heroes.Count);
            foreach (OwnedHero h in p.Heroes)
            {
                w.Int(h.HeroId);
            }
            c.Send(50, 163, w);
            return p.Heroes.Count + " heroes of the team";
        }

        /// <summary>
        /// Ends the battle: 50/39 CombatEndRev and 50/62 PvpCombatResultRev when the player is
        /// still connected (else the result waits for main 78), and the reward's gold kept for the
        /// player to take (19/5).
        /// </summary>
        public string EndBattle(CombatMatch m, int winTeam, int reason, string why)
        {
            if (m.State == CombatMatch.Phase.Ended) return "already ended";
            m.State = CombatMatch.Phase.Ended;
            m.WinTeam = winTeam;
            Player p = W.GetPlayer(m.CharId);
            bool win = winTeam == CombatMatch.PlayerTeam;
            CombatActor hero = HeroOf(m) ?? new CombatActor();
            int gold = (win ? 150 : 50) + hero.Kills * 10 + hero.SoldierKills;
            int honor = win ? 10 : 2;
            int exp = win ? 100 : 40;
            int seconds = System.Math.Max(0, World.Now() - m.StartTime);
            p.AwardGold += gold;
            p.Honor += honor;
            p.BattleTimes++;
            if (win) p.Wins++;
            OwnedHero used = p.FindHero(m.HeroId);
            if (used != null) used.UseTimes++;
            p.History.Add(new BattleRecord
            {
                CombatId = m.Id, HeroId = m.HeroId, Win = win, Mode = m.CombatMod, Kills = hero.Kills, Deaths = hero.Deaths, Damage = hero.Damage,
                Money = hero.Money, Towers = m.BuildingsLost[CombatMatch.EnemyTeam], Soldiers = hero.SoldierKills, Time = m.StartTime, Seconds = seconds,
            });
            Game.GameServer.AdvanceMission(p, 1001);
            if (win) Game.GameServer.AdvanceMission(p, 1002);
            Game.GameServer.SendGold(p);
            Game.GameServer.SendProperty(p, Catalogue.HONOR, p.Honor);
            Game.GameServer.SendProperty(p, Catalogue.BATTLE_TIME, p.BattleTimes);

            SendResult(m.Combat, m, p, hero, winTeam, win, reason, exp, gold, honor, seconds);
            MatesEnd(m, winTeam, reason, exp, seconds);
            Game.GameServer.Instance.EndMatch(m);
            return "combat " + m.Id + " over (" + why + "): " + (win ? "won" : "lost") + ", +" + gold + " gold, +" + honor + " honor, " + hero.Kills + "/" + hero.Deaths;
        }

        /// <summary>
        /// A player's end of the battle: 50/39 (the winning team) and the player's own result 50/62 by its
        /// hero's numbers, or the result kept for main 78 when the player is not connected.
        /// </summary>
        private static void SendResult(Connection combat, CombatMatch m, Player p, CombatActor hero, int winTeam, bool win, int reason, int exp, int gold, int honor, int seconds)
        {
            PacketWriter w = new PacketWriter();
            w.Int(m.Id).Int(exp).Int(gold).Int(0).Int(win ? 1 : 2).Byte(reason).Short(1);
            w.Int(hero.Kills).Int(hero.Deaths).Int(honor).Int(Game.GameServer.BATTLE_POWER).Int(gold / 2).Int(0);
            w.Short(0);                                            // drops
            w.Short(1).Int(p.CharId).Int(hero.Money).Short(hero.Kills).Short(hero.Deaths).Short(0).Short(hero.SoldierKills);
            w.Byte(0).Byte(0).Int(0).Int(0).Int(0).Int(0).Int(hero.Damage).Int(seconds).Int(0);
            w.Byte(0).Int(0).Float(1f).Byte(0).Float(1f);
            w.Int(0).Int(win ? p.CharId : 0).Int(0).Int(win ? 0 : p.CharId).Int(exp).Byte(0);
            if (combat != null && !combat.Closed)
            {
                combat.Send(50, 39, new PacketWriter().Byte(winTeam));
                combat.Send(50, 62, w);
            }
            else
            {
                p.PendingResult = w;
            }
        }
    }
}
