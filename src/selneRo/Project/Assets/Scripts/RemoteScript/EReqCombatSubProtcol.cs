namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 匹配的子协议码
     */
	enum EReqCombatSubProtcol
	{
        // 加入匹配列表
        REQCOMBAT_SUB_JOIN_COMBAT = 1,
        // 取消匹配
        REQCOMBAT_SUB_CANCEL_PVPMATCH = 2,
        // 请求匹配实力相近列表
        REQCOMBAT_SUB_PK_RANK_PLAYER = 3,
        // 挑战指定玩家
        REQCOMBAT_SUB_CHALLENGE_PLAYER = 4,
        // 领取战斗结算奖励
        USER_GET_BATTLE_AWARD = 5,
        // PVE战斗结束 
        REQCOMBAT_SUB_PVE_BATTLE_END = 23,
        //请求PVE服务器响应
        REQCOMBAT_SUB_PVECOMBATINIT = 42,
        // 匹配服务器通知客户端连接哪个服务器
        REQCOMBAT_SUB_COMBATSERVERINFO = 72,
        // 匹配服务器通知客户端可选英雄一览
        REQCOMBAT_SUB_HEROSELECT = 73,
        // 匹配服务器通知客户端哪些英雄能选中，哪些不能，感觉没用
        REQCOMBAT_SUB_CONFIG_HEROSELECT = 74,
        // 向gw发送队伍信息
        REQCOMBAT_SUB_PVETEAMINFO = 75,
        // 向gw发送角色信息
        REQCOMBAT_SUB_PVEHEROINFO = 76,
        // 匹配服务器通知客户端
        REQCOMBAT_SUB_QUITPVE = 77
	}
}
