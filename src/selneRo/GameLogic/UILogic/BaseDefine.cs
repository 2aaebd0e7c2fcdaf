using System;
using selneRo.GameLogic.Others;
using selneRo.GameLogic.UILogic;
using selneRo.GameLogic.GameStates.CharInfoStates;
using selneRo.RemoteScript;
using UnityEngine;
using selneRo.GameLogic.Others.PowerSystem;
using selneRo.GameLogic.Others.CorpsSystem;
using selneRo.GameLogic.GameStates;
using selneRo.GameLogic.GameHallLogic.RoomSystem;

#if TOOL_BUILD
namespace selneRo.GameLogic.UILogic
{
    /// <summary>
    /// 请求获取对应的战报数据
    /// </summary>
    public struct RequestRankBattleParam
    {
        public int charId;
        public int charRank;
        public int mode;

    }


    /// <summary>
    /// 战场战报tips类型
    /// </summary>
    public enum BattleTipsType
    {
        /// <summary>
        /// 默认
        /// </summary>
        Default = 0,
        /// <summary>
        /// 围剿
        /// </summary>
        BossBuff=1,
    }


    /// <summary>
    /// 通用战场战报参数
    /// </summary>
    public struct  CommonBattleTipsParam
    {
        /// <summary>
        /// 显示内容
        /// </summary>
        public string content;

        /// <summary>
        /// 显示颜色
        /// </summary>
        public Color color;

    }
    /// <summary>
    /// 聊天消息参数
    /// </summary>
    public struct ChatMessageParam
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int charID;

        /// <summary>
        /// 消息ID
        /// </summary>
        public int messageID;
    }

    /// <summary>
    /// 战报参数
    /// </summary>
    public struct BattleReportParam
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int    CharID;

        /// <summary>
        /// 战报类型
        /// </summary>
        public short Reason;
    }

    /// <summary>
    /// 英雄选择参数
    /// </summary>
    public struct stSelectHeroParam
    {
        /// <summary>
        /// 角色ID
        /// </summary>
        public int CharId;

        /// <summary>
        /// 角色类型
        /// </summary>
        public int RoleId;
        
        /// <summary>
        /// 英雄位置
        /// </summary>
        public int Pos;
    }

    /// <summary>
    /// 跳过新手教程消息
    /// </summary>
    public struct TeachParam
    {
        /// <summary>
        /// 引导步骤
        /// </summary>
        public short TeachStep;

        /// <summary>
        /// 是否跳过
        /// </summary>
        public byte JumpOver;
        
        /// <summary>
        /// 教程耗时
        /// </summary>
        public int CostTime;
    }

    public struct TeachStepParam
    {
        public int teachStep;
        public int result;
    }
    /// <summary>
    /// stCountryInfo参数
    /// </summary>
    public struct stCountryInfoParam
    {
        public int countryID;
        public byte costType;
    }


    /// <summary>
    /// 创建角色参数
    /// </summary>
    public struct stCreatePlayerParam
    {
        /// <summary>
        /// 玩家名称
        /// </summary>
        public string  name;

        /// <summary>
        /// 玩家头像索引
        /// </summary>
        public int iconIndex;

        /// <summary>
        /// 网络类型
        /// </summary>
        public byte networkType;

        /// <summary>
        /// 手机信息
        /// </summary>
        public string device;

        /// <summary>
        /// 语言类型
        /// </summary>
        public byte languageType;

        /// <summary>
        /// 国家ID
        /// </summary>
        public int countryID;
    }

    /// <summary>
    /// 装备道具参数
    /// </summary>
    public struct stEquipPropParam
    {
        /// <summary>
        /// 操作类型1.装备 2.卸载
        /// </summary>
        public int opp_type;

        /// <summary>
        /// 英雄的instanceID
        /// </summary>
        public int hero_instanceID;

        /// <summary>
        /// 装备instanceID
        /// </summary>
        public int equipInstanceID;
    }

    /// <summary>
    /// 登陆参数
    /// </summary>
    public struct stLoginParam
    {
        /// <summary>
        /// 服务器Index
        /// </summary>
        public int serverIndex;

        /// <summary>
        /// 服务器名称
        /// </summary>
        public string strName;

        /// <summary>
        /// 密码
        /// </summary>
        public string  strPsw;

        /// <summary>
        /// 版本
        /// </summary>
        public string strVersion;
    }

    //! 新版登陆声明结构
    public struct stYYBUserInfoParam
    {
        public string _yyb_openId;
        public byte _yyb_type;          //!< QQ or WX
        public string _yyb_openkey;
        public string _yyb_pay_token;   //!< 登陆时返回 openkey 有效期只有 2 小时
        public int _isNewPlayer; //!< 1:新玩家 0:老玩家
        public string _yyb_pf;
        public string _yyb_pfKey;
    }

    /// <summary>
    /// 更换英雄位置参数
    /// </summary>
    public struct stSwapHeroInfoParam
    {
        /// <summary>
        /// 更换类型
        /// </summary>
        public byte swapType;

        /// <summary>
        /// 请求者玩家ID
        /// </summary>
        public int applyCharID;

        /// <summary>
        /// 交换目标角色
        /// </summary>
        public int dealCharID;
    }

    /// <summary>
    /// 活动奖励时间参数
    /// </summary>
    public struct ActivityAwardTimeParam
    {
        public DateTime beginTime;
        public DateTime endTime;
    }

    /// <summary>
    /// Boss出生参数
    /// </summary>
    public struct BossBornParam
    {
        public int bossId;
        public byte bornTime;
    }

    /// <summary>
    /// 游戏状态参数
    /// </summary>
    public struct GameStateParam
    {
        public int gameState;
        public int playTime;
    }

    /// <summary>
    /// PVE战斗结束参数
    /// </summary>
    public struct PVEBattleEndParam
    {
        public int mKillNum;
        public int mKilledNum;
        public int mComboHit;
        public int mMaxDamage;
        public int mMaxMoney;
        public int mCombatTime;
    }
}
#endif
