namespace xGameData.Animation
{
    public class AnimationKeyInfo
    {
    }
}
