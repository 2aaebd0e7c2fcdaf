using selneRo.GameLogic.Others;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class UserTagsJobTest
    {
        // the tag list (main 136) is what the activities ask HaveTag of; a new list replaces the old one
        [Fact]
        public void TagListReplacesThePlayersTags()
        {
            UserTagSystem tags = TSingleton<UserTagSystem>.GetInstance();
            try
            {
                HallPackets.Deliver(1, 136, s => { s.WriteShort(2); s.WriteShort(1); s.WriteShort(3); });
                Assert.True(tags.HaveTag(1));
                Assert.True(tags.HaveTag(3));
                Assert.False(tags.HaveTag(2));

                HallPackets.Deliver(1, 136, s => { s.WriteShort(1); s.WriteShort(2); });
                Assert.Equal(new[] { 2 }, tags.tagList);
            }
            finally
            {
                tags.Dispose();
                TSingleton<UserTagSystem>.Destory();
            }
        }
    }
}
