/*
 * Static hub for joystick input. Touching any member first runs the static initializer, which sets
 * up ComWirePlugin outside the editor. Each incoming key code then raises onJoystickEnable(true)
 * followed by onJoystickEvent.
 */
using UnityEngine;

public class HanderJoystickPlugin
{
	public delegate void EventType_Int(int i);
	public delegate void EventType_Bool(bool b);
	
	public static event EventType_Bool onJoystickEnable;
	public static event EventType_Int onJoystickEvent;

	/// <summary>
	/// This initializer exists for its side effect; the stored value is always true.
	/// </summary>
	static bool m_isInitialed = initialPlugin ();

	static bool initialPlugin ()
	{
		if (!Application.isEditor)
		{
			ComWirePlugin.Init();
		}
		return true;
	}

	static void OnJoystickEnable()
	{
		if ( onJoystickEnable != null) 
		{
			onJoystickEnable (true);
		}
	}
	
	static void OnJoystickDisable()
	{
		if ( onJoystickEnable != null ) 
		{
			onJoystickEnable (false);
		}
	}


	public static void OnAndroidJoystickEvent(int iKeyCmd)
	{
		OnJoystickEnable();
		OnJoystickEvent(iKeyCmd);
	}
	
	static void OnJoystickEvent(int iKeyCmd)
	{
		if ( onJoystickEvent != null ) 
		{
			onJoystickEvent (iKeyCmd);
		}
	}

	}
