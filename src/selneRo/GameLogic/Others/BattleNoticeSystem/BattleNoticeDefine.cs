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

        /// <summary>
        /// Kind of a notice event; KILL_HERO is the spelling the battle view reads KillHero under.
        /// </summary>
        public enum MainNoticeID
        {
            Start,
            KillHero,
            Kill_Appellation,
            DestroyTower,
            KillBoss,
            Combat_Idle,
            BUY_SINGLE_EQUIPMENT,
            KILL_HERO = KillHero,
        }

        /// <summary>
        /// The notice of an event; each is the notice table row of the same notice, so the view
        /// reads the text by this value. The other spellings name the same rows.
        /// </summary>
        public enum SubNoticeID
        {
            FirstBlood = (int)NoticeID.FirstBlood,
            DoubleKill = (int)NoticeID.DoubleKill,
            Attack = (int)NoticeID.Attack,
            Begin = (int)NoticeID.Begin,
            NormalKill = (int)NoticeID.NormalKill,
            DestroyTower = (int)NoticeID.DestroyTower,
            ExitGame = (int)NoticeID.ExitGame,
            Kill_Spree = (int)NoticeID.Kill_Spree,
            Dominating = (int)NoticeID.Dominating,
            Wicked_Sick = (int)NoticeID.Wicked_Sick,
            GodLike = (int)NoticeID.GodLike,
            HolyShit = (int)NoticeID.HolyShit,
            EndKill = (int)NoticeID.EndKill,
            AceKill = (int)NoticeID.AceKill,
            Reconnect = (int)NoticeID.Reconnect,
            KillInvisibleBoss = (int)NoticeID.KillInvisibleBoss,
            BuySuperEquip = (int)NoticeID.BuySuperEquip,
            FirstBloodGod = (int)NoticeID.FirstBloodGod,
            DoubleKillGod = (int)NoticeID.DoubleKillGod,
            NormalKillGod = (int)NoticeID.NormalKillGod,
            KillSpreeGod = (int)NoticeID.KillSpreeGod,
            DominatingGod = (int)NoticeID.DominatingGod,
            WickedSickGod = (int)NoticeID.WickedSickGod,
            GodLikeGod = (int)NoticeID.GodLikeGod,
            HolyShitGod = (int)NoticeID.HolyShitGod,
            EndKillGod = (int)NoticeID.EndKillGod,
            AceKillGod = (int)NoticeID.AceKillGod,
            GetGodEquip = (int)NoticeID.GetGodEquip,
            BossDropGodEquip = (int)NoticeID.BossDropGodEquip,
            BroadDropGodEquip = (int)NoticeID.BroadDropGodEquip,
            DropGodEquip = (int)NoticeID.DropGodEquip,
            GodBossWarning = (int)NoticeID.GodBossWarning,
            ULTRA_KILL = (int)NoticeID.UltraKill,
            Kill = NormalKill,
            KillSpree = Kill_Spree,
            WickedSick = Wicked_Sick,
            ShutDown = EndKill,
            Aced = AceKill,
            GodBossDropEquip = BossDropGodEquip,
            GodBroadGetEquip = BroadDropGodEquip,
            GodBossAppear = GodBossWarning,
        }
    }
}
