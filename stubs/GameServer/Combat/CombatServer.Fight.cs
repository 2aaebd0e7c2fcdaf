// Stand-in for the game's server: the fight of a PVP battle (skill hits, damage, tower attacks, levels).
using System;
using System.Collections.Generic;
using GameServer.Net;
using GameServer.State;

namespace GameServer.Combat
{
    /// <summary>
    /// In a PVP battle the client computes no effect and no damage (SkillEffectInvoker.InvokeEffect
    /// and CombatStrategy.ProcessCombat stop in PVP): its hero reports each hit key of an attack or
    /// skill (50/115 with the skill and its target) and the server answers with the effects
    /// (50/60 PvpAddEffectSyn: buffs and the like, run by the client's own effect code) and the
    /// damage (50/13 PvpOnDamageSynRev), computed here with the client's numbers (CombatData) and
    /// the rules of the client's damage stages (lua/Damage.lua). The client takes the HP off,
    /// reports a death (50/14) and the server settles it. Towers, run by the server in PVP
    /// (BuildingNetController), attack the nearest enemy in range.
    /// </summary>
    public partial class CombatServer
    {
        public const int EDST_SKILL = 2;        // EDamageSourceType: a skill's (and, on the wire, an attack's) damage
        public const int AD_DAMAGE = 1;         // EDamageType
        public const int AP_DAMAGE = 2;
        public const int ATTR_LEVEL = 2004;     // EACTORDATA ACTORDATA2004, the level (Pvp_HeroAttributeSynRev)
        public const double TOWER_TICK = 0.25;  // seconds between tower checks
        public const int ROLE_TYPE_BASE = 8;    // EACTORROLETYPE ACTORROLE_BASEBASE: never takes a critical hit

        private static readonly Random s_Roll = new Random();

        /// <summary>Places the roster at its spawn points with its level-1 numbers (at the start of loading).</summary>
        private void InitFight(CombatMatch m)
        {
            CombatData.Load();
            m.Hp.Clear();
            foreach (CombatActor a in m.Actors)
            {
                a.Level = 1;
                a.Exp = 0;
                a.Target = 0;
                float[] p;
                if (CombatData.Spawns.TryGetValue(a.SpawnId, out p))
                {
                    a.PosX = p[0];
                    a.PosZ = p[1];
                }
                RoleLevel l = Stats(a);
                if (l.Hp > 0) m.Hp[a.ActorId] = new[] { l.Hp, l.Hp };
            }
        }

        private static RoleLevel Stats(CombatActor a)
        {
            RoleInfo r = CombatData.Role(a.RoleId);
            return r == null ? new RoleLevel { Level = 1, Exp = -1 } : r.At(a.Level);
        }

        private static int RoleType(CombatActor a)
        {
            RoleInfo r = CombatData.Role(a.RoleId);
            return r == null ? -1 : r.RoleType;
        }

        private static bool Alive(CombatMatch m, CombatActor a)
        {
            int[] hp;
            return a != null && !a.Dead && (!m.Hp.TryGetValue(a.ActorId, out hp) || hp[0] > 0);
        }

        private static float Distance(CombatActor a, CombatActor b)
        {
            float dx = a.PosX - b.PosX;
            float dz = a.PosZ - b.PosZ;
            return (float)Math.Sqrt(dx * dx + dz * dz);
        }

        // ---- The rules of lua/Damage.lua (CombatStrategy's damage stages) ----

        /// <summary>
        /// A defence lowered by a flat penetration and then by a penetration rate (percent), never
        /// below 0, takes defence / (100 + defence) of the raw damage away (Damage.lua mitigate).
        /// </summary>
        public static int Mitigate(int raw, int defence, int pierce, int pierceRate)
        {
            double d = (defence - pierce) * (100 - pierceRate) / 100.0;
            if (d < 0) d = 0;
            return (int)Math.Floor(raw * 100 / (100 + d));
        }

        /// <summary>CalPhyDamage: the attacker's attack damage plus the skill's, against armor.</summary>
        public static int Physical(RoleLevel attacker, RoleLevel defender, int skillDamage, int pierce, int pierceRate)
        {
            return Mitigate(attacker.Ad + skillDamage, defender.Armor, pierce, pierceRate);
        }

        /// <summary>CalSplDamage: the attacker's ability power plus the skill's, against magic resist.</summary>
        public static int Spell(RoleLevel attacker, RoleLevel defender, int skillDamage, int pierce, int pierceRate)
        {
            return Mitigate(attacker.Ap + skillDamage, defender.MagicResist, pierce, pierceRate);
        }

        /// <summary>CalTotalDamage: both parts; a critical hit adds its critical damage (ten-thousandths).</summary>
        public static int Total(int ad, int ap, bool critical, int criticalTimes)
        {
            double total = ad + ap;
            if (critical) total = total * (10000 + criticalTimes) / 10000.0;
            return (int)Math.Floor(total);
        }

