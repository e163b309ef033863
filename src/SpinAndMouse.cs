/*
 * Spins an object at a constant rate and lets a mouse or touch drag turn it around the Y axis. The
 * spin runs in Update when there is no Rigidbody and in FixedUpdate when there is one, and
 * pressing pauses it until release. Disabling resets the local rotation.
 */
using UnityEngine;

/// <summary>
/// Script that causes the attached object to spin continuously.
/// </summary>

[AddComponentMenu("NGUI/Examples/SpinAndMouse")]
public class SpinAndMouse : MonoBehaviour
{
	public Transform target;
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);
	private Rigidbody mRb;
	private Transform mTrans;
	public float speed_mouse = 1;
	public bool mSpin = true;//判断是否旋转
	
	void Start ()
	{
		mTrans = transform;
		mRb = rigidbody;
	}
	
	void Update ()
	{
		if(mSpin == true)
		{
			if (mRb == null)
			{
				ApplyDelta( Time.deltaTime );
			}
		}
	}
	
	void FixedUpdate ()
	{
		if(mSpin == true)
		{
			if (mRb != null)
			{
				ApplyDelta( Time.deltaTime );
			}
		}
	}

	void OnDisable()
	{
		if (target != null)
		{
			target.localRotation = Quaternion.identity;
		}
		else if (mTrans != null)
		{
			mTrans.localRotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// Turns per second become degrees: with 0.1 turns per second on Y and a delta of 0.02, the
	/// object turns 0.02 × 360 × 0.1 = 0.72 degrees. This always rotates this object, never target.
	/// </summary>
	public void ApplyDelta (float delta)
	{
		delta *= 360f;

		Quaternion after = Quaternion.Euler(rotationsPerSecond * delta);

		if (mRb == null)
		{
			mTrans.rotation = mTrans.rotation * after;
		}
		else
		{
			mRb.MoveRotation(mRb.rotation * after);
		}
	}
	
	/// <summary>
	/// A drag of 20 pixels to the right at speed 1 turns the object by -10 degrees around Y. The
	/// turn is applied before the current local rotation, so it happens about the parent's Y axis.
	/// </summary>
	void OnDrag (Vector2 delta)
	{
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;
		if(target != null)
		{
			target.localRotation = Quaternion.Euler( 0, -0.5f*delta.x*speed_mouse, 0 ) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler( 0, -0.5f*delta.x*speed_mouse, 0 ) * mTrans.localRotation;
		}
	}
	
	void OnPress (bool pressed)//按下时，停止旋转，松开时，重新旋转
	{
		if(pressed)
		{
			mSpin = false;
		}else
		{
			mSpin = true;
		}
	}
}
