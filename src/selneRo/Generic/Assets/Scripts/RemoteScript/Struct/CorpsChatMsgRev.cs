/*
 * Parses a batch of corps chat messages from the server and forwards them to the chat system. Read
 * decodes a short count followed by that many fixed-order records and drops any whose sender is
 * the local character. Invoke then replays each kept message through ChatSystem, tagged with the
 * player's current corps id.
 */
namespace selneRo.Generic.Assets.Scripts.RemoteScript.Struct
{
    using System;
    using System.Collections.Generic;
    using selneRo.GameLogic.GameHallLogic.ChatSystem;
    using selneRo.GameLogic.Others.CorpsSystem;
    using selneRo.Project.Assets.Scripts.DataManager;
    using selneRo.Project.Assets.Scripts.RemoteScript;
    using xGameUtility;

    internal class CorpsChatMsgRev : IReceriver
    {
        private int count;
        private List<ChatMessage> listChat;

        public bool Read(BaseStructRev mRev)
        {
            // The list is rebuilt on every Read, so messages from an earlier packet are never
            // replayed. If decoding throws midway, the list keeps the records read up to that
            // point.
            this.listChat = new List<ChatMessage>();
            try
            {
                this.count = mRev.ReadShort();
                for (int i = 0; i < this.count; i++)
                {
                    ChatMessage message = default(ChatMessage);
                    message.sourcePlayerId = mRev.ReadInt();
                    // The length is read to stay aligned with the record layout and its value is
                    // not used; the text itself comes from ReadBString below.
                    int chatLen = mRev.ReadShort();
                    message.chatType = (ChatChannel) mRev.ReadByte();
                    message.time = mRev.ReadInt();
                    message.chatMsg = mRev.ReadBString();
                    // Messages whose sender equals UserData.charId are skipped, so only other
                    // players' messages reach the list.
                    if(message.sourcePlayerId != TSingleton<UserData>.GetInstance().charId)
                    {
                        this.listChat.Add(message);
                        continue;
                    }
                }
                return true;
            }
            catch (Exception exception)
            {
                ConnectProtocoolHelper.ReadError(this, exception);
            }
            return false;
        }

        public void Invoke()
        {
            // The corps id is read once and applied to every message in the batch.
            int corpsId = TSingleton<CorpsSystem>.GetInstance().myCorpsID;
            for (int i = 0; i < this.listChat.Count; i++)
            {
                ChatMessage message = this.listChat[i];
                TSingleton<ChatSystem>.GetInstance().OnServerNotifyChatMessage(message.chatType, message.sourcePlayerId, corpsId, message.time, message.chatMsg);
            }
        }

        public bool ShouldInvoke() {
            return true;
        }
    }
}
