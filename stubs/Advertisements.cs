// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad network here; an ad is ready once
// initialised with a non-empty game id, and showing one prints a line and counts it.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public static class Advertisement
    {
        private static bool initialized;

        public static bool isSupported => true;
        public static int ShowCount { get; private set; }

        public static void Initialize(string gameId, bool testMode) => initialized = !string.IsNullOrEmpty(gameId);
        public static bool IsReady() => initialized;

        public static void Show()
        {
            if (!initialized)
                return;
            ShowCount++;
            Console.WriteLine("[unity ads] ad shown (" + ShowCount + ")");
        }

        internal static void Reset()
        {
            initialized = false;
            ShowCount = 0;
        }
    }
}
