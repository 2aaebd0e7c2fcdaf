namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
    * 连接的子协议码
    */
    enum EConnectSubProtcol
    {
        // 服务器已连接
        SERVER_CONNECTED = 0,
        // 服务器连接丢失
        SERVER_DISCONNECTED = 1,
        // 服务器连接超时
        SERVER_TIMEOUT = 2,
        // 服务器释放
        SERVER_DISPOSE = 3
    }
}
