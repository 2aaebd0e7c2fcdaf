using System.Collections.Generic;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.Utility;

namespace selneRo.GameLogic.GameHallLogic.ChatSystem
{
    public class CorpsChatInfoMgr
    {
        TSimpleNotifier<int> mCurrentUnreadMsgCount = new TSimpleNotifier<int>(0);
        /// <summary>
        /// 当前未读消息数量
        /// </summary>
        public TSimpleNotifier<int> CurrentUnreadMsgCount
        {
            get { return mCurrentUnreadMsgCount; }
        }

        /// <summary>
        /// 战队聊天记录
        /// </summary>
        NotifiableList<ChatMessage> mMessageList = new NotifiableList<ChatMessage>();
        public NotifiableList<ChatMessage> MessageList
        {
            get { return mMessageList; }
        }


        List<ChatMessage> mHisMessageList = new List<ChatMessage>();
        public List<ChatMessage> HisMessageList
        {
            get { return mHisMessageList; }
        }


        internal void AddChatRecordHis(ChatMessage chatMsg, bool isUnreadMsg)
        {
            mHisMessageList.Add(chatMsg);
            if (isUnreadMsg)
            {
                CurrentUnreadMsgCount.Value += 1;
            }
        }

        internal void ChatRecordHisCount()
        {
        }

        internal void AddChatRecord(ChatMessage chatMsg, bool isUnreadMsg)
        {
            mMessageList.Add(chatMsg);
        }

        public void ClearChatMessage()
        {
            if(MessageList != null)
            {
                mMessageList.Clear();
            }
        }

        internal void SetFriendMsgHasRead()
        {
            CurrentUnreadMsgCount.Value = 0;
        }

    }
}
