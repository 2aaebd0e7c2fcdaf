// Stand-in for Unity's local user (UnityEngine.SocialPlatforms): no social service is present, so sign-in fails and there are no friends.
using System;

namespace UnityEngine.SocialPlatforms
{
    internal sealed class LocalUser : ILocalUser
    {
        public string id { get { return "0"; } }

        public bool authenticated { get { return false; } }

        public IUserProfile[] friends { get { return new IUserProfile[0]; } }

        public void Authenticate(Action<bool> callback) { if (callback != null) callback(false); }

        public void LoadFriends(Action<bool> callback) { if (callback != null) callback(false); }
    }
}
