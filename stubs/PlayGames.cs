// Stand-in for Google Play Games (GooglePlayGames): no game service here; sign-in succeeds once the
// platform is activated, and scores are kept in memory by the same local board class as UnityEngine.Social.
// Activate() makes it the platform behind UnityEngine.Social: one sign-in and one set of boards.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform instance;
        private static bool activated;
        private readonly Local local = new Local();

        public static PlayGamesPlatform Instance => instance ?? (instance = new PlayGamesPlatform());

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) => _ = Instance;

        public static PlayGamesPlatform Activate()
        {
            activated = true;
            UnityEngine.Social.platform = Instance.local;
            return Instance;
        }

        public bool IsAuthenticated() => local.authenticated;

        public void Authenticate(Action<bool> callback)
        {
            if (activated)
                local.Authenticate(callback);
            else
                callback?.Invoke(false);
        }

        public void ShowLeaderboardUI(string leaderboardId) => local.ShowLeaderboardUI(leaderboardId);
        public void ReportScore(long score, string board, Action<bool> callback) => local.ReportScore(score, board, callback);

        internal static void Reset()
        {
            instance = null;
            activated = false;
        }
    }
}
