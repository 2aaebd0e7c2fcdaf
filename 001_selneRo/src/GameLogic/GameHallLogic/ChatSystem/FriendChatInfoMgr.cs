using System.Collections.Generic;
using xGameUtility;

namespace selneRo.GameLogic.GameHallLogic.ChatSystem
{
    /// <summary>
    /// 好友私聊记录: the messages exchanged with one friend and how many of his are unread.
    /// </summary>
    public class FriendChatInfoMgr
    {
        TSimpleNotifier<int> mCurrentUnreadMsgCount = new TSimpleNotifier<int>(0);
        public TSimpleNotifier<int> CurrentUnreadMsgCount
        {
            get { return mCurrentUnreadMsgCount; }
        }

        List<ChatMessage> mMessageList = new List<ChatMessage>();
        public List<ChatMessage> MessageList
        {
            get { return mMessageList; }
        }

        internal void AddChatRecord(ChatMessage chatMsg, bool isUnreadMsg)
        {
            mMessageList.Add(chatMsg);
            if (isUnreadMsg)
            {
                mCurrentUnreadMsgCount.Value += 1;
            }
        }

        internal void SetFriendMsgHasRead()
        {
            mCurrentUnreadMsgCount.Value = 0;
        }
    }
}
