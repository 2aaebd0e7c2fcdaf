using selneRo.GameLogic.Setter;
using xGameUtility;

namespace xGameEngine.FX
{
    /// <summary>
    /// The detail levels chosen for effects, models and scenes, and the shares of particles kept
    /// at each load level (percent).
    /// </summary>
    public class QualityManager : TSingleton<QualityManager>
    {
        public QualityManager()
        {
            QualitySetter = EffectQuality.High;
            QualityModel = EffectQuality.High;
            QualityScene = EffectQuality.High;
        }

        public EffectQuality QualitySetter { get; set; }
        public EffectQuality QualityModel { get; set; }
        public EffectQuality QualityScene { get; set; }

        public int FirstLevelParticle { get; set; }
        public int SecondLevelParticle { get; set; }
        public int ThirdLevelParticle { get; set; }
        public int FourthLevelParticle { get; set; }
    }
}
