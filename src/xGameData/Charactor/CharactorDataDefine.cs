/*
 * Defines the vocabulary every actor shares: role kinds, AI drivers, action and damage kinds, hero
 * classes, and the numeric ids of the values an actor carries. Most enums pair a few canonical
 * members with many aliases that share their numbers, so different spellings compile to the same
 * value. Because of that, ToString or Enum.GetName on such a value may give any one of its names,
 * and a switch can hold only one case per number. The smaller enums take their members from
 * EACTORDATA by cast, so they keep one numbering. Every EACTORDATA id below 3000 appears once in
 * the full static array.
 */
using System;

namespace xGameData.Charactor
{
    /// <summary>
    /// Definitions shared by every actor: role, AI and action types, and the ids of the values an
    /// actor carries (EACTORDATA ids double as keys of its dynamic data group).
    /// </summary>
    public class CharactorDataDefine
    {
        /// <summary>
        /// Role of an actor. Values 0..13 are the kinds the creator factory builds (one creator each)
        /// and the kinds the team statistics count; the other names are spellings of these.
        /// </summary>
        public enum EACTORROLETYPE
        {
            /// <summary>
            /// NONE sits at -1, outside 0..13, so a bounds test of value &gt;= 0 &amp;&amp; value
            /// &lt; COUNT rejects it. It is not the enum's default: default(EACTORROLETYPE), and
            /// any field never assigned, is 0, which is ACTORROLE_HERO.
            /// </summary>
            NONE = -1,
            /// <summary>
            /// ACT_NONE and Eactor_Null are the same constant as NONE, so comparing any two of them
            /// gives true. A switch may list only one of the three as a case label, since C#
            /// rejects duplicate constant case labels.
            /// </summary>
            ACT_NONE = NONE,
            Eactor_Null = NONE,

            /// <summary>
            /// The fourteen kinds run without gaps from 0 to 13, so a role value can index a table
            /// of COUNT entries directly; ACTORROLE_TOWER (3), for example, is the fourth entry.
            /// </summary>
            ACTORROLE_HERO = 0, //hero
            ACTORROLE_SOLDIER = 1, //lane soldier
            ACTORROLE_CREEP = 2, //elite soldier
            ACTORROLE_TOWER = 3, //tower
            ACTORROLE_HEROTOWER = 4, //hero tower
            ACTORROLE_EMBLEM = 5, //emblem building
            ACTORROLE_CRYSTAL = 6, //crystal
            ACTORROLE_STATUE = 7, //statue
            ACTORROLE_BASEBASE = 8, //base
            ACTORROLE_CHEST = 9, //chest
            ACTORROLE_NPC = 10, //neutral NPC / monster
            ACTORROLE_REDBUFF = 11, //buff monster
            ACTORROLE_EYE = 12, //ward / trap
            /// <summary>
            /// COUNT below is the literal 14, not derived from Role_Normal, so adding a fifteenth
            /// kind leaves COUNT and MAX unchanged unless both are edited by hand.
            /// </summary>
            Role_Normal = 13, //other

