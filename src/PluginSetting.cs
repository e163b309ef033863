/*
 * Exposes plugin switches and keys from a ScriptableObject asset through static getters. The asset
 * is loaded lazily from Resources on first access. When none is found, an in-memory instance with
 * the field defaults (switches on, keys empty, currency "USD") is used instead.
 */
using UnityEngine;

public class PluginSetting : ScriptableObject
{
	private const string setting_name		= "PluginSetting";
	private const string setting_path		= "Resources/GameSetting";
	private const string asset_extension	= ".asset";

	/// <summary>
	/// Cached after first access and never cleared in this class, so Resources.Load is attempted
	/// once while the cached object lives.
	/// </summary>
	private static PluginSetting instance;

	[SerializeField]
	private bool activeFB = true;

	[SerializeField]
	private bool activeAppFlyer = true;

	[SerializeField]
	private string _appflyerKey				= string.Empty;

	[SerializeField]
	private string _appflyerAppleID		= string.Empty;

	[SerializeField]
	private string _appflyerCurrencyCode	= "USD";

	[SerializeField]
	private bool activeUniCloud = true;

	public PluginSetting()
	{
	}

	private static PluginSetting Instance
	{
		get
		{
			if(instance == null)
			{
				// The path is relative to a Resources folder, so the asset must be named
				// PluginSetting inside a GameSetting folder under Resources; otherwise an unsaved
				// in-memory default instance is created.
				instance	= Resources.Load("GameSetting/" + setting_name) as PluginSetting;
				if(instance == null)
				{
					Debug.Log("***Create new PluginSetting***");
					instance = ScriptableObject.CreateInstance<PluginSetting>();
				}
			}
			return instance;
		}
	}

	public static bool isActiveFB
	{
		get { return Instance.activeFB; }
	}

	public static bool isActiveAppFlyer
	{
		get { return Instance.activeAppFlyer; }
	}

	public static string AppflyerKey
	{
		get
		{
			if(Instance != null)
			{
				return Instance._appflyerKey;
			}
			return string.Empty;
		}
	}

	public static string AppflyerAppleID
	{
		get
		{
			if(Instance != null)
			{
				return Instance._appflyerAppleID;
			}
			return string.Empty;
		}
	}

	public static string AppflyerCurrencyCode
	{
		get
		{
			if(Instance != null)
			{
				return Instance._appflyerCurrencyCode;
			}
			return "USD";
		}
	}

	public static bool isActiveUniCloud
	{
		get { return Instance.activeUniCloud; }
	}

	public static void SetUniCloudGameID(string id)
	{
	}

	public static void SetUniCloudChannel(string channel)
	{
	}
}
