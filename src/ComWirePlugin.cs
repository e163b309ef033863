/*
 * Creates one hidden, persistent GameObject to receive Android key messages, calls the Java
 * wrapper's static init over JNI, and forwards each message to HanderJoystickPlugin as an integer
 * code.
 */
using UnityEngine;

public class ComWirePlugin : MonoBehaviour
{

	static ComWirePlugin sComWire;
	void Init_Obj ()
	{
		DontDestroyOnLoad (this);
		enabled = false;
	}
	static string nativeJavaClassName = "com.UnityComWirePlugin.UnityComWireWrapper";
	public  static void Init()
	{
		// Unity's bool conversion is false for null or a destroyed object, so repeated calls
		// return early.
		if (sComWire)
			return;
		
		sComWire = new GameObject ("ComWirePlugin#").AddComponent<ComWirePlugin> ();
		sComWire.Init_Obj ();
		_init ();
		Debug.Log("* ComWire init");
	}
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	public void onComWireOnKey(string message)
	{
		// int.Parse throws on text that is not a whole number.
		HanderJoystickPlugin.OnAndroidJoystickEvent(int.Parse(message));
	}	
	
	static void _init()
	{		
		AndroidJNI.AttachCurrentThread ();
		using ( AndroidJavaClass javaClass = new AndroidJavaClass(nativeJavaClassName))
		{
			javaClass.CallStatic("init");
			
		}
	}
}
