using System;
using xGameUtility;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.GameLogic.Others.CorpsSystem;

namespace selneRo.RemoteScript.Struct.Chat.Send
{
    /// <summary>
    /// Handles a chat notification; the layout after the sender id depends on whether the sender is
    /// the local character.
    /// </summary>
    class NotifyChatRev : AutoIReceriver<NotifyChatRev>, IReceriver
    {
        private byte m_byteChannle;
        private int m_iFromCharID; //来源
        private int m_iTargetCharID;  //目标
        private int m_iResultCode;
        private int m_iFromServerID;
        private int m_iTime;
        private string m_strFromCharName = string.Empty; //来源角色名
        private string m_strMsg = string.Empty;

        public NotifyChatRev() { }

        public bool Read(BaseStructRev mRev)
        {
            try
            {
                m_byteChannle = mRev.ReadByte();
                m_iFromCharID = mRev.ReadInt();

                // When the sender is this client, the server echoes only target, result and time,
                // so the message text is taken from what the chat system last sent.
                if (TSingleton<UserData>.GetInstance().charId == m_iFromCharID)
                {
                    //来源是自己
                    m_iTargetCharID = mRev.ReadInt();
                    m_iResultCode = mRev.ReadInt();
                    m_iTime = mRev.ReadInt();

                    m_strMsg = TSingleton<ChatSystem>.GetInstance().lastSendChatMessage;
                }
                else
                {
                    //接收到别人发的消息
                    m_iTargetCharID = m_iFromCharID;
                    // Only messages from others carry server id, sender name and text; reading
                    // them for an echo would misalign the stream.
                    m_iFromServerID = mRev.ReadShort();
                    m_strFromCharName = mRev.ReadBString();
                    m_strMsg = mRev.ReadBString();
                    m_iTime = mRev.ReadInt();
                }
            }
            catch (Exception ex)
            {
                ConnectProtocoolHelper.ReadError(this, ex);
                return false;
            }
            return true;
        }

        public void Invoke()
        {

            // Corps-channel messages are keyed by the local character's corps id rather than by a
            // character id.
            if (m_byteChannle == (byte)ChatChannel.CHAT_CHANNEL_CORPS)
            {
                //仙盟频道
                m_iTargetCharID = TSingleton<CorpsSystem>.GetInstance().myCorpsID;
            }

            TSingleton<ChatSystem>.GetInstance().OnServerNotifyChatMessage((ChatChannel)m_byteChannle, m_iFromCharID, m_iTargetCharID, m_iTime, m_strMsg);
        }

        public bool ShouldInvoke()
        {
            return true;
        }
    }
}
