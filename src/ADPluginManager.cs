/*
 * Sends video ad requests to one of two ad SDKs and turns their callbacks into two static events.
 * Initialize must run first: it sets up AdColony once, hooks its start and finish events, and
 * initializes Unity Ads with shared show options. Show picks the SDK by provider string and plays
 * the ad if it is ready. If it is not ready, Show reports false through OnADWatchFinished right
 * away. CanShow repeats Show's readiness checks so callers can test before asking.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class ADPluginManager : MonoBehaviour
{
    public delegate void ADWatchFinishedDelegate(bool success);
	public delegate void ADStartedDelegate();
	/// <summary>
	/// Static subscribers; every forwarder null-checks them, so raising an event with no listeners
	/// does nothing.
	/// </summary>
	public static ADStartedDelegate OnADStarted;
	public static ADWatchFinishedDelegate OnADWatchFinished;

	/// <summary>
	/// One options object is reused for every Unity show and is filled only by Initialize.
	/// </summary>
	private static ShowOptions unityShowOptions = new ShowOptions ();
    private static bool isInitialized = false;

	/// <summary>
	/// 初始化
	/// </summary>
	/// <param name="customID">Custom I.</param>
	public static void Initialize(string customID)
	{
		// The custom ID is set on every call, even after AdColony has been configured.
		AdColony.SetCustomID(customID);

        if (!isInitialized)
        {
            AdColony.Configure(
                ADSetting<AdColonySetting>.Instance.AppVersion,
                ADSetting<AdColonySetting>.Instance.AppId,
                new string[] { ADSetting<AdColonySetting>.Instance.ZoneId });

            // Removing before adding keeps at most one subscription per handler.
            AdColony.OnVideoStarted -= _OnADStarted;
            AdColony.OnVideoStarted += _OnADStarted;
            AdColony.OnVideoFinished -= _OnADFinished;
            AdColony.OnVideoFinished += _OnADFinished;
            isInitialized = true;
        }

        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(
                ADSetting<UnityAdsSetting>.Instance.AppId,
                ADSetting<UnityAdsSetting>.Instance.IsDebug);
            // gamerSid carries the custom ID into each Unity show.
            unityShowOptions.gamerSid = customID;
            unityShowOptions.resultCallback = _OnUnityAdsFinished;
            isInitialized = true;
        }
    }
		
	public static void _OnADStarted()
    {
		if (OnADStarted != null) {
			OnADStarted ();
		}
	}

	public static void _OnADFinished(bool adWasShown)
    {
		if (OnADWatchFinished != null) {
			OnADWatchFinished (adWasShown);
		}
	}

	/// <summary>
	/// Finished maps to true, and Skipped or Failed map to false, so both SDKs report through the
	/// same bool event.
	/// </summary>
	public static void _OnUnityAdsFinished(ShowResult result)
    {
		switch (result) {
		case ShowResult.Finished:
			if (OnADWatchFinished != null) {
				OnADWatchFinished (true);
			}
			break;
		case ShowResult.Skipped:
		case ShowResult.Failed:
			if (OnADWatchFinished != null) {
				OnADWatchFinished (false);
			}
			break;
		}
	}

    public static void Show(string provider)
    {
        switch (provider)
        {
            case "AdColony":
                // ZoneType decides which availability check and show call apply; None always falls
                // through to the not-ready branch.
                if (ADSetting<AdColonySetting>.Instance.ZoneType == AdColonySetting.VideoZoneType.Interstitial
                    && AdColony.IsVideoAvailable(ADSetting<AdColonySetting>.Instance.ZoneId))
                {
                    AdColony.ShowVideoAd(ADSetting<AdColonySetting>.Instance.ZoneId);
                }
                else if (ADSetting<AdColonySetting>.Instance.ZoneType == AdColonySetting.VideoZoneType.V4VC
                    && AdColony.IsV4VCAvailable(ADSetting<AdColonySetting>.Instance.ZoneId))
                {
                    AdColony.ShowV4VC(false, ADSetting<AdColonySetting>.Instance.ZoneId);
                }
                else
                {
                    Debug.Log("AdColony ---- Was requested to play, but it is NOT ready to play yet.");
                    // The failure is reported at once, so a waiting caller gets an answer even
                    // when no video plays.
                    _OnADFinished(false);
                }
                break;
            case "Unity":
                if (CanShow("Unity"))
                {
                    Advertisement.Show(
                        ADSetting<UnityAdsSetting>.Instance.ZoneId,
                        unityShowOptions);
                }
                else
                {
                    // Reuses the Unity result path, which raises OnADWatchFinished(false).
                    _OnUnityAdsFinished(ShowResult.Failed);
                }
                break;
        }
    }

    /// <summary>
    /// An unknown provider name, or an AdColony zone that is not ready, reaches the final return
    /// false.
    /// </summary>
    public static bool CanShow(string provider)
    {
        switch (provider)
        {
            case "AdColony":
                if (ADSetting<AdColonySetting>.Instance.ZoneType == AdColonySetting.VideoZoneType.Interstitial
                   && AdColony.IsVideoAvailable(ADSetting<AdColonySetting>.Instance.ZoneId))
                {
                    return true;
                }

                else if (ADSetting<AdColonySetting>.Instance.ZoneType == AdColonySetting.VideoZoneType.V4VC
                   && AdColony.IsV4VCAvailable(ADSetting<AdColonySetting>.Instance.ZoneId))
                {
                    return true;
                }

                break;
            case "Unity":
                // All three must hold: SDK initialized, platform supported, and the configured
                // zone ready.
                return Advertisement.isInitialized
                    && Advertisement.isSupported
                    && Advertisement.IsReady(ADSetting<UnityAdsSetting>.Instance.ZoneId);
        }

        return false;
    }
}
