/*
 * Holds what a corps invite carries: the corps's id, icon, server and name, and the inviter's
 * name.
 */
namespace selneRo.GameLogic.Others.CorpsSystem
{
    /// <summary>
    /// 战队邀请信息
    /// </summary>
    public struct CorpsInviteInfo
    {
        public int corpsID;
        public int corpsIconID;
        public int corpsServerID;
        public string corpsName;
        public string inviterName;
    }
}
