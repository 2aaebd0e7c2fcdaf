namespace selneRo.GameLogic.GameHallLogic.ChatSystem
{
    /// <summary>
    /// 好友私聊记录: kept per friend the same way the corps channel keeps its record.
    /// </summary>
    public class FriendChatInfoMgr : CorpsChatInfoMgr
    {
    }
}
