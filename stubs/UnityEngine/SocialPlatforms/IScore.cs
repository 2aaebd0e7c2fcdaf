// Stand-in for Unity's IScore (UnityEngine.SocialPlatforms): a leaderboard score; none is ever loaded here.
namespace UnityEngine.SocialPlatforms
{
    public interface IScore
    {
    }
}
