/*
 * Exposes game configuration read from one settings asset. This covers service URLs, feature
 * toggles, login and platform identifiers, language, label scale, region and ad options. Every
 * public accessor is static and reads a private serialized field through the private Instance
 * property. Each accessor has its own fallback value for when Instance is null.
 * LanguageTypeToString is the one accessor that converts its field: it turns the language enum
 * into a locale code such as "zh-Hant" and can ask the device for its language.
 */
using UnityEngine;
using System.Linq;

public class GameSetting : ScriptableObject
{
    /// <summary>
    /// LanguageTypeToString turns these values into locale codes. EN has no case of its own there
    /// and reaches the default "en".
    /// </summary>
    public enum TypeLanguage
    {
        DEVICE,
        EN,
        TW,
        CN,
        JP,
        KOR
    };

    public enum TypeLogin
    {
        BELVOTRO,
        UCUBE,
        PlatformSdk
    };

    private const string setting_name = "GameSetting";
    private const string setting_path = "Resources/GameSetting";
    private const string asset_extension = ".asset";

    private static GameSetting instance;

    [SerializeField]
    private string _version = string.Empty;

    [SerializeField]
    private string _urlRate = string.Empty;

    [SerializeField]
    private string _urlUpdate = string.Empty;

    [SerializeField]
    private string _urlFB = string.Empty;

    [SerializeField]
    private string _urlWeibo = string.Empty;

    [SerializeField]
    private string _urlContactUs = string.Empty;

    [SerializeField]
    private bool _openFB = false;

    [SerializeField]
    private bool _openWeibo = false;

    [SerializeField]
    private bool _openGamer = false;

    [SerializeField]
    private bool _openContactUs = false;

    [SerializeField]
    private string _urlServer = string.Empty;

    /// <summary>
    /// These initial values are what the accessors return when Instance had to be created in memory
    /// because the asset was missing.
    /// </summary>
    [SerializeField]
    private string _gameID = "FS2";

    [SerializeField]
    private TypeLogin _loginType = GameSetting.TypeLogin.BELVOTRO;

    [SerializeField]
    private string _platformSdk = string.Empty;

    [SerializeField]
    private string _ucubeID = "MTCH";

    /// <summary>
    /// This is a plain integer returned as is by UCubeLanguage, and it is separate from the
    /// TypeLanguage setting.
    /// </summary>
    [SerializeField]
    private int _ucubeLanguage = 0;

    [SerializeField]
    private TypeLanguage _language = GameSetting.TypeLanguage.TW;

    [SerializeField]
    private bool _isOnline = true;

    [SerializeField]
    private float _labelScale = 1.0f;

    [SerializeField]
    private int _currentRegion;

    [SerializeField]
    private bool _openForceAD = true;

    /// <summary>
    /// ADProvider turns both a null array and an empty array into null, so callers need to handle
    /// only one case.
    /// </summary>
    [SerializeField]
    private string[] _adProvider;

    [SerializeField]
    private string _spriteTitleName = "title_tw";

    public static string URLServer
    {
        get
        {
            if (Instance != null)
                return Instance._urlServer;
            return string.Empty;
        }
    }

    public static string GameID
    {
        get
        {
            if (Instance != null)
                return Instance._gameID;
            return string.Empty;
        }
    }

    public static TypeLogin LoginType
    {
        get
        {
            if (Instance != null)
                return Instance._loginType;
            return TypeLogin.BELVOTRO;
        }
    }

    public static string PlatformSdk
    {
        get
        {
            if (Instance != null)
                return Instance._platformSdk;
            return string.Empty;
        }
    }

    public static string UCubeID
    {
        get
        {
            if (Instance != null)
                return Instance._ucubeID;
            return string.Empty;
        }
    }

	public static int UCubeLanguage
	{
		get
		{
			if( Instance != null )
				return Instance._ucubeLanguage;
			return 0;
		}
	}

    public static TypeLanguage Language
    {
        get
        {
            if (Instance != null)
                return Instance._language;
            return TypeLanguage.TW;
        }
    }

