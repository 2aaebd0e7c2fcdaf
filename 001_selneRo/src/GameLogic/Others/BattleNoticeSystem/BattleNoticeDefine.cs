namespace selneRo.GameLogic.Others.BattleNoticeSystem
{
    public class BattleNoticeDefine
    {
        public enum TypeDefine
        {
            Normal,
            Kill,//击杀
            God_Kill,
            God_Equip,//神装
            Other,
        }

        /// <summary>
        /// Server event notices that have no table text.
        /// </summary>
        public enum DefineID
        {
            None,
            GodBossBorn, // 3v3 机关boss出生
            GodBossDead,// 3v3
        }

        /// <summary>
        /// These values are row IDs in the notice table; the God variants are the versions used in
        /// God mode.
        /// </summary>
        public enum NoticeID
        {
            FirstBlood = 10000,//第一滴血
            DoubleKill = 10001,//双杀
            Attack = 10005,//进攻
            Begin = 10006,//开始
            NormalKill =10012,//水晶挂
            DestroyTower = 10013,//摧毁防御塔
            ExitGame = 10015,//退出游戏
            Kill_Spree = 10020,//终结
            Dominating =10021,//统治
            Wicked_Sick =10022,//暴走
            GodLike = 10023,//Godlike!
            HolyShit = 10024,//Holy Shit
            EndKill = 10025,//终结
            AceKill =10026,//ACE
            Reconnect = 10027,//重连
            KillInvisibleBoss = 10028,//击杀3v3的野蛮区域的BOSS
            BuySuperEquip = 10030,//购买高级神器
            FirstBloodGod = 10031,//第一滴血
            DoubleKillGod = 10032,//双杀
            NormalKillGod = 10033,//水晶挂
            DestroyTowerGod = 10034,//摧毁防御塔
            ExitGameGod = 10035,//退出游戏
            KillSpreeGod = 10036,//终结
            DominatingGod = 10037,//统治
            WickedSickGod = 10038,//暴走
            GodLikeGod = 10039,//Godlike!
            HolyShitGod = 10040,//Holy Shit
            EndKillGod = 10041,//终结
            AceKillGod = 10042,//ACE
            ReconnectGod = 10043,//重连
            KillInvisibleBossGod = 10044,//击杀3v3的野蛮区域的BOSS

            GetGodEquip = 10045,              //提示普通用户获得神装完成
            BossDropGodEquip = 10051,           //通知boss掉落完成
            BroadDropGodEquip = 10052,           //惊天现世之红色提示语
            DropGodEquip = 10053,           //获得神装完成之白色提示语
            GodBossWarning = 10054,               // Boss警告
            CapitulateNotice = 10055,         // 认输

            TripleKill = 10056,//三杀
            UltraKill = 10057,//超神
            Rampage = 10058,//主宰
            Summon = 10059,//召唤

        }
    }
}
