namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 登陆的子协议码
     */
    enum EPubliSubProtcol
    {
        /// <summary>
        /// 登录游戏服
        /// </summary>
        PUBLIC_LOGIN_SUB_LOGIN = 13,
        /// <summary>
        /// 取得服务器列表
        /// </summary>
        PUBLIC_LOGIN_SUB_SERVERLIST = 14,
        /// <summary>
        /// 选择游戏服
        /// </summary>
        PUBLIC_LOGIN_SUB_SELECT_SERVER = 15,
        /// <summary>
        /// 获取快速登陆账号
        /// </summary>
        PUBLIC_LOGIN_SUB_GET_RAND_ACC = 20,
        /// <summary>
        /// 注册账号，采用ID和password注册
        /// </summary>
        PUBLIC_LOGIN_SUB_REGISTER = 21,
    }
}