            /// <summary>
            /// Every name from here to ECT_DEFAULT is an alias of one of the fourteen kinds. It
            /// adds no kind and does not change COUNT, and casting it to int gives the number of
            /// the kind it names; for example, (int)HERO is 0.
            /// </summary>
            Role_Hero = ACTORROLE_HERO,
            HERO = ACTORROLE_HERO,
            Hero = ACTORROLE_HERO,
            eHero = ACTORROLE_HERO,
            ACTORROLETYPE_HERO = ACTORROLE_HERO,
            ACTOR_ROLE_TYPE_HERO = ACTORROLE_HERO,
            AT_HERO = ACTORROLE_HERO,
            EACTORROLETYPE_HERO = ACTORROLE_HERO,
            EACTOR_HERO = ACTORROLE_HERO,
            EAGENT_HERO = ACTORROLE_HERO,
            EART_HERO = ACTORROLE_HERO,
            EAT_HERO = ACTORROLE_HERO,
            EAT_Hero = ACTORROLE_HERO,
            EAT_HEROGROUP = ACTORROLE_HERO,
            ECRT_HERO = ACTORROLE_HERO,
            ECT_HERO = ACTORROLE_HERO,
            E_ACTOR_TYPE_HERO = ACTORROLE_HERO,
            Eactor_Type_Hero = ACTORROLE_HERO,
            HEROACTOR = ACTORROLE_HERO,
            HERO_CHARACTOR = ACTORROLE_HERO,
            HERO_MY = ACTORROLE_HERO,
            HERO_ROLE = ACTORROLE_HERO,
            ROLETYPE_HERO = ACTORROLE_HERO,
            ROLE_HERO = ACTORROLE_HERO,
            MAIN_HERO = ACTORROLE_HERO,
            PARACHUTE_HERO = ACTORROLE_HERO,
            EACTORROLETYPE_COMMANDER = ACTORROLE_HERO,
            EACTORROLETYPE_FRIENDLY_CHAMPION = ACTORROLE_HERO,
            EACTORROLETYPE_HOSTILE_CHAMPION = ACTORROLE_HERO,
            PLAYER_CONTROLLED_HERO = ACTORROLE_HERO,
            ROBOT_CONTROLLED_HERO = ACTORROLE_HERO,
            /// <summary>
            /// The player names equal 0, just like ROBOT_CONTROLLED_HERO and
            /// EACTORROLETYPE_HOSTILE_CHAMPION above, so the role alone cannot separate these
            /// heroes. EACTORAITYPE has distinct values for EACTORAITYPE_NPC (0) and
            /// EACTORAITYPE_PLAYER (1).
            /// </summary>
            PLAYER = ACTORROLE_HERO,
            EACTORROLETYPE_PLAYER = ACTORROLE_HERO,
            ACTORROLETYPE_Player = ACTORROLE_HERO,
            Actor_player = ACTORROLE_HERO,
            TYPE_PLAYER = ACTORROLE_HERO,
            EROLE_PLAYER = ACTORROLE_HERO,
            EART_HUMAN_PLAYER = ACTORROLE_HERO,
            MainPlayer = ACTORROLE_HERO,
            MajorPlayer = ACTORROLE_HERO,
            Pc = ACTORROLE_HERO,
            RT_LocalPlayer = ACTORROLE_HERO,
            MAIN = ACTORROLE_HERO,
            EACTORRT_MAIN = ACTORROLE_HERO,
            CHARACTORROLETYPE_PERSONNEL = ACTORROLE_HERO,
            COMBAT_ROLE = ACTORROLE_HERO,
            ACTOR = ACTORROLE_HERO,
            Role_Solider = ACTORROLE_SOLDIER,
            SOLDIER = ACTORROLE_SOLDIER,
            Soldier = ACTORROLE_SOLDIER,
            eSoldier = ACTORROLE_SOLDIER,
            AT_SOLDIER = ACTORROLE_SOLDIER,
            EACTORROLETYPE_SOLDIER = ACTORROLE_SOLDIER,
            EACTORROLE_SOLDIER = ACTORROLE_SOLDIER,
            EACTOR_ROLETYPE_SOLDIER = ACTORROLE_SOLDIER,
            EART_SOLDIER = ACTORROLE_SOLDIER,
            /// <summary>
            /// EART_SOLDIER_WITH_DISTANCE_ATTACK and EART_SOLDIER_WITH_NEAR_ATTACK both equal 1, so
            /// a role test cannot tell them apart. EATKDMGTYPE holds CLOSEATTACK and RANGEATTACK as
            /// separate values.
            /// </summary>
            EART_SOLDIER_WITH_DISTANCE_ATTACK = ACTORROLE_SOLDIER,
            EART_SOLDIER_WITH_NEAR_ATTACK = ACTORROLE_SOLDIER,
            EAT_SOLDIER = ACTORROLE_SOLDIER,
            EROLE_SOLDIER = ACTORROLE_SOLDIER,
            Eactor_Type_Soldier = ACTORROLE_SOLDIER,
            ROLE_SOLDIER = ACTORROLE_SOLDIER,
            MINION_SOLDIER = ACTORROLE_SOLDIER,
            DumbSoldier = ACTORROLE_SOLDIER,
            /// <summary>
            /// TANK here is role 1 and is unrelated to KeyType.Tank further down, which is also 1
            /// but belongs to a different enum. Comparing the two needs a cast and matches by
            /// number only.
            /// </summary>
            INFANTRY = ACTORROLE_SOLDIER,
            ARCHER = ACTORROLE_SOLDIER,
            TANK = ACTORROLE_SOLDIER,
            ATTACKER = ACTORROLE_SOLDIER,
            MOB = ACTORROLE_SOLDIER,
            Mob = ACTORROLE_SOLDIER,
            /// <summary>
            /// LEVEL1 maps to ACTORROLE_SOLDIER (1) and LEVEL2 below maps to ACTORROLE_CREEP (2);
            /// in both, the digit matches the number of the kind.
            /// </summary>
            LEVEL1 = ACTORROLE_SOLDIER,
            SUMMON_SOLIDER = ACTORROLE_SOLDIER,
            CALLSOLDIER_CHARACTOR = ACTORROLE_SOLDIER,
            eSlaveSoldier = ACTORROLE_SOLDIER,
            PET_CHARACTOR = ACTORROLE_SOLDIER,
            FOLLOWER = ACTORROLE_SOLDIER,
            ACT_FORCEUNIT = ACTORROLE_SOLDIER,
            /// <summary>
            /// ELITE_MINION_SOLDIER and LEVEL2 are the only aliases of ACTORROLE_CREEP, so a check
            /// written with either of them is a check for 2.
            /// </summary>
            ELITE_MINION_SOLDIER = ACTORROLE_CREEP,
            LEVEL2 = ACTORROLE_CREEP,
            Role_Tower = ACTORROLE_TOWER,
            TOWER = ACTORROLE_TOWER,
            Tower = ACTORROLE_TOWER,
            TOWERS = ACTORROLE_TOWER,
            Actor_tower = ACTORROLE_TOWER,
            AT_DEFEND_TOWER = ACTORROLE_TOWER,
            EACTORROLETYPE_TOWER = ACTORROLE_TOWER,
            EACTORROLETYPE_SCENETOWER = ACTORROLE_TOWER,
            EAT_TOWER = ACTORROLE_TOWER,
            ECT_TOWER = ACTORROLE_TOWER,
            MAPROLE_TOWER = ACTORROLE_TOWER,
            ROLE_TOWER = ACTORROLE_TOWER,
            ROLE_MAGICTOWER = ACTORROLE_TOWER,
            /// <summary>
            /// The building spellings all equal the tower kind (3), not emblem (5) or base (8), so
            /// a test written with BUILDING matches every tower as well.
            /// </summary>
            BUILDING = ACTORROLE_TOWER,
            Building = ACTORROLE_TOWER,
            BUILD = ACTORROLE_TOWER,
            AT_BUILD = ACTORROLE_TOWER,
            ACTORROLETYPE_Building = ACTORROLE_TOWER,
            EACTORROLETYPE_BUILDING = ACTORROLE_TOWER,
            EROLE_BUILDING = ACTORROLE_TOWER,
            ET_BUILDING = ACTORROLE_TOWER,
            DUISHOU_BUILDING = ACTORROLE_TOWER,
            EACTORROLETYPE_CONSTRUCTURE = ACTORROLE_TOWER,
            ECT_MONSTER_LIFE_TOWER = ACTORROLE_TOWER,
            /// <summary>
            /// ECT_HERO_TOWER is the only alias of ACTORROLE_HEROTOWER (4), while
            /// ECT_MONSTER_LIFE_TOWER just above and ECT_TOWER equal 3. Names ending in TOWER
            /// therefore do not all share one value.
            /// </summary>
            ECT_HERO_TOWER = ACTORROLE_HEROTOWER,
            WALL = ACTORROLE_EMBLEM,
            EACTORROLETYPE_WALL = ACTORROLE_EMBLEM,
            EACTORROLETYPE_SIEGECAREER = ACTORROLE_EMBLEM,
            ECT_MONSTER_GOLDMINE = ACTORROLE_EMBLEM,
            CHARACTOR_CRYSTAL = ACTORROLE_CRYSTAL,
            AT_CRYSTAL = ACTORROLE_CRYSTAL,
            STATUE = ACTORROLE_STATUE,
            HEAD = ACTORROLE_STATUE,
            /// <summary>
            /// Eight spellings equal ACTORROLE_BASEBASE (8), EACTORROLETYPE_HOST among them.
            /// </summary>
            BASE = ACTORROLE_BASEBASE,
            BASE_CAMP = ACTORROLE_BASEBASE,
            CAMP = ACTORROLE_BASEBASE,
            HOMEBASE = ACTORROLE_BASEBASE,
            COMBAT_BASE = ACTORROLE_BASEBASE,
            EACTORROLETYPE_BASE = ACTORROLE_BASEBASE,
            ECT_BASE = ACTORROLE_BASEBASE,
            EACTORROLETYPE_HOST = ACTORROLE_BASEBASE,
            /// <summary>
            /// EAT_SPAWNPOINT, OBSTACLE, DECORATION and both PARACHUTE names equal ACTORROLE_CHEST
            /// (9), while PARACHUTE_HERO above equals 0, so the parachute spellings land on
            /// different kinds.
            /// </summary>
            EAT_PROP = ACTORROLE_CHEST,
            BOX = ACTORROLE_CHEST,
            DECORATION = ACTORROLE_CHEST,
            OBSTACLE = ACTORROLE_CHEST,
            ET_RESOURCE = ACTORROLE_CHEST,
            POI = ACTORROLE_CHEST,
            MYSTERY = ACTORROLE_CHEST,
            EAT_SPAWNPOINT = ACTORROLE_CHEST,
            PARACHUTE = ACTORROLE_CHEST,
            PARACHUTE_EMOJI = ACTORROLE_CHEST,
            ACTOR_STONE = ACTORROLE_CHEST,
            CART = ACTORROLE_CHEST,
            ROLE_TROLLEY = ACTORROLE_CHEST,
            /// <summary>
            /// All these names equal ACTORROLE_NPC (10). eMirageHero and ACT_HERODUMMY are among
            /// them, so a test for role 0 does not match them even though their names contain Hero.
            /// </summary>
            Role_Monster = ACTORROLE_NPC,
            MONSTER = ACTORROLE_NPC,
            eMonster = ACTORROLE_NPC,
            EACTORROLETYPE_MONSTER = ACTORROLE_NPC,
            EAT_MONSTER = ACTORROLE_NPC,
            EAT_Monster = ACTORROLE_NPC,
            ROLETYPE_MONSTER = ACTORROLE_NPC,
            ROLE_MONSTER = ACTORROLE_NPC,
            ACTOR_MONSTER = ACTORROLE_NPC,
            Actor_monster = ACTORROLE_NPC,
            ACTORROLE_MONSTER_LOCAL = ACTORROLE_NPC,
            EACTOR_ROLE_NORMAL_MONSTER = ACTORROLE_NPC,
            EAGENT_Range_MONSTER = ACTORROLE_NPC,
            NEW_PLAYER_MONSTER = ACTORROLE_NPC,
            ROLE_STORM_MONSTER = ACTORROLE_NPC,
            EACTORROLETYPE_AI_NEUTRAL = ACTORROLE_NPC,
            NPC = ACTORROLE_NPC,
            NPC_CHARACTOR = ACTORROLE_NPC,
            EACTORROLETYPE_NPC = ACTORROLE_NPC,
            EACTOR_NPC = ACTORROLE_NPC,
            EACT_NPC_1 = ACTORROLE_NPC,
            Eactor_Type_Npc = ACTORROLE_NPC,
            NRT_GUARD = ACTORROLE_NPC,
            OBJECTOR_ENEMY = ACTORROLE_NPC,
            AI = ACTORROLE_NPC,
            AI_BUILDER = ACTORROLE_NPC,
            HunPo = ACTORROLE_NPC,
            ACT_HERODUMMY = ACTORROLE_NPC,
            EACTORROLETYPE_DUMMY = ACTORROLE_NPC,
            ACTOR_ROLE_TYPE_DOLL = ACTORROLE_NPC,
            eMirageHero = ACTORROLE_NPC,
            /// <summary>
            /// The boss spellings equal ACTORROLE_REDBUFF (11), not ACTORROLE_NPC (10), so a test
            /// for 10 misses them. EACTOR_ROLETYPE_SOLDIER_BOSS is also 11, not the soldier value
            /// 1.
            /// </summary>
            BOSS = ACTORROLE_REDBUFF,
            BOSS_ROLE = ACTORROLE_REDBUFF,
            ACTORROLE_BOSS = ACTORROLE_REDBUFF,
            EACTORROLETYPE_BOSS = ACTORROLE_REDBUFF,
            EACTOR_ROLE_BOSS = ACTORROLE_REDBUFF,
            TYPE_BOSS = ACTORROLE_REDBUFF,
            EACTOR_ROLETYPE_SOLDIER_BOSS = ACTORROLE_REDBUFF,
            IMPORTANTMONSTER = ACTORROLE_REDBUFF,
            LORD = ACTORROLE_REDBUFF,
            Lord = ACTORROLE_REDBUFF,
            Actor_king = ACTORROLE_REDBUFF,
            /// <summary>
            /// TRAP, ROLE_TOTEM, AREA, EACTORROLETYPE_EFFECT and EACTORROLETYPE_BULLET all equal
            /// ACTORROLE_EYE (12), so a bullet shares its role value with a ward.
            /// </summary>
            TRAP = ACTORROLE_EYE,
            ROLE_TRAP = ACTORROLE_EYE,
            ROLE_TOTEM = ACTORROLE_EYE,
            PYLON_EYE = ACTORROLE_EYE,
            VIEW = ACTORROLE_EYE,
            AREA = ACTORROLE_EYE,
            EACTORROLETYPE_EFFECT = ACTORROLE_EYE,
            EACTORROLETYPE_BULLET = ACTORROLE_EYE,
            /// <summary>
            /// NORMAL, COMMON_ACTOR and ECT_DEFAULT equal Role_Normal (13), the last kind. None of
            /// them is 0, so none is the enum's default.
            /// </summary>
            NORMAL = Role_Normal,
            COMMON_ACTOR = Role_Normal,
            ECT_DEFAULT = Role_Normal,

