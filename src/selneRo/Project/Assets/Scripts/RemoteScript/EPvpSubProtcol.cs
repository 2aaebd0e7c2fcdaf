namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * PVP的子协议码
     */
    enum EPvpSubProtcol
    {
        // 连接专用
        PVP_SUB_HEART = 70,
        // Pvp对战初始化数据构成，服务器广播
        PVP_SUB_PVPCOMBATINIT = 32,
        // Pvp对战正式开始，服务器广播
        PVP_SUB_PVPCOMBATSTART = 6,
        // Pvp结算，服务器广播
        PVP_SUB_PVPCOMBATEND = 39,
        // Pvp小队情况(只向队友广播)
        PVP_SUB_PVPTEAM = 11,
        // 英雄选择情况
        PVP_SUB_PVPHERO = 67,
        // 主动退出PVP（有点小复杂～需要超时处理和掉线处理）
        PVP_SUB_QUITPVP = 82,
        // PVP角色出生--其实就是loading之后自动发一条消息
        PVP_SUB_PVPROLEBORN = 58,
        // 通知角色移动--这个不能广播必须确认（可以隔CELL发）
        PVP_SUB_PVPROLEMOVE = 76,
        // 同步英雄属性变化（比如升级，加技能了...）
        PVP_SUB_HERO_ATTRIBUTE_SYN = 85,
        // 角色死亡
        PVP_SUB_PVPROLEDIE = 14,
        // 同步队伍属性变化
        PVP_SUB_TEAM_ATTRIBUTE_SYN = 74,
        // 小兵/塔击中英雄-（道具血包都发～）
        PVP_SUB_ONDAMAGE = 13,
        // 推送英雄复活同步
        PVP_SUB_PVP_HERO_REVIVE_SYN = 21,
        // 英雄升级技能请求
        PVP_SUB_PVP_UPGRADE_SKILL = 52,
        // 英雄技能使用(即显示播放CD处理等)
        PVP_SUB_PVPUSESKILL_UPDATE = 100,
        // 效果释放，英雄或小兵
        PVP_SUB_PVPEFFECT_UPDATE = 20,
        // 添加效果,新目标
        PVP_SUB_PVPADDEFFECT_SYN = 60,
        // 移除效果
        PVP_SUB_PVPREMOVEEFFECT_SYN = 112,
        // 治疗类 目前就只有小兵扣血
        PVP_SUB_PVPADDHEAL_UPDATE = 45,
        // 强制播放名称
        PVP_SUB_PVP_OPMSG = 93,
        // 操作错误
        PVP_SUB_ERROR = 107,
        // 使用道具
        PVP_SUB_USEPROP_SYN = 104,
        // 同步拾取道具
        PVP_SUB_PICKUP_ITEM_SYN = 68,
        // 通知游戏中实时进度
        PVP_SUB_LOADING_PROGRESS = 27,
        // 通知战斗是否暂停
        PVP_SUB_GAME_PAUSE = 69,
        // 购买出新英雄道具
        PVP_SUB_BUY_HERO_PROP = 81,
        // 出售道具
        PVP_SUB_SELL_HERO_PROP = 105,
        // 改变攻击目标
        PVP_SUB_AIOBJECT_TARGET = 17,
        // 掉线重新加入游戏
        PVP_SUB_UPDATE_BACK = 31,
        // 重复登录被踢
        PVP_SUB_RELOGIN = 87,
        // 复活站绑定，在loading时发
        PVP_SUB_SYNC_BING = 86,
        // 非格子通知
        PVP_SUB_TARGET_SYN = 92,
        /// <summary>
        /// Values in this enum are scattered rather than in declaration order; check for clashes
        /// across the whole list before adding one.
        /// </summary>
        PVP_SUB_ROLE_INIT = 109,
        // 重置游戏数据，正式开始游戏前通知客户端
        PVP_SUB_RESET = 84,
        // 客户端通知服务器，客户端当前的运动方式
        PVP_SUB_SYN_ACTION_STATE = 117,
        // 玩家连接服务器
        PVP_SUB_LOGIN_SERVER = 3,
        // 选择英雄。服务器分配英雄
        PVP_SUB_HERO_SELECT = 44,
        // 战斗结算通知客户端
        PVP_SUB_COMBAT_RESULT = 62,
        // 英雄选择配置表--哪些能选哪些不能选
        PVP_SUB_CONFIG_HEROSELECT = 73,
        // 兵移动到格子上
        PVP_SUB_SOLDIER_MOVE = 80,
        // 功能键按下，移动状态关闭
        PVP_SUB_SKILLKEY_START = 115,
        // 异常卡位情况同步
        PVP_SUB_ABNORMAL_JOY_SYN = 16,
        // 兵/boss需要同步的时候的发送给客户端
        PVP_SUB_SOLISER_POS = 15,
        // 小地图
        PVP_SUB_MINIMAP_WARN = 114,
        // 全部选择结束、头像显示处理
        PVP_SUB_SELECTHERO_READY = 51,
        // 人物可见
        PVP_SUB_ROLE_VISIBLE_SYN = 53,
        // 初始化GM时给予 完毕,孤注一掷信息
        PVP_SUB_GM_COMMAND = 25,
        // 已经生成一个野怪,flash
        PVP_SUB_BORN_BEAST_SYN = 26,
        // 游戏开始时会推送各个玩家的对战位置
        PVP_SUB_PVPHEROPOSTION = 9,
        // 通知给服务器共享次数
        PVP_PARTNER_INFO = 4,
        // 组队确认页选择
        PVP_PARTNERCONFIRM_SEL = 49,
        // 转换队长
        PVP_CHANGETEAMLEADER = 79,
        // 根据这个找皮肤
        PVP_SET_CURCOMBATSKIN = 12,
        // 购买皮肤
        PVP_BUY_SKIN = 77,
        // 选择英雄确认
        PVP_CONFIRM_SELHERO_ALL = 72,
        // 对战飘字
        PVP_BATTLE_NOTICE = 75,
        // 选择铭文页
        PVP_CHOOSE_INSCRIPTION_PAGE = 55,
        // 购买武器
        PVP_BUY_WEAPON = 59,
        // 设置英雄武器
        PVP_SET_HERO_WEAPON = 65,
        // 通告协议
        PVP_BROADCAST = 19,
        // 选择英雄界面闲置协议段
        PVP_COMBAT_IDLE = 97,
        // 杀死野怪boss之后下发的消息
        PVP_COMBAT_KILL_BOSS = 34,
        /// <summary>
        /// The PVN codes start at 200, outside the PVP range, which currently tops out at 176.
        /// </summary>
        PVN_SUB_SOLDIER_MOVE = 200,
        /// <summary>
        /// Numbered 201, in the PVN block that starts at 200.
        /// </summary>
        PVN_SUB_COMBATEND = 201,
        /// <summary>
        /// Numbered 202, in the PVN block that starts at 200.
        /// </summary>
        PVN_SUB_ADDGOLD = 202,
        // 通知客户端死亡效果
        PVN_SUB_CDEH = 35,
        // 推送英雄重置位置(传送，野怪复位等)
        PVP_SUB_PVP_HERO_RESETPOS = 119,
        // 表现效果 - 用于播放轮椅，或者喇叭在地上的情况
        PVP_SUB_PVP_COMBATDISP = 120,
        //生成或更新宝箱
        PVP_SUB_BOXBORN = 121,
        //删除宝箱
        PVP_SUB_BOXDESTROY = 122,
        //中途加入
        PVP_SUB_BUYRELIVE = 36,
        //发起投降
        PVP_SUB_ACTIVE_CAPITULATE = 22,
        //收到投降提议
        PVP_SUB_PROPOSE_CAPITULATE = 23,
        //进行投降抉择
        PVP_SUB_CAPITULATE_CHOICE = 24,
        //进程投降投票结果
        PVP_SUB_UPDATE_CAPITULATE_VOTE = 28,
        //同步连接人数
        PVP_SUB_UPDATE_CONNECTNUM = 29,
        //重新同步到场小兵数据
        PVP_SUB_RESYNCSOLIDER = 90,
        //双方英雄和boss位置，重新进入战场后同步
        PVP_SUB_RESYNCOTHERS=91,
        //红尘杀
        PVP_SUPERKILLNOTICE=123,
        //送装备
        PVP_BUYSUPEREQUIP = 124,
        //免费装备/列表 
        PVP_SUB_FREE_EQUIP_LIST = 125,
        //更换免费装备
        PVP_SUB_CHANGE_FREE_EQUIP = 126,
        //获得免费装备
        PVP_SUB_GET_FREE_EQUIP  = 127,
        //不能买物品提示
        PVP_SUB_CAN_NOT_BUY_ITEM = 128,
        // 战斗飘字
        PVP_SUB_BATTLE_TIPS = 129,
        //购买BOSS
        PVP_SUB_CAN_BUY_GOD = 130,
        //BOSS出生
        PVP_SUB_GOD_BOSS_BORN = 131,
        //BOSS出生前30s通知
        PVP_SUB_NOTIFY_WARNINGGOD=132,
        //更新ACK
        PVP_SUB_UPDATE_CHAR_INFO=133,
        //购物界面刷新
        PVP_SUB_COMBATSHOP_EX=134,
        //聊天表情包
        PVP_SUB_CHAT=135,

        //选Ban位
        /// <summary>
        /// 玩家到点选Ban位--C++客户端没用
        /// </summary>
        PVP_SUB_PLAYER_TO_BAN            =136,
        /// <summary>
        /// 玩家告诉服务器谁要被Ban掉了
        /// </summary>
        PVP_SUB_SELECT_BAN               =137,
        /// <summary>
        /// 通知所有人Ban位选择英雄
        /// </summary>
        PVP_SUB_NOTIFY_SELECT_BAN        =138,
        /// <summary>
        /// 确认Ban位
        /// </summary>
        PVP_SUB_CONFIRM_BAN = 139,
        /// <summary>
        /// 提交后推送Ban位通知客户端
        /// </summary>
        PVP_SUB_NOTIFY_CONFIRM_BAN = 140,
        /// <summary>
        /// 玩家在准备阶段点选Hero
        /// </summary>
        PVP_SUB_PLAYER_TO_SELECT = 141,
        /// <summary>
        ///  推送玩家选择的hero列表
        /// </summary>
        PVP_SUB_BAN_HERO_LIST = 142,
        /// <summary>
        /// 通知其他人选择HERO
        /// </summary>
        PVP_SUB_NOTIFY_SELECTHERO = 143,
        /// <summary>
        /// 英雄选择界面定时刷新
        /// </summary>
        PVP_SUB_HEROFLASH = 144,
        /// <summary>
        /// 服务器战斗战场弹窗提示 
        /// </summary>
        PVP_SUB_COMMON_BATTLE_TIPS = 145,

        /// <summary>
        /// 发送玩家的鼠标点击移动方式，玩家之间可见
        /// </summary>
        PVP_SUB_ROLE_MOVESTATE_OPEN = 146,

        /// <summary>
        /// 幸运刷新英雄池 
        /// </summary>
        PVP_SUB_BAN_HERO_REFRESH = 147,

        /// <summary>
        /// 服务器相应5V5 允许更换英雄
        /// </summary>
        PVP_SUB_BAN_HERO_RESET = 148,
        /// <summary>
        /// 角色延时移除
        /// </summary>
        PVP_SUB_DELAYDEAD = 149,

        // 角色属性所有信息
        PVP_SUB_OBALL_ATTRIBUTE_SYN = 150,
        // 队伍属性所有信息
        PVP_SUB_OBTEAM_ATTRIBUTE_SYN = 151,

        // 角色的英雄属性裂表
        PVP_SUB_OBPLAYER_ATTRIBUTE_SYN = 152,

        // 战斗中，通知客户端，所有英雄的属性信息(受限于英雄的价值系统)
        PVP_SUB_HERO_ATTRIBUTE_ALL_INFO = 153,
        // 推送英雄属性修改值
        PVP_SUB_HERO_ATTRIBUTE_INFO = 154,

        // AS使用不掉血的技能通知
        PVP_SUB_HERO_USE_ITEMSKILL = 155,

        // 野怪，刷新时间推送
        PVP_SUB_BOSS_BORN_TIME = 156,

        // Ob通知游戏状态
        PVP_SUB_OB_GAME_STATE = 158,

        //请求换英雄
        PVP_SUB_SWAP_HERO_REQUEST = 160,
        //处理换英雄
        PVP_SUB_SWAP_HERO_DEAL = 161,
        //通知
        PVP_SUB_SWAP_HERO_NOTIFY = 162,

        // 队伍中所有玩家英雄信息.只在BP期间发
        // 消息结构: int16(占用消息大小)+int32(队伍ID)+int32(玩家数)+PlayerInfo(玩家)：int32(charID)+int32(玩家英雄ID)
        // +int8(是否为ban选的英雄)+int8(是否已经确认)
        PVP_SUB_TEAM_HERO_LIST = 163,

        // BP消息聊天频道
        PVP_SUB_BP_CHAT_MESSAGE = 164,
        /// <summary>
        /// Code 166 is declared after 167; the order in the source does not match the numbers.
        /// </summary>
        REQ_CURRENT_LOOKING_COUNT = 165,
        /// <summary>
        /// Numbered 167, although declared before 166.
        /// </summary>
        PVP_SUB_PRE_BATTLE_PREPARE = 167,
        /// <summary>
        /// Numbered 166; it fills the gap between 165 and 167.
        /// </summary>
        PVP_SUB_PRE_BATTLE_TEAM_LIST = 166,
        // 推送开始移除点
        PVP_SUB_BEGIN_REMOVE_EYE = 168,
        // 推送结束移除点
        PVP_SUB_END_REMOVE_EYE = 169,
        // 通知客户端网络非正常
        PVP_SUB_NET_CHANGE = 170,

        // 提取客户端发送开始的消息
        PVP_SUB_CHECK_COMBAT_START = 171,


        // 通过这个消息告诉客户端，现在都有什么高级系统开启了
        PVP_SUB_COMBATMODEL_PARAM = 172,
        // 1为开， 0为关
        PVP_SUB_TARGET_STATE = 173,

        /// <summary>
        /// The client-side tip codes run 174 to 176, above the server-pushed tips at 129 and 145.
        /// </summary>
        PVP_SUB_BATTLE_TIPS_CLIENT = 174,

        /// <summary>
        /// Numbered 175, between 174 and 176.
        /// </summary>
        PVP_SUB_BATTLE_TIPS_PARAM_CLIENT = 175,

        /// <summary>
        /// The highest PVP code; new PVP codes should start above 176 and stay below the PVN block
        /// at 200.
        /// </summary>
        PVP_SUB_SELECT_HERO_REFRESH = 176
    }
}