	/// <summary>
	/// Starts from "en". Fixed languages map directly, and DEVICE maps the system language string
	/// onto the same set of codes.
	/// </summary>
	public static string LanguageTypeToString()
	{
		string strLanguage = "en";
		if( Instance != null )
		{
			switch( Instance._language )
			{
			case GameSetting.TypeLanguage.DEVICE: 
                strLanguage = LocalizationPlugin.GetSystemLanguage();
                // The checks use substring matching in a set order. "zh-Hans" is tested before
                // "zh", so "zh-Hans-CN" gives "zh-Hans" while "zh-TW" gives "zh-Hant". A string
                // matching none of the checks gives "en".
                if (strLanguage.Contains("zh-Hans"))
                    strLanguage = "zh-Hans"; 
                else if (strLanguage.Contains("zh"))
                    strLanguage = "zh-Hant"; 
                else if (strLanguage.Contains("ja"))
                    strLanguage = "ja"; 
                else if (strLanguage.Contains("ko"))
                    strLanguage = "ko"; 
                else
                    strLanguage = "en"; 
                
				break;
			case GameSetting.TypeLanguage.TW: 
				strLanguage = "zh-Hant";
				break;
			case GameSetting.TypeLanguage.CN: 
				strLanguage = "zh-Hans";
				break;
			case GameSetting.TypeLanguage.JP: 
				strLanguage = "ja";
				break;
			case GameSetting.TypeLanguage.KOR:
				strLanguage = "ko";
				break;
			default: 
				strLanguage = "en";
				break;
			}
		}
		return strLanguage;
	}

    public static bool IsOnline
    {
        get
        {
            if (Instance != null)
                return Instance._isOnline;
            return true;
        }
    }

    public static float LabelScale
    {
        get
        {
            if (Instance != null)
                return Instance._labelScale;
            return 1.0f;
        }
    }
    
    public static int CurrentRegion
    {
        get
        {
            if (Instance != null)
                return Instance._currentRegion;
            return 0;
        }
    }
    
    /// <summary>
    /// Loads "GameSetting/GameSetting" from Resources once and caches it. If that fails, it creates
    /// a fresh instance, so this property does not return null and a missing asset yields the field
    /// initial values.
    /// </summary>
    private static GameSetting Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("GameSetting/" + setting_name) as GameSetting;

                if (instance == null)
                {
                    Debug.Log("***Create new GameSetting***");

                    //# When there is no found player settings, create new one
                    instance = ScriptableObject.CreateInstance<GameSetting>();
                }
            }

            return instance;
        }
    }

    public static string Version
    {
        get
        {
            if (Instance != null)
                return Instance._version;
            return string.Empty;
        }
    }

    public static string URLRate
    {
        get
        {
            if (Instance != null)
                return Instance._urlRate;
            return string.Empty;
        }
    }

    public static string URLUpdate
    {
        get
        {
            if (Instance != null)
                return Instance._urlUpdate;
            return string.Empty;
        }
    }

    public static string URLFB
    {
        get
        {
            if (Instance != null)
                return Instance._urlFB;
            return string.Empty;
        }
    }

    public static string URLWeibo
    {
        get
        {
            if (Instance != null)
                return Instance._urlWeibo;
            return string.Empty;
        }
    }

    public static string URLContactUs
    {
        get
        {
            if (Instance != null)
                return Instance._urlContactUs;
            return string.Empty;
        }
    }

    public static bool OpenFB
    {
        get
        {
            if (Instance != null)
                return Instance._openFB;
            return false;
        }
    }

    public static bool OpenWeibo
    {
        get
        {
            if (Instance != null)
                return Instance._openWeibo;
            return false;
        }
    }

    public static bool OpenGamer
    {
        get
        {
            if (Instance != null)
                return Instance._openGamer;
            return false;
        }
    }

    public static bool OpenContactUs
    {
        get
        {
            if (Instance != null)
                return Instance._openContactUs;
            return false;
        }
    }

    public static bool OpenForceAD
    {
        get
        {
            if (Instance != null)
                return Instance._openForceAD;
            return true;
        }
    }

    public static string[] ADProvider
    {
        get
        {
            // Checks for null first and then for zero length, so an asset with an empty list
            // reports null and not an empty array.
            if (Instance != null && Instance._adProvider != null && Instance._adProvider.Length > 0)
                return Instance._adProvider;
            return null;
        }
    }

    public static string SpriteTitleName
    {
        get
        {
            if (Instance != null)
            {
                return Instance._spriteTitleName;
            }
            // This fallback matches the field's initial value "title_tw".
            return "title_tw";
        }
    }
}
