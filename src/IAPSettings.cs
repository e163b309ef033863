/*
 * Holds in-app purchase settings read from a settings asset. These are the store type, sandbox
 * flag, product IDs with their display names, key, currency and an activation flag. Static
 * accessors read them through the lazily loaded private Instance. The store-type helpers and
 * Provide are all derived from the single type value.
 */
using UnityEngine;

public class IAPSettings : ScriptableObject
{
    public enum Type : int
    {
        IOS = 0,
        GOOGLE = 1,
        UCUBE = 2,
        PlatformSdk = 3,
    }

    /// <summary>
    /// The asset name differs from the class name, so the resource path is
    /// "GameSetting/FS2IAPSettings".
    /// </summary>
    private const string setting_name = "FS2IAPSettings";
	private const string setting_path = "Resources/GameSetting";
	private const string asset_extension = ".asset";
    private static IAPSettings instance;

    public bool sandbox = true;
    public static bool SandBox
    {
        get
        {
            return Instance.sandbox;
        }
    }

    /// <summary>
    /// Loads the asset once and caches it. If no asset is found it creates a fresh instance with
    /// default values, so mType becomes IOS (0) and sandbox becomes true.
    /// </summary>
    private static IAPSettings Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load("GameSetting/" + setting_name) as IAPSettings;

                if (instance == null)
                {
                    Debug.Log("***Create new IAPSetting***");

                    //# When there is no found player settings, create new one
                    instance = ScriptableObject.CreateInstance<IAPSettings>();
                }
            }

            return instance;
        }
    }

    public static bool isUCUBE
    {
        get
        {
            return type == Type.UCUBE;
        }
    }

    public static bool isGoogle
    {
        get
        {
            return type == Type.GOOGLE;
        }
    }

    public static bool isApple
    {
        get
        {
            return type == Type.IOS;
        }
    }

    public static bool isPlatformSdk
    {
        get
        {
            return type == Type.PlatformSdk;
        }
    }

    /// <summary>
    /// Only GOOGLE and UCUBE change the result. IOS and PlatformSdk both return "appstore".
    /// </summary>
    public static string Provide
    {
        get
        {
            string provide = "appstore";
            switch (type)
            {
                case Type.IOS:
                    break;
                case Type.GOOGLE:
                    provide = "googleplay";
                    break;
                case Type.UCUBE:
                    provide = "ucube";
                    break;
            }
            return provide;
        }
    }
    
    public static Type type
    {
        get
        {
            if (Instance != null)
                return Instance.mType;
            return Type.IOS;
        }
    }

    [SerializeField]
    private Type mType;

    [SerializeField]
    private string[] _iapID;

    [SerializeField]
    private string[] _iapName;

    [SerializeField]
    string googleKey = string.Empty; 

    [SerializeField]
    string currency = "USD";

    [SerializeField]
    private bool _activate;

    public static string[] GetIapID()
    {
        if (Instance != null)
            return Instance._iapID;
        return null;
    }

    public static string[] GetIapName()
    {
        if (Instance != null)
            return Instance._iapName;
        return null;
    }

    /// <summary>
    /// Searches the ID array in order, and the first equal entry gives the index used to pick from
    /// the name array. For example, with IDs {"a","b"} and names {"X","Y"}, "b" returns "Y". If
    /// nothing matches, it returns an empty string. Both arrays must be non-null, and the names
    /// array must be at least as long as the matched index.
    /// </summary>
    public static string GetIapName(string id)
    {
        string[] _ids = GetIapID();
        string[] _names = GetIapName();

        int index = -1;
        for (int i = 0; i < _ids.Length; i++)
        {
            if (_ids[i].Equals(id))
            {
                index = i;
                break;
            }
        }

        if (index > -1)
        {
            return _names[index];
        }
        return string.Empty;
    }

    public static bool Activate
    {
        get
        {
            if (Instance != null)
                return Instance._activate;
            return false;
        }
    }

    public static string GoogleKey
    {
        get
        {
            if (Instance != null)
                return Instance.googleKey;
            return string.Empty;
        }
    }

    public static string Currency
    {
        get
        {
            if (Instance != null)
                return Instance.currency; 
            return string.Empty;
        }
    }

    ////////////////////////////////////////////////////////////////
    // Convert clear text to obscured text
    private static string CodeString(string str)
    {
        char[] array = str.ToCharArray();

        for (int index = 0; index < array.Length; index++)
        {
            // XORs each UTF-16 code unit with 13. Applying the method twice gives back the
            // original string, and the result is interned.
            array[index] = (char)(array[index] ^ 13);
        }

        return string.Intern(new string(array));
    }

    private static void DirtyEditor()
    {
       
    }
}
