using xGameUtility;
using selneRo.GameLogic.ConfigFile;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;

namespace selneRo.GameLogic.GameHallLogic.ChatSystem
{
    /// <summary>
    /// 聊天系统: the friend chatted with now, and the messages the server delivers, kept with the
    /// friend they belong to and in the local chat record files.
    /// </summary>
    public class ChatSystem
    {
        TSimpleNotifier<int> mCurrentChatTarget = new TSimpleNotifier<int>(0);
        /// <summary>
        /// Character id of the friend whose chat is open, 0 for none.
        /// </summary>
        public TSimpleNotifier<int> CurrentChatTarget
        {
            get { return mCurrentChatTarget; }
        }

        /// <summary>
        /// Text of the last message this player sent; the server's echo of it carries no text.
        /// </summary>
        public string lastSendChatMessage { get; internal set; } = string.Empty;

        /// <summary>
        /// Opening a friend's chat marks that friend's messages as read.
        /// </summary>
        public void SetCurrentChatTarget(int charId)
        {
            mCurrentChatTarget.Value = charId;
            FriendData friend = FriendSystem.Instance.GetFriendData(charId);
            if (friend != null)
            {
                friend.ChatInfoMgr.SetFriendMsgHasRead();
            }
        }

        /// <summary>
        /// Sends a line to a friend (chat 1); the server's echo of it, which carries no text, adds it to the chat.
        /// </summary>
        public void RequestSendFriendChat(FriendData friend, string msg)
        {
            lastSendChatMessage = msg;
            TSingleton<NetManager>.GetInstance().SendToServerChatProtcal((short)EChatSubProtcol.ChatSubProtcol_Chat, (byte)ChatChannel.FriendChat, friend.CharID, friend.BelongServerID, msg);
        }

        /// <summary>
        /// targetId is the friend the message belongs to (or the corps id on the corps channel).
        /// A friend's message counts as unread unless his chat is the open one.
        /// </summary>
        internal void OnServerNotifyChatMessage(ChatChannel channel, int sourceId, int targetId, int time, string msg)
        {
            ChatMessage chatMsg = new ChatMessage();
            chatMsg.chatType = channel;
            chatMsg.relativeFriendID = targetId;
            chatMsg.sourcePlayerId = sourceId;
            chatMsg.chatMsg = msg ?? string.Empty;
            chatMsg.time = time;
            chatMsg.chatSource = sourceId == TSingleton<UserData>.GetInstance().charId ? ChatSourceType.Self : ChatSourceType.OtherPerson;

            if (channel == ChatChannel.FriendChat)
            {
                FriendData friend = FriendSystem.Instance.GetFriendData(targetId);
                if (friend != null)
                {
                    bool isUnread = chatMsg.chatSource != ChatSourceType.Self && mCurrentChatTarget.Value != targetId;
                    friend.ChatInfoMgr.AddChatRecordHis(chatMsg, isUnread);
                    friend.ChatInfoMgr.AddChatRecord(chatMsg, isUnread);
                }
            }

            TSingleton<ServerConfigFileManager>.GetInstance().chatFileMgr.AddChatMessage(targetId, chatMsg);
        }
    }
}
