// Stand-in for the Unity Ads service (UnityEngine.Advertisements), not the service: videos are ready and
// watched to the end unless Stubs.Host.AdOutcome (the player's `ads` command) says soldout, skipped or failed.
using System;
using Stubs;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static bool IsReady() => IsReady(null);

        public static bool IsReady(string placementId) => Host.AdOutcome != "soldout";

        public static void Show(ShowOptions options) => Show(null, options);

        public static void Show(string placementId, ShowOptions options)
        {
            var result = Host.AdOutcome == "skipped" ? ShowResult.Skipped : Host.AdOutcome == "failed" ? ShowResult.Failed : ShowResult.Finished;
            Host.Output("[ad] video " + (placementId ?? "video") + ": " + result.ToString().ToLowerInvariant());
            options?.resultCallback?.Invoke(result);
        }
    }
}
