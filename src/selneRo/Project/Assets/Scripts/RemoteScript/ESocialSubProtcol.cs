namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 社交主消息的子协议码
     */
	enum ESocialSubProtcol
	{
        // 搜索玩家
        SOCIAL_SUB_SEARCH_PLAYER = 1,
        // 请求添加好友
        SOCIAL_SUB_REQUEST_ADD_FRIEND = 2,
        // 请求删除好友
        SOCIAL_SUB_DELETE_FRIEND = 3,
        // 更新玩家状态
        SOCIAL_SUB_UPDATE_STATUS = 4,
        // 更新好友列表
        SOCIAL_SUB_UPDATE_FRIEND_LIST = 5,
        // 更新申请列表
        SOCIAL_SUB_UPDATE_APPLY_LIST = 6,
        // 确认是否审批
        SOCIAL_SUB_ACKNOWLEDGE_APPLY = 7,
        // 通知更新好友列表
        SOCIAL_SUB_NOTIFY_FRIEND_SPEC = 8,
        // 请求好友状态
        SOCIAL_SUB_REQUEST_FRIEND_STATE=10,
        // 好友改名
        SOCIAL_SUB_MODIFY_FRIEND_NAME=14,
        // 自动勾选仇人好友
        SOCIAL_SUB_SET_FRIENDS_CHECKED = 15,
        // 请求清理重复好友
        SOCIAL_SUB_SWEEP_ADDFRIEND=16,
        // 开启好友数量额外拓展
        SOCIAL_SUB_EXPEND_FRIEND_LIMIT=18,
        // 雇佣随机好友
        SOCIAL_SUB_EMPLOYMEFRIEND = 19,
        // 获得雇佣好友列表
        SOCIAL_SUB_EMPLOYERFRIEND_LIST = 20,
        // 请求成为好友的被雇佣者
        SOCIAL_SUB_REQBECOMEEMPLOYER = 21
	}
}
