namespace xGame.Net.GameProtocol
{
    /// <summary>
    /// Named by the alias in StoreItem; the tree uses no member of it.
    /// </summary>
    public static class GameProCmdDefine
    {
    }
}
