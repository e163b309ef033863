/*
 * Bridges Unity scripts to an Android billing wrapper held as a single AndroidJavaObject. Public
 * static methods forward requests to Java, and results come back as string messages to instance
 * methods on one persistent receiver object, which parse them and raise the static events. In the
 * editor no Java object is made, and requests answer at once with an empty product list, a
 * cancelled purchase or a finished restore. With auto-update on, completed and restored
 * transactions add their ids to a list that isProductPurchased reads.
 */
using UnityEngine;
using System;
using LitJson;
using System.Collections.Generic;


public class InAppPurchasePlugin :MonoBehaviour{
	/// <summary>
	/// Created during type initialization, before the static fields below it, and made persistent
	/// in Start; the editor paths call its handlers directly.
	/// </summary>
	static readonly private InAppPurchasePlugin iapp = new GameObject("InAppPurchasePluginReceive#").AddComponent<InAppPurchasePlugin>();

	public delegate void EventType_ProductDataArray(ProductData[] pd);
	public delegate void EventType_String_Int_String(string s1, int i, string s2);
	public delegate void EventType_String_Int(string s, int i);
	public delegate void EventType_String_String(string s1, string s2);
	public delegate void EventType_String(string s);
	public delegate void EventTypeNullArgs();

	public static event EventType_ProductDataArray onProductsRequestDidReceiveResponse;
	public static event EventType_String_Int_String onRestoredTransaction;
	public static event EventType_String_Int_String onCompletedTransaction;
	public static event EventType_String onCancelledTransaction;
	public static event EventType_String_String onFailedTransaction;
	public static event EventTypeNullArgs onRestoreCompletedTransactionsFinished;
	public static event EventType_String onFailedToRestoreCompletedTransactions;
	
	public class ProductData
	{
		public readonly string identifier;
		public readonly string price;
		public readonly string title;
		public readonly string description;
		
		public ProductData(string productIdentifier, string productPrice, string productTitle, string productDescription)
		{
			identifier 			= productIdentifier;
			price 				= productPrice;
			title 				= productTitle;
			description 		= productDescription;
		}
	}

	void Start()
	{
		DontDestroyOnLoad (this);
	}
	///android
	private static string nativeJavaClassName = "com.UnityGoogleIapPlugin.Wrapper";
	private static bool canUseIap = false;
	
	/// <summary>
	/// Treats the whole message as both product id and receipt, with quantity fixed at 1.
	/// </summary>
	void OnLaunchPurchaseSuccess(string message)
	{
		OnCompletedTransactionForAndroid(message,1,message);
	}
	void OnLaunchPurchaseCancel(string message)
	{
		OnCancelledTransaction(message);
	}
	void OnLaunchPurchaseFail(string message)
	{
		// Expects at least one '+'. The text before it becomes the first event argument, and the
		// text after it, up to any next '+', becomes the error.
		string[] s = message.Split("+"[0]);
		OnFailedTransactionForAndroid(s[0],s[1]);
	}
	/// <summary>
	/// canMakePayments reports this flag outside the editor; it stays false until this message
	/// arrives.
	/// </summary>
	void OnInitIapSuccess(string message)
	{
		canUseIap = true;
	}
	void OnInitIapFail(string message)
	{
		canUseIap = false;
	}
	
	void OnDestroy()
	{
		if (ajo != null)
			ajo.Dispose();
		ajo = null;
	}
	
	static AndroidJavaObject ajo = null;
	static void _addTransactionObserverIAP()
	{
		if(ajo == null)
			ajo = new AndroidJavaObject(nativeJavaClassName, false, IAPSettings.GoogleKey);
	}
	
	/// <summary>
	/// Static initializers run in text order, so ajo and nativeJavaClassName are already set when
	/// this creates the Java object. Placing this line above them would reset or break it.
	/// </summary>
	static bool m_isInitialed = initialPlugin ();

	static bool initialPlugin ()
	{
		if (!Application.isEditor)
		{
			_addTransactionObserverIAP();
		}
		if (m_isInitialed)
		{
			m_isInitialed = true;
		}
		return true;
	}
	
	static bool _canMakePaymentsIAP ()
	{
		return canUseIap;
	}

	public static bool canMakePayments ()
	{
		return (!Application.isEditor)?_canMakePaymentsIAP():false;
	}
	static void _requestProductDataIAP(string productIdsSequence)
	{
		if (ajo != null)
			ajo.Call ("RequestProductData", new object[]{productIdsSequence});
	}
	
	public static void requestProductData(string[] productIdentifiers)
	{
		if (Application.isEditor)
		{
			iapp.OnProductsRequestDidReceiveResponse (string.Empty);
		}
		else
		{
			// Ids are joined with U+FFFF, the same column separator that parseProductsSequence
			// splits on.
			_requestProductDataIAP (string.Join (m_separator0, productIdentifiers));
		}
	}
	
	void OnProductsRequestDidReceiveResponse (string productsSequence)
	{
		if ( onProductsRequestDidReceiveResponse != null )
			onProductsRequestDidReceiveResponse( parseProductsSequence(productsSequence) );
		
	}
	
	static void _purchaseProductIAP (string productIdentifier, int quantity, string payLoad)
	{
		// quantity is not forwarded; the Java call gets the id, true and the payload.
		if (ajo != null)
			ajo.Call ("Purchase", new object[]{productIdentifier,true,payLoad});
	}
	
	public static void purchaseProduct (string productIdentifier)
	{
		purchaseProduct (productIdentifier, 1,string.Empty);
	}
	
