// Stand-in for the Unity Ads service, not the service: it initializes, is ready once initialized,
// and a shown ad reports Finished at once. No ad is fetched or shown.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized, debugMode, isShowing;

        public static void Initialize(string gameId) => isInitialized = true;
        public static bool IsReady(string placementId) => isInitialized;

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Advertisement shown: " + placementId);
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
