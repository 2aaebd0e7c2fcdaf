using UnityEngine;
using selneRo.RemoteScript;
using selneRo.GameLogic.UILogic;

#if TOOL_BUILD

namespace selneRo.GameLogic.Others
{
    //请参照官网，返回正确结果
    public enum LadderType
    {
        None,
        Active,                      //活跃度
        Grade,                      //正常赛  声望排列
        Regular,                    //积分排名
        Promotion,                  //晋级赛 
    }

    /// <summary>
    /// 投票结果
    /// </summary>
    public enum CapitulateVoteResultDefine
    {
        Agree = 0,      //同意
        Refuse = 1,   //不同意
        /// <summary>
        /// The spellings the surrender views use.
        /// </summary>
        Capitulate_Vote_Agree = Agree,
        Capitulate_Vote_Disagree = Refuse,
    }

    /// <summary>
    /// 投票param
    /// </summary>
    public struct CapitulateVoteParam
    {
        public int charInstanceID;    // instaceID
        public bool isAgree; //true为同意，否则为不同意
    }

    //国家icon sprite name
    public enum CountrySpriteName
    {
        _AOAicon=0,
        _FFFicon,
        Max
    }

    /// <summary>
    /// 用户标签
    /// </summary>
    public enum UserTag
    {
        None,//未定义

        New,//新手-玩家创建的时间小于3天新手

        Back = 3,//回流-退出游戏大于3天
    }

    //场景质量设置
    public enum eSceneQuality
    {
        eSceneQuality_LOW   =   1,
        eSceneQuality_MIDDLE,
        eSceneQuality_HIGH,
    }

    public enum MailType
    {
        Default = 0, //默认邮箱
        League = 1, //联盟邮箱
    }
    
    //邮件道具类型
    public enum MailItemType
    {
        MailItem_None = 0,
        MailItem_TalentStone = 2, //天赋石
        MailItem_Coin = 7,  
        MailItem_Diamond = 8,
        MailItem_Exp = 9,         //经验
        MailItem_Hero = 10,
        MailItem_Gem = 11,
        MailItem_Skin = 14,
        MailItem_DoubleCard = 17, //双倍卡
        MailItem_GodStone = 19,   //神石
        MailItem_GodPower = 20,   //神力
        MailItem_Item = 21,
        /// <summary>
        /// The spellings the mail views use.
        /// </summary>
        None = MailItem_None,
        PrizeDesc = MailItem_Item,
        BattleAdd_Stone = MailItem_GodStone,
        BattleAdd_Power = MailItem_GodPower,
    }

}
#endif
