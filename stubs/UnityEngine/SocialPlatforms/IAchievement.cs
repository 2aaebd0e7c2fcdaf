// Stand-in for Unity's IAchievement (UnityEngine.SocialPlatforms): an achievement of the user; none is ever loaded here.
namespace UnityEngine.SocialPlatforms
{
    public interface IAchievement
    {
    }
}
