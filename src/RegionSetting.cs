/*
 * Stores one region's build and runtime configuration in a ScriptableObject: private serialized
 * fields are filled from the asset and exposed read-only through properties and through GetIapID,
 * GetIapName and GetArrayIcon. SetArrayIcon is the only writer. Field initializers are defaults
 * for a new asset; values saved in an existing asset replace them when it loads. Nothing here
 * validates formats, so URLs, versions, keys and identifiers come back exactly as stored.
 */
using UnityEngine;

public class RegionSetting : ScriptableObject
{
	[SerializeField]
	private string _gameID	= "FS2";

	[SerializeField]
	private GameSetting.TypeLanguage mLanguage	= GameSetting.TypeLanguage.TW;

	[SerializeField]
	private string mProductName					= string.Empty;

	[SerializeField]
	private string mBundleVersion				= "0.0.0";

	[SerializeField]
	private string mShortBundleVersion			= "0.0.0";

	/// <summary>
	/// No initializer, so a new asset starts with code 0.
	/// </summary>
	[SerializeField]
	private int mBundleVersionCode;

	[SerializeField]
	private string mBundleIdentifier			= "com.belvotro.*";

	[SerializeField]
	private string mURLRate						= string.Empty;

	[SerializeField]
	private string mURLUpdate					= string.Empty;

	[SerializeField]
	private Texture2D[] mArrayIcon;

	[SerializeField]
	private string _folderSplash				= string.Empty;

	[SerializeField]
	private string _urlFB						= string.Empty;

	[SerializeField]
	private string _urlWeibo					= string.Empty;

	[SerializeField]
	private string _urlContactUs				= string.Empty;

	/// <summary>
	/// These _open flags start false on a new asset, while the _activate switches below all start
	/// true.
	/// </summary>
	[SerializeField]
	private bool _openFB;

	[SerializeField]
	private bool _openWeibo;

	[SerializeField]
	private bool _openGamer;

	[SerializeField]
	private bool _openContactUs;

	[SerializeField]
	private string _urlServer = string.Empty;

	/// <summary>
	/// Enum fields without an initializer, here and in _loginType and _iapType, start at the member
	/// whose underlying value is 0.
	/// </summary>
	[SerializeField]
	private AssetLoadSetting.Type _absType;

	[SerializeField]
	private string _urlAB = string.Empty;

	[SerializeField]
	private string _folderABSave = "BytesData";

	[SerializeField]
	private GameSetting.TypeLogin _loginType;

	[SerializeField]
	private string _platformSdk					= string.Empty;

	[SerializeField]
	private string _ucubeID						= "MTCH";

	/// <summary>
	/// Plain int with no range check; a new asset starts at 0.
	/// </summary>
	[SerializeField]
	private int _ucubeLanguage;

	[SerializeField]
	private bool _activateUniCloud				= true;

	[SerializeField]
	private string _unicloudID					= "zfs";

	[SerializeField]
	private string _unicloudChannel				= "apple store";

	[SerializeField]
	private bool _activateAppflyer				= true;

	[SerializeField]
	private string _appflyerKey					= string.Empty;

	[SerializeField]
	private string _appflyerAppleID				= string.Empty;

	[SerializeField]
	private string _appflyerCurrencyCode		= "USD";

	[SerializeField]
	private bool _activateFB					= true;

	[SerializeField]
	private string _fbAppID						= "0";

	[SerializeField]
	private string _fbIOSSchemeSuffix			= string.Empty;

	[SerializeField]
	private bool _activateIAP					= true;

	[SerializeField]
	private IAPSettings.Type _iapType;

	[SerializeField]
	private string _iapGoogleKey				= string.Empty;

	/// <summary>
	/// GetIapID and GetIapName hand out this array and _iapName themselves, not copies, so element
	/// changes by a caller alter this object's data.
	/// </summary>
	[SerializeField]
	private string[] _iapID;

	[SerializeField]
	private string[] _iapName;

	[SerializeField]
	private string _iapCurrency					= "TWD";

	[SerializeField]
	private string[] _adProvider;

	/// <summary>
	/// Signing data is kept as serialized strings and returned unchanged by KeystoreName,
	/// KeystorePass, KeyaliasName and KeyaliasPass.
	/// </summary>
	[SerializeField]
	private string _keystoreName				= string.Empty;

	[SerializeField]
	private string _keystorePass				= string.Empty;

	[SerializeField]
	private string _keyaliasName				= string.Empty;

	[SerializeField]
	private string _keyaliasPass				= string.Empty;

	[SerializeField]
	private string _lastDirectory				= string.Empty;

	[SerializeField]
	private string _lastFileName				= string.Empty;

	/// <summary>
	/// A new asset starts at 1f.
	/// </summary>
	[SerializeField]
	private float _labelScale					= 1f;

	[SerializeField]
	private bool _openForceAD					= true;

	[SerializeField]
	private string _spriteTitleName				= "title_tw";

	/// <summary>
	/// 帳號類型
	/// </summary>
	public GameSetting.TypeLogin LoginType
	{
		get { return _loginType; }
	}

	/// <summary>
	/// 平台介接
	/// </summary>
	public string PlatformSdk
	{
		get { return _platformSdk; }
	}