            /// <summary>
            /// COUNT (14) and MAX are one past the last kind, so they are bounds, not roles. A loop
            /// from 0 to COUNT - 1 visits each kind once, and a value equal to COUNT fails the test
            /// value &lt; COUNT.
            /// </summary>
            COUNT = 14,
            MAX = COUNT,
        }

        /// <summary>
        /// Who drives an actor: NPC logic (the default), the local player, or a fixed kind of AI.
        /// </summary>
        public enum EACTORAITYPE
        {
            /// <summary>
            /// EACTORAITYPE_NPC is 0, the value that default(EACTORAITYPE) and any unset field
            /// hold, so an actor whose driver is never assigned reads as this one.
            /// </summary>
            EACTORAITYPE_NPC = 0,
            EACTORAITYPE_PLAYER = 1,
            /// <summary>
            /// Values 2 to 8 are single kinds with no alias; every spelling below maps to 0 or 1.
            /// </summary>
            AIID_STATIC = 2,
            ROLE_AI_SHILBER = 3,
            AI_BULLT = 4,
            EACTORAITYPE_NORMAL_HELPER = 5,
            MONSTER_SPARRING = 6,
            CONTROLLEDRAGFLOWER = 7,
            ECT_HERO_IN_TAVERN = 8,

            /// <summary>
            /// Nine spellings equal EACTORAITYPE_NPC, among them CHARACTORAITYPE_ROBOT and
            /// ACTOR_TRUSTEESHIP_ON. An actor given either of those cannot be told apart from one
            /// given EACTORAITYPE_NPC.
            /// </summary>
            CLIENTAI = EACTORAITYPE_NPC,
            AUTO = EACTORAITYPE_NPC,
            EAIT_AUTO = EACTORAITYPE_NPC,
            AI_1 = EACTORAITYPE_NPC,
            ACTORAITYPE_AI2 = EACTORAITYPE_NPC,
            EACTORAIT_DYNAMIC = EACTORAITYPE_NPC,
            AUTONOMICADISPESE = EACTORAITYPE_NPC,
            CHARACTORAITYPE_ROBOT = EACTORAITYPE_NPC,
            ACTOR_TRUSTEESHIP_ON = EACTORAITYPE_NPC,
            /// <summary>
            /// ACTORAI_PLAYER_CONTROL, ACTORAITYPE_HERO and RemoteHero all equal
            /// EACTORAITYPE_PLAYER (1), so by this enum alone RemoteHero is indistinguishable from
            /// the player driver.
            /// </summary>
            ACTORAI_PLAYER_CONTROL = EACTORAITYPE_PLAYER,
            ACTORAITYPE_HERO = EACTORAITYPE_PLAYER,
            RemoteHero = EACTORAITYPE_PLAYER,
        }

