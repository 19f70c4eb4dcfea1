// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ever ready, and Show reports Failed, unless a test
// makes ads ready through StandInAds.SetReady; then Show reports the ad watched to the end (Finished).
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        internal static bool ready;

        // There is no ad network to reach; the game id and test mode change nothing here.
        public static void Initialize(string gameId, bool testMode)
        {
        }

        public static bool IsReady()
        {
            return ready;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            if (showOptions != null && showOptions.resultCallback != null)
                showOptions.resultCallback(ready ? ShowResult.Finished : ShowResult.Failed);
        }
    }

    public static class StandInAds
    {
        /// <summary>For tests only: makes ads ready (or not). Nothing in the game or the host calls it.</summary>
        public static void SetReady(bool ready)
        {
            Advertisement.ready = ready;
        }
    }
}
