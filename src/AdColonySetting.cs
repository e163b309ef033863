/*
 * Holds AdColony-specific settings, zone type and SDK app version, which ADPluginManager reads
 * through ADSetting<AdColonySetting>.Instance.
 */
using UnityEngine;
using System.Xml.Serialization;

public class AdColonySetting : ADSetting<AdColonySetting>
{
    [SerializeField]
    private VideoZoneType zoneType;
    [SerializeField]
    private string appVersion = "4.2.0";

    public string AppVersion { get { return appVersion; } }
    public VideoZoneType ZoneType { get { return zoneType; } }

    public enum VideoZoneType
    {
        None=0,
        Interstitial,
        V4VC,
    }
}
