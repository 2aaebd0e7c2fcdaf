/*
 * Checks MailSystem against mail packets (main command 27) delivered through HallPackets: the
 * listed mails, delete answers, and the MessagePanel's empty-box warning. Mail writes one mail
 * record. Each test disposes the MailSystem singleton and calls Destory in a finally block, so the
 * cleanup runs even when an assertion fails.
 */
using PlayerUIManager;
using selneRo.GameLogic.Others;
using selneRo.Project.UIScript;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class MailJobTest
    {
        static void Mail(selneRo.Project.Assets.Scripts.RemoteScript.BaseStructSend s, int id, string title)
        {
            s.WriteInt(id); s.WriteLong(1700000000); s.WriteByte(0); s.WriteBString(title); s.WriteBString("text");
            s.WriteByte(0); s.WriteByte(0);
            // The 500 written here is what the first test reads back as the first accessory's
            // count.
            s.WriteInt(1); s.WriteInt(1004); s.WriteInt(500); s.WriteByte(0);
            s.WriteInt(0);
        }

        // the mails the server lists (mail 1) are the message box's mails; a delete answer (mail 3) takes one off,
        // a refused delete keeps it
        [Fact]
        public void MailListThenDeleteLeavesTheOtherMail()
        {
            MailSystem mails = TSingleton<MailSystem>.GetInstance();
            try
            {
                HallPackets.Deliver(27, 1, s => { s.WriteByte(2); Mail(s, 7, "Welcome"); Mail(s, 8, "Gift"); });
                Assert.Equal(2, mails.MailCount);
                Assert.Equal(500, mails.MailList.Find(m => m.InstanceID == 7).Accessories[0].count);

                // A zero result followed by id 7 removes mail 7 and leaves only "Gift".
                HallPackets.Deliver(27, 3, s => { s.WriteInt(0); s.WriteInt(7); });
                Assert.Equal("Gift", Assert.Single(mails.MailList).Title);

                // Unlike the friend refusal, this nonzero result still carries an id, 8, and that
                // mail stays listed.
                HallPackets.Deliver(27, 3, s => { s.WriteInt(1); s.WriteInt(8); });
                Assert.Single(mails.MailList);
            }
            finally
            {
                mails.Dispose();
                TSingleton<MailSystem>.Destory();
            }
        }

        // the message box opened over mails the server listed (mail 1) and no friend request does not say it is empty
        [Fact]
        public void MessageBoxWithMailsIsNotEmpty()
        {
            MailSystem mails = TSingleton<MailSystem>.GetInstance();
            try
            {
                HallPackets.Deliver(27, 1, s => { s.WriteByte(1); Mail(s, 7, "Welcome"); });
                MessagePanel panel = UIManager.Instance.GetPanel<MessagePanel>(UIDefine.MessagePrefab);
                panel.Show();
                // An inactive Label_Warn means the box is not reporting itself empty.
                Assert.False(panel.transform.Find("Center/Label_Warn").gameObject.activeSelf);
            }
            finally
            {
                // The panel is removed before the mail system it was showing is disposed.
                UIManager.Instance.RemovePanel(UIDefine.MessagePrefab);
                mails.Dispose();
                TSingleton<MailSystem>.Destory();
            }
        }
    }
}
