namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// 连接状态
    /// </summary>
	public enum SOCKET_STATUS
	{
        /// <summary>
        /// 连接中
        /// </summary>
		CONNECTING=0,
        /// <summary>
        /// 已连接
        /// </summary>
		CONNECTED=1,
        /// <summary>
        /// 关闭中
        /// </summary>
		CLOSING=2,
        /// <summary>
        /// 已关闭
        /// </summary>
		CLOSED=3,
	}
}
