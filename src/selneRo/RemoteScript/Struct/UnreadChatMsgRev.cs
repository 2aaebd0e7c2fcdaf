using System;
using System.Collections.Generic;
using xGameUtility;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.GameHallLogic.ChatSystem;

namespace selneRo.RemoteScript.Struct
{
    /// <summary>
    /// Delivers chat messages that arrived while the client was away, replayed in send order.
    /// </summary>
    class UnreadChatMsgRev : AutoIReceriver<UnreadChatMsgRev>, IReceriver
    {
        private List<RevArg> list = new List<RevArg>();

        public UnreadChatMsgRev()
        {
        }
        public bool Read(BaseStructRev mRev)
        {
            try
            {
                int count = mRev.ReadShort();
                // The instance is reused, so the list is cleared before each read.
                list.Clear();

                for (int i = 0; i < count; ++i)
                {
                    var item = new RevArg();
                    item.sourceCharId = mRev.ReadInt();
                    item.sourceServerId = mRev.ReadShort();
                    item.chatChannel = mRev.ReadByte();
                    item.sendTime = mRev.ReadInt();
                    item.chatMessage = mRev.ReadBString();
                    list.Add(item);
                }

                // Sorted by send time so the chat system receives the oldest message first,
                // whatever order the server used.
                list.Sort((item1, item2) =>
                {
                    return item1.sendTime.CompareTo(item2.sendTime);
                });
            }
            catch (System.Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }

            return true;

        }

        public void Invoke()
        {
            if (list != null)
            {
                for (int i = 0, imax = list.Count; i < imax; ++i)
                {
                    var item = list[i];
                    // Source id is passed as both sender and target, keying each message by its
                    // sender as in the incoming case of NotifyChatRev.
                    TSingleton<ChatSystem>.GetInstance().OnServerNotifyChatMessage((ChatChannel)item.chatChannel,
                           item.sourceCharId, item.sourceCharId, item.sendTime, item.chatMessage);
                }
            }
        }

        public bool ShouldInvoke()
        {
            return true;
        }

        struct RevArg
        {
            public int sourceCharId;
            public int sourceServerId;
            public int chatChannel;
            public int sendTime;
            public string chatMessage;
        }
    }
}
