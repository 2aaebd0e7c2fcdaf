// Stand-in for Unity's ILocalUser (UnityEngine.SocialPlatforms): the signed-in user of the game platform's social service.
using System;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);

        void LoadFriends(Action<bool> callback);

        IUserProfile[] friends { get; }

        bool authenticated { get; }
    }
}
