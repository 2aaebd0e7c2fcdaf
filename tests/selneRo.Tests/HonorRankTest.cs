using selneRo.DataManager.HonorData;
using UnityEngine;
using xGameUtility;
using Xunit;

namespace selneRo.Tests
{
    public class HonorRankTest
    {
        // a rank's medal comes from configs/HonorIcon and is drawn from the honor pictures, once per name
        [Fact]
        public void RankMedalIsLoadedFromTheHonorIconTable()
        {
            HonorImageData data = default(HonorImageData);
            Assert.True(TSingleton<HonorDataImageManager>.GetInstance().GetImageDateByID(3, ref data));
            Assert.Equal("medal_gold", data.MedalImageName);

            Texture2D medal = HonorImageManager.Instance.GetHonorMedelTexture(data.MedalImageName);
            Assert.NotNull(medal);
            Assert.Same(medal, HonorImageManager.Instance.GetHonorMedelTexture(data.MedalImageName));
        }
    }
}