        /// <summary>
        /// Ids of the values in an actor's dynamic data group (and of its static data). 30xx are
        /// the state flags read and written through SetState/GetState.
        /// </summary>
        public enum EACTORDATA
        {
            /// <summary>
            /// Ids group by hundreds, following the trailing comments: 20xx is level and
            /// experience, 21xx HP, 22xx MP, 23xx XP, and 24xx to 26xx combat values. Numbers
            /// between them, such as 2102 or 2104, have no member, so casting them gives an unnamed
            /// value.
            /// </summary>
            ACTORDATA2004 = 2004, //level
            ACTORDATA2005 = 2005, //experience
            /// <summary>
            /// Current HP (2101) and max HP (2105) are the ids the smaller enums below reuse most.
            /// EACTORDYNAMIC_DATA_ID, ACTORDYNAMICDATA and ECONDITIONTYPE cast both ids, and
            /// CHARACTOR_EXT_ATTR casts only 2101.
            /// </summary>
            ACTORDATA2101 = 2101, //current HP
            ACTORDATA2103 = 2103, //HP regen
            ACTORDATA2105 = 2105, //max HP
            ACTORDATA2201 = 2201, //current MP
            ACTORDATA2203 = 2203, //MP regen
            ACTORDATA2205 = 2205, //max MP
            ACTORDATA2208 = 2208, //skill switch count
            ACTORDATA2301 = 2301, //current XP
            ACTORDATA2303 = 2303, //max XP
            ACTORDATA2306 = 2306, //XP regen
            ACTORDATA2401 = 2401, //attack damage
            ACTORDATA2411 = 2411, //ability power
            ACTORDATA2421 = 2421, //armor
            ACTORDATA2431 = 2431, //magic resist
            ACTORDATA2441 = 2441, //attack speed
            ACTORDATA2445 = 2445, //base attack speed
            ACTORDATA2451 = 2451, //move speed
            /// <summary>
            /// Life steal (2461) and spell vamp (2471) are in EACTORDATA_ARRAY but not in
            /// EACTORDATA_ARRAY_PVP_SOLDIER. A PVP soldier's group is therefore built without them,
            /// as it is without 2481 and 2491.
            /// </summary>
            ACTORDATA2461 = 2461, //life steal
            ACTORDATA2471 = 2471, //spell vamp
            ACTORDATA2481 = 2481, //cooldown reduction
            ACTORDATA2491 = 2491, //toughness
            ACTORDATA2501 = 2501, //critical rate
            ACTORDATA2511 = 2511, //critical damage
            ACTORDATA2521 = 2521, //armor penetration
            ACTORDATA2524 = 2524, //armor penetration ratio
            ACTORDATA2531 = 2531, //magic penetration
            ACTORDATA2534 = 2534, //magic penetration ratio
            ACTORDATA2541 = 2541, //battle gold
            ACTORDATA2551 = 2551, //revive time
            ACTORDATA2554 = 2554, //revive time ratio
            ACTORDATA2571 = 2571, //total damage added
            ACTORDATA2572 = 2572, //total damage ratio
            /// <summary>
            /// The unit is 1/10000, so 7500 is a 75 percent chance and the starting 10000 is a
            /// certain hit.
            /// </summary>
            ACTORDATA2581 = 2581, //hit chance (1/10000)
            ACTORDATA2591 = 2591, //shield
            ACTORDATA2621 = 2621, //spell critical rate
            ACTORDATA2631 = 2631, //spell critical damage
            /// <summary>
            /// 2714 to 2716 carry no trailing comment. By the aliases below, 2714 is
            /// ACTOR_DATA_HEALRATIO and 2716 is ACTOR_DATA_FINALHEALRATIO, while 2715 has no other
            /// name.
            /// </summary>
            ACTORDATA2714 = 2714,
            ACTORDATA2715 = 2715,
            ACTORDATA2716 = 2716,
            /// <summary>
            /// 2990 to 2999 have no comment or alias. They are in the full group array and left out
            /// of the PVP soldier array.
            /// </summary>
            ACTORDATA2990 = 2990,
            ACTORDATA2991 = 2991,
            ACTORDATA2992 = 2992,
            ACTORDATA2993 = 2993,
            ACTORDATA2994 = 2994,
            ACTORDATA2995 = 2995,
            ACTORDATA2996 = 2996,
            ACTORDATA2997 = 2997,
            ACTORDATA2998 = 2998,
            ACTORDATA2999 = 2999,

