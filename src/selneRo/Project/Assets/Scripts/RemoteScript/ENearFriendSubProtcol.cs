namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 附近好友的子协议码
     */
	enum ENearFriendSubProtcol
	{
        //加入gprs
        NearFriendSubProtcol_JoinToGprs = 1,
        //退出gprs
        NearFriendSubProtcol_QuitGprs = 2,
        //重新搜索
        NearFriendSubProtcol_ReSearch = 3,
        
	}
}
