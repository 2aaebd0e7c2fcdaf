namespace xGameData.Animation
{
    public class AnimationKeyDefine
    {
    }
}
