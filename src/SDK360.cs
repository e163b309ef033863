/*
 * Drives a native Android SDK object through AndroidJavaObject for login, quit and payment, and
 * counts play time across sessions. SetAccessToken, SetUserID and OnPaymentFinished take the login
 * and payment results as strings. A purchase first asks the game server for an order and then
 * opens the native payment UI. After a native success it polls the server until the order is
 * confirmed or the checks run out. The static PaymentData fields carry one purchase through these
 * steps. Play time is counted in Update, saved to PlayerPrefs on focus loss, quit or destroy, and
 * restored in Start.
 */
using UnityEngine;
using System.Collections;
using LitJson;

public class SDK360 : PlatformSDKProvider {
	
	public const string strSDKClassName = "com.Belvotro.sdk360.UnityPlugin360SDK";
	
	/// <summary>
	/// The limits are in milliseconds, like m_nAntiTimeCount; the two durations are in seconds and
	/// are added to Time.time.
	/// </summary>
	public const long nRestartTime = 18000000; // 5:00:00
	public const long nAlertTime1 = 10800000; // 3:00:00
	public const long nAlertTime2 = 18000000; // 5:00:00
	public const float fAlertTime1Duration = 1800;	// 30 min
	public const float fAlertTime2Duration = 900;	// 15 min
	
	private AndroidJavaObject m_oSdk360;
	
	public FunctionString m_callbackAccessToken;
	
	public bool bEnableAntiAddition;
	
	/// <summary>
	/// Play time in whole milliseconds, restored in Start and written by SaveAntiTime; the fraction
	/// field holds the sub-millisecond remainder.
	/// </summary>
	public long m_nAntiTimeCount;
	private float m_fAntiTimeFraction = 0;
	
	public string strErrorString = "Error Log : ";
	
	public string m_strAccessToken = string.Empty;
	public string m_strUserID = string.Empty;
	
	/// <summary>
	/// Time.time at which the next alert fires; a negative value makes Update compute it through
	/// ResetAlertTime.
	/// </summary>
	public float m_fAlertTime = -1;	
	private bool m_bAlert = false;
	
	/// <summary>
	/// Delay before each server check: 0 until a native payment succeeds, then 2 for the first
	/// check and 8 for later ones.
	/// </summary>
	float m_fWaitForServerSeconds = 0;
	private int m_nWaitForServerTimes = 3;
	
	private static SDK360 m_oInstance = null;
	/// <summary>
	/// If creating the native object throws, the message is only logged and m_oSdk360 stays null,
	/// so the SDK calls below log "Object not Exist" or skip.
	/// </summary>
	public static SDK360 Instance
	{
		get{
			
			if(m_oInstance == null)
			{
				m_oInstance = PlatformSDKProvider.goContainObject.AddComponent<SDK360>();
				try{
					
					m_oInstance.m_oSdk360 = new AndroidJavaObject(strSDKClassName);
				}
				catch(System.Exception oEx)
				{
					m_oInstance.SetErrorLog(oEx.Message);	
				}
			}
			
			return SDK360.m_oInstance;
		}
		
		
	}
	
	
	
	void Awake()
	{


	}
	
	public override void Init(string strUnityReceiverName)
	{
		InitSDK(strUnityReceiverName);
	}
	
	public override void Login(FunctionString funcReceiveLoginData)
	{
		base.Login(funcReceiveLoginData);
		LoginSDK(funcReceiveLoginData);
	}
	
	public override void Quit()
	{
		QuitSDK();
	}
	
	public override void PurchaseInit(OnPaySuccess funcPaySuccess, OnPayFail funcPayFailed, OnPayCancel funcPayCancel)
	{
		InitPayCallback(funcPaySuccess, funcPayCancel, funcPayFailed);
	}
	
	public override void Purchase(PruductInfomation pruduct)
	{
		// The member token is sent as the server token for the order request; id and price go as
		// decimal strings.
		SDK360Payment(pruduct.MemberToken, pruduct.Id.ToString(), pruduct.Name, pruduct.Price.ToString(), GameSetting.URLServer);
	}
	
	public override void ResendPurchase(PruductInfomation pruduct)
	{
		// Starts a fresh round of server checks for the order already held in PaymentData.
		ResetWaitServerPayment();
	}
	
