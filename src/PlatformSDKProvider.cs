/*
 * Picks and caches one platform SDK component for login, quit and in-app purchase. CurrentSDK
 * resolves the type named in GameSetting.PlatformSdk. CreateSDKProvider then reads that type's
 * public static Instance property by reflection, calls Init and caches the result in a static
 * field. Providers live as components on one shared container GameObject. The base methods only
 * store callbacks, do nothing, or quit the application; subclasses override them.
 */
using UnityEngine;
using System.Reflection;
using System;
using LitJson;

public abstract class PlatformSDKProvider: MonoBehaviour {

	public const string strContainObjectName = "PlatformSDKProvider#";
	public class PruductInfomation
	{
        public string MemberId = "0";
        public string MemberToken = String.Empty;
        public string Name = "None";
        public string Descript = "No Desript";
	public int Id;
	public int Quantity;
	public int Price;
	public DateTime PayDay = MyDateTime.Now;
	}
	
	private static GameObject s_goContainObject = null; 
    /// <summary>
    /// Created on first access and marked DontDestroyOnLoad, so provider components added to it
    /// keep their state across scene loads; its name is what Init receives.
    /// </summary>
    public static GameObject goContainObject
    {
        get
        {
            if (s_goContainObject == null)
            {
                s_goContainObject = new GameObject(strContainObjectName);
                DontDestroyOnLoad(s_goContainObject);
            }
            return s_goContainObject;
        }
    }

	private static PlatformSDKProvider s_oCurrentSDK;
	
	public delegate void FunctionString(string str);
	public delegate void OnPaySuccess(string pay_name, int quantity, string receipt);
	public delegate void OnPayFail(string pay_name, string msg_fail);
	public delegate void OnPayCancel(string pay_name);
	
	
	protected FunctionString onReceiveLoginData = null;
	
	protected OnPaySuccess onPaySuccess = null;
	protected OnPayFail onPayFail = null;
	protected OnPayCancel onPayCancel = null;
	
	protected PlatformSDKProvider()
	{
	}
	
	
	
	
	/// <summary>
	/// When the login type is not PlatformSdk or typeSDK is null, the previously cached provider is
	/// returned unchanged; an Instance value that is not a PlatformSDKProvider leaves the cache
	/// null.
	/// </summary>
	public static PlatformSDKProvider CreateSDKProvider( Type typeSDK)
	{
		if( typeSDK!=null && GameSetting.LoginType == GameSetting.TypeLogin.PlatformSdk )
		{
			// FlattenHierarchy lets the lookup find a static Instance declared on a base class
			// such as SDKProvider<T>.
			PropertyInfo oInstanceProperty = typeSDK.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy);
			if( oInstanceProperty!=null)
			{
				s_oCurrentSDK = oInstanceProperty.GetValue(null, null) as PlatformSDKProvider;
				
				if( s_oCurrentSDK!=null)
				{
					s_oCurrentSDK.Init(strContainObjectName);
				}
				else
				{
					Debug.LogError( GameSetting.PlatformSdk + " Get Singleton Instance Failed!!!" );
				}
			}
			else
			{
				Debug.LogError( GameSetting.PlatformSdk + " Cant Find Property : Instance" );
			}
		}
		
		return s_oCurrentSDK;
	}
	
	public static PlatformSDKProvider CurrentSDK
	{
		get{
			if( GameSetting.LoginType != GameSetting.TypeLogin.PlatformSdk )
				return null;
			
			
			
			// Resolution runs until it succeeds: a failed lookup leaves the cache null, so the
			// next access tries again.
			if(s_oCurrentSDK == null)
			{
				if(string.IsNullOrEmpty(GameSetting.PlatformSdk))
				{
					Debug.LogError("Platform Sdk is not Setting");
					return null;
				}
				
				try{
					// Type.GetType returns null for a name it cannot resolve from this assembly,
					// which is logged below.
					Type oSDKType = Type.GetType(GameSetting.PlatformSdk);
					
					if( oSDKType != null)
					{
						CreateSDKProvider(oSDKType);
					}
					else
					{
						Debug.LogError("System Get Type " + GameSetting.PlatformSdk + " Failed");
					}
					
				}
				catch( Exception e )
				{
					Debug.LogError( "SDK Init Error : " + e.Message );
				}
			}
			
			return s_oCurrentSDK;
			
		}
	
	}
	
	public virtual void Init(string strUnityReceiverName)
	{
		
	}
	
	public virtual void Login(FunctionString funcReceiveLoginData)
	{
		
		onReceiveLoginData = funcReceiveLoginData;
	}
	
	public virtual void Quit()
	{
		Application.Quit();
	}
	
	public virtual void PurchaseInit(OnPaySuccess funcPaySuccess, OnPayFail funcPayFailed, OnPayCancel funcPayCancel)
	{
		
		onPaySuccess = funcPaySuccess;
		onPayFail = funcPayFailed;
		onPayCancel = funcPayCancel;
		
	}
	
	public virtual void Purchase( PruductInfomation pruduct)
	{

		
	}
	
	public virtual void ResendPurchase( PruductInfomation pruduct)
	{

		
	}
	
}




public class SDKProvider<T>:PlatformSDKProvider where T:PlatformSDKProvider
{
	private static T s_oInstance;
	
	/// <summary>
	/// Adds T to the shared container on first access, giving one component per T.
	/// </summary>
	public static T Instance
	{
		get
		{
			if(s_oInstance == null)
			{
				s_oInstance = PlatformSDKProvider.goContainObject.AddComponent<T>();
			}
			
			return s_oInstance;
		}
		
		
	}
	
	public SDKProvider()
	{
   		
	}
	
	
	static SDKProvider()
	{
	}
	
	
	
}
