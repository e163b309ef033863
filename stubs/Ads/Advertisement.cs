// Stand-in for the Unity Ads SDK (ad services are not rebuilt): ready once initialized, for a
// non-empty zone; a shown ad reports ShowResult.Finished.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public string gamerSid;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isInitialized { get; private set; }

        public static bool isSupported
        {
            get { return !Application.isEditor; }
        }

        public static void Initialize(string appId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string zoneId)
        {
            return isInitialized && !string.IsNullOrEmpty(zoneId);
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
                options.resultCallback(ShowResult.Finished);
        }
    }
}
