// Engine stand-in: Unity Analytics prints each event; Unity Ads has no ad network here: an ad is
// ready, is "shown" as a printed line, and a rewarded ad reports Finished unless a test sets
// otherwise. SocialPlatforms only needs to exist as a namespace.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Debug.Log("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        internal static bool ready = true;
        internal static ShowResult result = ShowResult.Finished;

        public static bool IsReady() => ready;
        public static bool IsReady(string placementId) => ready;
        public static void Show() => Debug.Log("Ad: interstitial shown");

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Ad: " + placementId + " shown, " + result);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public enum TimeScope { Today, Week, AllTime }
}
