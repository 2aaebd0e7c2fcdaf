// Stand-in for Unity's Social (UnityEngine): the game platform's social service; none is present, so the user is not
// authenticated and every load calls back with nothing.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        static readonly ILocalUser s_LocalUser = new LocalUser();

        public static ILocalUser localUser { get { return s_LocalUser; } }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }

        public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }

        public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback)
        {
            if (callback != null) callback(new IAchievementDescription[0]);
        }

        public static void ShowAchievementsUI() { }

        public static void ShowLeaderboardUI() { }
    }
}