	/// <summary>
	/// 聯繫遊戲中心使用
	/// </summary>
	public string UCubeID
	{
		get { return _ucubeID; }
	}

	/// <summary>
	/// 聯繫遊戲中心使用(0:繁體中文 1:簡體中文)
	/// </summary>
	public int UCubeLanguage
	{
		get { return _ucubeLanguage; }
	}

	/// <summary>
	/// 對時
	/// </summary>
	public bool ActivateUniCloud
	{
		get { return _activateUniCloud; }
	}

	/// <summary>
	/// 對時使用
	/// </summary>
	public string UniCloudID
	{
		get { return _unicloudID; }
	}

	/// <summary>
	/// 對時使用
	/// </summary>
	public string UniCloudChannel
	{
		get { return _unicloudChannel; }
	}

	/// <summary>
	/// 啟動數據跟蹤
	/// </summary>
	public bool ActivateAppflyer
	{
		get { return _activateAppflyer; }
	}

	public string AppflyerKey
	{
		get { return _appflyerKey; }
	}

	public string AppflyerAppleID
	{
		get { return _appflyerAppleID; }
	}

	public string AppflyerCurrencyCode
	{
		get { return _appflyerCurrencyCode; }
	}

	/// <summary>
	/// 啟動 Facebook SDK
	/// </summary>
	public bool ActivateFB
	{
		get { return _activateFB; }
	}

	public string FBAppID
	{
		get { return _fbAppID; }
	}

	public string FBIOSSchemeSuffix
	{
		get { return _fbIOSSchemeSuffix; }
	}

	/// <summary>
	/// 啟動內購
	/// </summary>
	public bool ActivateIAP
	{
		get { return _activateIAP; }
	}

	public IAPSettings.Type IapType
	{
		get { return _iapType; }
	}

	public string IapGoogleKey
	{
		get { return _iapGoogleKey; }
	}

	public string[] GetIapID()
	{
		return _iapID;
	}

	public string[] GetIapName()
	{
		return _iapName;
	}

	public string IapCurrency
	{
		get { return _iapCurrency; }
	}

	/// <summary>
	/// 簽名檔
	/// </summary>
	public string KeystoreName
	{
		get { return _keystoreName; }
	}

	public string KeystorePass
	{
		get { return _keystorePass; }
	}

	public string KeyaliasName
	{
		get { return _keyaliasName; }
	}

	public string KeyaliasPass
	{
		get { return _keyaliasPass; }
	}

	public string GameID
	{
		get { return _gameID; }
	}

	public GameSetting.TypeLanguage Language
	{
		get { return mLanguage; }
	}

	public string ProductName
	{
		get { return mProductName; }
	}

	public string BundleVersion
	{
		get { return mBundleVersion; }
	}

	public string ShortBundleVersion
	{
		get { return mShortBundleVersion; }
	}

	public int BundleVersionCode
	{
		get { return mBundleVersionCode; }
	}

	public string BundleIdentifier
	{
		get { return mBundleIdentifier; }
	}

	public string URLRate
	{
		get { return mURLRate; }
	}

	public string URLUpdate
	{
		get { return mURLUpdate; }
	}

	/// <summary>
	/// A null argument is ignored and the old icons stay; otherwise a shallow clone is stored, so
	/// later changes to the caller's array do not reach this object, though the Texture2D instances
	/// are shared.
	/// </summary>
	public void SetArrayIcon(Texture2D[] newIcon)
	{
		if(newIcon != null)
		{
			mArrayIcon = (Texture2D[])newIcon.Clone();
		}
	}

	/// <summary>
	/// Returns the stored array itself; unlike SetArrayIcon, no copy is made, so element writes by
	/// a caller change this object's icons.
	/// </summary>
	public Texture2D[] GetArrayIcon()
	{
		return mArrayIcon;
	}

	public string FolderSplash
	{
		get { return _folderSplash; }
	}

	public string URLFB
	{
		get { return _urlFB; }
	}

	public string URLWeibo
	{
		get { return _urlWeibo; }
	}

	public string URLContactUs
	{
		get { return _urlContactUs; }
	}

	public bool OpenFB
	{
		get { return _openFB; }
	}

	public bool OpenWeibo
	{
		get { return _openWeibo; }
	}

	public bool OpenGamer
	{
		get { return _openGamer; }
	}

	public bool OpenContactUs
	{
		get { return _openContactUs; }
	}

	public string URLServer
	{
		get { return _urlServer; }
	}

	public AssetLoadSetting.Type ABSType
	{
		get { return _absType; }
	}

	public string URLAB
	{
		get { return _urlAB; }
	}

	public string FolderABSave
	{
		get { return _folderABSave; }
	}

	public string LastDirectory
	{
		get { return _lastDirectory; }
	}

	public string LastFileName
	{
		get { return _lastFileName; }
	}

	public float LabelScale
	{
		get { return _labelScale; }
	}

	public bool OpenForceAD
	{
		get { return _openForceAD; }
	}

	/// <summary>
	/// Like GetIapID, returns the serialized array itself.
	/// </summary>
	public string[] ADProvider
	{
		get { return _adProvider; }
	}

	public string SpriteTitleName
	{
		get { return _spriteTitleName; }
	}
}
