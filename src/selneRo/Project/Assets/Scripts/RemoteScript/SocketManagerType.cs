namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// 网络类型
    /// </summary>
public enum SocketManagerType
    {
        /// <summary>
        /// 公共服务连接
        /// </summary>
        PUBLISH_SOCKET,
        /// <summary>
        /// 游戏服连接
        /// </summary>
        GAME_SOCKET,
        /// <summary>
        /// 匹配服连接
        /// </summary>
        COMBAT_SOCKET,
        /// <summary>
        /// The spellings the screens use.
        /// </summary>
        GAME_SERVER = GAME_SOCKET,
        COMBAT_SERVER = COMBAT_SOCKET,
        Combat = COMBAT_SOCKET,
        CombatSocket = COMBAT_SOCKET,
        SocketManagerType_Combat = COMBAT_SOCKET,
        PVP_GAME_SOCKET_MANAGER = COMBAT_SOCKET,
    }
}
