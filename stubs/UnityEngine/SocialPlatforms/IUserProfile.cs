// Stand-in for Unity's IUserProfile (UnityEngine.SocialPlatforms): a user of the game platform's social service.
namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string id { get; }
    }
}