	void Start()
	{
		
		long nTick = System.DateTime.Now.Ticks;
		
		// With no saved tick this is treated as a first run: now and a zero count are stored, and
		// the counter stays 0.
		string strAntiTick = PlayerPrefs.GetString("Anti360Addtion");
		string strAntiCount = PlayerPrefs.GetString("Anti360AddtionCount");
		
		long nLastTick = nTick;
		long nSaveCount = 0;
		if(string.IsNullOrEmpty(strAntiTick))
		{
			//setup
			
			PlayerPrefs.SetString("Anti360Addtion",nTick.ToString());
			PlayerPrefs.SetString("Anti360AddtionCount", "0");
		}
		else
		{
			nLastTick = System.Convert.ToInt64(strAntiTick);
			
			nSaveCount = System.Convert.ToInt64(strAntiCount);
			
			// nRestartTime (5 h) in ticks. Play time carries over only if the last save is newer
			// than that.
			if(nTick-nLastTick < nRestartTime * System.TimeSpan.TicksPerMillisecond)
			{
				m_nAntiTimeCount = nSaveCount;	
			}
			else
			{
				nSaveCount = 0;
			}
		}
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!bEnableAntiAddition)
			return;
		
		// Unscaled time keeps counting while the game is paused through timeScale; seconds become
		// whole milliseconds, and the fraction left over is carried to the next frame.
		m_fAntiTimeFraction += Time.unscaledDeltaTime * 1000;
		// At 60 fps a frame of 0.0167 s gives 16.7: 16 ms are added and 0.7 carried, so rounding
		// loses no time.
		int nMilliseconds = Mathf.FloorToInt(m_fAntiTimeFraction);
		m_nAntiTimeCount += nMilliseconds;
		m_fAntiTimeFraction -= nMilliseconds;
		
		if(m_fAlertTime < 0)
		{
			ResetAlertTime();
			return;
		}
		