            /// <summary>
            /// From here every name aliases an id above, so HP, INT_HP and ACTOR_DATA_HP all give
            /// 2101 and are one key, not three.
            /// </summary>
            ACTORDATA_LEVEL = ACTORDATA2004,
            ACTOR_DATA_LEVEL = ACTORDATA2004,
            ACTOR_DATA_IXPCOUNT = ACTORDATA2005,
            HP = ACTORDATA2101,
            INT_HP = ACTORDATA2101,
            ACTOR_DATA_HP = ACTORDATA2101,
            ACTOR_DATA_IHP = ACTORDATA2101,
            CTRD_HP = ACTORDATA2101,
            EDT_CurBlood = ACTORDATA2101,
            EA_BASE_HPREGEN = ACTORDATA2103,
            MAX_HP = ACTORDATA2105,
            INT_MAXHP = ACTORDATA2105,
            ACTOR_DATA_MAXHP = ACTORDATA2105,
            ACTOR_DATA_IMAXHP = ACTORDATA2105,
            CTRD_HP_LIMIT = ACTORDATA2105,
            EA_MAX_HP = ACTORDATA2105,
            EACTOR_HP_MAX = ACTORDATA2105,
            EDT_MaxBlood = ACTORDATA2105,
            BASE_HP = ACTORDATA2105,
            PUR_MAX_HP = ACTORDATA2105,
            MP1 = ACTORDATA2201,
            INT_ENERGY = ACTORDATA2201,
            ACTOR_DATA_MP = ACTORDATA2201,
            ACTOR_DATA_IMP = ACTORDATA2201,
            CTRD_MP = ACTORDATA2201,
            EA_BASE_MPREGEN = ACTORDATA2203,
            BASE_MP1 = ACTORDATA2205,
            ACTOR_DATA_MAXMP = ACTORDATA2205,
            ACTOR_DATA_IMAXMP = ACTORDATA2205,
            CTRD_MP_LIMIT = ACTORDATA2205,
            EA_MAX_MP = ACTORDATA2205,
            INT_MAXENERGY = ACTORDATA2205,
            PUR_MAX_AP = ACTORDATA2205,
            ACTOR_DATA_XP = ACTORDATA2301,
            ACTOR_DATA_IXP = ACTORDATA2301,
            INT_XP = ACTORDATA2301,
            ATOM = ACTORDATA2301,
            ACTOR_DATA_MAX_XP = ACTORDATA2303,
            INT_MAXXP = ACTORDATA2303,
            EA_MAX_XP = ACTORDATA2303,
            PUR_MAX_ATOM = ACTORDATA2303,
            EA_BASE_XPREGEN = ACTORDATA2306,
            ATTACK = ACTORDATA2401,
            EACTOR_ATTACK = ACTORDATA2401,
            ACTORDATA_ATK_PHY = ACTORDATA2401,
            CTRD_PHYATK = ACTORDATA2401,
            EA_AD_TOTAL = ACTORDATA2401,
            EDT_CommonAttack = ACTORDATA2401,
            DYNAMIC_PHYSICS_ATTACH = ACTORDATA2401,
            EATTR_baseDamage_ad = ACTORDATA2401,
            AP = ACTORDATA2411,
            EA_AP_TOTAL = ACTORDATA2411,
            EDT_SpAttack = ACTORDATA2411,
            EATTR_baseDamage = ACTORDATA2411,
            MAX_AP = ACTORDATA2411,
            ANTIATTACK = ACTORDATA2421,
            EA_PHY_DEF = ACTORDATA2421,
            EDT_CommonDefence = ACTORDATA2421,
            DYNAMIC_PHYSICS_DEFENCE = ACTORDATA2421,
            EATTR_defen_addamage = ACTORDATA2421,
            EA_MAG_DEF = ACTORDATA2431,
            EDT_SpDefence = ACTORDATA2431,
            EATTR_defen_addmagic = ACTORDATA2431,
            EA_ATKSPEED = ACTORDATA2441,
            ID_SPEEDRATE = ACTORDATA2441,
            EA_MOVESPEED = ACTORDATA2451,
            EACTOR_SKILL_MOVE_SPEED = ACTORDATA2451,
            EA_PHY_ABSORB = ACTORDATA2461,
            DYNAMIC_VAMPIRE_PHYSICS = ACTORDATA2461,
            EACTORDATA_PLAYERVAMPIREPERSENT = ACTORDATA2461,
            ADPassVampiricEXVALUE = ACTORDATA2461,
            EA_MAG_ABSORB = ACTORDATA2471,
            DYNAMIC_VAMPIRE_MAGIC = ACTORDATA2471,
            EACTORDATA_PLAYERSKILLVAMPIREPERSENT = ACTORDATA2471,
            LF_AP_SUCK_MAGIC_RATIO = ACTORDATA2471,
            EA_TOUGHNESS = ACTORDATA2491,
            EA_CRIT_RATIO = ACTORDATA2501,
            ACTOR_DATA_CRITICAL_RATE = ACTORDATA2501,
            EDT_CriticalRate = ACTORDATA2501,
            EACTORDATA_PHYSCRITPERSENT = ACTORDATA2501,
            EATTR_DOUBLE_RATE = ACTORDATA2501,
            EA_CRIT_EFF = ACTORDATA2511,
            ACTOR_DATA_CRITICAL_DAMAGE = ACTORDATA2511,
            ACTOR_DATA_CRITICAL_TIMES = ACTORDATA2511,
            EDT_CriticalTimes = ACTORDATA2511,
            EACTORDATA_PHY_CRIT_TIMES = ACTORDATA2511,
            EATTR_DOUBLE = ACTORDATA2511,
            EACTORDATA_PLR_PHY_CRIT_EFF_PERC = ACTORDATA2511,
            EA_PHY_DEF_PIERCE = ACTORDATA2521,
            DYNAMIC_PHYSICS_PENETRATION = ACTORDATA2521,
            EDT_PierceValue = ACTORDATA2521,
            EA_PHY_DEF_PIERCE_RATIO = ACTORDATA2524,
            EA_MAG_DEF_PIERCE = ACTORDATA2531,
            EA_MAG_DEF_PIERCE_RATIO = ACTORDATA2534,
            ACTORDATA_GOLD = ACTORDATA2541,
            ACTOR_DATA_TOTAL_DAMAGE_ADDED = ACTORDATA2571,
            EA_DAMAGE_ADJUST = ACTORDATA2571,
            ACTOR_DATA_FINAL_DAMAGE_ADDED = ACTORDATA2571,
            EATTR_base_addamage = ACTORDATA2571,
            ACTOR_DATA_TOTAL_DAMAGE_RATIO = ACTORDATA2572,
            EA_DAMAGE_RATIO = ACTORDATA2572,
            ACTOR_DATA_DAMAGE_RATE = ACTORDATA2572,
            EATTR_base_addmagicdamage = ACTORDATA2572,
            // the hit chance of a normal attack (1/10000; every actor starts at 10000)
            ACTOR_DATA_AD_PENETRATION = ACTORDATA2581,
            // the heal rates: added (percent, every actor starts at 0) and final (percent, every actor starts at 100)
            ACTOR_DATA_HEALRATIO = ACTORDATA2714,
            ACTOR_DATA_FINALHEALRATIO = ACTORDATA2716,
            /// <summary>
            /// EDT_SkillCriticalRate and EACTORDATA_SKILLCRITPERCENT are further names for 2621,
            /// and the next three names are names for 2631.
            /// </summary>
            ACTOR_DATA_SKILL_CRITICAL_RATE = ACTORDATA2621,
            EDT_SkillCriticalRate = ACTORDATA2621,
            EACTORDATA_SKILLCRITPERCENT = ACTORDATA2621,
            EDT_SkillCriticalTimes = ACTORDATA2631,
            EACTORDATA_SKILL_CRIT_TIMES = ACTORDATA2631,
            EACTORDATA_PHYS_CRIT_ATK_REDU_PERC = ACTORDATA2631,

