// Stand-in for UnityEngine.Social and its local platform: no game service here; sign-in succeeds, and
// each leaderboard keeps the best score of the one local player in memory. Once Play Games is
// activated, Social works through its platform, as the plugin makes it the active one.
using System;
using System.Collections.Generic;

namespace UnityEngine.SocialPlatforms
{
    // A platform (user and boards): Social's own until Play Games is activated, then Play Games's.
    public class Local
    {
        private readonly Dictionary<string, long> best = new Dictionary<string, long>();

        public bool authenticated { get; private set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback?.Invoke(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (authenticated && (!best.TryGetValue(board, out long old) || score > old))
                best[board] = score;
            callback?.Invoke(authenticated);
        }

        public void ShowLeaderboardUI()
        {
            foreach (string board in best.Keys)
                ShowLeaderboardUI(board);
        }

        public void ShowLeaderboardUI(string board)
        {
            string text = best.TryGetValue(board, out long score) ? "best " + score : "no scores";
            Console.WriteLine("[leaderboard " + board + "] " + text);
        }
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    // Only here so `using UnityEngine.SocialPlatforms.GameCenter;` compiles; nothing calls it.
    public static class GameCenterPlatform { }
}

namespace UnityEngine
{
    public static class Social
    {
        internal static SocialPlatforms.Local platform = new SocialPlatforms.Local();

        public static SocialPlatforms.Local localUser => platform;

        public static void ReportScore(long score, string board, Action<bool> callback) => platform.ReportScore(score, board, callback);
        public static void ShowLeaderboardUI() => platform.ShowLeaderboardUI();

        internal static void Reset() => platform = new SocialPlatforms.Local();
    }
}