		// The first frame past the alert time sends AlertAntiAddition to every component on the
		// container; m_bAlert blocks repeats until ResetAlertTime clears it.
		if(!m_bAlert) {
				if(Time.time > m_fAlertTime)
				{
					m_bAlert = true;
					gameObject.SendMessage("AlertAntiAddition");
				}
		}
		
	}
	
	void OnDestroy()
	{
		Debug.Log("Destroy 360SDK");
		if(m_oSdk360 != null)
		{
			m_oSdk360.Call("DestroySDK");
		}
		
		SaveAntiTime();
	}
	
	void OnApplicationFocus(bool focusStatus) {
        if (!focusStatus)
            SaveAntiTime();
    }
	
	void OnApplicationQuit()
	{
		Debug.Log("Save Anti360AddtionCount");
		
		
		SaveAntiTime();
	}
	
	void SaveAntiTime()
	{
		string strTick = System.DateTime.Now.Ticks.ToString();
		
		PlayerPrefs.SetString("Anti360Addtion", strTick);
		PlayerPrefs.SetString("Anti360AddtionCount", m_nAntiTimeCount.ToString());
		
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// With 4 h played (14400000 ms) only the first limit is passed, so the alert is set 1800 s
	/// ahead; past 5 h the second check overrides it to 900 s. Below 3 h m_fAlertTime keeps its
	/// value, so while it is negative Update calls this again every frame.
	/// </summary>
	public void ResetAlertTime()
	{
		m_bAlert = false;
		if(m_nAntiTimeCount > nAlertTime1)
		{
			m_fAlertTime = Time.time + fAlertTime1Duration;
		}
		if(m_nAntiTimeCount > nAlertTime2)
		{
			m_fAlertTime = Time.time + fAlertTime2Duration;
		}
		if(m_fAlertTime > 0)
		{
			SetErrorLog("ReSetup AlertTime : " + m_fAlertTime);
		}
	}
	
	
	
	/// <summary>
	/// Clears the login state and stops counting; m_fAlertTime = -1 makes the next counting Update
	/// recompute the alert.
	/// </summary>
	public void Reset()
	{
		m_strAccessToken = string.Empty;
		m_strUserID = string.Empty;
		bEnableAntiAddition = false;
		m_fAlertTime = -1;
	}
	
	public void InitSDK(string strUnityReceiver)
	{
		if(m_oSdk360 != null)
		{
			if( m_oSdk360.Call<bool>("InitSDK", strUnityReceiver))
			{
				SetErrorLog("SDK Init Success");
			}
			else
			{
				SetErrorLog("SDK Init Failed");
			}
		}
		else
			SetErrorLog("Object not Exist");
		
	}
	
	public void QuitSDK()
	{

		if(m_oSdk360 != null)
		{
			SetErrorLog("SDK Quit");
		
			m_oSdk360.Call("QuitSDK", true);
		}
		else
			SetErrorLog("Object not Exist");
	}
	
	public void LoginSDK(FunctionString callback = null )
	{
		if(m_oSdk360 != null)
		{
			SetErrorLog("Start Login");
		
			m_oSdk360.Call("doSdkLogin", true);
			
			m_callbackAccessToken = callback;
		}
		else
			SetErrorLog("Object not Exist");
		
	}
	
	public void SetAntiAddtionEnable(string strData)
	{
		SetErrorLog("Enable AntiAddtion");
		
		bEnableAntiAddition = true;
	}
	
	
	/// <summary>
	/// The token is stored before any saved user id is reapplied, so the bLogin check inside
	/// SetUserID passes and the id reaches the native object before the login callback runs.
	/// </summary>
	public void SetAccessToken(string token)
	{
		
		
		SetErrorLog("SetAccessToken");
		
				
		m_strAccessToken = token;
		
		m_strUserID = PlayerPrefs.GetString("User360ID");
		
		if(!string.IsNullOrEmpty(m_strUserID))
		{
			SetUserID(m_strUserID);
		}
		
		if(m_callbackAccessToken!=null)
		{
			m_callbackAccessToken(token);	
		}
	}
	
	
	public void SetUserID(string strID)
	{
		SetErrorLog("SetUserID : " + strID);
		
		PlayerPrefs.SetString("User360ID", strID);
		
		m_strUserID = strID;
		
		
		// Reading bLogin here starts a login when no token is held yet.
		if(bLogin && m_oSdk360 != null)
		{
			m_oSdk360.Call("SetID", m_strUserID);
		}
	}
	
	
	public void InitPaySDK(string strAppName, string strAppUserID, string strAppUserName)
	{
		SetErrorLog("InitPaySDK");
		
		if(m_oSdk360 != null)
		{
			m_oSdk360.Call("InitPayment", strAppName, strAppUserID, strAppUserName);	
		}
		
	}
	
	/// <summary>
	/// Stores the handlers on Instance, the component CreateSDKProvider returns, rather than on
	/// this.
	/// </summary>
	public void InitPayCallback(OnPaySuccess success, OnPayCancel cancel, OnPayFail failed)
	{
		Instance.onPaySuccess = success;
		Instance.onPayCancel = cancel;
		Instance.onPayFail = failed;
	}
	
	/// <summary>
	/// Holds one purchase at a time; a new SDK360Payment overwrites the fields of any earlier one.
	/// </summary>
	public static class PaymentData
	{
		static public string strServerToken = string.Empty;
		
		static public string strOrderID = string.Empty;
		static public string strProductID = string.Empty;
		static public string strProductName = string.Empty;
		static public string strCallbackURL = string.Empty;
		static public string strExt = string.Empty;
		static public string strPayMoney = string.Empty;

	}
	
	void RequestPaymentOrder(string strToken)
	{
		
		PaymentData.strServerToken = strToken;
		SetErrorLog("RequestPaymentOrder");
		
		Hashtable htTest = new Hashtable();
					htTest.Add("token", strToken);
					
		ServerCommunicate.CreateCommunicate("Sdk360PaymentOrder", ServerCommunicate.URL.Sdk360PaymentOrder, htTest, OnReceivePaymentOrder);
	}
	
	void OnReceivePaymentOrder(string strJasonData)
	{
		SetErrorLog("OnReceivePaymentOrder");
		
		JsonData oJsonData = JsonMapper.ToObject<JsonData>(strJasonData);
		
		// Only a result of "1" goes on to the payment UI; anything else reports failure with the
		// product name saved by SDK360Payment.
		if(oJsonData["result"].ToString() == "1")
		{
			JsonData dataJasonData = oJsonData["data"];
			
			PaymentData.strExt = dataJasonData["ext_1"].ToString();
			PaymentData.strOrderID = dataJasonData["order_id"].ToString();
			
			SetupSDK360PaymentUI();
		}
		else
		{
			Debug.Log("OnReceivePaymentOrder Failed");
			if(onPayFail!=null)
				onPayFail(PaymentData.strProductName, "ReceivePaymentOrder Failed");
		}
		
	}
	
	
	public void SDK360Payment(string strToken,string strProductID, string strProductName, string strPayMoney, string strCallbackURL)
	{
		
		SetErrorLog("SDK360Payment");
		// Order id and ext are cleared so values from an earlier order cannot reach SetupPayment;
		// the server reply fills them in.
		PaymentData.strOrderID = string.Empty;
		PaymentData.strProductID = strProductID;
		PaymentData.strProductName = strProductName;
		PaymentData.strPayMoney = strPayMoney;
		PaymentData.strCallbackURL = strCallbackURL;
		
		PaymentData.strExt = string.Empty;
		
		RequestPaymentOrder(strToken);
	}
	
	void SetupSDK360PaymentUI()
	{
		// Without a login or a native object the UI is not opened and no payment callback fires.
		if(bLogin && m_oSdk360!=null)
		{
			SetErrorLog("SetupSDK360PaymentUI");
			
			m_oSdk360.Call("SetupPayment",
			PaymentData.strOrderID, 
			PaymentData.strProductID, 
			PaymentData.strProductName, 
			PaymentData.strPayMoney, 
			PaymentData.strCallbackURL,
			PaymentData.strExt);
			
		}
	}
	
	public void OnPaymentFinished(string strJasonData)
	{
		//360SDK Callback
		JsonData oJsonData = JsonMapper.ToObject<JsonData>(strJasonData);
		
		string strErrorCode = string.Empty;
		string strErrorMsg = string.Empty;
		
		// If error_code cannot be read, the code stays empty and takes the default failure branch;
		// a missing error_msg alone leaves an empty message.
		try
		{
			strErrorCode = oJsonData["error_code"].ToString();
			strErrorMsg = oJsonData["error_msg"].ToString();
		}
		catch(System.Exception)
		{
			//No Error Code
		}
		
		
		switch(strErrorCode)
		{
			// A native success is not final: the order is confirmed by polling the game server,
			// the first check after 2 s.
			case "0":
				SetErrorLog("Payment Success");
				m_fWaitForServerSeconds = 2;
				ResetWaitServerPayment();
				break;
			case "-1":
				SetErrorLog("Payment Canceled");
				if(onPayCancel!=null)
					onPayCancel(PaymentData.strProductName);
				break;
			case "1":
				SetErrorLog("Payment Failed");
				if(onPayFail!=null)
					onPayFail(PaymentData.strProductName,strErrorMsg);
				break;
			// -2 only logs; no callback fires and no server check starts.
			case "-2":
				SetErrorLog("Payment in Progress");
				break;
			default:
				SetErrorLog("Payment Failed");
				if(onPayFail!=null)
					onPayFail(PaymentData.strProductName,strErrorMsg);
				break;
		}
		
	}
	
	public void ResetWaitServerPayment()
	{
		// Count trace: 2 becomes 1 on the first check and 0 on the second, and both query the
		// server; a third call takes it to -1 and sends AlertPurchaseRequest instead, so each
		// round makes at most two queries.
		m_nWaitForServerTimes = 2;
		WaitServerPayment();
	}
	
	
	//Wait for Server to Callback
	public void WaitServerPayment()
	{
		StartCoroutine(OnWaitServerPayment());	
	}
	
	IEnumerator OnWaitServerPayment()
	{
		if(--m_nWaitForServerTimes<0)
		{
			gameObject.SendMessage("AlertPurchaseRequest");
			yield break;
		}
		
		yield return new WaitForSeconds(m_fWaitForServerSeconds);
		
		m_fWaitForServerSeconds = 8;
		
		SetErrorLog("OnWaitServerPayment");
		
		Hashtable htTest = new Hashtable();
		Hashtable htData = new Hashtable();
		htData.Add("id", PaymentData.strOrderID);
		htTest.Add("token", PaymentData.strServerToken);
		htTest.Add("data", htData);
		
		// The check runs only once per coroutine; an unconfirmed reply starts the next one.
		ServerCommunicate.CreateCommunicate("Sdk360PaymentCallback", ServerCommunicate.URL.Sdk360Payment, htTest, OnReceivePayment);
		
		yield break;
	}
	
	
	/// <summary>
	/// Button 0 starts a new round of checks, 1 reports the purchase as failed, and any other value
	/// does nothing.
	/// </summary>
	void OnClickRetry(int btn)
	{
		switch(btn)
		{
			case 0:
				ResetWaitServerPayment();
			break;
			case 1:
				if(onPayFail!=null)
					onPayFail(PaymentData.strProductName,"IAP Error : Server no Response");
			break;
		}
		
	}
	
	void OnReceivePayment(string strJasonData)
	{
		SetErrorLog("OnReceivePayment : " + strJasonData);
		
		JsonData oJsonData = JsonMapper.ToObject<JsonData>(strJasonData);
		
		oJsonData = oJsonData["data"];
		
		// An "iap_id" of "0" means not confirmed yet, so the server is checked again until the
		// checks run out; quantity is always passed as 0 and the receipt is the raw reply.
		if(oJsonData["iap_id"].ToString() == "0")
		{
			WaitServerPayment();
		}
		else if(onPaySuccess!=null)
		{
			onPaySuccess(PaymentData.strProductName,0,strJasonData);
		}
		
		
	}
	
	
	public void SetErrorLog(string strError)
	{
		
		Debug.Log(strError);
	}
	
	
	public void ExitGame()
	{
		
		Application.Quit();
	}
	
	
	
	
	/// <summary>
	/// Reading this has a side effect: with no token it calls LoginSDK without a callback. It then
	/// reports whether a token is present, which stays false until SetAccessToken runs.
	/// </summary>
	public bool bLogin {
		
		get{
			
			if(string.IsNullOrEmpty(m_strAccessToken))
				LoginSDK();
			
			return !string.IsNullOrEmpty(m_strAccessToken);
		}
		
	}
	

}
