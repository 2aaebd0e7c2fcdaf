using selneRo.DataManager.Others;
using selneRo.GameLogic.Others;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class UserTagsJobTest
    {
        // the tag list (main 136, the client's UserTag: 1 New, 3 Back) is what the activities ask HaveTag of (the
        // new players' and the returning players' activities); a new list replaces the old one
        [Fact]
        public void TagListReplacesThePlayersTags()
        {
            UserTagSystem tags = TSingleton<UserTagSystem>.GetInstance();
            try
            {
                HallPackets.Deliver(1, 136, s => { s.WriteShort(2); s.WriteShort((short)UserTag.New); s.WriteShort((short)UserTag.Back); });
                Assert.True(tags.HaveTag((int)OperatorActivityData.OperActTag.NewPlayerHonor));
                Assert.True(tags.HaveTag((int)OperatorActivityData.OperActTag.BackPlayer));
                Assert.False(tags.HaveTag(2));

                HallPackets.Deliver(1, 136, s => { s.WriteShort(1); s.WriteShort((short)UserTag.Back); });
                Assert.Equal(new[] { (int)UserTag.Back }, tags.tagList);
            }
            finally
            {
                tags.Dispose();
                TSingleton<UserTagSystem>.Destory();
            }
        }
    }
}
