/*
 * Numeric sub-codes for the player message family, covering login, characters, inscriptions,
 * items, stores, talents, charging, gems and settings. Every member has an explicit value, so
 * declaration order does not set numbers: COUNTRY_FLAG (129) is declared before CORPS_INVITE_LIST
 * (128), and moving lines changes nothing, while changing a number changes the code. Values are
 * not contiguous: 8–10, 12, 18–25, 28–31, 45, 69, 89–98, 106–108, 127, 143–144, 147–148, 155 and
 * 172–209 are unused. LOGIN_SUB_HEART (1) and PUBLIC_LOGIN_SUB_NOTIFYACTIVE (114) carry the same
 * heartbeat comment but are different codes. Casting any int to this type compiles even when no
 * member has that value, so 8 gives an unnamed value rather than an error. With no access modifier
 * the enum is internal, visible only inside its assembly.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 登陆的子协议码
     */
    enum EPlayerSubProtcol
    {
	    /**
	     * 心跳包
	     */
        LOGIN_SUB_HEART = 1,

 	    /**
	     * 登陆包，用于登陆
	     */
        LOGIN_SUB_COMMAND_LOGIN = 2,
        
	    /**
	     * 创建角色
	     */
        LOGIN_SUB_CREATE_CHAR = 3,

	    /**
	     * 获取角色信息
	     */
        LOGIN_SUB_GET_CHAR_INFO = 4,
        
	    /**
	     * 更新角色信息
	     */
        LOGIN_SUB_UPDATE_CHAR_INFO = 5,
        
	    /**
	     * 选择地图
	     */
        LOGIN_SUB_CHOOSE_MAP = 6,

	    /**
	     * 更新英雄信息
	     */
        LOGIN_SUB_HERO_INFO = 7,
	    /**
	     * 更新角色皮肤信息
	     */
        LOGIN_SUB_SKIN_INFO = 11,
        
        /**
         * 链接断开
         */
        LOGIN_SUB_SERVEROFFLINE = 13,

        //首次登陆
        LOGIN_SUB_FRISTLOGIN=14,

        /**
        * 获取当前版本号
        */
        LOGIN_SUB_VERSION = 15,

        //新手引导
        LOGIN_SUB_TEACH = 16,

        //新手指引礼包
        TEACH_REWARD = 17,
        
	    /**
	     * 请求更新铭文信息
	     */
        LOGIN_SUB_BATTLE_INFO = 26,
	    /**
	     * 更新铭文信息
	     */
        LOGIN_SUB_UPDATE_BATTLE_INFO = 27,
	    /**
	     * 请求铭文
	     */
        USER_REQUEST_INSCRIPTION = 32,
	    /**
	     * 装备铭文
	     */
        USER_EQUIP_INSCRIPTION = 33,
	    /**
	     * 铭文合成
	     */
        USER_FUSION_INSCRIPTION = 34,
	    /**
	     * 铭文洗练
	     */
        USER_POLISH_INSCRIPTION = 35,
	    /**
	     * 铭文购买
	     */
        USER_BUY_INSCRIPTION = 36,
	    /**
	     * 请求铭文页信息
	     */
        USER_REQUEST_INSCRIPTION_PAGE = 37,

	    /**
	     * 铭文修理
	     */
        USER_REPAIR_INSCRIPTION = 38,
	    /**
	     * 铭文新开铭文页信息
	     */
        USER_NEW_INSCRIPTION_PAGE = 39,

	    /**
	     * 角色状态
	     */
        LOGIN_SUB_UPDATE_CHARSTATUS = 40,
	    /**
	     * 购买商业道具信息
	     */
        USER_BUYSTORITEM = 41,
	    /**
	     * 玩家背包信息
	     */
        USER_UPDATEPLAYERDEPOT = 42,
	    /**
	     * 英雄信息
	     */
        USER_UPDATEHERO = 43,
	    /**
	     * 英雄装备信息
	     */
        HERO_EQUIP_PROP = 44,
	    /**
	     * 卖出非战斗背包内道具信息
	     */
        SELL_PROP_OUT_BATTLE = 46,
	    /**
	     * 装备强化 
	     */
        USER_STRENGTHEN_PROP = 47,
	    /**
	     * 装备洗练 
	     */
        USER_WASH_PROP = 48,
        /**
         * 男爵等级提升
         */
        USER_LEVEL_UP_STORE_HERO = 49,
        /**
         * 任务列表
         */
        USER_MISSION = 50,
	    /**
	     * 请求领取任务奖励 
	     */
        USER_MISSION_REWARD = 51,
	    /**
	     * 请求商城道具已购买个数
	     */
        USER_STOREITEM_BUY_COUNT = 52,
	    /**
	     * 开启宝箱
	     */
        USER_OPEN_BOX =53,
	    /**
	     * 请求全服道具宝箱信息 
	     */
        UER_REQUSET_ALL_DEPOT_INFO=54,
	    /**
	     * 前台信息通知 
	     */
        USER_NOTIFY_ERROR=55,
	    /**
	     * 更新星钻数量 
	     */
        USER_UPDATE_SKIN=56,
	    /**
	     * 幸运豆服务器信息 
	     */
        USER_SERVER_MESSAGE=57,
	    /**
	     * 请求英雄装备框, 返回英雄装备框数据 
	     */
        USER_REQUEST_SHAPE_FRAME=58,
	    /**
	     * 更新皮肤装备框 
	     */
        USER_UPDATE_SHAPEFRAME=59,
	    /**
	     * 设置使用的皮肤装备框 
	     */
        USER_SET_USING_FRAME=60,
	    /**
	     * 请求兵器
	     */
        USER_REQUEST_WEAPON=61,
	    /**
	     * 更新兵器
	     */
        USER_UPDATE_WEAPON=62,
	    /**
	     * 领取石头
	     */
        TALENT_GET_STONE=63,
	    /**
	     * 更新天赋石数量
	     */
        TALENT_UPDATE_STONE=64,
        /**
         * 激活天赋
         */
        TALENT_ACTIVE=65,
        /**
         * 天赋重置
         */
        TALENT_RESET=66,
        /**
         * 获得兵粮
         */
        USER_GET_POWER=67,
        /**
         * 购买兵粮
         */
        USER_BUY_POWER=68,
	    /**
	     * 请求充值
	     */
        USER_CHARGE=70,
	    /**
	     * 请求充值数目
	     */
        USER_CHARGE_UPDATE_COUNT=71,
	    /**
	     * 更新月卡卡时 
	     */
        USER_UPDATE_MONTHCARD_TIME=72,
	    /**
	     * 同步服务器时间 
	     */
        USER_SYNC_SERVER_TIME=73,
	    /**
	     * 刷新英雄试炼 
	     */
        USER_NOTIFY_REFRESH_WEEKFREE=74,
	    /**
	     * 请求英雄试炼 
	     */
        USER_REQUEST_WEEKFREE=75,
	    /**
	     * 充值转换为人民币 
	     */
        USER_CHARGE_BY_MONEY=76,
	    /**
	     * 充值配置表 
	     */
        USER_CHARGE_CONFIG_DATA=77,
	    /**
	     * 对战结算 
	     */
        USER_COMBAT_RESULT=78,
	    /**
	     * 商店配置 
	     */
        USER_STORE_CONFIG=79,
	    /**
	     * 战报分享
	     */
        BATTLE_REPORT=80,
	    /**
	     * 用户未读消息
	     */
        USER_UNREAD_CHAT_MESSAGE=81,
	    /**
	     * 分享成功
	     */
        USER_SHARE_SUCCESS=82,
	    /**
	     * 请求绑定账户奖励
	     */
        USER_REQ_BIND_ACCOUNT_AWARD=83,
        /**
         * 通知道具商店更新
         */
        USER_NOTIFY_STOREUPDATE = 84,
        /**
         * 购买天梯赛门票
         */
        BUY_TIANTI_TICKET = 85,
	    /**
	     * 请求体力
	     */
        USER_REQUSET_GETTILI=86,
	    /**
	     * 续费信誉分 
	     */
        USER_RENEW_CREDIT=87,

        //请求军团聊天信息
        REQUEST_CORPS_CHAT_MSG=88,

	    /**
	     * 请求GM命令
	     */
        UER_REQUSET_GM_CMD=99,
	    /**
	     * 请求提升圣物
	     */
        USER_REQUEST_LEVELUP_AMULET = 100,
	    /**
	     * 请求装备圣物
	     */
        USER_REQUEST_EQUIP_AMULET = 101,
	    /**
	     * 请求圣物
	     */
        USER_UPDATA_AMULET = 102,
	    /**
	     * 请求分解圣物
	     */
        USER_REQUEST_DISPOSE_AMULET = 103,
	    /**
	     * 通知换上圣品
	     */
        USER_NOTIFY_CHAR_AMULET = 104,
	    /**
	     * 请求更改头像
	     */
        UPDATE_SUMMONER_ICON = 105,
        /**
         * 非法
         */
        USER_NOTIFY_CHAR_HANGUP = 109,
	    /**
	     * 角色信息 
	     */
        USER_CHAR_INFORMATION=110,
	    /**
	     * 改名
	     */
        USER_NAME_CHANGE = 111,
	    /**
	     * 游戏建议配置
	     */
        USER_SUGGEST_CONFIG = 112,
	    /**
	     * 游戏建议提交 
	     */
        USER_COMMIT_SUGGEST=113,
	    /**
	     * 心跳包
	     */
        PUBLIC_LOGIN_SUB_NOTIFYACTIVE = 114,
	    /**
	     * 活动进行中
	     */
        PUBLIC_LOGIN_SUB_GAMEACTIVE = 115,
	    /**
	     * 版本更新 
	     */
        PUBLIC_LOGIN_SUB_NOTIFYUPDATA = 116,
	    /**
	     * 修改铭文页名字
	     */
        USER_MODIFY_INSCRIPTION_PAGE_NAME = 117,
	    /**
	     * 更新铭文耐久度请求
	     */
        INSCRIPTION_UPDATE_DURATION = 118,
	    /**
	     * 铭文耐久度变化通知 
	     */
        USER_NOTIFY_DURATION = 119,
	    /**
	     * 获取服务器列表图标对应路径
	     */
        SERVER_ICON_PATH = 120,
	    /**
	     * 获取各个匹配服务器Ping值
	     */
        COMBAT_SERVER_PINGLIST = 121,
        /**
         * 引导去评价
         */
        USER_NOTIFY_GOTOAPPSTAR = 122,
	    /**
	     * 应用宝平台游戏用户信息
	     */
        YYB_USER_INFO = 123,
	    /**
	     * 应用宝平台游戏支付成功通知 
	     */
        YYB_PAY_SUC=124,
	    /**
	     * 应用宝平台游戏商品请求 
	     */
        YYB_PRE_PURCHASE_PRODUCT=125,
	    /**
	     * 请求获取商店
	     */
        USER_REQUEST_NORMALVERSION = 126,
        /**
         * 国家旗帜，玩家战绩
         */
        COUNTRY_FLAG = 129,
	    /**
	     * 请求军团邀请名单
	     */
        CORPS_INVITE_LIST = 128,
	    /**
	     * 金币增益相关
	     */
        COIN_AWARD_RATE_TIME = 130,
	    /**
	     * 设置本地语言
	     */
        USER_LANGUAGE_TYPE = 131,
	    /**
	     * 请求配置
	     */
        USER_CONFIG = 132,
	    /**
	     * 兑换金币
	     */
        EXCHANGE_MONEY = 133,
	    /**
	     * 洗练圣灵
	     */
        GEM_MANY_POLISH = 134,
	    /**
	     * 选择洗练属性
	     */
        GEM_CHOOSE_POLISH_ATTRIBUTE = 135,
	    /**
	     * 玩家Tags信息
	     */
        USER_TAGS_INFO=136,
	    /**
	     * 5v5pve到5v5pvp，pvp到pve
	     */
        USER_5v5_PVE_OR_PVP = 137,
	    /**
	     * 更新开发者平台信息
	     */
        FACEBOOK_UPDATE_INFO = 138,
	    /**
	     * 圣灵批量合成
	     */
        GEM_FUSION_BATCH = 139,
	    /**
	     * 请求更新好友
	     */
        FACEBOOK_UPDATE_FRIENDLIST = 140,
	    /**
	     * 通知更新靠谱主播信息
	     */
        AFREECA_UPDATEBJ = 141,
        /**
         * 神秘礼包
         */
        STORE_GAIN_LUCKY_PACKAGE=142,
        /**
         * 角色普通战斗信息
         */
        USER_CHAR_COMMON_BATTLE_INFORMATION=145,

        /**
         * 角色战斗数据
         */
        USER_CHAR_BATTLE_DATA=146,
        /**
         *  PVE进行商店购物前调用服务器，由服务器发送PVE的数据信息
         */
        LOGIN_SUB_PVEINFO_REPORT = 149,

        /**
         * 更新筹码商店
         */
        UPDATE_CHIP_STORE=150,
	    /**
	     * 筹码商店兑换
	     */
        CHIP_STORE_EXCHANGE=151,
	    /**
	     * 请求客户端数目
	     */
        CLIENT_UI_COUNT=152,
	    /**
	     * 商店拉取
	     */
        EMPLOYER_STORE=153,
	    /**
	     * 商店购买
	     */
        EMPLOYER_STORE_BUY=154,
        /**
         * 申请游戏人数
         */
        PREPARE_BATTLE_LIST = 156,
        /**
         * 设置游戏人数
         */
        SET_PREPARE_BATTLE_LIST = 157,
        
	    /**
	     * 请求新手昵称列表
	     */
        REQ_NEWCOMER_NAME_LIST=158,
        /**
         * 请求创造新手角色
         */
        REQ_CREATE_NEWCOMER = 159,

        /**
         * 圣灵升级
         */
        GEM_UPGRADE = 160,

        /**
         * 圣灵分解
         */
        GEM_DECOMPOSE = 161,
        /**
         * 圣灵页数据列表
         */
        GEM_PAGE_LIST = 162,

        /**
         * 圣灵孔位开启
         */
        GEM_PAGE_SLOT_OPEN = 163,

        /**
         * 圣灵页设置刷新
         */
        GEM_PAGE_SETTING_UPDATE = 164,

        /**
         * 查看硬锁信息，快捷修改
         */
        USER_CONFIG_2=165,

        /// <summary>
        /// LEAGUE_TICKETS opens a run from 166 to 171 that continues straight on from USER_CONFIG_2
        /// (165) with no gap. The league codes here (166, 169, 170) are mixed with setting, store
        /// and item codes, so numbers do not group by feature. A new code needs a value checked
        /// against every member, not just the last one. A repeated value still compiles and simply
        /// makes the new name an alias of the old code.
        /// </summary>
        LEAGUE_TICKETS = 166,

        /// <summary>
        /// USER_SETTING (167), USER_CONFIG (132) and USER_CONFIG_2 (165) have similar names but
        /// three different values. Choosing among them by name alone can give a different code than
        /// intended.
        /// </summary>
        USER_SETTING=167,

        /// <summary>
        /// STORE_RECOMMEND (168) is one of several store-related codes spread across the range. The
        /// others include USER_STOREITEM_BUY_COUNT (52), USER_STORE_CONFIG (79),
        /// USER_NOTIFY_STOREUPDATE (84), UPDATE_CHIP_STORE (150) and EMPLOYER_STORE (153); no
        /// single block holds them.
        /// </summary>
        STORE_RECOMMEND=168,

        //军团天赋
        LEAGUE_HERO_TALENT=169,
        //军团重置天赋
        LEAGUE_RESET_TALENT=170,

        // 道具分解转换
        OVERLAP_PROP_EXCHANGE = 171,

        /*
            武器的等级
        */
        WEAPON_UP_LV_CONFIGURATION = 210,
        /// <summary>
        /// WEAPON_UP_LV_REQUEST (211) pairs by name with WEAPON_UP_LV_CONFIGURATION (210) under the
        /// weapon-level block comment. It is separate from USER_REQUEST_WEAPON (61) and
        /// USER_UPDATE_WEAPON (62). The jump from OVERLAP_PROP_EXCHANGE (171) to 210 leaves 172–209
        /// unused. AGREE_RELIEF (212) closes the enum without a trailing comma, so a member added
        /// after it needs a comma inserted first.
        /// </summary>
        WEAPON_UP_LV_REQUEST = 211,

        // 同意解封
        AGREE_RELIEF = 212
    }
}
