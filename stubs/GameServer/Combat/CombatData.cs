// Stand-in for the game's server: the battle numbers, read from the client's own data files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace GameServer.Combat
{
    /// <summary>One level of a role (configs/HeroLevel/HeroLevel_*.xml).</summary>
    public class RoleLevel
    {
        public int Level;
        /// <summary>Experience that finishes this level (-1: the role does not level).</summary>
        public int Exp;
        public int Hp;
        public int Ad;
        public int Ap;
        public int Armor;
        public int MagicResist;
        /// <summary>Attacks per 1000 seconds (1000 is one a second).</summary>
        public int AtkSpeed;
        /// <summary>Critical chance and critical damage, ten-thousandths.</summary>
        public int CritChance;
        public int CritDamage;
        public int DeadExp;
        public int DeadMoney;
        public int ReviveTime;
    }

    /// <summary>A role (configs/Heros.xml) with its levels.</summary>
    public class RoleInfo
    {
        public int RoleId;
        public int RoleType;
        public int AttackSkill;
        public float AttackRange;
        public readonly SortedDictionary<int, RoleLevel> Levels = new SortedDictionary<int, RoleLevel>();

        /// <summary>The numbers at the level, or at the nearest level below it.</summary>
        public RoleLevel At(int level)
        {
            RoleLevel found = null;
            foreach (KeyValuePair<int, RoleLevel> l in Levels)
            {
                if (found == null || l.Key <= level) found = l.Value;
            }
            return found ?? new RoleLevel { Level = 1, Exp = -1 };
        }
    }

    /// <summary>A skill (configs/SkillData/*.asset): how it picks targets and its effects per level.</summary>
    public class SkillInfo
    {
        public int Id;
        public int BasicLevel;
        public int MaxLevel;
        public string TargetSelect;
        public float Range;
        public int EnemyMask;
        public readonly Dictionary<int, int[]> Effects = new Dictionary<int, int[]>();
    }

    /// <summary>A skill effect (configs/SkillEffectDataObject.asset).</summary>
    public class EffectInfo
    {
        public int Id;
        public string Instant;
        public string Buff;
        public int[] Params = new int[0];
        public int EnemyMask;
        public int EnemyCount;
        public int TeamCount;
        public float Seconds;

        public int Param(int i)
        {
            return i < Params.Length ? Params[i] : 0;
        }
    }

    /// <summary>
    /// The client's battle data the combat server computes with: roles and their levels, skills,
    /// skill effects and the spawn points of the battle level. Read once from the client's
    /// Assets/Resources (found from the working directory or the server's own folder upwards).
    /// </summary>
    public static class CombatData
    {
        /// <summary>The level the one-lane battle map (map 1) loads.</summary>
        public const string PVP_LEVEL = "3v3new_caodi";

        public static readonly Dictionary<int, RoleInfo> Roles = new Dictionary<int, RoleInfo>();
        public static readonly Dictionary<int, SkillInfo> Skills = new Dictionary<int, SkillInfo>();
        public static readonly Dictionary<int, EffectInfo> Effects = new Dictionary<int, EffectInfo>();
        /// <summary>Spawn point id to (x, z).</summary>
        public static readonly Dictionary<int, float[]> Spawns = new Dictionary<int, float[]>();
        public static string Root;

        private static bool s_Loaded;

        public static void Load()
        {
            if (s_Loaded) return;
            s_Loaded = true;
            Root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory);
            if (Root == null)
            {
                Log.Line("combat", "battle data not found (no Assets/Resources above the working directory): damage is not computed");
                return;
            }
            string configs = Path.Combine(Root, "configs");
            foreach (XElement r in XDocument.Load(Path.Combine(configs, "Heros.xml")).Root.Elements("RECORD"))
            {
                RoleInfo role = new RoleInfo
                {
                    RoleId = I(r, "ID"), RoleType = I(r, "RoleType"), AttackSkill = I(r, "AttackSkillID"), AttackRange = F(r, "AttackRange"),
                };
                Roles[role.RoleId] = role;
            }
            foreach (string file in Directory.GetFiles(Path.Combine(configs, "HeroLevel"), "HeroLevel_*.xml"))
            {
                foreach (XElement r in XDocument.Load(file).Root.Elements("RECORD"))
                {
                    RoleInfo role;
                    if (!Roles.TryGetValue(I(r, "HeroID"), out role)) continue;
                    RoleLevel l = new RoleLevel
                    {
                        Level = I(r, "Level"), Exp = I(r, "EXP"), Hp = I(r, "HPLimit"), Ad = I(r, "AD"), Ap = I(r, "AP"), Armor = I(r, "Armor"),
                        MagicResist = I(r, "SpellBlock"), AtkSpeed = I(r, "AtkSpeed"), CritChance = I(r, "CriPro"), CritDamage = I(r, "CriDmg"),
                        DeadExp = I(r, "DeadExp"), DeadMoney = I(r, "DeadMoney"), ReviveTime = I(r, "ReviveTime"),
                    };
                    role.Levels[l.Level] = l;
                }
            }
            foreach (string file in Directory.GetFiles(Path.Combine(configs, "SkillData"), "*.asset"))
            {
                foreach (XElement s in XDocument.Load(file).Descendants("SkillModel"))
                {
                    SkillInfo skill = new SkillInfo
                    {
                        Id = I(s, "ID"), BasicLevel = I(s, "BasicLevel"), MaxLevel = I(s, "MaxLevel"),
                        TargetSelect = (string)s.Attribute("TargetSelectType") ?? string.Empty, Range = F(s, "RangeParam1"), EnemyMask = I(s, "EnemyTagetMask"),
                    };
                    foreach (XElement l in s.Descendants("SkillLevel"))
                    {
                        skill.Effects[I(l, "Level")] = Ints((string)l.Attribute("SkillEffects"));
                    }
                    Skills[skill.Id] = skill;
                }
            }
            foreach (XElement e in XDocument.Load(Path.Combine(configs, "SkillEffectDataObject.asset")).Descendants("SkillEffectData"))
            {
                EffectInfo effect = new EffectInfo
                {
                    Id = I(e, "ID"), Instant = (string)e.Attribute("InstantType"), Buff = (string)e.Attribute("BuffType"), Params = Ints((string)e.Attribute("Params")),
                    EnemyMask = I(e, "EnemyTargetMask"), EnemyCount = I(e, "EnemyTargetCount"), TeamCount = I(e, "TeamTargetCount"), Seconds = F(e, "ConsistTime"),
                };
                Effects[effect.Id] = effect;
            }
            string map = Path.Combine(Root, "maps", PVP_LEVEL + ".prefab");
            if (File.Exists(map))
            {
                foreach (XElement g in XDocument.Load(map).Root.Elements("GameObject"))
                {
                    int id;
                    XElement t = g.Element("Transform");
                    if ((string)g.Attribute("tag") != "Respawn" || t == null || !int.TryParse((string)g.Attribute("name"), out id)) continue;
                    string[] p = ((string)t.Attribute("localPosition") ?? "0,0,0").Split(',');
                    Spawns[id] = new[] { Fl(p[0]), Fl(p[2]) };
                }
            }
            Log.Line("combat", "battle data from " + Root + ": " + Roles.Count + " roles, " + Skills.Count + " skills, " + Effects.Count + " effects, " + Spawns.Count + " spawn points");
        }

        private static string FindRoot(string from)
        {
            for (DirectoryInfo d = new DirectoryInfo(from); d != null; d = d.Parent)
            {
                string r = Path.Combine(d.FullName, "Assets", "Resources");
                if (File.Exists(Path.Combine(r, "configs", "Heros.xml"))) return r;
            }
            return null;
        }

        public static RoleInfo Role(int roleId)
        {
            RoleInfo r;
            return Roles.TryGetValue(roleId, out r) ? r : null;
        }

        /// <summary>The role type may be hit by a mask whose bit (role type + 1) is set (UseHeroSkillHelper.CheckAffectRoleType).</summary>
        public static bool Affects(int mask, int roleType)
        {
            return (mask & (1 << (roleType + 1))) != 0;
        }

        private static int I(XElement e, string name)
        {
            int v;
            return int.TryParse((string)e.Attribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        private static float F(XElement e, string name)
        {
            string s = (string)e.Attribute(name);
            return s == null ? 0f : Fl(s);
        }

        private static float Fl(string s)
        {
            float v;
            return float.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0f;
        }

        private static int[] Ints(string s)
        {
            if (string.IsNullOrEmpty(s)) return new int[0];
            List<int> list = new List<int>();
            foreach (string part in s.Split(';'))
            {
                int v;
                if (int.TryParse(part.Trim(), out v)) list.Add(v);
            }
            return list.ToArray();
        }
    }
}
