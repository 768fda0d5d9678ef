// Stand-in for Unity Ads, an ad service that is not rebuilt here. There is no ad network: once
// initialized an ad is always ready, and showing one finishes at once.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static void Initialize(string gameId) { isInitialized = true; }

        public static bool IsReady(string placementId) { return isInitialized; }

        /// <summary>Calls resultCallback once with Finished.</summary>
        public static void Show(string placementId, ShowOptions options) { options.resultCallback(ShowResult.Finished); }
    }
}