        /// <summary>
        /// The damage of one damage effect (eAttrAD: DirectADInstEffectCmd, eAttrAP:
        /// DirectAPInstEffectCmd; parameters skill damage, penetration, penetration rate). Physical
        /// hits roll the attacker's critical chance out of 10000 (never on a base); the final stage
        /// adds nothing the data gives, so the total is dealt.
        /// </summary>
        public static int EffectDamage(EffectInfo e, RoleLevel attacker, RoleLevel defender, bool canCrit, int roll, out bool critical, out int damageType)
        {
            critical = false;
            if (e.Instant == "eAttrAP")
            {
                damageType = AP_DAMAGE;
                return Total(0, Spell(attacker, defender, e.Param(0), e.Param(1), e.Param(2)), false, 0);
            }
            damageType = AD_DAMAGE;
            critical = canCrit && roll <= attacker.CritChance;
            return Total(Physical(attacker, defender, e.Param(0), e.Param(1), e.Param(2)), 0, critical, attacker.CritDamage);
        }

        private static bool IsDamage(EffectInfo e)
        {
            return e.Instant == "eAttrAD" || e.Instant == "eAttrAP";
        }

        /// <summary>Deals one damage effect: 50/13 to the client, the server's HP lowered.</summary>
        private int Hit(CombatMatch m, CombatActor attacker, CombatActor defender, EffectInfo e, int skillId)
        {
            bool critical;
            int type;
            int damage = EffectDamage(e, Stats(attacker), Stats(defender), RoleType(defender) != ROLE_TYPE_BASE, s_Roll.Next(1, 10000), out critical, out type);
            if (damage <= 0 || !AnyPlayer(m)) return 0;
            int[] hp;
            if (m.Hp.TryGetValue(defender.ActorId, out hp)) hp[0] = Math.Max(0, hp[0] - damage);
            attacker.Damage += damage;
            PacketWriter w = new PacketWriter();
            w.Short(attacker.ActorId).Byte(attacker.TeamId).Byte(Math.Max(0, RoleType(attacker)));
            w.Short(defender.ActorId).Byte(defender.TeamId).Byte(Math.Max(0, RoleType(defender)));
            w.Byte(EDST_SKILL).Int(e.Id).Int(damage).Byte(critical ? 1 : 0).Byte(type).Int(skillId);
            ToAll(m, 13, w);
            if (hp != null && hp[0] == 0)
            {
                Log.Line(Name, Kill(m, attacker.ActorId, attacker.TeamId, defender.ActorId, e.Id, EDST_SKILL, skillId));
            }
            return damage;
        }

        /// <summary>Puts an effect (a buff and the like) on a target: 50/60, run by the client's effect code.</summary>
        private void Apply(CombatMatch m, CombatActor attacker, CombatActor target, EffectInfo e, int skillId)
        {
            if (!AnyPlayer(m)) return;
            if (e.Buff == "eGiddyHero")
            {
                // A stunned actor (a tower the server runs) cannot attack until the stun ends.
                long until = World.NowMs() + (long)(e.Seconds * 1000);
                long next;
                if (!m.NextAttack.TryGetValue(target.ActorId, out next) || next < until) m.NextAttack[target.ActorId] = until;
            }
            int instance = m.NextEffect++;
            m.Effects[instance] = new[] { target.ActorId, e.Id, attacker.ActorId, 0 };
            ToAll(m, 60, new PacketWriter().Int(instance).Short(attacker.ActorId).Short(target.ActorId).Int(e.Id).Int(0)
                .Float(target.PosX).Float(target.PosZ).Int(skillId).Int(0));
        }

        /// <summary>
        /// The targets of an effect: the team effects take the caster; a range skill takes the
        /// enemies (of the effect's role mask) within its range around the caster, nearest first,
        /// up to the effect's count; any other takes the skill's target.
        /// </summary>
        private List<CombatActor> Targets(CombatMatch m, CombatActor caster, SkillInfo skill, EffectInfo e, CombatActor target)
        {
            List<CombatActor> list = new List<CombatActor>();
            if (e.TeamCount > 0)
            {
                list.Add(caster);
                return list;
            }
            if (skill.TargetSelect == "RANGE_TARGET")
            {
                foreach (CombatActor a in m.Actors)
                {
                    if (a.TeamId != caster.TeamId && Alive(m, a) && CombatData.Affects(e.EnemyMask, RoleType(a)) && Distance(caster, a) <= skill.Range) list.Add(a);
                }
                list.Sort((x, y) => Distance(caster, x).CompareTo(Distance(caster, y)));
                if (e.EnemyCount > 0 && list.Count > e.EnemyCount) list.RemoveRange(e.EnemyCount, list.Count - e.EnemyCount);
                return list;
            }
            if (target != null && target.TeamId != caster.TeamId && Alive(m, target) && CombatData.Affects(e.EnemyMask, RoleType(target))) list.Add(target);
            return list;
        }

        /// <summary>The skill's level for the actor: its basic level until UpgradeHeroSkill raises it.</summary>
        private static int SkillLevel(CombatMatch m, CombatActor a, SkillInfo skill)
        {
            int level;
            if (m.SkillLevels.TryGetValue((long)a.ActorId << 32 | (uint)skill.Id, out level)) return level;
            return Math.Max(1, skill.BasicLevel);
        }

