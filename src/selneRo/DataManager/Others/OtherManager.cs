using System.Collections.Generic;
using selneRo.RemoteScript;
using UnityEngine;
using selneRo;
using selneRo.GameLogic.UILogic;
using System.IO.Compression;
using selneRo.GameLogic.GM;
using selneRo.GameLogic.ConcreteCharactor;

#if TOOL_BUILD
namespace selneRo.DataManager.Others
{
    public enum ActivityType
    {
        Text = 0,//文本
        MouthSign=8,//月签到
        DayPay=9,//天充值
        TotalPay=10,//总充值
        OnePay=11,//单笔充值
        BattleAward=12,//战斗奖励
        NewPlayer=13,//新手礼包
        GemBuy=14,//神符购买
        GemFusion=15,//神符合成
        UseDiamond=16,//使用神石
        GemPolish=17,

        /// <summary>
        /// 限时使用
        /// </summary>
        LimtUse=19,

        /// <summary>
        /// 限时礼包
        /// </summary>
        LimtPackage=20,

        PayScore=21, //充值返利

        ShareResult=24,//微信分享

        LeagueGoldAward = 25, //联盟期间 战斗金币增幅

        BattleCount = 26, //战斗场次完成次数奖励
        BattleWinCount = 27, //战斗场次胜利次数奖励
        BattleTotalTime = 28, //战斗场次持续时间奖励
        CorpsBattleCount = 29,//联盟期间充值相关
        CorpsBattleWinCount = 30,//联盟期间充值相关
        FriendBattleCount = 31, //战斗场次好友人数
        FriendBattleWinCount = 32,//战斗场次好友人数
        OnLineInTime = 33,//联盟期间充值相关
        OpenUrlCount = 43, //打开界面次数


        Texture = 499,//动态更新图片

    }

    public enum ButtonJumpType : int
    {
        None = 0,              // 0:无跳转
        Charge = 1,            // 1:充值
		BattleMode = 2,        // 2:战斗模式界面
        Store_Hero = 3,        // 3:商店界面英雄
        Store_Gem = 4,         // 4:商店界面神符
        Store_Decoration = 5,  // 5:商店界面装饰
        Gem_Upgrade = 6,       // 6:神符镶嵌分页
        Gem_Decompose = 7,     // 7:神符分解分页
        OpenUrl = 8,           // 8:打开URL链接
        StorePackage = 9,
        StoreLuckPackage = 10,
        StoreCard = 11, 
        DoNothing = 12,       // 无任何按钮处理
    }

    /// <summary>
    /// 活动奖励参数
    /// </summary>
    public struct GiftParam
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int ItemID;
        /// <summary>
        /// 数量
        /// </summary>
        public int ItemCount;
        /// <summary>
        /// 是否限时
        /// </summary>
        public bool HasTimeLimit;
        /// <summary>
        /// 限时时间标识
        /// </summary>
        public string TimeLimit;
    }

    /// <summary>
    /// 运营活动
    /// </summary>
    public struct OperatorActivityAward
    {
        /// <summary>
        /// 道具id
        /// </summary>
        public int itemID;
        /// <summary>
        /// 道具数量
        /// </summary>
        public int itemCount;
        /// <summary>
        /// 活动结束时间
        /// </summary>
        public int endTime;
    }

    /// <summary>
    /// 领取任务类型
    /// </summary>
    public enum RecruitTaskType
    {
        /// <summary>
        /// 每日刷新
        /// </summary>
        everydayRefresh = 1,
        /// <summary>
        /// 每周刷新
        /// </summary>
        weekdayRefresh  = 2,
        /// <summary>
        /// 永久不刷新
        /// </summary>
        permanent       = 3,
    }
    public struct TaskAwardData
    {
        public int ID;
        public int needScore;
        public int ItemID;
        public int num;
        
    }
    public struct WeekTaskAwardData
    {
        public int ID;
        public bool getState;
        public int needScore;
        public List<WeekTaskAwardItemData> AwardItem;
    }
    public struct WeekTaskAwardItemData
    {
        public int ItemID;
        public int num;
        public int endTime;
    }

    //自定义xml数据枚举 游戏进行中动态加载的xml
    public enum XmlFileName
    {
        Min = 0,
        EverydayAward,                   //每日福利
        TotalLoginRewards,          //累积奖励
        Activity = 3,                    //活动配置文件
        HeroSkillDesc,                   //对英雄技能的描述
        WeChatShare,                     //微信分享配置
        MonthLogin,                 //月度签到
        ActivityConfig,             //活动配置
        Kings,                      //王位赛
        Match  ,                //所有赛事状态
        Flag ,                  //勾对应的国家名字
        CountryKey,             //国家key
        Chocolate,              //皮肤巧克力邮箱映射表
        Spell,                  //技能映射表
        UIMenu,                 //各个界面对应的uimenu数据
        Max,
    }


    public enum XmlFileName2
    {
        None = 0,
        RareLevelIcon=1,//稀有度图片
    }
}
#endif
