using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ChatJobTest
    {
        static void ChatFrom(int charId, string name, string text)
        {
            HallPackets.Deliver(28, 1, s => { s.WriteByte(1); s.WriteInt(charId); s.WriteShort(1); s.WriteBString(name); s.WriteBString(text); s.WriteInt(1000); });
        }

        // a friend's message (chat 1) raises that friend's unread count; opening the friend's chat resets it,
        // and what arrives while it is open is read
        [Fact]
        public void FriendMessageIsUnreadUntilTheChatOpens()
        {
            ChatSystem chat = TSingleton<ChatSystem>.GetInstance();
            try
            {
                FriendsJobTest.FriendList(10002, "Buddy");
                FriendData buddy = FriendSystem.Instance.GetFriendData(10002);

                ChatFrom(10002, "Buddy", "hello");
                ChatFrom(10002, "Buddy", "are you there?");
                Assert.Equal(2, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);
                Assert.Equal("are you there?", buddy.ChatInfoMgr.HisMessageList[1].chatMsg);

                chat.SetCurrentChatTarget(10002);
                Assert.Equal(0, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);

                ChatFrom(10002, "Buddy", "hi again");
                Assert.Equal(0, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);
            }
            finally
            {
                FriendSystem.Instance.Dispose();
                TSingleton<ChatSystem>.Destory();
            }
        }
    }
}