        /// <summary>Runs one hit key of a skill (or attack) of the actor on its target.</summary>
        private string SkillHit(CombatMatch m, CombatActor caster, int skillId, int targetId)
        {
            SkillInfo skill;
            if (!CombatData.Skills.TryGetValue(skillId, out skill)) return "skill " + skillId + " not in the data";
            if (!Alive(m, caster)) return "caster " + caster.ActorId + " is dead";
            int level = SkillLevel(m, caster, skill);
            int[] effects;
            if (!skill.Effects.TryGetValue(level, out effects)) return "skill " + skillId + " has no level " + level;
            CombatActor target = m.Actor(targetId);
            List<string> done = new List<string>();
            foreach (int id in effects)
            {
                EffectInfo e;
                if (!CombatData.Effects.TryGetValue(id, out e)) continue;
                foreach (CombatActor t in Targets(m, caster, skill, e, target))
                {
                    if (IsDamage(e))
                    {
                        done.Add(Hit(m, caster, t, e, skillId) + " on " + t.ActorId);
                    }
                    else
                    {
                        Apply(m, caster, t, e, skillId);
                        done.Add("effect " + e.Id + " on " + t.ActorId);
                    }
                }
            }
            return "actor " + caster.ActorId + " skill " + skillId + " lv " + level + ": " + (done.Count == 0 ? "no target" : string.Join(", ", done));
        }

        /// <summary>
        /// Experience to the killer's hero: the level rises while the total reaches the level's
        /// experience (CharactorStaticController._OnExpChanged), sent as 50/85 attribute 2004.
        /// </summary>
        private string GiveExp(CombatMatch m, CombatActor hero, int exp)
        {
            if (exp <= 0 || hero == null) return string.Empty;
            hero.Exp += exp;
            RoleInfo role = CombatData.Role(hero.RoleId);
            int before = hero.Level;
            while (role != null && role.Levels.ContainsKey(hero.Level + 1) && role.At(hero.Level).Exp > 0 && hero.Exp >= role.At(hero.Level).Exp)
            {
                hero.Level++;
                int[] hp;
                if (m.Hp.TryGetValue(hero.ActorId, out hp))
                {
                    int add = role.At(hero.Level).Hp - hp[1];
                    hp[1] += add;
                }
                ToAll(m, 85, new PacketWriter().Int(hero.ActorId).Int(ATTR_LEVEL).Int(hero.Level));
            }
            return hero.Level > before ? ", hero to level " + hero.Level : string.Empty;
        }

        /// <summary>Starts the towers' watch once the battle runs.</summary>
        private void StartTowers(CombatMatch m)
        {
            Scheduler.After(TOWER_TICK, Name, () => TowerTick(m));
        }

        /// <summary>
        /// Each living tower keeps its enemy while the enemy lives within its attack range, else
        /// takes the nearest one (told to the client by 50/92 PvpTargetSyn), and hits it with its
        /// attack skill once per attack interval (1000 / attack speed seconds).
        /// </summary>
        private string TowerTick(CombatMatch m)
        {
            if (m.State != CombatMatch.Phase.Fighting || !AnyPlayer(m)) return null;
            long now = World.NowMs();
            List<string> done = new List<string>();
            foreach (CombatActor tower in m.Actors)
            {
                RoleInfo role = CombatData.Role(tower.RoleId);
                if (role == null || role.RoleType != 3 || role.AttackSkill == 0 || !Alive(m, tower)) continue;
                CombatActor enemy = m.Actor(tower.Target);
                if (enemy == null || !Alive(m, enemy) || Distance(tower, enemy) > role.AttackRange)
                {
                    CombatActor best = null;
                    foreach (CombatActor a in m.Actors)
                    {
                        if (a.TeamId == tower.TeamId || a.TeamId > CombatMatch.EnemyTeam || !Alive(m, a) || Distance(tower, a) > role.AttackRange) continue;
                        if (best == null || Distance(tower, a) < Distance(tower, best)) best = a;
                    }
                    int id = best == null ? 0 : best.ActorId;
                    if (id != tower.Target)
                    {
                        tower.Target = id;
                        ToAll(m, 92, new PacketWriter().Int(tower.ActorId).Int(id));
                        if (!m.NextAttack.ContainsKey(tower.ActorId) || m.NextAttack[tower.ActorId] < now) m.NextAttack[tower.ActorId] = now + 500;
                    }
                    enemy = best;
                }
                long next;
                if (enemy == null || (m.NextAttack.TryGetValue(tower.ActorId, out next) && next > now)) continue;
                int speed = Math.Max(1, Stats(tower).AtkSpeed);
                m.NextAttack[tower.ActorId] = now + 1000L * 1000 / speed;
                done.Add("tower " + SkillHit(m, tower, role.AttackSkill, enemy.ActorId));
            }
            Scheduler.After(TOWER_TICK, Name, () => TowerTick(m));
            return done.Count == 0 ? null : string.Join("; ", done);
        }
    }
}
