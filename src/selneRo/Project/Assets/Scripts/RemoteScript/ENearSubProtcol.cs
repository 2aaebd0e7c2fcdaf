namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 附近的子协议码
     */
	enum ENearSubProtcol
	{
		// 附近登录
        NEAR_SUB_USERINFO = 1,
		// 申请网络代理
        NEAR_SUB_PROXY = 2,
		// 通知加入游戏准备完毕
        NEAR_SUB_READY = 3
	}
}