            /// <summary>
            /// The ids from here to REVIVN_SUM_TIMES are bare numbers, each a value of its own. The
            /// series skips 2713, 2722 and 2723, and 2714 to 2716 already belong to the
            /// ACTORDATA271x members, so a new id in this range would collide with those three.
            /// </summary>
            ACTOR_DATA_HEAL = 2701,
            ACTOR_DATA_IABILITYTYPE = 2702,
            ALLIANCE_ID = 2703,
            ANTIATTACK_CHANGE = 2704,
            ATTACK_CHANGE = 2705,
            CTRD_HIT = 2706,
            EACTORDATA_ACTORTYPEID = 2707,
            EATTR_chageDamageEx = 2708,
            EATTR_chageDamageEx_ad = 2709,
            EA_MAG_TO_HP = 2710,
            EDT_CarbuncleRate = 2711,
            ExPurchase = 2712,
            HPPassVampiricEXVALUE = 2717,
            ID_NORMALTHIRDATKPERCENTAGE = 2718,
            ID_SPECIALQIUSKILLLEVEL = 2719,
            KILL_NUM_LV1 = 2720,
            LF_AD_SUCK_MAGIC_RATIO = 2721,
            MONEY_KILL_NUM = 2724,
            REVIVE_NUM = 2725,
            REVIVN_SUM_TIMES = 2726,
            /// <summary>
            /// EATTR_eTeamID is written as an alias of ALLIANCE_ID, not as 2703, so renumbering
            /// ALLIANCE_ID moves both names together.
            /// </summary>
            EATTR_eTeamID = ALLIANCE_ID,

            /// <summary>
            /// The state ids 3001 to 3018 lie above every value id. Neither static array lists any
            /// of them, so a group built from those arrays does not hold them as values.
            /// </summary>
            CHARACTOR_STATE_MOVEABLE = 3001,
            CHARACTOR_STATE_TURNABLE = 3002,
            CHARACTOR_STATE_ATTACKABLE = 3003,
            CHARACTOR_STATE_SKILLROTATABLE = 3004,
            CHARACTOR_STATE_BINDABLE = 3005,
            CHARACTOR_STATE_USESKILLABLE = 3006,
            CHARACTOR_STATE_USEITEMABLE = 3007,
            CHARACTOR_STATE_IDLABLE = 3008,
            CHARACTOR_STATE_DEATH = 3009,
            CHARACTOR_STATE_HITABLE = 3010,
            CHARACTOR_STATE_BLOCK = 3011,
            CHARACTOR_STATE_BLOCKPRIM = 3012,
            CHARACTOR_STATE_UNDEAD = 3013,
            CHARACTOR_STATE_SEAL = 3014,
            CHARACTOR_STATE_SKILLMOVABLE = 3015,
            CHARACTOR_STATE_PHYSICSFIXED = 3016,
            CHARACTOR_STATE_DISATTACKABLE = 3017,
            CHARACTOR_STATE_CLIENT_CONTROLDABLE = 3018,
        }

