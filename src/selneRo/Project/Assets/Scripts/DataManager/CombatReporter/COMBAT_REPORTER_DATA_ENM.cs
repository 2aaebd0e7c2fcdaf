namespace selneRo.Project.Assets.Scripts.DataManager.CombatReporter
{
    public enum COMBAT_REPORTER_DATA_ENM
    {
        //关于战报PVM的一些数据类型

        CLIENT_BEGIN = 0,

        MAX_COMBO = 1, // 最大连击数
        MAX_HURT = 2,  // 最大伤害
        MAX_MONEY = 3, // 最大金钱
        KILL_NUM = 4,  // 击杀数
        KILLED_NUM = 5, // 被杀数
        WAVE_NUM = 6,   // 通关波数

        OUR_TEAM_KILL_HERO_NUM = 7, // 己方队伍击杀英雄数 谨记！！！客户端的值不能超过999，否则战报显示时要改
        ENEMY_TEAM_KILL_HERO_NUM = 8, // 敌方队伍击杀英雄数 谨记！！！客户端的值不能超过999，否则战报显示时要改
        TOTAL_ATTACK = 9,      // 总攻击 
        TOTAL_DAMAGE = 10, 	   // 总伤害
        BATTLE_TIME = 11,	   // 战斗时长，单位秒

        CLIENT_END = 999,

        //关于战报的一些数据类型

        SERVER_BUGIN = 1000,
        EXP_GET = 1001,                 // 本场战斗总体获得的个人经验
        GOLD_GET = 1002,                // 本场战斗获得的个人游戏币
        SCORE_GET = 1003,               // 本场战斗获得的个人比赛积分
        G_LEVEL = 1004,                 // 本场战斗之后结算的个人最终游戏等级
        FAME_GET = 1005,	            // 本场战斗获得的个人声望
        LEAGUE_SCORE_GET = 1006,        // 联赛积分（王者赛）
        COMBAT_RESULT = 1007,           // 战斗结果
        COMBAT_END_REASON = 1008,       // 战斗结束的原因。定义在“对战胜利条件类型”-》“BattleEndReason”
        COMBAT_KILL_NUM = 1009,         // 对局击杀数
        COMBAT_HORNO_CHANGE = 1010,     // 军衔等级变化        

        USER_POWER_CHANGE = 1011,       // 体力减完之后剩余多少体力
        USER_GOD_HONOR_CHANGE = 1012,   // 神域荣耀值增量（天梯赛）
        USER_GOD_STONE_CHANGE = 1013,   // 天梯碎片增量（天梯赛）
        USER_GOD_POWER_CHANGE = 1014,   // 天梯晶核增量（天梯赛）

        USER_CORPS_SCORE_CHANGE = 1015, // 战队积分变化（天梯赛）
    }
}
