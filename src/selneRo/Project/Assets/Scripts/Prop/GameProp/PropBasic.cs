#region

using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.GameLogic;
using selneRo.Project.Assets.Scripts.Prop.GameProp.ConcreteProp;

#endregion

namespace selneRo.Project.Assets.Scripts.Prop.GameProp
{
    //道具相关
    public enum PropClassType
    {
        /// <summary>
        /// Explicit values, with StoreConsumable at 0; 5 is unused.
        /// </summary>
        BattleConsumable = 1, //战场消耗品
        StoreConsumable = 0, //商店消耗品
        Talent = 2,//天赋
        BattleEquipment = 3, //战场装备             3
        StoreEquipment = 4, //商店装备		         4
        Box = 6, //宝箱 (大量使用)                   6
        Gold = 7,     //游戏金卷 (玩家数据，非道具)
        Diamond = 8, //奇侠点卷 (玩家数据，非道具)
        Experience = 9, //玩家经验
        Hero = 10, //英雄
        Inscription = 11, //铭文         
        PreciousBox = 12, //珍稀宝箱
        Decoration = 13, //装饰（苹果马甲、头像框、黄金头像框等等）
        Skin = 14, //皮肤
        Weapon = 15, //武器
        Power = 16, //体力
        DoubleAwardCard = 17, //双倍物品卡 id 1177
        PowerCard = 18, //体力卡 id- 1159， 1160
        GodStone = 19,//天梯碎片
        GodPower = 20,//天梯晶核
        StorePackage = 21, //商城礼包
        /// <summary>
        /// AS has no explicit value and follows StorePackage, so it is 22.
        /// </summary>
        AS,
        DiscountStorePackage = 23,//限时折扣礼包
        WinCard = 24,//胜场卡
        LuckyStorePackage = 25, //商城幸运礼包
        ChipHero = 26,   // 英雄碎片
        ChipSkin = 27,   // 皮肤碎片
        ChipWeapon = 28, // 武器碎片
        ChipTalent = 29, // 天赋碎片
        LuckyStone = 30, // 幸运石
        RecruitCoin = 31, //招募金币
        GemStone = 32, //宝石
        RandomLeagueTick = 33, //随机联赛票

        /// <summary>
        /// The spellings the item and award screens use for the same classes.
        /// </summary>
        Prop = StoreConsumable,
        StaticConsumable = StoreConsumable,
        GoodProp = StoreConsumable,
        Battle = BattleConsumable,
        HeroTalent = Talent,
        Instription = Inscription,
        GetHero = Hero,
        ProfileFrameProp = Decoration,
        SkinProp = Skin,
        WeaponsProp = Weapon,
        ClaimTalentbrigntness = Power,
        CharacterCards = PowerCard,
        GodCoinProp = GodStone,
        GodPowerProp = GodPower,
        ActivityCards = WinCard,
        TalentSoul = ChipTalent,
        Token = RecruitCoin,
    }

    /// <summary>
    /// 装备类型(商城)
    /// </summary>
    public enum PropSubClass_StroeEquip
    {
        /// <summary>
        /// Values 1 to 7; EquipBodyPart uses the same 1 to 6 slots under different names.
        /// </summary>
        Head = 1, //头部
        Body = 2, //身体
        Foot = 3, //腿部
        Hand = 4, //手部
        Back = 5, //背部
        Weapon = 6, //武器
        Amulet = 7,  //护符
    }

    /// <summary>
    /// 宝箱子类型
    /// </summary>
    public enum PropSubClass_Box
    {
        /// <summary>
        /// Values start at 1; 0 is not a valid box subtype.
        /// </summary>
        Box = 1, //宝箱
        Key = 2, //钥匙
    }

    /// <summary>
    /// 装饰子类型
    /// </summary>
    public enum PropSubClass_Decoration
    {
        /// <summary>
        /// Values start at 1; 0 is not a valid decoration subtype.
        /// </summary>
        HeadFrame = 1, //头像框
        LoadingFrame=2, //加载界面头像框
        RankFrame=3, //等级框
        /// <summary>
        /// The spelling the head panel uses.
        /// </summary>
        ShapeFrame = HeadFrame,
    }

   
    /// <summary>
    /// None is 0 and means no dependency.
    /// </summary>
    public enum PROP_DependencyType
    {
        None=0,
        EQUIP=1,
        HERO=2,
    }
}