        /// <summary>
        /// Sub kind of an actor (DynamicCharactorData.SubRoleType).
        /// </summary>
        public enum EACTORACTIONTYPE
        {
            /// <summary>
            /// Seven sub kinds, 0 to 6, with no aliases. IDLE is 0, which is what an unset
            /// SubRoleType reads as.
            /// </summary>
            IDLE = 0,
            EAT_ATTACK = 1,
            ActorAction_Tower = 2,
            ActorAction_IceTower = 3,
            BUILDING_Group = 4,
            COMMAN_HERO = 5,
            ACT_CONSULT = 6,
        }

        /// <summary>
        /// Has one member, Mode_Normal, which as 0 is also the enum's default.
        /// </summary>
        public enum EACTORROLEMODE
        {
            Mode_Normal = 0,
        }

        /// <summary>
        /// How an actor's normal attack reaches its target (DynamicCharactorData.DamageType).
        /// </summary>
        public enum EATKDMGTYPE
        {
            /// <summary>
            /// These are not bit flags: 3 is RANGEATTACK, not DMG_AP combined with CLOSEATTACK. One
            /// value therefore names exactly one of the four, and the default is DMG_AD (0).
            /// </summary>
            DMG_AD = 0,
            DMG_AP = 1,
            CLOSEATTACK = 2,
            RANGEATTACK = 3,
            /// <summary>
            /// Aliases of 2 and 3 only; no alias refers to DMG_AD or DMG_AP.
            /// </summary>
            EAKT_NEAR = CLOSEATTACK,
            EAKT_3D_RANGE = RANGEATTACK,
        }

        /// <summary>
        /// Value kinds a percent-damage effect scales with; larger parameters are EACTORDATA ids.
        /// </summary>
        public enum EACTORATTRIBUT
        {
            /// <summary>
            /// Only 1 to 5 are named. The lowest EACTORDATA id is 2004, so the two ranges cannot
            /// overlap: a parameter of 2 means APValue, while 2401 reads as the EACTORDATA id for
            /// attack damage.
            /// </summary>
            ADValue = 1,
            APValue = 2,
            OnlyADValue = 3,
            OnlyAPValue = 4,
            ExPurchaseValue = 5,
        }

        public enum CHARACTOR_EXT_ATTR
        {
            /// <summary>
            /// The members are EACTORDATA ids by cast, so (EACTORDATA)CHARACTOR_EXT_ATTR.CEA_HP is
            /// ACTORDATA2101. SUSPENDED_DAMAGE_REDUCTION (2727) has no EACTORDATA member, and
            /// casting it gives a value whose ToString is just the number.
            /// </summary>
            CEA_LEVEL = (int)EACTORDATA.ACTORDATA2004,
            CEA_EXP = (int)EACTORDATA.ACTORDATA2005,
            CEA_HP = (int)EACTORDATA.ACTORDATA2101,
            SUSPENDED_DAMAGE_REDUCTION = 2727,
        }

        public enum EACTORDYNAMIC_DATA_ID
        {
            /// <summary>
            /// Four dynamic data ids, all by cast: HP 2101, max HP 2105, MP 2201, and shop money
            /// 2541, which is the id commented as battle gold.
            /// </summary>
            EACTORDYNAMIC_DATA_HP = (int)EACTORDATA.ACTORDATA2101,
            EACTORDYNAMIC_DATA_HPMAX = (int)EACTORDATA.ACTORDATA2105,
            EACTORDYNAMIC_DATA_MP = (int)EACTORDATA.ACTORDATA2201,
            EACTORDYNAMIC_DATA_SHOP_MONEY = (int)EACTORDATA.ACTORDATA2541,
        }

        public enum ACTORDYNAMICDATA
        {
            /// <summary>
            /// Two more names for the HP pair, CURHP 2101 and MAXHP 2105, again cast from
            /// EACTORDATA.
            /// </summary>
            CURHP = (int)EACTORDATA.ACTORDATA2101,
            MAXHP = (int)EACTORDATA.ACTORDATA2105,
        }

        public enum ECONDITIONTYPE
        {
            /// <summary>
            /// Each condition kind is an EACTORDATA id, so a cast turns it into the value id it
            /// refers to; for example, CONDITIONTYPEMONEY is 2541, the gold id.
            /// </summary>
            CONDITIONTYPELEVEL = (int)EACTORDATA.ACTORDATA2004,
            CONDITIONTYPENOWEXP = (int)EACTORDATA.ACTORDATA2005,
            CONDITIONTYPEHP = (int)EACTORDATA.ACTORDATA2101,
            CONDITIONTYPEHPMAX = (int)EACTORDATA.ACTORDATA2105,
            CONDITIONTYPEMP = (int)EACTORDATA.ACTORDATA2201,
            CONDITIONTYPEMPMAX = (int)EACTORDATA.ACTORDATA2205,
            CONDITIONTYPEXP = (int)EACTORDATA.ACTORDATA2301,
            CONDITIONTYPEXPMAX = (int)EACTORDATA.ACTORDATA2303,
            CONDITIONTYPEMONEY = (int)EACTORDATA.ACTORDATA2541,
        }

        public enum EACTORFUNCTIONSTATE
        {
            /// <summary>
            /// FUNCTION_MOVE is cast from CHARACTOR_STATE_MOVEABLE and so equals 3001, which ties
            /// this enum to the state flag ids.
            /// </summary>
            FUNCTION_MOVE = (int)EACTORDATA.CHARACTOR_STATE_MOVEABLE,
        }

        public enum ECHARSTATUS
        {
            /// <summary>
            /// 3027 is a bare number. The state ids of EACTORDATA stop at 3018, so this status has
            /// no member there.
            /// </summary>
            STATUS_HIDESELF = 3027,
        }