	public static void purchaseProduct (string productIdentifier, int quantity, string payLoad)
	{
		if (Application.isEditor)
		{
			iapp.OnCancelledTransaction (productIdentifier);
		}
		else
		{
			_purchaseProductIAP (productIdentifier, quantity,payLoad);
		}		
	}
	
	void OnRestoredTransaction (string productId, int quantity, string receipt)
	{
		if ( onRestoredTransaction != null )
			onRestoredTransaction( productId, quantity, receipt );
	}	
	
	void OnCompletedTransaction (string jsonReceive)
	{
		// Expects a JSON object with productID, quantity and receipt keys. quantity is turned to
		// text and converted, so the number 2 gives 2.
		JsonData rootNode = JsonMapper.ToObject<JsonData> (jsonReceive);
		string productId =  rootNode["productID"].ToString();
		int quantity = Convert.ToInt32( rootNode["quantity"].ToString());
		string receipt = rootNode["receipt"].ToString();
		if ( onCompletedTransaction != null )
			onCompletedTransaction( productId, quantity, receipt );
	}
	
	void OnCompletedTransactionForAndroid (string productId, int quantity, string receipt)
	{
		if ( onCompletedTransaction != null )
			onCompletedTransaction( productId, quantity, receipt );
	}
	void OnCancelledTransaction (string productId)
	{
		if ( onCancelledTransaction != null )
			onCancelledTransaction( productId );
	}
	
	void OnFailedTransaction (string errorDescription)
	{
		// This path carries no product id, so "None" fills the first argument.
		if ( onFailedTransaction != null )
			onFailedTransaction("None",errorDescription );
	}
	
	void OnFailedTransactionForAndroid (string str1, string error)
	{
		if ( onFailedTransaction != null )
			onFailedTransaction(str1,error);
	}
	
	static void _restoreCompletedTransactionsIAP ()
	{
		if (ajo != null)
			ajo.Call ("RestoreCompletedTransactions", new object[0]);
	}

	public static void restoreCompletedTransactions ()
	{
		// Clears the list and the flag first, so isProductPurchased reflects only what arrives
		// after this call.
		isInAppPurchaseUpdated = false;
		m_purchasedProducts.Clear ();
		
		if (Application.isEditor)
		{
			iapp.OnRestoreCompletedTransactionsFinished ();
		}
		else
		{
			_restoreCompletedTransactionsIAP ();
		}
	}
	
	void OnRestoreCompletedTransactionsFinished ()
	{
		isInAppPurchaseUpdated = true;
		if ( onRestoreCompletedTransactionsFinished != null )
			onRestoreCompletedTransactionsFinished();
	}
	
	void OnFailedToRestoreCompletedTransactions (string errorDescription)
	{
		if ( onFailedToRestoreCompletedTransactions != null )
			onFailedToRestoreCompletedTransactions( errorDescription );
	}
	
	static private bool m_bInAppPurchaseAutoUpdate = false;
	public static void setInAppPurchaseAutoUpdate (bool bEnable)
	{
		if (bEnable == true)
		{
			// The flag keeps repeated enables from adding didPurchasedProduct twice. Disabling
			// removes one subscription per event, which does nothing when none is attached.
			if (m_bInAppPurchaseAutoUpdate == false)
			{
				Debug.Log ("setInAppPurchaseAutoUpdate: Enable");
				m_bInAppPurchaseAutoUpdate = true;
				onRestoredTransaction += didPurchasedProduct;
				onCompletedTransaction += didPurchasedProduct;
			}
		}
		else
		{
			Debug.Log ("setInAppPurchaseAutoUpdate: Disable");
			m_bInAppPurchaseAutoUpdate = false;
			onRestoredTransaction -= didPurchasedProduct;
			onCompletedTransaction -= didPurchasedProduct;
		}
	}	
	
	private static bool m_isInAppPurchaseUpdated = false;
	
	static private List<string> m_purchasedProducts = new List<string>();

	static public bool isInAppPurchaseUpdated
	{
		get
		{
			return m_isInAppPurchaseUpdated;
		}
		private set
		{
			m_isInAppPurchaseUpdated = value;
		}
	}
	
	public static bool isProductPurchased (string identifier)
	{
		return m_purchasedProducts.Contains (identifier);
	}

	/// <summary>
	/// Ignores quantity and receipt and keeps each id once, so a restored and a completed
	/// transaction for the same product leave one entry.
	/// </summary>
	private static void didPurchasedProduct (string identifier, int quantity, string receipt)
	{
		if (isProductPurchased (identifier) == false)
		{
			m_purchasedProducts.Add (identifier);
		}
	}
	
	/// <summary>
	/// U+FFFF separates products and U+FFFE separates the fields within one; both are Unicode
	/// noncharacters.
	/// </summary>
	static private string m_separator0 = new string (new char[] {'\uFFFF'});
	static private string m_separator1 = new string (new char[] {'\uFFFE'});

	static private ProductData[] parseProductsSequence (string productsSequence)
	{
		string[] columns = productsSequence.Split (m_separator0.ToCharArray ());
		int cnt = columns.Length;
		char[] charSeparator1 = m_separator1.ToCharArray();
		ProductData[] pds = new ProductData[cnt];
		int index = 0;
		foreach (string column in columns)
		{
			string[] tokens = column.Split (charSeparator1);
			// Columns with fewer than four fields are skipped and extra fields are ignored;
			// skipped columns leave null slots at the end of the returned array.
			if (tokens.Length > 3)
			{
				pds[index] = new ProductData (tokens[0], tokens[1], tokens[2], tokens[3]);
				++index;
			}
		}
		return ( index > 0 ) ? pds : new ProductData[0];
	}
}
