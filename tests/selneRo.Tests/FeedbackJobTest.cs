using System.Collections.Generic;
using System.Reflection;
using selneRo.GameLogic.Others.UserSuggestSystem;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class FeedbackJobTest
    {
        // The feedback screen's ticks come from the server's question kinds (1/112: id, kind 1 suggestion or
        // 2 bug, text); a reply from customer service (chat 28/2) lights the feedback button's red point until
        // the reply page is read.
        [Fact]
        public void QuestionKindsAndRepliesReachTheFeedbackScreen()
        {
            HallPackets.Deliver(1, 112, s =>
            {
                s.WriteUnshort(2);
                s.WriteInt(701); s.WriteByte(1); s.WriteBString("I have an idea");
                s.WriteInt(702); s.WriteByte(2); s.WriteBString("The game froze");
            });
            UserSuggestSystem feedback = TSingleton<UserSuggestSystem>.GetInstance();
            Assert.Contains(feedback.GetSuggestList(SuggestType.Bug), d => d.ID == 702 && d.Content == "The game froze");
            Assert.DoesNotContain(feedback.GetSuggestList(SuggestType.Bug), d => d.ID == 701);

            HallPackets.Deliver(28, 2, s =>
            {
                s.WriteShort(1); s.WriteInt(1); s.WriteBString("The game froze"); s.WriteInt(1700000000); s.WriteBString("Fixed, thank you");
            });
            Assert.True(feedback.HasNewNotice.Value);
            feedback.MarkNoticeAsRead();
            Assert.False(feedback.HasNewNotice.Value);
        }

        // A text already sent is not sent again, and the same kind waits 30 s before another report.
        [Fact]
        public void SameTextOrTooSoonIsNotSentAgain()
        {
            UserSuggestSystem feedback = TSingleton<UserSuggestSystem>.GetInstance();
            MethodInfo sameText = typeof(UserSuggestSystem).GetMethod("CheckCommitSameContent", BindingFlags.Instance | BindingFlags.NonPublic);
            MethodInfo canCommit = typeof(UserSuggestSystem).GetMethod("CheckCanCommit_IntervalTime", BindingFlags.Instance | BindingFlags.NonPublic);
            Assert.True((bool)canCommit.Invoke(feedback, new object[] { SuggestType.Bug }));

            feedback.CommitSuggestion(SuggestType.Bug, new List<uint> { 702 }, "The shop froze once");

            Assert.True((bool)sameText.Invoke(feedback, new object[] { "The shop froze once" }));
            Assert.False((bool)sameText.Invoke(feedback, new object[] { "Something else" }));
            Assert.False((bool)canCommit.Invoke(feedback, new object[] { SuggestType.Bug }));
        }
    }
}
