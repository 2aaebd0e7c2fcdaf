/*
 * Tests for friend chat, driven by hall packets the way the server sends them. Chat 1 (28/1) lines
 * go to the friend's chat record, `ChatSystem.SetCurrentChatTarget` marks that friend's chat as
 * open, and the `ChatPanel` lists the lines of the open chat. Each test fills the friend list
 * first through `FriendsJobTest.FriendList`, so the friend's data exists before any line arrives.
 * The `FriendSystem` and `ChatSystem` singletons are disposed or destroyed in `finally`, so no
 * friend and no open chat carries over into later tests.
 */
using System.Collections.Generic;
using System.IO;
using PlayerUIManager;
using selneRo.GameLogic.ConfigFile;
using selneRo.GameLogic.GameHallLogic.ChatSystem;
using selneRo.Project.Assets.Scripts.DataManager;
using selneRo.Project.Assets.Scripts.DataManager.Friend;
using selneRo.Project.Assets.Scripts.GameLogic.FriendSystem;
using selneRo.Project.Assets.Scripts.RemoteScript;
using selneRo.Project.UIScript;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class ChatJobTest
    {
        /// <summary>
        /// Delivers one chat 1 line from the given friend, writing the fields in the order the
        /// handler reads them. Every call uses the same fixed values for everything but the id,
        /// name and text.
        /// </summary>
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
                // The friend list must come first: `GetFriendData(10002)` below needs Buddy's
                // data, and the incoming lines are kept in his `ChatInfoMgr`.
                FriendsJobTest.FriendList(10002, "Buddy");
                FriendData buddy = FriendSystem.Instance.GetFriendData(10002);

                ChatFrom(10002, "Buddy", "hello");
                ChatFrom(10002, "Buddy", "are you there?");
                // Two lines in with no chat open give an unread count of 2. `HisMessageList` keeps
                // arrival order, so index 1 is the second line.
                Assert.Equal(2, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);
                Assert.Equal("are you there?", buddy.ChatInfoMgr.HisMessageList[1].chatMsg);

                chat.SetCurrentChatTarget(10002);
                Assert.Equal(0, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);

                ChatFrom(10002, "Buddy", "hi again");
                // Buddy's chat is still the current target, so a new line from him is counted as
                // read and the count stays 0.
                Assert.Equal(0, buddy.ChatInfoMgr.CurrentUnreadMsgCount.Value);
            }
            finally
            {
                FriendSystem.Instance.Dispose();
                TSingleton<ChatSystem>.Destory();
            }
        }
    
        /// <summary>
        /// Reads what the panel shows. Each active row of MessageList/Table is labelled by
        /// whichever of its Friend or Self children is active, in table order, giving entries like
        /// "Friend: hello".
        /// </summary>
        static List<string> Lines(ChatPanel panel)
        {
            List<string> lines = new List<string>();
            foreach (Transform item in panel.transform.Find("MessageList/Table"))
            {
                foreach (string who in new[] { "Friend", "Self" })
                {
                    if (item.gameObject.activeSelf && item.Find(who).gameObject.activeSelf) lines.Add(who + ": " + item.Find(who + "/Label").GetComponent<UILabel>().text);
                }
            }
            return lines;
        }

        // a line left while the player was away (main 81 at login, before the friend list) and the friend's new
        // line show in the friend's chat as his friend row opens it; the input sends chat 1 to him and the server's
        // echo shows the line as the player's own
        [Fact]
        public void ChatScreenShowsTheLinesWithTheFriend()
        {
            // Deleting the stored chat record keeps lines from earlier runs out of `Lines(panel)`,
            // so the exact list comparison below holds.
            if (Directory.Exists(ChatFileMgr.CHAT_DIRECTORY)) Directory.Delete(ChatFileMgr.CHAT_DIRECTORY, true);
            ChatPanel panel = UIManager.Instance.GetPanel<ChatPanel>(UIDefine.ChatPanelPrb);
            try
            {
                // The 1/81 line arrives before the friend list, and it still has to show once
                // Buddy's chat opens.
                HallPackets.Deliver(1, 81, s => { s.WriteShort(1); s.WriteInt(10002); s.WriteShort(1); s.WriteByte(1); s.WriteInt(900); s.WriteBString("left for you"); });
                FriendsJobTest.FriendList(10002, "Buddy");
                panel.Show();
                TSingleton<ChatSystem>.GetInstance().SetCurrentChatTarget(10002);
                ChatFrom(10002, "Buddy", "hello");
                Assert.Equal(new[] { "Friend: left for you", "Friend: hello" }, Lines(panel));

                GameObject input = panel.transform.Find("ChatInput").gameObject;
                List<BaseStructRev> sent = HallWire.Sent(() => { NGUIInput.Type(input, "hi Buddy"); NGUIInput.Submit(input); });
                // More than one packet may be sent on submit, so the test looks up the chat 1
                // packet by its command and subcommand.
                BaseStructRev chat = sent.Find(p => p.mCommand == 28 && p.mSubCommand == 1);
                Assert.Equal(new object[] { 1, 10002, 1, "hi Buddy" }, new object[] { (int)chat.ReadByte(), chat.ReadInt(), (int)chat.ReadShort(), chat.ReadBString() });

                // The echo carries the player's own charId as sender, so the line shows as the
                // third entry, labelled Self.
                HallPackets.Deliver(28, 1, s => { s.WriteByte(1); s.WriteInt(TSingleton<UserData>.GetInstance().charId); s.WriteInt(10002); s.WriteInt(0); s.WriteInt(1001); });
                Assert.Equal("Self: hi Buddy", Lines(panel)[2]);
            }
            finally
            {
                Object.DestroyImmediate(panel.gameObject);
                FriendSystem.Instance.Dispose();
                TSingleton<ChatSystem>.Destory();
            }
        }

        // A friend's line with a '^' in it (chat 1, "see you ^_^") is kept whole in the chat record, so opening his
        // chat shows it as it came.
        [Fact]
        public void ChatLineWithACaretComesBackWhole()
        {
            if (Directory.Exists(ChatFileMgr.CHAT_DIRECTORY)) Directory.Delete(ChatFileMgr.CHAT_DIRECTORY, true);
            ChatPanel panel = UIManager.Instance.GetPanel<ChatPanel>(UIDefine.ChatPanelPrb);
            try
            {
                FriendsJobTest.FriendList(10002, "Buddy");
                HallPackets.Deliver(28, 1, s => { s.WriteByte(1); s.WriteInt(10002); s.WriteShort(1); s.WriteBString("Buddy"); s.WriteBString("see you ^_^"); s.WriteInt(1000); });
                panel.Show();
                TSingleton<ChatSystem>.GetInstance().SetCurrentChatTarget(10002);
                // The record was cleared above, so this one line is the whole list, and the caret
                // text comes back unchanged.
                Assert.Equal(new[] { "Friend: see you ^_^" }, Lines(panel));
            }
            finally
            {
                Object.DestroyImmediate(panel.gameObject);
                FriendSystem.Instance.Dispose();
                TSingleton<ChatSystem>.Destory();
            }
        }
    }
}
