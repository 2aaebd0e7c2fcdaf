namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Sub-commands SeverMessageDelegate sends on the rank channel (24).
    /// </summary>
    static class SocketRankCmd
    {
        public const short RANK_GET_REWARD = (short)ERankSubProtcol.RANK_SUB_GETRANKREWARD;
        public const short RANK_UPDATE_RANK_REWARD = (short)ERankSubProtcol.RANK_SUB_GETRANKREWARDSTATUS;
    }
}