        /// <summary>
        /// Hero class shown in the hero lists.
        /// </summary>
        public enum KeyType
        {
            /// <summary>
            /// This enum is CharactorDataDefine.KeyType. AnimationKeyDefine.KeyType is an unrelated
            /// enum with the same simple name, and values of the two convert only by cast. None (0)
            /// is the default here.
            /// </summary>
            None = 0,
            Tank = 1,
            Warrior = 2,
            Killer = 3,
            Mage = 4,
            Master = 5,
            /// <summary>
            /// Each of the five classes has exactly one Master alias; for example, ShieldMaster
            /// equals Tank (1) and PhysicsMaster equals Killer (3).
            /// </summary>
            RocketMaster = Master,
            PhysicsMaster = Killer,
            ShieldMaster = Tank,
            MagicMaster = Mage,
            MenAtArmsMaster = Warrior,
        }

        /// <summary>
        /// Audio ids an actor plays by state.
        /// </summary>
        public class ACTORAUDIOSTATE
        {
            /// <summary>
            /// A const is copied into every compiled caller, so a change to 1106 reaches other
            /// assemblies only after they are rebuilt.
            /// </summary>
            public const int ATTACKED = 1106;
        }

        /// <summary>
        /// Values every actor's dynamic data group is built with.
        /// </summary>
        public static readonly EACTORDATA[] EACTORDATA_ARRAY = new EACTORDATA[]
        {
            EACTORDATA.ACTORDATA2004, EACTORDATA.ACTORDATA2005, EACTORDATA.ACTORDATA2101, EACTORDATA.ACTORDATA2103, EACTORDATA.ACTORDATA2105,
            EACTORDATA.ACTORDATA2201, EACTORDATA.ACTORDATA2203, EACTORDATA.ACTORDATA2205, EACTORDATA.ACTORDATA2208, EACTORDATA.ACTORDATA2301,
            EACTORDATA.ACTORDATA2303, EACTORDATA.ACTORDATA2306, EACTORDATA.ACTORDATA2401, EACTORDATA.ACTORDATA2411, EACTORDATA.ACTORDATA2421,
            EACTORDATA.ACTORDATA2431, EACTORDATA.ACTORDATA2441, EACTORDATA.ACTORDATA2445, EACTORDATA.ACTORDATA2451, EACTORDATA.ACTORDATA2461,
            EACTORDATA.ACTORDATA2471, EACTORDATA.ACTORDATA2481, EACTORDATA.ACTORDATA2491, EACTORDATA.ACTORDATA2501, EACTORDATA.ACTORDATA2511,
            EACTORDATA.ACTORDATA2521, EACTORDATA.ACTORDATA2524, EACTORDATA.ACTORDATA2531, EACTORDATA.ACTORDATA2534, EACTORDATA.ACTORDATA2541,
            EACTORDATA.ACTORDATA2551, EACTORDATA.ACTORDATA2554, EACTORDATA.ACTORDATA2571, EACTORDATA.ACTORDATA2572, EACTORDATA.ACTORDATA2581,
            EACTORDATA.ACTORDATA2591, EACTORDATA.ACTORDATA2621, EACTORDATA.ACTORDATA2631, EACTORDATA.ACTORDATA2714, EACTORDATA.ACTORDATA2715,
            EACTORDATA.ACTORDATA2716, EACTORDATA.ACTORDATA2990, EACTORDATA.ACTORDATA2991, EACTORDATA.ACTORDATA2992, EACTORDATA.ACTORDATA2993,
            EACTORDATA.ACTORDATA2994, EACTORDATA.ACTORDATA2995, EACTORDATA.ACTORDATA2996, EACTORDATA.ACTORDATA2997, EACTORDATA.ACTORDATA2998,
            EACTORDATA.ACTORDATA2999, EACTORDATA.ACTOR_DATA_HEAL, EACTORDATA.ACTOR_DATA_IABILITYTYPE, EACTORDATA.ALLIANCE_ID, EACTORDATA.ANTIATTACK_CHANGE,
            EACTORDATA.ATTACK_CHANGE, EACTORDATA.CTRD_HIT, EACTORDATA.EACTORDATA_ACTORTYPEID, EACTORDATA.EATTR_chageDamageEx, EACTORDATA.EATTR_chageDamageEx_ad,
            EACTORDATA.EA_MAG_TO_HP, EACTORDATA.EDT_CarbuncleRate, EACTORDATA.ExPurchase, EACTORDATA.HPPassVampiricEXVALUE, EACTORDATA.ID_NORMALTHIRDATKPERCENTAGE,
            EACTORDATA.ID_SPECIALQIUSKILLLEVEL, EACTORDATA.KILL_NUM_LV1, EACTORDATA.LF_AD_SUCK_MAGIC_RATIO, EACTORDATA.MONEY_KILL_NUM, EACTORDATA.REVIVE_NUM,
            EACTORDATA.REVIVN_SUM_TIMES,
        };

        /// <summary>
        /// Values a PVP soldier's group is built with.
        /// </summary>
        public static readonly EACTORDATA[] EACTORDATA_ARRAY_PVP_SOLDIER = new EACTORDATA[]
        {
            EACTORDATA.ACTORDATA2004, EACTORDATA.ACTORDATA2005, EACTORDATA.ACTORDATA2101, EACTORDATA.ACTORDATA2103, EACTORDATA.ACTORDATA2105,
            EACTORDATA.ACTORDATA2201, EACTORDATA.ACTORDATA2203, EACTORDATA.ACTORDATA2205, EACTORDATA.ACTORDATA2301, EACTORDATA.ACTORDATA2303,
            EACTORDATA.ACTORDATA2401, EACTORDATA.ACTORDATA2411, EACTORDATA.ACTORDATA2421, EACTORDATA.ACTORDATA2431, EACTORDATA.ACTORDATA2441,
            EACTORDATA.ACTORDATA2445, EACTORDATA.ACTORDATA2451, EACTORDATA.ACTORDATA2501, EACTORDATA.ACTORDATA2511, EACTORDATA.ACTORDATA2521,
            EACTORDATA.ACTORDATA2531, EACTORDATA.ACTORDATA2541, EACTORDATA.ACTORDATA2571, EACTORDATA.ACTORDATA2572, EACTORDATA.ACTORDATA2581,
            EACTORDATA.ACTORDATA2591,
        };
    }
}
