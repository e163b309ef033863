/*
 * Base asset type for each ad provider's settings. ADSetting<T> lazily loads one instance per type
 * from Resources, and GetADSettingWithName reaches that instance from a type name through
 * reflection.
 */
using System;
using UnityEngine;

/// <summary>
/// 用來產生各個ADPlugin專屬的ScriptableObject設定檔
/// </summary>
public abstract class BaseADSetting : ScriptableObject
{
    [SerializeField]
    private string scriptingDefineSymbol = "USE_";
    [SerializeField]
    private string api = string.Empty;
    [SerializeField]
    private string appId = "appId";
    [SerializeField]
    private string zoneId = "ZoneId";
    [SerializeField]
    private bool isDebug = true;

    public string ScriptingDefineSymbol { get { return scriptingDefineSymbol; } }
    public string API { get { return api; } }
    public string AppId { get { return appId; } }
    /// <summary>
    /// An unset zone id is returned as null rather than an empty string.
    /// </summary>
    public string ZoneId { get { return string.IsNullOrEmpty(zoneId) ? null : zoneId; } }
    public bool IsDebug { get { return isDebug; } }

    public static BaseADSetting GetADSettingWithName(string settingName)
    {
        // If the name does not resolve to a type, the method returns null without logging.
        var type = Type.GetType(settingName);
        BaseADSetting returnValue = null;
        if (type != null)
        {
            // FlattenHierarchy is needed because Instance is declared on the generic base
            // ADSetting<T>, not on the concrete setting class.
            var property = type.GetProperty("Instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.FlattenHierarchy);
            if (property != null)
            {
                returnValue = property.GetValue(null, null) as BaseADSetting;
            }
            else
            {
                Debug.LogError(settingName + " Cant Find Property : Instance");
            }
        }
        return returnValue;
    }
}

public class ADSetting<T> : BaseADSetting where T : BaseADSetting
{
    public static T Instance
    {
        get
        {
            if (_instance == null)
            {
                // For T = AdColonySetting the path is "GameSetting/AdColonySetting". If the load
                // yields null, the next access tries again.
                _instance = Resources.Load("GameSetting/" + typeof(T).Name) as T;
            }
            return _instance;
        }
    }

   static T _instance;
}
