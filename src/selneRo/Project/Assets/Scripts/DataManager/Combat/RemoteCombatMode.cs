/*
 * Remote battle modes, mostly numbered implicitly from 0, with explicit jumps that leave gaps
 * between the groups.
 */
namespace selneRo.Project.Assets.Scripts.DataManager.Combat
{
    public enum RemoteCombatMode
    {
            /// <summary>
            /// PVETUTORIAL is 0, the enum default, and the implicit run continues to
            /// PVP_5V5_CLONE_TEAM at 32. Inserting a member anywhere in this run renumbers every
            /// later implicit member.
            /// </summary>
            PVETUTORIAL,
            PVPMATCH,
            PVECHALLENGE,
            PVEMATCH,
            PVPLEAGUE,
            PVP_TEAM, //跟PVPLEAGUE一样
            TIANTI,
            TIANTI_TEAM,
            PVP_3V3,
            PVP_3V3_TEAM,
            CHALLENGE,
            PVP_3V3_PRO,
            PVP_3V3_PROTEAM,
            PVP_GOD_3V3,
            PVP_GOD_3V3_TEAM,
            PVP_5V5,
            PVP_5V5_TEAM,
            PVP_5V5_PRO,
            PVP_5V5_PROTEAM,
            PVP_3V3_CORPS_TEAM, // 战队赛
            PVP_5V5_CORPS_TEAM,
            PVP_ROOM_1V1,	// 自定义房间 1V1
            PVP_ROOM_2V2,
            PVP_ROOM_3V3,
            PVP_3V3_PROROOM,
            PVP_ROOM_5V5,
            PVP_5V5_PROROOM,
            PVP_5V5_RELAX_ROOM,
            PVP_5V5_RELAX,
            PVP_5V5_RELAX_TEAM, 
            PVP_5V5_CLONE_ROOM,
            PVP_5V5_CLONE,
            PVP_5V5_CLONE_TEAM,
            /// <summary>
            /// Restarts at 50, so 33 to 49 are unused; the next four follow as 51 to 54.
            /// </summary>
            PVP_3v3_WCA = 50,   // 3v3 王者赛 (王者联赛)
            PVP_3v3_FPL,        // 3v3 碎片联赛
            PVP_3v3_NEST,       // 未使用
            PVP_5v5_GOLD,       // 5v5 黄金赛
            PVP_5v5_FREE,       // 5v5 自由赛
            /// <summary>
            /// From here every value is explicit, so these modes keep their numbers even if lines
            /// above change; 55 to 59 and the other gaps are unused.
            /// </summary>
            PVP_3V3_ROBOT=60,
            PVP_3V3_ROBOT_MATCH=61,
            PVP_3V3_ROBOT_TEAM=70,
            PVP_5V5_ROBOT=80,
            PVP_5V5_ROBOT_MATCH=90,
            PVP_5V5_ROBOT_TEAM=91,
            PVP_5V5_RELAX_ROBOT_MATCH=92,
            PVP_5V5_CLONE_ROBOT_MATCH=93,
            /// <summary>
            /// Match types only the invite item names; from 100 up, past the others.
            /// </summary>
            SOLO_CHEETAH = 100,
            SOLO_CHEETAH_MATCH = 101,
            SOLO_LEITAI = 102,
            SOLO_LEITAI_MATCH = 103,
            SOLO_BAOZHA = 104,
            TEAM_LEITAI_DOUBLE = 105,
            TEAM_LEITAI_THREE = 106,
    }
}
