// Stand-in for the AdColony ad SDK (ad services are not rebuilt): a zone is available once
// configured, and showing an ad raises OnVideoStarted, then OnVideoFinished(true).
using System.Collections.Generic;

public static class AdColony
{
    public delegate void VideoStartedDelegate();
    public delegate void VideoFinishedDelegate(bool adShown);

    public static VideoStartedDelegate OnVideoStarted;
    public static VideoFinishedDelegate OnVideoFinished;

    static readonly HashSet<string> zones = new HashSet<string>();

    public static void SetCustomID(string id)
    {
    }

    public static void Configure(string appVersion, string appId, params string[] zoneIds)
    {
        zones.UnionWith(zoneIds);
    }

    public static bool IsVideoAvailable(string zoneId)
    {
        return zoneId != null && zones.Contains(zoneId);
    }

    public static bool IsV4VCAvailable(string zoneId)
    {
        return IsVideoAvailable(zoneId);
    }

    public static void ShowVideoAd(string zoneId)
    {
        if (OnVideoStarted != null)
            OnVideoStarted();
        if (OnVideoFinished != null)
            OnVideoFinished(true);
    }

    public static void ShowV4VC(bool popup, string zoneId)
    {
        ShowVideoAd(zoneId);
    }
}
