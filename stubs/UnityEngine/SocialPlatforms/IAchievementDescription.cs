// Stand-in for Unity's IAchievementDescription (UnityEngine.SocialPlatforms): the description of an achievement; none is ever loaded here.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievementDescription
    {
    }
}
